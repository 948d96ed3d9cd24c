/*
 * Runs one play session as a chain of coroutines: StartGame starts GameProcess, which resets state
 * and spawns a player, runs rounds until m_IsGameOver is set, then plays the game-over sequence. A
 * time bar (m_CurrentTime) drains every frame at a rate scaled by m_TimeDecreaseMultiplicator, and
 * each enemy kill adds time back. Player moves from KeyboardControls or the autoplay coroutine all
 * pass through MovePlayerLeft/MovePlayerRight, which tween the parallax layers and notify the
 * enemies. OnPlayerKilled only sets the game-over flag, and the round coroutines poll that flag
 * each frame. The class also wires up in-app purchases, ads and the Play Games leaderboard.
 */
using DG.Tweening;
using EZCameraShake;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GameProcessController : MonoBehaviour
{
    public string m_IOSLeaderboardId;
    public string m_AndroidLeaderboardId;
    public string m_RemoveAdsId;
    
    public bool m_PauseSpawn;
    /// <summary>
    /// Backing field for m_AutoPlay; it is serialized so the inspector checkbox reaches the setter
    /// through OnValidate.
    /// </summary>
    [SerializeField] private bool p_AutoPlay;

    /// <summary>
    /// Handle of the running AutoPlay coroutine, kept so StopAutoPlay can stop that same instance.
    /// </summary>
    System.Collections.IEnumerator                  m_AICoroutine;
    
    [Space(10), Header("Components"), Space(5)] 
    public SoundManager                             m_SoundManager;
    public GameBalance m_Balance;
    public Purchaser                                m_Purchaser;
    public AdManager m_AdManager;
    public DayNightController m_DayNightController;
    public UIController     m_UIController;
    public TutorialHands    m_Hands;
    public EnemiesController                        m_EnemiesController;
    
    [Space(10), Header("Parallax Config"), Space(5)] 
    public CameraShaker                             m_CameraShake;
    /// <summary>
    /// Started on m_CameraMove in ResetGame and faded out in HandleGameOver.
    /// </summary>
    CameraShakeInstance m_CameraShakeInstance;
    public CameraShaker                             m_CameraMove;
    CameraShakeInstance m_CameraMoveInstance;
    public Transform                                m_Sky;
    public float                                    m_SkyParallaxDelta;
    public Transform                                m_Mountains;
    public float                                    m_MountainsParallaxDelta;
    public Transform                                m_Grass;
    public float                                    m_GrassParallaxDelta;

    [Header("Prefabs"), Space(5)] 
    public Bonus                                    m_Bonus;
    public Player m_PlayerPrefab;
    public Enemy m_EnemyPrefab;
    public GameObject m_PlayerDeathPuff;
    public GameObject m_EnemyDeathPuff;

    public GameObject m_CoinPrefab;
    public GameObject m_CoinDeathPrefab;

    [Space(10), Header("Spawn Points"), Space(5)] 
    public Transform m_PlayerRightSpawnPoint;
    public Transform m_PlayerLeftSpawnPoint;
    public Transform m_CoinsSpawnPoint;
    public Transform m_TopPathPosition0;
    public Transform m_TopPathPosition1;
    
    // INFO вражики слева
    public Transform m_EnemyLeftPosition3;
    public Transform m_EnemyLeftPosition2;
    public Transform m_EnemyLeftPosition1;
    public Transform m_EnemyLeftPosition0;

    // INFO вражики справа
    public Transform m_EnemyRightPosition3;
    public Transform m_EnemyRightPosition2;
    public Transform m_EnemyRightPosition1;
    public Transform m_EnemyRightPosition0;

    [Space(10), Header("Runtime Objects"), Space(5)] 
    public bool m_IsGameOver;
    public Player m_Player;
    public int                                      m_EnemyKilled;
    public GameObject m_CurrentCoin;
    public int                                      m_NumberOfGames;
    /// <summary>
    /// Remaining round time, kept within [0, m_MaxTimeInProgressBar] while a round runs; it starts
    /// each game at half the maximum.
    /// </summary>
    public float m_CurrentTime;
    /// <summary>
    /// Drain speed of m_CurrentTime; it is reset to the balance minimum each game and raised by
    /// UpdateTimeDecrease.
    /// </summary>
    public float m_TimeDecreaseMultiplicator;
    
    
    public FPSDisplay m_FPSDisplay;

    /// <summary>
    /// Setting this starts or stops the autoplay coroutine as a side effect, not just the flag.
    /// </summary>
    public bool m_AutoPlay 
    {
        get { return p_AutoPlay; }
        set 
        { 
            p_AutoPlay = value;
            if (value)
            {
                StartAutoPlay();
            }
            else
            {
                StopAutoPlay();
            }
        }
    }

    /// <summary>
    /// Runs when the inspector value changes; assigning through the property makes toggling the
    /// checkbox start or stop autoplay.
    /// </summary>
    void OnValidate()
    {
        m_AutoPlay = p_AutoPlay;
    }

    void Awake()
    {
        m_FPSDisplay = FindObjectOfType<FPSDisplay>();
    }
    
    void Start()
    {
        m_FPSDisplay.enabled = m_Balance.m_ShowFPS;
        m_SoundManager.UpdateSoundConfig();

        // INFO лидерборд
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder()
            .RequestServerAuthCode(false)
            .RequestIdToken()
            .Build();

        // The Play Games platform must be initialized and activated before Social.localUser is
        // used below, so these steps stay before Authenticate.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // The authentication result is ignored here; ShowLeaderBoard authenticates again before
        // opening the UI.
        Social.localUser.Authenticate((bool success) => {
        });

        // The day/night cycle stays frozen until the player's first input in FirstRound.
        m_DayNightController.m_Paused = true;
        m_Purchaser.OnPurchaseProcessed += OnProductPurchased;
    }

    /// <summary>
    /// Only the remove-ads product is handled: it sets the global flag, grants bonus coins and
    /// refreshes the ad and coin UI.
    /// </summary>
    void OnProductPurchased(string productId, StoreItem storeItem)
    {
        if (productId == m_RemoveAdsId)
        {
            Game.m_AdsRemoved = true;
            Game.m_CoinsNum += m_Balance.m_BonusCoinsOnRemoveAds;
            m_UIController.RefreshAds();
            m_UIController.UpdateCoinsText();
        }
    }

    public void RemoveAds()
    {
        m_Purchaser.BuyProductID(m_RemoveAdsId);
    }
    
    public void RestorePurchases()
    {
        m_Purchaser.RestorePurchase();
    }
    
    #region GAME PROCESS
    public void StartGame(bool resetPrevStat = true)
    {
        StartCoroutine(GameProcess(resetPrevStat));
    }

    /// <summary>
    /// Controls stay disabled during the reset, then are enabled for play; the final EnableControls
    /// restores them after the game-over sequence.
    /// </summary>
    System.Collections.IEnumerator GameProcess(bool resetPrevStat)
    {
        DisableControls();
     
        yield return StartCoroutine(ResetGame(resetPrevStat));
        EnableControls();

        yield return StartCoroutine(Tutorial());

        yield return StartCoroutine(RoundsLoop());

        yield return StartCoroutine(HandleGameOver());

        EnableControls();
    }

    /// <summary>
    /// With resetPrevStat false (a continued game) kills, the current coin and the sky position are
    /// kept, but a new player is still spawned.
    /// </summary>
    System.Collections.IEnumerator ResetGame(bool resetPrevStat)
    {
        //Shake game camera
        float magn = 1, rough = 1, fadeIn = 0.1f;
        m_CameraShakeInstance = m_CameraMove.StartShake(magn, rough, fadeIn);

        // Also counted on continues; HandleGameOver uses this count to decide when to show an
        // interstitial.
        m_NumberOfGames++;
        m_TimeDecreaseMultiplicator = m_Balance.m_TimeDecreaseMultiplicatorMin;
        m_CurrentTime = m_Balance.m_MaxTimeInProgressBar / 2;
        
        
        if (resetPrevStat)
        {
            m_EnemyKilled = 0;
            Destroy(m_CurrentCoin);
            m_Sky.position = Vector3.zero;
        }
        
        m_Hands.DisableHands();
        StopAutoPlay();
        ResetGameOver();
        m_EnemiesController.Reset();
        
        m_UIController.Reset();
        m_UIController.UpdateRoundProgress(m_CurrentTime / m_Balance.m_MaxTimeInProgressBar);

        // Spawn player object
        m_Player = Instantiate(m_PlayerPrefab);
        m_Player.transform.position = m_PlayerRightSpawnPoint.position;
        // The player receives both ground spawn points and the two top path points it moves
        // between.
        m_Player.SetPositions(m_PlayerRightSpawnPoint, m_PlayerLeftSpawnPoint, new Transform[] { m_TopPathPosition0, m_TopPathPosition1 });
        m_Player.Reset();

        yield return null;
    }

    /// <summary>
    /// Each iteration is one round; rounds only begin while m_PauseSpawn is false.
    /// </summary>
    System.Collections.IEnumerator RoundsLoop()
    {
        int roundsNumber = 0;

        while (!IsGameOver())
        {
            // Waits frame by frame, so setting m_PauseSpawn holds the loop without ending the
            // game.
            while (m_PauseSpawn)
            {
                yield return null;
            }
            // Первый раунд особенный потому что игрок его не может проиграть
            if (roundsNumber == 0)
            {
                // The left hand hint shows until the first input, then the right one is shown for
                // the next round.
                m_Hands.ShowOnlyLeft();
                yield return StartCoroutine(FirstRound());
                m_Hands.ShowOnlyRight();
            }
            else
            {
                m_Hands.HideHands();
            }

            yield return StartCoroutine(HandleRound());
            roundsNumber++;
            m_Hands.HideHands();
            
            // Called with the count of finished rounds, so the first speed-up check happens after
            // m_EnemiesBeforeSpeedUp rounds.
            UpdateTimeDecrease(roundsNumber);
        }
    }

    /// <summary>
    /// Example: with m_EnemiesBeforeSpeedUp 5 and rounds 10, multiplicator is 2; since 10 % 5 == 0,
    /// with probability m_SpeedUpChance the rate becomes Min + 2 * Increase, clamped to [Min, Max].
    /// A failed roll leaves the rate as is until the next multiple. m_EnemiesBeforeSpeedUp must be
    /// non-zero or the integer division throws.
    /// </summary>
    void UpdateTimeDecrease(int rounds)
    {
        int multiplicator = rounds / m_Balance.m_EnemiesBeforeSpeedUp;
        if (rounds % m_Balance.m_EnemiesBeforeSpeedUp == 0 && Random.value < m_Balance.m_SpeedUpChance)
        {
            m_TimeDecreaseMultiplicator = m_Balance.m_TimeDecreaseMultiplicatorMin + m_Balance.m_TimeDecreaseMultiplicatorIncrease * multiplicator;

            m_TimeDecreaseMultiplicator = Mathf.Clamp(m_TimeDecreaseMultiplicator, 
                m_Balance.m_TimeDecreaseMultiplicatorMin, m_Balance.m_TimeDecreaseMultiplicatorMax);
        }
        
    }

    /// <summary>
    /// Sets up enemies on both sides and waits for the first input without draining time, so this
    /// round cannot be lost.
    /// </summary>
    System.Collections.IEnumerator FirstRound()
    {
        m_EnemiesController.OnBeforeNewRound(Position.Left, false);
        m_EnemiesController.OnBeforeNewRound(Position.Right, false);
        
        while (!m_Player.InputReceived())
        {
            yield return null;
        }

        // The first input also unpauses the day/night cycle that Start and HandleGameOver pause.
        m_DayNightController.m_Paused = false;
    }

    
    /// <summary>
    /// The round ends on game over, when time reaches zero, or on the player's input; the bar is
    /// drawn before each decrement.
    /// </summary>
    System.Collections.IEnumerator HandleRound()
    {
        float maxTime = m_Balance.m_MaxTimeInProgressBar;
        m_Player.OnBeforeNewRound();
        m_UIController.OnBeforeNewRound();
        m_EnemiesController.OnBeforeNewRound();

        while (!IsGameOver() && m_CurrentTime > 0)
        {
            if (m_Player.InputReceived())
            {
                break;
            }
            m_UIController.UpdateRoundProgress(m_CurrentTime / maxTime);
           
            // Example: multiplier 1.5 and a 0.02 s frame drain 0.03 units.
            m_CurrentTime -= Time.deltaTime * m_TimeDecreaseMultiplicator;

            if (m_CurrentTime < 0)
            {
                m_CurrentTime = 0;
            }

            // The upper clamp matters because OnEnemyKill adds enemy.m_TimeBonus to m_CurrentTime
            // without its own limit.
            if (m_CurrentTime > maxTime)
            {
                m_CurrentTime = maxTime;
            }
            
            yield return null;
          
        }

        yield return null;
    }
    
    
    
    /// <summary>
    /// Asks the enemies controller which side is correct and moves there every 0.2 s; the loop
    /// never ends on its own and relies on StopAutoPlay.
    /// </summary>
    System.Collections.IEnumerator AutoPlay()
    {
        // Autoplay moves every 0.2 seconds.
        float minimumTimeout = 0.2f;
        
        while (true)
        {
            if (m_EnemiesController.GetCorrectMove() == Position.Left)
            {
                MovePlayerLeft();
            }
            else
            {
                MovePlayerRight();
            }

            yield return new WaitForSeconds(minimumTimeout);
        }
    }

    /// <summary>
    /// Reports Game.m_TopScore, the best score so far, not this game's kill count.
    /// </summary>
    System.Collections.IEnumerator HandleGameOver()
    {
        //Stop Camera shake
        m_CameraShakeInstance.StartFadeOut(1);
        ReportScoreToLeaderboard(Game.m_TopScore);
        m_DayNightController.DayAnimation();
        m_DayNightController.m_Paused = true;

        yield return new WaitForSeconds(m_Balance.m_DelayBeforeGameOver);

        // Example: with m_GamesBeforeAd 3, an interstitial appears after games 3, 6, 9 and so on.
        if (m_NumberOfGames % m_Balance.m_GamesBeforeAd == 0)
        {
            m_AdManager.ShowInterstitial();
        }

        m_UIController.OnPlayerKilled();
    }
    
    bool IsGameOver()
    {
        return m_IsGameOver;
    }

    System.Collections.IEnumerator Tutorial()
    {
        yield return null;
    }
    
    /// <summary>
    /// The player may not exist yet before the first game, hence the null check; the player is
    /// expected to carry a KeyboardControls component.
    /// </summary>
    public void DisableControls()
    {
        m_UIController.DisableControls();
        if (m_Player != null)
        {
            m_Player.GetComponent<KeyboardControls>().DisableControls();
        }
    }
    
    public void EnableControls()
    {
        m_UIController.EnableControls();
        if (m_Player != null)
        {
            m_Player.GetComponent<KeyboardControls>().EnableControls();
        }
    }
    #endregion


    #region  CALLBACKS
    /// <summary>
    /// Ends the game only by setting the flag; RoundsLoop then exits and GameProcess runs
    /// HandleGameOver.
    /// </summary>
    public void OnPlayerKilled(Enemy enemy)
    {
        m_SoundManager.PlayerScream();
        m_Player.OnKill(enemy);

        GameOver();
    }

    public void OnEnemyHit(Enemy enemy)
    {
        
    }
    
    /// <summary>
    /// A kill shakes the camera, adds the enemy's time bonus, runs any attached bonus and raises
    /// the top score if it was beaten.
    /// </summary>
    public void OnEnemyKill(Enemy enemy)
    {
        CameraShaker.Instance.ShakeOnce(5, 10, 0.5f, 0.5f);
        m_CurrentTime += enemy.m_TimeBonus;
        m_EnemyKilled++;

        if (enemy.m_Bonus != null)
        {
            enemy.m_Bonus.BonusAction();
            m_SoundManager.BonusPickup();
        }

        if (Game.m_TopScore < m_EnemyKilled)
        {
            Game.m_TopScore = m_EnemyKilled;
        }
        
        m_UIController.OnEnemyKill();
        
        // Example: with m_EnemiesBeforeCoin 5, kills 5, 10, 15 each try to place a coin.
        if (m_EnemyKilled % m_Balance.m_EnemiesBeforeCoin == 0)
        {
            PlaceCoin();
        }
    }

    /// <summary>
    /// The creation sound plays even when a coin already exists, but at most one coin is on screen
    /// at a time.
    /// </summary>
    public void PlaceCoin()
    {
        m_SoundManager.CoinCreate();
        if (m_CurrentCoin != null)
        {
            return;
        }
        m_CurrentCoin = Instantiate(m_CoinPrefab);
        m_CurrentCoin.transform.position = m_CoinsSpawnPoint.position;
    }

    /// <summary>
    /// Expects m_CurrentCoin to exist, since its position places the pickup effect; clearing the
    /// field lets PlaceCoin spawn the next coin.
    /// </summary>
    public void OnCoinPickup()
    {
        m_SoundManager.CoinPickup();
        var vfx = Instantiate(m_CoinDeathPrefab);
        vfx.transform.position = m_CurrentCoin.transform.position;
        Game.m_CoinsNum += m_Balance.m_CoinValue;
        m_UIController.UpdateUI();
        Destroy(m_CurrentCoin);
        m_CurrentCoin = null;
    }
    #endregion


    #region ACTIONS

    /// <summary>
    /// Each layer's x is set to a fixed value, not shifted, so the layers swing between two
    /// positions over the player's attack time; grass moves opposite to sky and mountains.
    /// </summary>
    public void MovePlayerLeft()
    {
        
        var mountainsPosition = m_Mountains.position;
        mountainsPosition.x = m_MountainsParallaxDelta;
        m_Mountains.DOMove(mountainsPosition, m_Player.m_AttackTime);

        var grassPosition = m_Grass.position;
        grassPosition.x = -m_GrassParallaxDelta;
        m_Grass.DOMove(grassPosition, m_Player.m_AttackTime);

        var skyPosition = m_Sky.position;
        skyPosition.x = m_SkyParallaxDelta;
        m_Sky.DOMove(skyPosition, m_Player.m_AttackTime);

        m_Player.GoLeft();
        m_EnemiesController.OnMovePlayer();
    }

    /// <summary>
    /// Mirror of MovePlayerLeft with the signs of all three deltas flipped.
    /// </summary>
    public void MovePlayerRight()
    {
        var mountainsPosition = m_Mountains.position;
        mountainsPosition.x = -m_MountainsParallaxDelta;
        m_Mountains.DOMove(mountainsPosition, m_Player.m_AttackTime);

        var grassPosition = m_Grass.position;
        grassPosition.x = m_GrassParallaxDelta;
        m_Grass.DOMove(grassPosition, m_Player.m_AttackTime);

        var skyPosition = m_Sky.position;
        skyPosition.x = -m_SkyParallaxDelta;
        m_Sky.DOMove(skyPosition, m_Player.m_AttackTime);

        m_Player.GoRight();
        m_EnemiesController.OnMovePlayer();
    }

    public void GameOver()
    {
        Debug.Log("=== GAME OVER ===");
        m_IsGameOver = true;
    }

    public void ResetGameOver()
    {
        m_IsGameOver = false;
    }
    
    /// <summary>
    /// Watching the whole video unlocks continuing; cancelling locks the continue option.
    /// </summary>
    public void ShowVideoAndContinue()
    {
        m_AdManager.ShowRewardedVideo(() =>
        {
            Debug.Log("video shown");
            ContinueGame();
        }, () =>
        {
            Debug.Log("video canceled");
            m_UIController.LockContinueGame();
        });
    }

    /// <summary>
    /// Deducts m_ContinuePrice from the global coin count, then refreshes the coin text and
    /// continues through the UI.
    /// </summary>
    public void PayCoinsAndContinue()
    {
        Game.m_CoinsNum -= m_Balance.m_ContinuePrice;
        m_UIController.UpdateCoinsText();
        m_UIController.ContinueGame();
    }

    public void ContinueGame()
    {
        m_UIController.UnlockContinueGame();
    }

    public void ShowLeaderBoard()
    {
        Social.localUser.Authenticate((bool success) => {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(m_AndroidLeaderboardId);
        });
    }
    
    /// <summary>
    /// Uses the Android leaderboard id; the outcome is only logged by HandleReportResponse.
    /// </summary>
    public void ReportScoreToLeaderboard(int score)
    {
        Social.ReportScore(score, m_AndroidLeaderboardId, HandleReportResponse);
    }

    /// <summary>
    /// Stops any running instance first so two autoplay coroutines never run at once.
    /// </summary>
    public void StartAutoPlay()
    {
        StopAutoPlay();
        m_AICoroutine = AutoPlay();
        StartCoroutine(m_AICoroutine);
    }
    
    public void StopAutoPlay()
    {
        if (m_AICoroutine != null)
        {
            StopCoroutine(m_AICoroutine);
        }
    }

    public Bonus GetBonus()
    {
        return m_Bonus;
    }

    #endregion

    void HandleReportResponse(bool success)
    {
        Debug.Log(success ? "Reported score successfully" : "Failed to report score");
    }
}
