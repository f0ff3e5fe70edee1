/*
 * Drives the in-race HUD built on NGUI. Init looks up the panel's children by path once, and Show
 * resets them for each race and locks input until the OnFinishAnim coroutine clears isAnim. During
 * the start, countdown and readyToGo turn the RPM offset into a shift-light index from 0 to 5
 * through changePoint, which stores it in k_PointIndicator. Gear taps in HandleActionPressed and
 * onGearClick then read that index to decide whether the car may accelerate and which shift prompt
 * to show. Tutorial progress in DataManager and UICourse gates several of these steps and can
 * pause time. Public setters toggle nitro, skid, pause and the progress bars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using belviren;

namespace belviren
{
public class UIRacing : UIBase<UIRacing>
{
    /// <summary>
    /// Shows gameTime with three decimals. setupTopPanel finds it under the top panel.
    /// </summary>
    private UILabel label_GameTime;

    /// <summary>
    /// Fill sprites for the two race-progress bars. onMyCarProgress and onMatchCarProgress set
    /// their fillAmount directly, and Show resets it to 0.
    /// </summary>
    private UISprite progress_myCar;
    private UISprite progress_otherCar;
    /// <summary>
    /// The prompt currently shown by showText. It is hidden again when the next prompt replaces it.
    /// </summary>
    public GameObject label_text;
    /// <summary>
    /// Set by showText from its time argument, which is 3 for every call in this class.
    /// </summary>
    public float text_time = 0;
    /// <summary>
    /// Race clock in seconds. onGameTimeChange accumulates it and Show sets it back to zero.
    /// </summary>
    public float gameTime = 0;

    public UILabel label_tacho;
    public UILabel label_speed;
    public UILabel label_gear;
	public GameObject Pointer;
	public GameObject N2o;
    public GameObject N2oButton;
	public GameObject button_gas;	
	public GameObject button_gears;
    /// <summary>
    /// The five shift lights, lit in order by changePoint. The last one blinks through its
    /// TweenAlpha at index 5.
    /// </summary>
    private GameObject[] point_indicator = new GameObject[5];
    private GameObject top;
    /// <summary>
    /// Shift prompts in the order early, good, perfect, late, as assigned in Init. onGearClick
    /// picks one by k_PointIndicator.
    /// </summary>
    private GameObject[] shift = new GameObject[4];
    private GameObject[] launch = new GameObject[2];			//0 good launch 1 perfect launch
    private GameObject pauseContainer;
    
    /// <summary>
    /// Shift hint shown by changePoint and hidden on the first accepted gear press.
    /// </summary>
    private GameObject gearTip;

    // Lit (white) while active, dimmed (grey) while not.
    private Color nitroDisableColor = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Skid indicator sprite. setSkid uses its UITweener's enabled flag as the on/off state.
    /// </summary>
    private UISprite dahua;
    private Color dahuaActiveColor = Color.white;
    private Color dahuaDisActiveColor = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Nitro gauge background. ActiveNitroState treats its UITweener's enabled flag as the current
    /// state, so repeated calls with the same value change nothing.
    /// </summary>
    private UISprite nitro;
    private Color nitroActiveColor = Color.white;
    private Color nitroDisActiveColor = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Background toggled by ShowScreen and HideScreen. It is hidden at the end of Init and again
    /// in Show.
    /// </summary>
    private GameObject screenObj;
    /// <summary>
    /// Tachometer marker placed at the car's PerfectLaunchRpm in Show. readyToGo hides it once the
    /// go slot appears.
    /// </summary>
    private Transform greenPointer;

    /// <summary>
    /// True from Show until OnFinishAnim completes. While it is set, both button handlers ignore
    /// all input.
    /// </summary>
    private bool isAnim = false;
    /// <summary>
    /// Last light index passed to changePoint, from 0 to 5. Gear presses use it to grade the shift
    /// and to allow acceleration during the tutorial.
    /// </summary>
    public int k_PointIndicator;

    private GameObject m_DashBoardGroup;
    /// <summary>
    /// Countdown slots: 0 to 2 are the numbered lights picked by countdown, and 3 is the go light
    /// shown by readyToGo.
    /// </summary>
    private GameObject[] m_CountdownTime = new GameObject[4];
    private GameObject m_CountdownGroup;
	public GameObject label_ES;
	public GameObject label_GL;
	public GameObject label_GS;
	public GameObject label_LS;
	public GameObject label_PL;
	public GameObject label_PS;
    public GameObject label_EL;
    public GameObject label_LL;
    private GameObject m_PromptGroup;

    /// <summary>
    /// Must run before any other member, because it caches every child by hierarchy path. A renamed
    /// child makes Find return null, and the following .gameObject or GetComponent then throws.
    /// </summary>
    public override void Init(GameObject root)
    {
        uiPanel = root;

        setupDashBoard(root);
        setupCountDown(root);
        setupTopPanel(root);
        setupToast(root);
        
        screenObj = uiPanel.transform.Find("ScreenBG").gameObject;
        gearTip = uiPanel.transform.Find("GearTip").gameObject;
        pauseContainer = uiPanel.transform.Find("Racing-lauch_pause").gameObject;

        //=================Setup Toast
        shift[0] = uiPanel.transform.Find("Racing-lauch_lauch_prompt/Racing-lauch_early_shift").gameObject;
        shift[1] = uiPanel.transform.Find("Racing-lauch_lauch_prompt/Racing-lauch_good_shift").gameObject;
        shift[2] = uiPanel.transform.Find("Racing-lauch_lauch_prompt/Racing-lauch_perfect_shift").gameObject;
        shift[3] = uiPanel.transform.Find("Racing-lauch_lauch_prompt/Racing-lauch_late_shift").gameObject;
        launch[0] = uiPanel.transform.Find("Racing-lauch_lauch_prompt/Racing-lauch_good_launch").gameObject;
        launch[1] = uiPanel.transform.Find("Racing-lauch_lauch_prompt/Racing-lauch_perfect_launch").gameObject;

        dahua = uiPanel.transform.Find("Racing-lauch_ybp/Racing-lauch_ybp_slip").GetComponent<UISprite>();
        // Both gauges start dimmed. Their active color is applied only when setSkid or
        // ActiveNitroState switches them on.
        dahua.color = dahuaDisActiveColor;

        nitro = uiPanel.transform.Find("Racing-lauch_ybp/Racing-lauch_gas_n2obg").GetComponent<UISprite>();
        nitro.color = nitroDisActiveColor;

        HideScreen();
    }


    public void ShowScreen()
    {
        if (!screenObj.active)
        {
            screenObj.active = true;
        }
    }

    public void HideScreen()
    {
        if (screenObj.active)
        {
            screenObj.active = false;
        }
    }

    /// <summary>
    /// Turning on brightens the gauge, restarts its tween and starts the N2O button's tween.
    /// Turning off reverses this and also deactivates the N2O button, which Show reactivates only
    /// when a nitro part is fitted outside Daily mode.
    /// </summary>
    public void ActiveNitroState(bool state)
    {
        if (state)
        {
            if (!nitro.GetComponent<UITweener>().enabled)
            {
                nitro.color = nitroActiveColor;
                nitro.GetComponent<UITweener>().enabled = true;
                GameDefine.RePlayTweenAnim(nitro.gameObject);
                N2oButton.GetComponent<UITweener>().enabled = true;
            }
        }
        else
        {
            if (nitro.GetComponent<UITweener>().enabled)
            {
                nitro.color = nitroDisActiveColor;
                nitro.GetComponent<UITweener>().enabled = false;
                N2oButton.GetComponent<UITweener>().enabled = false;
                N2oButton.active = false;
            }
        }
    }

    
    /// <summary>
    /// Press and release handler for the hold buttons, where state is true on press. The gas button
    /// passes both press and release to the car. The gear button acts only on press, while Running
    /// and before the camera end time.
    /// </summary>
    public void HandleActionPressed(GameObject button, bool state)
    {
        if (isAnim)
        {
            return;
        }
        switch (button.name)
        {
            case "Racing-lauch_gas01":
                
                SingletonObject<CarManager>.Instance.GetCarMove.onGasPressed(state);
                break;
            case "Racing-lauch_gears01":
                // While the nitro tutorial guide is showing, gear presses do nothing.
                if (Singleton<UICourse>.Instance.IsNtoRacingGuidShow)
                {
                    return;
                }

                if (SingletonObject<CarManager>.Instance.GetCarMove.RacingState == RacingState.Running && !SingletonObject<CarManager>.Instance.GetCarMove.IsCameraEndTime() && state)
                {
                    if (gearTip.active)
                    {
                        gearTip.SetActiveRecursively(false);
                    }

                    // Until the tutorial is finished, the course step gates acceleration. Up to
                    // step 5, a shift only counts at particular light indexes. From step 5 on, any
                    // shift may accelerate.
                    if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse)
                    {
                        if (DataManager.Instance.dataPlayerInfo.m_CourseIndex <= 5)
                        {
                            // With the course prompt open, time may be paused by
                            // ShowNextCourseAndPauseGame. A shift at index 4, or at index 5 while
                            // still in first gear, closes the prompt and restores timeScale to 1.
                            if (Singleton<UICourse>.Instance.IsCurrentCourseActive())
                            {
                                if (k_PointIndicator == 4)
                                {
                                    if (SingletonObject<CarManager>.Instance.GetCarMove.CanAccelerate())
                                    {
                                        SingletonObject<CarManager>.Instance.GetCarMove.Accelerate();
                                        SingletonObject<CarManager>.Instance.GetCarMove.ChangeFov();
                                    }

                                    Time.timeScale = 1.0f;
                                    Singleton<UICourse>.Instance.Hide();
                                }

                                if (SingletonObject<CarManager>.Instance.GetCarMove.GetGear() == 1 && k_PointIndicator > 4)
                                {
                                    if (SingletonObject<CarManager>.Instance.GetCarMove.CanAccelerate())
                                    {
                                        SingletonObject<CarManager>.Instance.GetCarMove.Accelerate();
                                        SingletonObject<CarManager>.Instance.GetCarMove.ChangeFov();
                                    }

                                    Time.timeScale = 1.0f;
                                    Singleton<UICourse>.Instance.Hide();
                                }

                            }
                            else
                            {
                                // With no prompt open, only an over-revved shift at index 5
                                // accelerates here.
                                if (k_PointIndicator > 4 && SingletonObject<CarManager>.Instance.GetCarMove.CanAccelerate())
                                {
                                    SingletonObject<CarManager>.Instance.GetCarMove.Accelerate();
                                    SingletonObject<CarManager>.Instance.GetCarMove.ChangeFov();
                                }

                            }
                        }
                        // At exactly step 5, both this block and the one above run, so
                        // CanAccelerate is consulted again here.
                        if (DataManager.Instance.dataPlayerInfo.m_CourseIndex >= 5)
                        {
                            if (SingletonObject<CarManager>.Instance.GetCarMove.CanAccelerate())
                            {
                                SingletonObject<CarManager>.Instance.GetCarMove.Accelerate();
                                SingletonObject<CarManager>.Instance.GetCarMove.ChangeFov();
                            }
                        }
                    }
                    else
                    {
                        // Once the tutorial is finished, every accepted shift press accelerates
                        // whenever CanAccelerate allows.
                        if (SingletonObject<CarManager>.Instance.GetCarMove.CanAccelerate())
                        {
                            SingletonObject<CarManager>.Instance.GetCarMove.Accelerate();
                            SingletonObject<CarManager>.Instance.GetCarMove.ChangeFov();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Click handler dispatched by button name. It is ignored while isAnim is set.
    /// </summary>
    public override void HandleAction(NGUIClick uiEvent)
    {
        if (isAnim)
        {
            return;
        }

        switch (uiEvent.gameObject.name)
        {
            case "Racing-lauch_N2O01":
                // Tapping nitro at guide step 3 closes the guide, restores time and advances to
                // step 4. The same tap then fires nitro below if the race conditions hold.
                if (SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid == Racing_N2OGuid.NtoRacingGuidStep3)
                {
                    Singleton<UICourse>.Instance.Hide();
                    Time.timeScale = 1.0f;
                    SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid = Racing_N2OGuid.NtoRacingGuidStep4;
                }
                // Nitro fires only at guide step 4, while Running, before the camera end time, and
                // outside Daily races.
                if (SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid == Racing_N2OGuid.NtoRacingGuidStep4 && SingletonObject<CarManager>.Instance.GetCarMove.RacingState == RacingState.Running && !SingletonObject<CarManager>.Instance.GetCarMove.IsCameraEndTime() && SingletonObject<GameManager>.Instance.raceMode != RacingMode.Daily)
                {
                    SingletonObject<CarManager>.Instance.GetCarMove.UseNitrogen();
                }
                break;
            case "Racing-lauch_suspend01":
                SingletonObject<GameManager>.Instance.ReturnMainPageScene();
                Debug.Log("+++ UIRacing.HandleAction()");
                break;
            case "Racing-lauch_ybp_Pause":
                Singleton<UIPause>.Instance.Show();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Unpauses before hiding, so timeScale is back to 1 and the exit ads are hidden when the panel
    /// closes.
    /// </summary>
    private void OnQuitGame()
    {
        SingletonObject<UIManager>.Instance.OnQuitGame();
        OnPause(false);
        Hide();
    }

    /// <summary>
    /// Pausing sets timeScale to 0, which also freezes WaitForSeconds-based coroutines such as
    /// OnFinishAnim. The panel is forced active first so the pause container inside it can be seen.
    /// </summary>
    public void OnPause(bool value)
    {
        Time.timeScale = value ? 0 : 1;

        if (value)
        {
            if (!uiPanel.active)
            {
                uiPanel.active = true;
            }
        }

        pauseContainer.SetActiveRecursively(value);
        
        if (value)
        {
            GalbevoPlatform.ShowExitAds();
        }
        else
        {
            GalbevoPlatform.HideExitAds();
        }
    }

    /// <summary>
    /// Started once per Show on the UIManager instance. It triggers this race's tutorial and career
    /// dialogs, then releases the input lock after 1.3 seconds of scaled time.
    /// </summary>
    private IEnumerator OnFinishAnim()
    {
        if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse)
        {
            // An ad is shown only at tutorial step 0. Steps 0 to 7 each open their next course
            // prompt.
            if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 0)
            {
                GalbevoPlatform.ShowAds();
            }

            if (DataManager.Instance.dataPlayerInfo.m_CourseIndex < 8)
            {
                Singleton<UICourse>.Instance.ShowNextCourse();
            }

        }


        if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Career)
        {
            // The story dialog appears only when the current career race has m_IsRaced of 0 and
            // the refreshed dialog list is not empty.
            if (DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_IsRaced == 0)
            {
                DataManager.Instance.dataDialog.RefreshDialogNowForCareerMode();
                if (DataManager.Instance.dataDialog.dialogNowForCareerModeNow.Count > 0)
                {
                    DataDialogOne dialogOne = DataManager.Instance.dataDialog.GetDialogDataInList();
                    Singleton<UICourse>.Instance.ShowDialog(dialogOne);
                }
            }
        }

        // WaitForSeconds counts scaled time, so while timeScale is 0 the unlock waits until time
        // resumes.
        yield return new WaitForSeconds(1.3f);

        isAnim = false;
    }

    /// <summary>
    /// The gas and N2O buttons are looked up from the root, not the dashboard group. The tachometer
    /// label starts hidden.
    /// </summary>
    private void setupDashBoard(GameObject uiRoot)
    {
        //=====================Setup Dashboard
        Transform dashBoardGp = uiRoot.transform.Find("Racing-lauch_ybp");
        m_DashBoardGroup = dashBoardGp.gameObject;
        label_tacho = dashBoardGp.Find("Racing-lauch_lauch_02").gameObject.GetComponent<UILabel>();
        label_tacho.gameObject.active = false;
        label_speed = dashBoardGp.Find("Racing-lauch_lauch_03").gameObject.GetComponent<UILabel>();
        label_gear = dashBoardGp.Find("Racing-lauch_lauch_04").gameObject.GetComponent<UILabel>();
        N2oButton = uiRoot.transform.Find("N2O/Racing-lauch_N2O01").gameObject;
        GameObject SlipBG = dashBoardGp.Find("Racing-lauch_ybp_slip").gameObject;
        N2o = dashBoardGp.Find("Racing-lauch_ybp_n2o").gameObject;
        Pointer = dashBoardGp.Find("Racing-lauch_ybp02").gameObject;
        greenPointer = dashBoardGp.Find("Racing-lauch_ybp03");
        button_gas = uiRoot.transform.Find("Racing-lauch_gas01").gameObject;
        button_gears = dashBoardGp.Find("Racing-lauch_gears01").gameObject;

        // Lights are stored in name order, so changePoint lights them by array position.
        Transform ybpLight = dashBoardGp.Find("Racing-lauch_ybplight").Find("Racing-lauch_ybplight1");
        point_indicator[0] = ybpLight.Find("Racing-lauch_ybplight101").gameObject;
        point_indicator[1] = ybpLight.Find("Racing-lauch_ybplight102").gameObject;
        point_indicator[2] = ybpLight.Find("Racing-lauch_ybplight103").gameObject;
        point_indicator[3] = ybpLight.Find("Racing-lauch_ybplight104").gameObject;
        point_indicator[4] = ybpLight.Find("Racing-lauch_ybplight105").gameObject;
    }


    private void setupCountDown(GameObject uiRoot)
    {

        //=====================Setup Count down
        Transform countdownGroup = uiRoot.transform.Find("Racing-lauch_countdown321");
        m_CountdownGroup = countdownGroup.gameObject;
        m_CountdownTime[0] = countdownGroup.Find("Racing-lauch_countdown_1").gameObject;
        m_CountdownTime[1] = countdownGroup.Find("Racing-lauch_countdown_2").gameObject;
        m_CountdownTime[2] = countdownGroup.Find("Racing-lauch_countdown_3").gameObject;
        m_CountdownTime[3] = countdownGroup.Find("Racing-lauch_countdown_go").gameObject;
    }

    private void setupToast(GameObject uiRoot)
    {
        Transform promptGroup = uiRoot.transform.Find("Racing-lauch_lauch_prompt");
        m_PromptGroup = promptGroup.gameObject;
    }

    /// <summary>
    /// SetActiveRecursively(true) also turns on every child of the countdown group. Each countdown
    /// slot and shift light is therefore switched off again afterwards.
    /// </summary>
    public void beginCountdown()
    {
		
        button_gas.SetActiveRecursively(true);
        m_CountdownGroup.SetActiveRecursively(true);

        foreach (GameObject obj in m_CountdownTime)
        {
            obj.active = false;
        }
        foreach (GameObject obj in point_indicator)
        {
            obj.active = false;
        }
    }

    /// <summary>
    /// Takes the remaining count t and the RPM offset from the perfect launch point. Each numbered
    /// slot turns on once, with its sound and tween. The light index is refreshed on every call.
    /// </summary>
    public void countdown(int t, float rpmOffset)
    {
        // t of 2 lights slot 0 and t of 0 lights slot 2. A t of 3 or more shows no number.
        if(t < 3 && !m_CountdownTime[2-t].active)
        {
            m_CountdownTime[2 - t].active = true;
            SingletonObject<AudioManager>.Instance.PlayFX_race_startlight1();
            GameDefine.RePlayTweenAnim(m_CountdownTime[2 - t]);
        }
        // Thresholds are checked from highest down, and the first one the offset exceeds picks
        // index 5 - i. For example, 300 gives 5, 0 gives 4, -1000 gives 3 and -3000 gives 1. Any
        // offset at or below -3250 falls through to int.MinValue and gives 0.
        int[] range = new int[6] { 250, -250, -1250, -2250, -3250, int.MinValue };
        for (int i = 0; i < range.Length; i++)
        {
            if (rpmOffset > range[i])
            {
                changePoint(range.Length - 1 - i);
                break;
            }
        }

    }

    /// <summary>
    /// Called at the go signal. It shows the go slot once and hides the launch marker. It also
    /// swaps the gas button for the gear button and enables nitro taps.
    /// </summary>
    public void readyToGo(float rpmOffset)
    {
        if (!m_CountdownTime[3].active)
        {
            m_CountdownTime[3].active = true;
            SingletonObject<AudioManager>.Instance.PlayFX_race_startlight2();
            GameDefine.RePlayTweenAnim(m_CountdownTime[3]);

            if (greenPointer.gameObject.active)
            {
                greenPointer.gameObject.SetActiveRecursively(false);
            }
        }

        setN2oButton(true);
        button_gas.SetActiveRecursively(false);
        button_gears.active = true;
        // Uses the same thresholds as countdown. Index 4's window (-250, 250] is a perfect launch
        // and index 3's window (-1250, -250] is a good launch. Early and late launches show no
        // prompt.
        if (rpmOffset > 250)
        {//earlyShift

        }
        else if (rpmOffset > -250)
        {//perfectShift
            showText(launch[1], 3);
        }
        else if (rpmOffset > -1250)
        {//goodshift
            showText(launch[0], 3);
        }
        else
        {//lateshift
        }
    }

    private void setupTopPanel(GameObject root)
    {
        // Reads uiPanel rather than the root argument, so Init must assign uiPanel before calling
        // this.
        top = uiPanel.transform.Find("Racing-lauch_lauch_top").gameObject;
        label_GameTime = top.transform.Find("Racing-lauch_lauch_01").gameObject.GetComponent<UILabel>();

        progress_myCar = top.transform.Find("Racing-lauch_jdt01").gameObject.GetComponent<UISprite>();
        progress_otherCar = top.transform.Find("Racing-lauch_jdt03").gameObject.GetComponent<UISprite>();
    }

    /// <summary>
    /// time is an increment added per call, not an absolute value. The label is redrawn with three
    /// decimals, so 12.3456 shows as 12.346.
    /// </summary>
    public void onGameTimeChange(float time)
    {
        gameTime += time;
        label_GameTime.text = gameTime.ToString("f3");
    }

    /// <summary>
    /// The value goes straight into fillAmount, so it is expected as a fraction from 0 to 1.
    /// </summary>
    public void onMyCarProgress(float progress)
    {
        progress_myCar.fillAmount = progress;
    }

    public void onMatchCarProgress(float progress)
    {
        progress_otherCar.fillAmount = progress;
    }
    #region Show
    /// <summary>
    /// Puts every race element back into its pre-start state and restarts the intro tweens.
    /// </summary>
    public override void Show()
    {
        base.Show();
        
        // Input stays locked until OnFinishAnim ends the intro.
        isAnim = true;
        SingletonObject<UIManager>.Instance.StartCoroutine(OnFinishAnim());

        for (int i = 0; i < point_indicator.Length; i++)
        {
            point_indicator[i].active = false;
        }

        label_GameTime.text = "" + 0.0f.ToString("f3");
        m_CountdownGroup.SetActiveRecursively(false);

        for (int i = 0; i < shift.Length; i++)
        {
            shift[i].SetActiveRecursively(false);
        }
        for (int i = 0; i < launch.Length; i++)
        {
            launch[i].SetActiveRecursively(false);
        }

        // Skid and nitro gauges are forced off and the N2O button's tween is stopped. The fifth
        // light's blink from a previous race is also stopped.
        setSkid(false);
        setN2o(false);
        N2o.SetActiveRecursively(false);
        top.active = true;
        gameTime = 0;
        label_gear.text = "1";
        progress_myCar.fillAmount = 0.0f;
        progress_otherCar.fillAmount = 0.0f;
        gearTip.SetActiveRecursively(false);
        
        ReplayTweenAnimation();
        

        N2oButton.GetComponent<UITweener>().enabled = false;
        if (point_indicator[4].GetComponent<TweenAlpha>().enabled)
        {
            point_indicator[4].GetComponent<TweenAlpha>().enabled = false;
        }
        
        HideScreen();
        ActiveNitroState(false);

        // The N2O button is active and white only when part slot 3 of the current car is nonzero
        // and the race is not Daily. Otherwise it is greyed and hidden.
        if (DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[3] == 0 || SingletonObject<GameManager>.Instance.raceMode == RacingMode.Daily)
        {
            N2oButton.GetComponent<UISprite>().color = nitroDisableColor;
            N2oButton.active = false;
        }
        else
        {
            N2oButton.GetComponent<UISprite>().color = Color.white;
            N2oButton.active = true;
        }

        float initRotation = 15;            //不要压指针
        if (!greenPointer.gameObject.active)
        {
            greenPointer.gameObject.SetActiveRecursively(true);
        }
        // The needle starts at 15 degrees and turns 210 degrees across 0 to 9000 RPM, so a PerfectLaunchRpm of
        // 4500 gives 15 - 105 = -90.
        greenPointer.localEulerAngles = new Vector3(0, 0, initRotation - SingletonObject<CarManager>.Instance.GetCarMove.m_Car.getPhysics().PerfectLaunchRpm / 9000.0f * 210.0f);
        label_tacho.gameObject.active = false;
    }

    /// <summary>
    /// Restarts the slide-in tweens of the dashboard, gas button, top bar and the N2O button's
    /// parent group.
    /// </summary>
    private void ReplayTweenAnimation()
    {
        GameDefine.RePlayTweenAnim(m_DashBoardGroup);
        GameDefine.RePlayTweenAnim(button_gas);
        GameDefine.RePlayTweenAnim(top);
        GameDefine.RePlayTweenAnim(N2oButton.transform.parent.gameObject);
    }

    /// <summary>
    /// 第二次进入行车界面时切换变速箱或离合器后第一次进入行车界面时，行车界面各面板的tweenanchor坐标不会复原，
    /// 该方法是手动复原各面板的tweenanchor
    /// </summary>
    public void RepositionTweenAnchor()
    {
        // Resets the same four groups as ReplayTweenAnimation, each to its tween's starting
        // anchor.
        TweenAnchor dashBoardGpAnchor = m_DashBoardGroup.GetComponent<TweenAnchor>();
        dashBoardGpAnchor.ResetToBeginning();
        TweenAnchor buttonGasAnchor = button_gas.GetComponent<TweenAnchor>();
        buttonGasAnchor.ResetToBeginning();
        TweenAnchor topAnchor = top.GetComponent<TweenAnchor>();
        topAnchor.ResetToBeginning();
        TweenAnchor bgParentAnchor = N2oButton.transform.parent.GetComponent<TweenAnchor>();
        bgParentAnchor.ResetToBeginning();
    }

    #endregion
    /// <summary>
    /// Only one prompt is visible at a time. The one held in label_text is hidden before lt is
    /// shown, its tween replayed and time stored in text_time.
    /// </summary>
    public void showText(GameObject lt, float time)
    {
        if (label_text != null)
        {
            label_text.SetActiveRecursively(false);
        }
        label_text = lt;
        lt.SetActiveRecursively(true);
        GameDefine.RePlayTweenAnim(lt);
        text_time = time;
    }

    /// <summary>
    /// Sets the shift-light index from 0 to 5 and handles the gear tip, the blinking fifth light
    /// and the step 3 and 4 course prompts. It then redraws the lights.
    /// </summary>
    public void changePoint(int index)
    {
        // The gear tip and the fifth light's blink appear only while Running from course step 5
        // on. Otherwise the blink is stopped.
        if (SingletonObject<CarManager>.Instance.GetCarMove.RacingState == RacingState.Running && DataManager.Instance.dataPlayerInfo.m_CourseIndex >= 5)
        {
            if (!SingletonObject<CarManager>.Instance.GetCarMove.IsMaxGear())
            {
                // The tip appears when the index rises to 4, since k_PointIndicator still holds
                // the previous lower value. It also appears at index 5 in first gear. It never
                // appears in top gear.
                if (index == 4 && !gearTip.active && k_PointIndicator < index)
                {
                    gearTip.SetActiveRecursively(true);
                }

                if (SingletonObject<CarManager>.Instance.GetCarMove.GetGear() == 1 && index > 4 && !gearTip.active)
                {
                    gearTip.SetActiveRecursively(true);
                }
            }

            if (index == 5 && point_indicator[4].GetComponent<TweenAlpha>().enabled == false)
            {
                point_indicator[4].GetComponent<TweenAlpha>().enabled = true;
            }
        }
        else
        {
            if (point_indicator[4].GetComponent<TweenAlpha>().enabled)
            {
                point_indicator[4].GetComponent<TweenAlpha>().enabled = false;
            }
        }

        // On a change of index, while Running and before the camera end time, step 4 prompts when
        // the index becomes 4. Step 3 prompts at 4 or 5.
        if (k_PointIndicator != index)
        {
            k_PointIndicator = index;

            if (SingletonObject<CarManager>.Instance.GetCarMove.RacingState == RacingState.Running && !SingletonObject<CarManager>.Instance.GetCarMove.IsCameraEndTime())
            {
                if (index == 4)
                {
                    if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 4)
                    {
                        Singleton<UICourse>.Instance.ShowNextCourseAndPauseGame();
                    }
                }

                if (index >= 4)
                {
                    if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 3)
                    {
                        Singleton<UICourse>.Instance.ShowNextCourseAndPauseGame();
                    }
                }
            }
        }
        else
        {
            // Without a change, step 3 still prompts at 4 or 5 on each call while Running. This
            // branch has no camera end time check.
            if (SingletonObject<CarManager>.Instance.GetCarMove.RacingState == RacingState.Running)
            {
                if (index >= 4)
                {
                    if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 3)
                    {
                        Singleton<UICourse>.Instance.ShowNextCourseAndPauseGame();
                    }
                }
            }
        }

        // Lights below index turn on, so index 3 lights 0 to 2. At index 5 all five turn on but
        // light 3 is switched off again, leaving 0, 1, 2 and the blinking 4.
        for (int i = 0; i < point_indicator.Length; i++)
        {
            if (i < index)
            {
                point_indicator[i].active = true;
            }
            else
            {
                point_indicator[i].active = false;
            }
            if (index >= 5)
            {
                point_indicator[3].active = false;

            }
        }
		

    }

    /// <summary>
    /// Grades the shift by the light index at the moment of the press: 4 perfect, 3 good, 2 early,
    /// 5 late. Only perfect and good shifts add to the game stats. Indexes 0 and 1 show nothing.
    /// </summary>
    public void onGearClick(int current_gear)
    {
        label_gear.text = current_gear.ToString();
        switch (k_PointIndicator)
        {
            case 4:
                showText(shift[2], 3);
                SingletonObject<GameManager>.Instance.m_gameInfo.m_perfectShiftTime++;
                break;
            case 3:
                showText(shift[1], 3);
                SingletonObject<GameManager>.Instance.m_gameInfo.m_goodShiftTime++;
                break;
            case 2:
                showText(shift[0], 3);
                break;
            case 5:
                showText(shift[3], 3);
                break;
            default:
                break;
        }

    }


    /// <summary>
    /// The tweener's enabled flag is the state, so repeated calls with the same value leave a
    /// running tween alone.
    /// </summary>
    public void setSkid(bool state)
    {
        if(state)
        {
            if(!dahua.GetComponent<UITweener>().enabled)
            {
                dahua.color = dahuaActiveColor;
                dahua.GetComponent<UITweener>().enabled = true;
                GameDefine.RePlayTweenAnim(dahua.gameObject);
            }

        }
        else
        {
            if(dahua.GetComponent<UITweener>().enabled)
            {
                dahua.color = dahuaDisActiveColor;
                dahua.GetComponent<UITweener>().enabled = false;
            }
        }
    }

    public void setN2o(bool state)
    {
        if (state)
        {
            // Orange: the Color arguments are 0–1 floats.
            N2o.GetComponent<UISprite>().color = new Color(1f, 144 / 255f, 0);
        }
        else
        {
            N2o.GetComponent<UISprite>().color = new Color(255, 255, 255);
        }
    }

    /// <summary>
    /// NGUI routes taps through the collider, so disabling it blocks nitro clicks while the button
    /// stays visible.
    /// </summary>
    public void setN2oButton(bool state)
    {
        N2oButton.GetComponent<BoxCollider>().enabled = state;
    }

    private void OnUpdate()
    {
        switch(SingletonObject<CarManager>.Instance.GetCarMove.RacingState)
        {
            case RacingState.ShowTime:
                break;
            case RacingState.StartEngine:
                
                break;
            case RacingState.CountDown:
                
                break;
            case RacingState.Running:
               
                break;
            case RacingState.FinalPhase:
                
                break;
            case RacingState.Concllusion:
                break;
        }
    }
}
}
