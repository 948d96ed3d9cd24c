/*
 * Drives the game's screen flow, swapping between the main menu, in-game HUD and game-over panels,
 * and pushes shared `Game` values and `GameProcessController` counters into their text fields.
 * Most transitions go through `DoorsController.Run`, and the screen swap plus game start happen
 * inside its callback. `ChangeUIState` tracks the single active panel and switches the camera blur
 * on for the menu and game-over screens. Callers must assign the `UnityAction` hooks before
 * `Start`, since `Start` and `GoToGameOver` invoke them directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class UIController : MonoBehaviour
{

	[Header("UI States")]
	[Space(5)]
	public GameObject m_MainMenu;
	public DoorsController m_Walls;
	public GameObject m_GameUI;
	public GameObject m_GameOver;

	[Space(10)]
	[Header("Main Menu")]
	[Space(5)]
	public Text m_CoinsText;
	public Text m_TopScoreText;
	public SettingsPanel m_SettingsPanel;

	public UIToggle m_MusicToggleIOS;
	public UIToggle m_SoundToggleIOS;
	public UIToggle m_MusicToggleAndroid;
	public UIToggle m_SoundToggleAndroid;

	public Button m_RestoreProducts;

	[Space(10)]
	[Header("Game")]
	[Space(5)]
	public Text m_GameCoinsText;
	public Image m_ProgressBar;
	public Text m_EnemyCount;

	public Button m_MoveLeftButton;
	public Button m_MoveRightButton;

	[Space(10)]
	[Header("GameOver")]
	[Space(5)]
	public Button m_RemoveAdsButton;
	public Button m_ContinueButtonVideo;
	public Button m_ContinueButtonCoins;
	public Button m_ContinueButtonDisabled;
	public Button m_ContinueButtonUnlocked;

	public Text m_ScoreText;
	public Text m_TopScoreGameOverText;

	[Space(10)]
	[Header("Events")]
	[Space(5)]
	public UnityAction m_OnMainMenu;
	public UnityAction m_OnGateClose;
	public UnityAction m_OnGateOpen;
	public UnityAction m_OnGameStart;
	public UnityAction m_OnGameOver;
	public UnityAction m_OnSettingsToggle;

	/// <summary>
	/// The only panel currently active; `ChangeUIState` hides it before showing the next one.
	/// </summary>
	private GameObject m_CurrentUIState;

	private CameraFilterPack_Blur_Blurry m_CameraBlur;

	private GameProcessController m_GameProcessController;

	void Awake() {
		// Looked up in `Awake` so they exist before `Start` uses them.
		m_CameraBlur = FindObjectOfType<CameraFilterPack_Blur_Blurry>();
		m_GameProcessController = FindObjectOfType<GameProcessController>();
	}

	// Use this for initialization
	void Start () {
		GoToMainMenuFromClosedDoors();

		m_SettingsPanel.Hide();

		// Invoking an unassigned delegate throws, so `m_OnMainMenu` must already be set when
		// `Start` runs.
		m_OnMainMenu();

		RefreshAds();

		UpdateUI();

		// Only the Android toggles are seeded from and bound to the saved settings here.
		m_MusicToggleAndroid.m_Checked = Game.m_MusicEnable;
		m_SoundToggleAndroid.m_Checked = Game.m_SoundEnable;

		m_MusicToggleAndroid.m_OnToggle += OnMusicToggle;
		m_SoundToggleAndroid.m_OnToggle += OnSoundToggle;
	}

	/// <summary>
	/// Stores the flag first so `UpdateSoundConfig` reads the new value.
	/// </summary>
	public void OnMusicToggle(bool state) {
		Game.m_MusicEnable = state;
		m_GameProcessController.m_SoundManager.UpdateSoundConfig();
	}

	public void OnSoundToggle(bool state) {
		Game.m_SoundEnable = state;
		m_GameProcessController.m_SoundManager.UpdateSoundConfig();
	}

	public void UpdateUI() {
		m_CoinsText.text = Game.m_CoinsNum.ToString();
		m_GameCoinsText.text = Game.m_CoinsNum.ToString();

		m_TopScoreText.text = Game.m_TopScore.ToString();
		m_TopScoreGameOverText.text = Game.m_TopScore.ToString();

		m_ScoreText.text = m_GameProcessController.m_EnemyKilled.ToString();
	}

	public void Reset() {
		// With zero kills the counter is blank rather than showing "0".
		if (m_GameProcessController.m_EnemyKilled == 0) {
			m_EnemyCount.text = string.Empty;
		}
		else {
			m_EnemyCount.text = m_GameProcessController.m_EnemyKilled.ToString();
		}

		UpdateUI();
	}

	// Update is called once per frame
	void Update() {

	}

	public void StartGame() {
		Debug.Log("start game");
	}

	public void OnBeforeNewRound() {
	}

	public void UpdateRoundProgress(float progress) {
		m_ProgressBar.fillAmount = progress;
	}

	public void GoToGame() {
		// The panel switch and game start wait for the doors animation to reach its callback.
		m_Walls.Run(() => { 
			ChangeUIState(m_GameUI); 

			m_OnGameStart();

			// `true` here and `false` in `ContinueGame` are the only difference between a new game
			// and a continue.
			m_GameProcessController.StartGame(true);
		}, null);
	}

	/// <summary>
	/// Like `LockContinueGame` and `GoToGameOver`, this leaves exactly one of the four continue
	/// buttons active.
	/// </summary>
	public void UnlockContinueGame() {
		m_ContinueButtonVideo.gameObject.SetActive(false);
		m_ContinueButtonCoins.gameObject.SetActive(false);
		m_ContinueButtonDisabled.gameObject.SetActive(false);
		m_ContinueButtonUnlocked.gameObject.SetActive(true);
	}

	public void LockContinueGame() {
		m_ContinueButtonVideo.gameObject.SetActive(false);
		m_ContinueButtonCoins.gameObject.SetActive(false);
		m_ContinueButtonDisabled.gameObject.SetActive(true);
		m_ContinueButtonUnlocked.gameObject.SetActive(false);
	}

	public void ContinueGame() {
		m_Walls.Run(() => { 
			ChangeUIState(m_GameUI); 

			m_OnGameStart();

			m_GameProcessController.StartGame(false);
		}, null);
	}

	public void GoToMainMenuFromClosedDoors() {
		m_Walls.RunFromClosed(()=>{ ChangeUIState(m_MainMenu, true); }, null);
	}

	public void GoToMainMenu() {
		m_Walls.Run(()=>{ ChangeUIState(m_MainMenu, true); }, null);
	}

	public void DisableControls() {
		// Disables the `Button` components only, so the buttons stay visible but ignore input.
		m_MoveLeftButton.enabled = false;
		m_MoveRightButton.enabled = false;
	}

	public void EnableControls() {
		m_MoveLeftButton.enabled = true;
		m_MoveRightButton.enabled = true;
	}

	public void OnPlayerKilled() {
		DisableControls();
		GoToGameOver();
	}

	public void GoToGameOver() {
		m_OnGameOver();

		// Coins take priority over a video. For example, with a price of 100, 150 coins shows the
		// coins button even if an ad is loaded. With 50 coins, a loaded rewarded ad shows the
		// video button, and otherwise the disabled one.
		if (Game.m_CoinsNum >= m_GameProcessController.m_Balance.m_ContinuePrice) {
			m_ContinueButtonVideo.gameObject.SetActive(false);
			m_ContinueButtonCoins.gameObject.SetActive(true);
			m_ContinueButtonDisabled.gameObject.SetActive(false);
			m_ContinueButtonUnlocked.gameObject.SetActive(false);
		}
		else if (m_GameProcessController.m_AdManager.IsLoadedRewarded()) {
			m_ContinueButtonVideo.gameObject.SetActive(true);
			m_ContinueButtonCoins.gameObject.SetActive(false);
			m_ContinueButtonDisabled.gameObject.SetActive(false);
			m_ContinueButtonUnlocked.gameObject.SetActive(false);
		}
		else {
			m_ContinueButtonVideo.gameObject.SetActive(false);
			m_ContinueButtonCoins.gameObject.SetActive(false);
			m_ContinueButtonDisabled.gameObject.SetActive(true);
			m_ContinueButtonUnlocked.gameObject.SetActive(false);
		}
		
		ChangeUIState(m_GameOver, true);
	}

	/// <summary>
	/// `newState` must be non-null, because it becomes the tracked panel and is activated.
	/// </summary>
	public void ChangeUIState(GameObject newState, bool blur = false) {
		if (blur) {
			m_CameraBlur.enabled = true;
		}
		else {
			m_CameraBlur.enabled = false;
		}

		// Null only before the first switch.
		if (m_CurrentUIState != null) {
			m_CurrentUIState.SetActive(false);
		}

		m_CurrentUIState = newState;
		m_CurrentUIState.SetActive(true);
	}

	public void OnEnemyKill() {
		m_EnemyCount.text = m_GameProcessController.m_EnemyKilled.ToString();

		UpdateUI();
	}

	public void RefreshAds() {
		// Only hides the button and never re-shows it.
		if (Game.m_AdsRemoved) {
			m_RemoveAdsButton.gameObject.SetActive(false);
		}
	}

	public void UpdateCoinsText() {
		// Chained assignment writes the same coin string to both labels.
		m_GameCoinsText.text = m_CoinsText.text = Game.m_CoinsNum.ToString();
	}
}
