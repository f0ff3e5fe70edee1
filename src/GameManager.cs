using System.Collections;
using UnityEngine;
using belviren;

/// <summary>
/// Kept across scenes: the scene being entered, the chosen race, the tutorial car data and the
/// per-race counters. Its start-up loads the data, signs in to the server, and sends a new
/// player (tutorial not past step 8) straight into the tutorial race.
/// </summary>
public class GameManager : SingletonObject<GameManager>
{
    public GameScene m_currentScene = GameScene.MainPage;
    public AndroidSysLevel androidSyelevel = AndroidSysLevel.High;
    public bool isShowMainPageAds;
    public int m_reqularDegree = 2;
    public GameInfo m_gameInfo = new GameInfo();
    public PlayerCarDataForCourse playerDataCourseInfo = new PlayerCarDataForCourse();
    public CompetitorCarDataForCourse competitorDataCourseInfo = new CompetitorCarDataForCourse();

    public RacingMode raceMode { get; set; }

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        m_currentScene = GameScene.MainPage;
        // Loads the tables before the screens' Init reads them.
        DataManager data = DataManager.Instance;
    }

    void Start()
    {
        if (Instance != this)
        {
            return;
        }
        SingletonObject<ServerManager>.Instance.SignUpToNet();
        StartCoroutine(EnterGarage());
    }

    IEnumerator EnterGarage()
    {
        // A frame later, so the garage's own Start calls (sound settings, screens) have run.
        yield return null;
        SingletonObject<AudioManager>.Instance.onEnterScene(m_currentScene);
        DataPlayerInfo player = DataManager.Instance.dataPlayerInfo;
        if (!player.m_IsFinishCourse && player.m_CourseIndex < 8)
        {
            InitRacingScene();
        }
    }

    /// <summary>
    /// The Regular row of the chosen difficulty (1 easy, 2 normal, 3 hard).
    /// </summary>
    public DataModeRegularOne RegularNow()
    {
        DataModeRegular regular = DataManager.Instance.dataModeRegular;
        return m_reqularDegree == 1 ? regular.m_ModeRegularEasy : m_reqularDegree == 3 ? regular.m_ModeRegularHard : regular.m_ModeRegularNormal;
    }

    public void InitRacingScene()
    {
        string scene = null;
        if (raceMode == RacingMode.Career)
        {
            scene = DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_Scene;
        }
        if (raceMode == RacingMode.Regular)
        {
            scene = RegularNow().m_Mode_Scene;
        }
        if (raceMode == RacingMode.Daily)
        {
            scene = DataManager.Instance.dataModeDaily.m_ModeDailyNow.m_Mode_Scene;
        }
        m_currentScene = scene != null && scene.Contains("Desert") ? GameScene.DesertScene : GameScene.CityScene;
        Application.LoadLevel(m_currentScene.ToString());
        SingletonObject<AudioManager>.Instance.onEnterScene(m_currentScene);
        StartCoroutine(StartRace());
    }

    IEnumerator StartRace()
    {
        // The race scene's UIManager gives the race screens their panels in its Start.
        yield return null;
        SingletonObject<CarManager>.Instance.InitRacingCarInfo();
    }

    public void ReturnMainPageScene()
    {
        Time.timeScale = 1;
        SingletonObject<AudioManager>.Instance.StopCarSound();
        m_currentScene = GameScene.MainPage;
        Application.LoadLevel("garage");
        SingletonObject<AudioManager>.Instance.onEnterScene(m_currentScene);
    }
}

/// <summary>
/// Counts of one race, paid on the result screen.
/// </summary>
public class GameInfo
{
    public int m_perfectLaunchTime;
    public int m_perfectShiftTime;
    public int m_goodShiftTime;
}
