/*
 * Moves the player between a left and a right spot along DOTween paths, and handles coin pickup
 * and the player's own death. GoLeft and GoRight assign m_CurrentPosition, whose setter builds a
 * path from the old and new values; Reset stores Undefined directly, with no move. While a path
 * runs, the armature is hidden and the attack body shown, and they swap back when the path
 * completes. m_InputReceived records that a move came in since the last OnBeforeNewRound.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour {

	public Transform m_DeathPuffSpawnPoint;
	public Transform m_JumpPuffSpawnPoint;

	public Position  m_CurrentPlayerPosition;

	public GameObject m_JumpPuffPrefab;

	public GameObject m_AttackBody;
	public DragonBones.UnityArmatureComponent m_Animator;

	private GameProcessController m_GameProcessController;

	[Header("Positions")]
	[Space(5)]
	public Transform m_RightPosition;
	public Transform m_LeftPosition;
	public Transform[] m_TopPathPosition;

	[HideInInspector]
	public bool m_InputReceived;

	public Position m_CurrentPosition{
		get{
			return m_CurrentPlayerPosition;
		}
		set{
			UpdatePlayerPosition (m_CurrentPlayerPosition, value);
			m_CurrentPlayerPosition = value;
		}
	}

	public float m_AttackTime = 1f;

	private void Awake(){
		// Coin state, enemy points and the death puff prefab all come from this controller.
		m_GameProcessController = FindObjectOfType< GameProcessController >();
	}

	public void SetPositions( Transform right, Transform left, Transform[] top ){
		m_RightPosition = right;
		m_LeftPosition = left;
		m_TopPathPosition = top;
	}

	public void Reset(){
		// Bypasses the setter, so no path runs here, and the next move takes the two-point
		// Undefined path.
		m_CurrentPlayerPosition = Position.Undefined;

		m_Animator.gameObject.SetActive(true);
		m_Animator.animation.Play("animtion0",-1);
		m_AttackBody.SetActive(false);
	}

	public void GoLeft(){
		m_InputReceived = true;
		m_CurrentPosition = Position.Left;
	}

	public void GoRight(){
		m_InputReceived = true;
		m_CurrentPosition = Position.Right;
	}

	public void OnBeforeNewRound(){
		m_InputReceived = false;
	}

	public bool InputReceived(){
		return m_InputReceived;
	}

	private void JumpPuff(bool invert = false){
		var jumppuff = Instantiate(m_JumpPuffPrefab);
		var spawnPos = m_JumpPuffSpawnPoint.position;
		// The puff takes its height from the left spot and its x and z from the spawn point.
		spawnPos.y = m_LeftPosition.position.y;

		jumppuff.transform.position = spawnPos;

		if(invert){
			var scale = jumppuff.transform.localScale; 
			scale.x *= -1; 
			jumppuff.transform.localScale = scale;
		}
	}

	private void UpdatePlayerPosition( Position oldValue, Position newValue ){
		m_Animator.animation.Stop();
		m_Animator.gameObject.SetActive(false);
		m_AttackBody.SetActive(true);

		Vector3[] positions;

		// Only Right is checked explicitly; any other new value, including Undefined, takes the
		// left branch.
		if (newValue == Position.Right) {
			if( oldValue == Position.Left ){
				Debug.Log("side changed right");
				JumpPuff();

				// Forces a negative x scale when moving to the right spot; the left branch forces
				// it positive.
				var scale = transform.localScale; if(scale.x > 0) { scale.x = scale.x * -1; } transform.localScale = scale;

				// A side change has four points: start spot, arc point, far enemy point, target
				// spot; when a coin is present, the arc point is the coin spawn point.
				if (m_GameProcessController.m_CurrentCoin != null) {
					positions = new Vector3[] { 	m_LeftPosition.position,
												m_GameProcessController.m_CoinsSpawnPoint.position,
											  m_GameProcessController.m_EnemyRightPosition2.position, 
											  m_RightPosition.position };
				}else{
					// Random.Range on ints excludes the upper bound, so three top points give
					// index 0, 1 or 2.
					positions = new Vector3[] {   	m_LeftPosition.position, 
											    					m_TopPathPosition[UnityEngine.Random.Range(0,m_TopPathPosition.Length)].position,
											  						m_GameProcessController.m_EnemyRightPosition2.position, 											  
											  						m_RightPosition.position };
				}
			}else if (oldValue == Position.Undefined) {
				// Without a side change, the path has only two points: the enemy point, then the
				// target spot.
				positions = new Vector3[] { m_GameProcessController.m_EnemyRightPosition2.position, m_RightPosition.position };
				var scale = transform.localScale; if(scale.x > 0) { scale.x = scale.x * -1; } transform.localScale = scale;
			} else {
				positions = new Vector3[] { m_GameProcessController.m_EnemyRightPosition2.position, m_RightPosition.position };
			}
		} else {
			if (oldValue == Position.Right) {
				Debug.Log("side changed left");
				JumpPuff(true);

				var scale = transform.localScale; if(scale.x < 0) { scale.x = scale.x * -1; } transform.localScale = scale;
				if (m_GameProcessController.m_CurrentCoin != null) {
					positions = new Vector3[] { m_RightPosition.position, 
												m_GameProcessController.m_CoinsSpawnPoint.position, 
											  m_GameProcessController.m_EnemyLeftPosition2.position, 											  
											  m_LeftPosition.position };
				}else{
					positions = new Vector3[] {		m_RightPosition.position, 
							    					m_TopPathPosition[UnityEngine.Random.Range(0,m_TopPathPosition.Length)].position,
							  						m_GameProcessController.m_EnemyLeftPosition2.position, 											  
											  		m_LeftPosition.position };
				}
			} else if (oldValue == Position.Undefined) {
				positions = new Vector3[] { m_GameProcessController.m_EnemyLeftPosition2.position, m_LeftPosition.position };
			} else {
				positions = new Vector3[] { m_GameProcessController.m_EnemyLeftPosition2.position, m_LeftPosition.position };
			}
		}
		// CatmullRom draws a smooth curve through every listed point; on completion the idle
		// animation loops again and the attack body hides.
		transform.DOPath(positions, m_AttackTime, PathType.CatmullRom).OnComplete(()=>{
			m_Animator.gameObject.SetActive(true);
			m_Animator.animation.Play("animtion0",-1);
			m_AttackBody.SetActive(false);
		});
	}

	public void OnKill( Enemy enemy ){

		var death = Instantiate(m_GameProcessController.m_PlayerDeathPuff);
		var comp = death.GetComponent< EnemyDeathPuff >();
		// A positive enemy x scale flips the sign of the puff's horizontal drift.
		if( enemy.transform.localScale.x > 0f ){
			comp.m_XDelta = comp.m_XDelta* -1f;
		}
		death.transform.position = transform.position;

		Destroy(gameObject);
	}

	private void OnTriggerEnter2D(Collider2D col){
		// Only objects tagged coin are handled, and the controller carries out the pickup.
		if( col.gameObject.tag == "coin" ){
			Debug.Log("it was a coin");
			m_GameProcessController.OnCoinPickup();
		}
	}
}
