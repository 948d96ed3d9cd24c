/*
 * Forwards arrow-key releases to GameProcessController's move methods each frame, but only while
 * enabled. m_Enabled starts false, so input is ignored until the controller calls EnableControls.
 */
using UnityEngine;

public class KeyboardControls : MonoBehaviour
{
    bool m_Enabled;
    Player m_Player;
    GameProcessController m_GameProcessController;
    
    void Awake()
    {
        m_Player = GetComponent<Player>();
        m_GameProcessController = FindObjectOfType<GameProcessController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_Enabled)
        {
            return;
        }
        
        // Listen of inputs
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            m_GameProcessController.MovePlayerLeft();
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            m_GameProcessController.MovePlayerRight();
        }
    }

    public void DisableControls()
    {
        m_Enabled = false;
    }
    
    public void EnableControls()
    {
        m_Enabled = true; 
    }
}
