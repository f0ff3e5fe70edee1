/*
 * Runs one drag race as a state machine stepped by Update. InitRace takes the vehicles, the
 * opponent's finish time, the length and the payouts from the tutorial or the chosen mode, builds
 * both cars on its first call, puts them at their start and enters ShowTime. Update then goes
 * through StartEngine, CountDown, Running and FinalPhase, and EndRace sets Concllusion, pays,
 * saves progress and opens the result screen; Quit calls it early. The racing UI's calls for gas,
 * nitro, gear and view act on the same Usercar and fields that Update reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using belviren;

/// <summary>
/// The race controller: each frame it runs show-time, engine start, the countdown, the run, the
/// finish and the result. The opponent is time-driven: it starts from rest and covers the length
/// in its time at a constant acceleration.
/// </summary>
public class CarMove : MonoBehaviour
{
    /// <summary>
    /// Seconds of ShowTime before the engine starts and the loading screen is hidden.
    /// </summary>
    private const float SHOW_TIME = 1.5f;
    /// <summary>
    /// Seconds of countdown; the digit shown is the whole seconds left.
    /// </summary>
    private const float COUNT_TIME = 4f;
    /// <summary>
    /// Seconds after the player crosses the line before the winner is decided and shown.
    /// </summary>
    private const float FINAL_TIME = 2f;
    /// <summary>
    /// Fraction of the length after which IsCameraEndTime is true, e.g. 380 of 400.
    /// </summary>
    private const float END_CAMERA = 0.95f;
    /// <summary>
    /// Damage added to the current car after each finished race outside Daily and the tutorial,
    /// capped at 100.
    /// </summary>
    private const float DAMAGE = 10f;
    /// <summary>
    /// Share of the won prize paid again as assist while an agent is hired, e.g. a 1000 prize gives
    /// 500.
    /// </summary>
    private const float ASSIST = 0.5f;
    /// <summary>
    /// Degrees added to the field of view by ChangeFov; Drive takes off this many per second, so
    /// one kick fades in one second.
    /// </summary>
    private const float FOV_KICK = 8f;

    /// <summary>
    /// Null until the first InitRace, which uses that to know it must build the cars.
    /// </summary>
    public Usercar m_Car;
    private RacingState m_State;
    private CarShapeBase m_Competitor;
    /// <summary>
    /// Start positions, read once on the first build and restored on every restart.
    /// </summary>
    private Vector3 m_PlayerStart;
    private Vector3 m_CompetitorStart;
    /// <summary>
    /// Track length: 400 unless the mode's row sets it; exactly 400 selects the quarter records in
    /// EndRace.
    /// </summary>
    private float m_Length;
    /// <summary>
    /// The opponent's finish time; both its motion in Drive and the winner test use it.
    /// </summary>
    private float m_MatchTime;
    /// <summary>
    /// Shared timer, reset on entering each timed state.
    /// </summary>
    private float m_Timer;
    private float m_RaceTime;
    /// <summary>
    /// Race time at which the player crossed the line; 0 until then.
    /// </summary>
    private float m_PlayerTime;
    private float m_NitroTime;
    private float m_BaseFov;
    /// <summary>
    /// Extra field of view now applied, falling back to 0.
    /// </summary>
    private float m_Fov;
    private int m_GMax;
    private int m_Prize;
    private int m_LaunchCash;
    private int m_PerfectCash;
    private int m_GoodCash;
    private int m_WinExp;
    private int m_LoseExp;
    private string m_PlayerCarId;
    private string m_PlayerName;
    private string m_MatchCarId;
    private string m_MatchName;
    private bool m_Course;
    private bool m_NitroGuide;

    public RacingState RacingState
    {
        get { return m_State; }
        set { m_State = value; }
    }

    /// <summary>
    /// Ends a race that is still on as a quit (the pause menu's Quit, through UIManager.OnQuitGame).
    /// </summary>
    public void Quit()
    {
        // None and Concllusion are skipped, so only a race in progress is ended, and it is booked
        // once.
        if (m_State != RacingState.None && m_State != RacingState.Concllusion)
        {
            EndRace(RacingConclusion.Quit);
        }
    }

    private CarShapeData Shape(string vehicleId, string color, string hub, string tail, string license, string text)
    {
        // The array goes in colour, hub, tail, licence, text order; the vehicle id is not part of
        // it.
        CarShapeData shape = new CarShapeData(new string[5] { color, hub, tail, license, text });
        shape.m_Vehicle_ID = vehicleId;
        return shape;
    }

    /// <summary>
    /// Sets the race of the chosen mode up from the start (also on restart).
    /// </summary>
    public void InitRace()
    {
        DataManager data = DataManager.Instance;
        GameManager game = SingletonObject<GameManager>.Instance;
        CarManager cars = SingletonObject<CarManager>.Instance;
        DataPlayerInfo player = data.dataPlayerInfo;
        // A fresh GameInfo holds this race's launch and shift counts, which EndRace reads.
        game.m_gameInfo = new GameInfo();
        // The tutorial race is used while the tutorial is unfinished and its index is below 8; it
        // overrides the chosen mode.
        m_Course = !player.m_IsFinishCourse && player.m_CourseIndex < 8;
        DataVehicleOne vehicle = data.dataVehicle.VehicleNow;
        CarShapeData shape = data.dataCarInfo.carInfoNow.m_carShapeData;
        CarShapeData match = null;
        m_PlayerName = player.m_Player_name;
        // Payouts start at zero, so the tutorial and modes that set only some of them pay nothing
        // for the rest.
        m_Prize = m_LaunchCash = m_PerfectCash = m_GoodCash = m_WinExp = m_LoseExp = 0;
        m_Length = 400;
        if (m_Course)
        {
            PlayerCarDataForCourse p = game.playerDataCourseInfo;
            CompetitorCarDataForCourse c = game.competitorDataCourseInfo;
            vehicle = data.dataVehicle.GetCourseVehicle();
            // The tutorial cars always use "Tail_01" and take their shown names from their licence
            // text.
            shape = Shape(p.Vehicle_ID, p.Color_main, p.Hub, "Tail_01", p.License, p.License_txt);
            match = Shape(c.Vehicle_ID, c.Color_main, c.Hub, "Tail_01", c.License, c.License_txt);
            m_MatchTime = c.Time;
            m_PlayerName = p.License_txt;
            m_MatchName = c.License_txt;
        }
        else if (game.raceMode == RacingMode.Career)
        {
            DataModeCareerOne row = data.dataModeCareer.m_ModeCareerNow;
            match = row.m_carShapeData;
            m_MatchTime = row.m_Time;
            m_Length = row.m_Mode_length;
            m_Prize = row.m_Prize;
            m_LaunchCash = row.m_PerfectLaunch;
            m_PerfectCash = row.m_PerfectShift;
            m_GoodCash = row.m_GoodShift;
            m_WinExp = row.m_Victory_exp;
            m_LoseExp = row.m_Failure_exp;
            m_MatchName = data.dataCharacter.characterDic[row.m_Character_ID].m_Name;
        }
        else if (game.raceMode == RacingMode.Regular)
        {
            DataModeRegularOne row = game.RegularNow();
            match = data.dataVehicle.getOneVehicle(row.m_Vehicle_id).m_carShapeData;
            // Degree 1 is easy, 3 hard and anything else normal; e.g. degree 2 takes m_Time_normal
            // and m_Prize_Normal.
            m_MatchTime = game.m_reqularDegree == 1 ? row.m_Time_Easy : game.m_reqularDegree == 3 ? row.m_Time_Hard : row.m_Time_normal;
            m_Prize = game.m_reqularDegree == 1 ? row.m_Prize_Easy : game.m_reqularDegree == 3 ? row.m_Prize_Hard : row.m_Prize_Normal;
            m_Length = row.m_Mode_length;
            m_LaunchCash = row.m_PerfectLaunch;
            m_PerfectCash = row.m_PerfectShift;
            m_GoodCash = row.m_GoodShift;
            m_WinExp = row.m_Victory_exp;
            m_LoseExp = row.m_Failure_exp;
        }
        else if (game.raceMode == RacingMode.Daily)
        {
            DataModeDailyOne row = data.dataModeDaily.m_ModeDailyNow;
            vehicle = data.dataVehicle.getOneVehicle(row.m_Vehicle_ID);
            // Daily races fix the player's car as well as the opponent's.
            shape = row.m_carShapeData;
            match = Shape(row.m_Vehicle_ID_OP, row.m_Color_Main_OP, row.m_Hub_OP, row.m_Tail_OP, row.m_License_OP, row.m_License_Text_OP);
            m_MatchTime = row.m_Time;
            m_Length = row.m_Mode_Length;
            // The daily prize is a count, paid as cash or gold by the reward type in EndRace.
            m_Prize = data.dataModeDailyReward.m_ModeDailyRewardNow.m_Count;
        }
        else if (game.raceMode == RacingMode.Underground)
        {
            ServerManager server = SingletonObject<ServerManager>.Instance;
            match = server.GetMatchPlayerCarShapeData();
            m_MatchTime = server.GetMatchPlayerRacingTime();
            m_MatchName = server.matcherRace.User.Name;
            // The underground prize depends on the vehicle's level and the run's current win
            // count.
            m_Prize = data.dataModeUnderground.getCash(vehicle.m_Vehicle_level, player.m_Player_underNum);
        }
        // While no name is held, the opponent vehicle's own name is shown.
        if (m_MatchName == null)
        {
            m_MatchName = data.dataVehicle.getOneVehicle(match.m_Vehicle_ID).m_Vehicle_name;
        }
        m_PlayerCarId = shape.m_Vehicle_ID;
        m_MatchCarId = match.m_Vehicle_ID;
        m_NitroTime = vehicle.m_Nitro_time;
        m_GMax = vehicle.m_GMax;
        // Only the first call builds the cars; a restart reuses them, so the boosts below are
        // applied only at that first build.
        if (m_Car == null)
        {
            m_PlayerStart = cars.m_PlayerCar.transform.localPosition;
            m_CompetitorStart = cars.m_CompetitorCar.transform.localPosition;
            m_BaseFov = cars.m_Camera.GetComponent<Camera>().fieldOfView;
            m_Car = new Usercar(cars.m_PlayerCar, cars.m_Camera, shape, vehicle, data.dataCarInfo.carInfoNow);
            if (game.raceMode == RacingMode.Underground)
            {
                // The all-boost, while it runs, turns on all four.
                bool all = player.m_Player_itemAll == 1;
                m_Car.getPhysics().Boost(all || player.m_Player_item1 == 1, all || player.m_Player_item2 == 1, all || player.m_Player_item3 == 1, all || player.m_Player_item4 == 1);
            }
            m_Competitor = new CarShapeBase(cars.m_CompetitorCar, match, cars.m_Camera, false, true);
        }
        // Restarts put both cars back at the positions read on the first call.
        cars.m_PlayerCar.transform.localPosition = m_PlayerStart;
        cars.m_CompetitorCar.transform.localPosition = m_CompetitorStart;
        m_Car.reset();
        m_Timer = m_RaceTime = m_PlayerTime = m_Fov = 0;
        m_NitroGuide = false;
        // ShowTime begins with a zeroed timer; the racing UI and the waiting sound start with it.
        m_State = RacingState.ShowTime;
        Singleton<UIRacing>.Instance.Show();
        SingletonObject<AudioManager>.Instance.GameWaitStart();
    }

    private float Distance
    {
        get { return SingletonObject<CarManager>.Instance.m_PlayerCar.transform.localPosition.x - m_PlayerStart.x; }
    }

    void Update()
    {
        float dt = Time.deltaTime;
        UIRacing ui = Singleton<UIRacing>.Instance;
        AudioManager audio = SingletonObject<AudioManager>.Instance;
        switch (m_State)
        {
            case RacingState.ShowTime:
                m_Timer += dt;
                if (m_Timer >= SHOW_TIME)
                {
                    Singleton<UILoading>.Instance.Hide();
                    m_Car.startEngine();
                    m_State = RacingState.StartEngine;
                }
                break;
            case RacingState.StartEngine:
                // The tutorial starts the countdown at its gas step.
                if (!m_Course || DataManager.Instance.dataPlayerInfo.m_CourseIndex >= 3)
                {
                    ui.beginCountdown();
                    m_Timer = 0;
                    m_State = RacingState.CountDown;
                }
                break;
            case RacingState.CountDown:
                // The car is updated during the countdown too, so revving moves the RPM before
                // launch.
                m_Car.UpdateUserCar(dt, m_State);
                m_Timer += dt;
                // How far the RPM is from the perfect launch RPM, passed to the UI at each
                // countdown step and at go.
                float offset = m_Car.getPhysics().getCurrentRPM() - m_Car.getPhysics().PerfectLaunchRpm;
                if (m_Timer < COUNT_TIME)
                {
                    // The cast floors the seconds left: timer 0.3 shows 3, 1.2 shows 2, 3.5 shows
                    // 0.
                    ui.countdown((int)(COUNT_TIME - m_Timer), offset);
                    break;
                }
                ui.readyToGo(offset);
                audio.ContestReadyToGo();
                m_Car.startRunning();
                // Nitro is armed at go only when its button is active.
                if (ui.N2oButton.active)
                {
                    ui.ActiveNitroState(true);
                }
                m_State = RacingState.Running;
                break;
            case RacingState.Running:
            case RacingState.FinalPhase:
                m_Car.UpdateUserCar(dt, m_State);
                m_RaceTime += dt;
                Drive(dt, ui, audio);
                break;
        }
    }

    private void Drive(float dt, UIRacing ui, AudioManager audio)
    {
        CarManager cars = SingletonObject<CarManager>.Instance;
        // The opponent covers L·(t/T)², constant acceleration from rest: with L 400 and T 10 it is
        // at 100 at t 5 and at 400 at t 10, and it keeps going after.
        float matchDistance = m_Length * (m_RaceTime / m_MatchTime) * (m_RaceTime / m_MatchTime);
        cars.m_CompetitorCar.transform.localPosition = m_CompetitorStart + new Vector3(matchDistance, 0, 0);
        // The magnitude is 2L·t/T², the opponent's speed at t, e.g. 40 at t 5 for L 400 and T 10,
        // so its tyres turn with its speed.
        m_Competitor.RotateTire(-2 * m_Length * m_RaceTime / (m_MatchTime * m_MatchTime));
        ui.onMatchCarProgress(Mathf.Min(1, matchDistance / m_Length));
        ui.text_time -= dt;
        // A toast label is hidden once its time has run out.
        if (ui.text_time <= 0 && ui.label_text != null && ui.label_text.active)
        {
            ui.label_text.SetActiveRecursively(false);
        }
        // The kick shrinks by FOV_KICK per second back toward the base view, never below it.
        if (m_Fov > 0)
        {
            m_Fov = Mathf.Max(0, m_Fov - FOV_KICK * dt);
            cars.m_Camera.GetComponent<Camera>().fieldOfView = m_BaseFov + m_Fov;
        }
        if (m_Car.IsUsedN2o && m_Car.m_N2o_time <= 0)
        {
            // Once nitro time is spent its looping sound is stopped; this runs on each later frame
            // as well.
            audio.Stop_no2_2_Sound();
        }
        if (m_State == RacingState.FinalPhase)
        {
            // FinalPhase waits FINAL_TIME, then the lower time wins and a tie goes to the
            // opponent; the return skips the player's progress, engine sound and line checks.
            m_Timer += dt;
            if (m_Timer >= FINAL_TIME)
            {
                EndRace(m_PlayerTime < m_MatchTime ? RacingConclusion.Player : RacingConclusion.Competitor);
            }
            return;
        }
        ui.onGameTimeChange(dt);
        ui.onMyCarProgress(Mathf.Min(1, Distance / m_Length));
        audio.carRunning(m_Car.getPhysics().getCurrentRPM(), m_Car.getPhysics().getMaxRPM() / 2, m_Car.getPhysics().getMaxRPM());
        // The nitro guide is shown once a race, after the first second, only while the nitro
        // button is active and the guide is at step 3.
        if (!m_NitroGuide && m_RaceTime > 1 && ui.N2oButton.active && SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid == Racing_N2OGuid.NtoRacingGuidStep3)
        {
            m_NitroGuide = true;
            Singleton<UICourse>.Instance.ShowNitroCourse();
        }
        // Crossing records the player's time and starts FinalPhase with the timer reset.
        if (Distance >= m_Length)
        {
            m_PlayerTime = m_RaceTime;
            audio.PlayCrossLineSound();
            m_Timer = 0;
            m_State = RacingState.FinalPhase;
        }
    }

    /// <summary>
    /// Pays and books the race by mode, then shows the result.
    /// </summary>
    private void EndRace(RacingConclusion result)
    {
        // Set first so Update stops driving and Quit has no further effect.
        m_State = RacingState.Concllusion;
        AudioManager audio = SingletonObject<AudioManager>.Instance;
        audio.StopRaceSoundsForConclusion();
        audio.StopCarSound();
        audio.GameWaitStop();
        audio.Stop_no2_2_Sound();
        audio.PlayFX_UI_Conclusion();
        Singleton<UIRacing>.Instance.Hide();
        DataManager data = DataManager.Instance;
        DataPlayerInfo player = data.dataPlayerInfo;
        GameManager game = SingletonObject<GameManager>.Instance;
        GameInfo info = game.m_gameInfo;
        bool quit = result == RacingConclusion.Quit;
        bool win = result == RacingConclusion.Player;
        // Only a win pays the prize; the bonuses are counts times the per-item cash, e.g. 2
        // perfect shifts at 50 give 100, and all are zero on a quit.
        int prize = win ? m_Prize : 0;
        int launch = quit ? 0 : info.m_perfectLaunchTime * m_LaunchCash;
        int perfect = quit ? 0 : info.m_perfectShiftTime * m_PerfectCash;
        int good = quit ? 0 : info.m_goodShiftTime * m_GoodCash;
        int assist = 0;
        if (!m_Course && !quit && player.m_AgentType > 0)
        {
            // Assist is half the prize actually won, so a loss adds nothing; each race uses one of
            // the agent's races, and the agent ends with the last, e.g. count 1 becomes type 0,
            // count 0.
            assist = (int)(prize * ASSIST);
            player.UpdateAgentTypeAndRacingCount(player.m_RacingCount > 1 ? player.m_AgentType : 0, player.m_RacingCount - 1);
        }
        int cash = launch + perfect + good + assist;
        // The tutorial pays only its bonuses, books no mode progress and adds no damage.
        if (!m_Course)
        {
            switch (game.raceMode)
            {
                case RacingMode.Career:
                    cash += prize;
                    data.dataModeCareer.RefreshCareerNowRaced();
                    // The chapter goes up on a win only while the career table holds the key
                    // chapter + 2.
                    if (win && data.dataModeCareer.m_ModeCareerAll.ContainsKey(player.m_Player_chapter + 2))
                    {
                        player.m_Player_chapter++;
                        player.DataPlayerInfoUpdate("Player_chapter", player.m_Player_chapter);
                    }
                    break;
                case RacingMode.Regular:
                    cash += prize;
                    if (win)
                    {
                        int degree = game.m_reqularDegree;
                        // The next step of the played difficulty, stored only up to 5 and only if
                        // the regular table has it at the player's level.
                        int progress = (degree == 1 ? player.m_Player_easy : degree == 3 ? player.m_Player_hard : player.m_Player_normal) + 1;
                        if (progress <= 5 && data.dataModeRegular.m_ModeRegularAll.ContainsKey(new KeyValuePair<int, int>(player.m_Player_level, progress)))
                        {
                            if (degree == 1) player.m_Player_easy = progress;
                            else if (degree == 3) player.m_Player_hard = progress;
                            else player.m_Player_normal = progress;
                            player.DataPlayerInfoUpdate(degree == 1 ? "Player_easy" : degree == 3 ? "Player_hard" : "Player_normal", progress);
                        }
                    }
                    break;
                case RacingMode.Daily:
                    if (!quit)
                    {
                        // A finished daily race sets the next one a day of ticks after the current
                        // UTC time.
                        player.UpdateDailyTargetCDTime(SingletonObject<LocalDataManager>.Instance.UTCTime + TimeSpan.TicksPerDay);
                        // The daily index moves to the next existing key or wraps to 1.
                        player.m_Daily_Mode_Process = data.dataModeDaily.m_ModeDailyAll.ContainsKey(player.m_Daily_Mode_Process + 1) ? player.m_Daily_Mode_Process + 1 : 1;
                        player.DataPlayerInfoUpdate("Daily_Mode_Process", player.m_Daily_Mode_Process);
                    }
                    // Prize is 0 unless the race was won; a won prize goes to cash or, for any
                    // other reward type, to gold.
                    if (data.dataModeDailyReward.m_ModeDailyRewardNow.m_Reward_type == "Cash")
                    {
                        cash += prize;
                    }
                    else
                    {
                        player.AddGold(prize);
                    }
                    break;
                case RacingMode.Underground:
                    if (win)
                    {
                        // A win adds the prize to the unbanked underground winnings instead of to
                        // cash.
                        player.m_Player_underCash += prize;
                        player.m_Player_underNum++;
                    }
                    else
                    {
                        // A lost or quit race ends the run: the wins, the unbanked winnings and the ticket go.
                        player.m_Player_underCash = player.m_Player_underNum = player.m_Player_underTicket = 0;
                        player.refreshUndergroundTicket();
                    }
                    player.DataPlayerInfoUpdate("Player_underCash", player.m_Player_underCash);
                    player.DataPlayerInfoUpdate("Player_underNum", player.m_Player_underNum);
                    // The single boosts are used up by the race they ran in.
                    player.m_Player_item1 = UseUp(player, "Player_item1", player.m_Player_item1);
                    player.m_Player_item2 = UseUp(player, "Player_item2", player.m_Player_item2);
                    player.m_Player_item3 = UseUp(player, "Player_item3", player.m_Player_item3);
                    player.m_Player_item4 = UseUp(player, "Player_item4", player.m_Player_item4);
                    break;
            }
            // Each finished race outside Daily adds DAMAGE, capped at 100, e.g. 95 becomes 100.
            if (!quit && game.raceMode != RacingMode.Daily)
            {
                DataCarInfoOne car = data.dataCarInfo.carInfoNow;
                data.dataCarInfo.UpdateCarDamageInfo(Mathf.Min(100, car.m_Damage + DAMAGE), car.m_Vehicle_ID);
            }
        }
        // Everything paid as cash lands here, the tutorial's bonuses included; the underground
        // prize does not, since it went to the winnings.
        player.AddCash(cash);
        // Top speed times 3.6, the m/s-to-km/h factor, used for the records and the result screen.
        float maxV = m_Car.GetMaxCarSpeed() * 3.6f;
        if (!quit)
        {
            player.m_RaceCount++;
            player.DataPlayerInfoUpdate("RaceCount", player.m_RaceCount);
            player.m_WinCount += win ? 1 : 0;
            player.DataPlayerInfoUpdate("WinCount", player.m_WinCount);
            player.m_Player_exp += win ? m_WinExp : m_LoseExp;
            // A full level bar (level x 1000) raises the level, while Regular has races for the next one.
            while (player.m_Player_exp >= player.m_Player_level * 1000 && data.dataModeRegular.m_ModeRegularAll.ContainsKey(new KeyValuePair<int, int>(player.m_Player_level + 1, 0)))
            {
                player.m_Player_exp -= player.m_Player_level * 1000;
                player.m_Player_level++;
            }
            player.DataPlayerInfoUpdate("Player_exp", player.m_Player_exp);
            player.DataPlayerInfoUpdate("Player_level", player.m_Player_level);
            bool quarter = m_Length == 400;
            float best = quarter ? player.m_BestTime_1_4 : player.m_BestTime_1_2;
            // A negative best means none is saved yet.
            if (best < 0 || m_PlayerTime < best)
            {
                if (quarter) player.m_BestTime_1_4 = m_PlayerTime;
                else player.m_BestTime_1_2 = m_PlayerTime;
                player.DataPlayerInfoUpdate(quarter ? "BestTime_1_4" : "BestTime_1_2", m_PlayerTime);
            }
            if (maxV > (quarter ? player.m_TopSpeed_1_4 : player.m_TopSpeed_1_2))
            {
                if (quarter) player.m_TopSpeed_1_4 = maxV;
                else player.m_TopSpeed_1_2 = maxV;
                player.DataPlayerInfoUpdate(quarter ? "TopSpeed_1_4" : "TopSpeed_1_2", maxV);
            }
        }
        UIConclusion conclusion = Singleton<UIConclusion>.Instance;
        conclusion.SetPlayerCarID(m_PlayerCarId);
        conclusion.SetOtherCarID(m_MatchCarId);
        conclusion.SetName(result, m_PlayerName, m_MatchName);
        // The opponent's top speed is its final speed 2L/T times 3.6: L 400 and T 10 give 80,
        // shown as 288.
        conclusion.Show(m_PlayerTime, m_MatchTime, maxV, 2 * m_Length / m_MatchTime * 3.6f, (int)game.raceMode, result);
        conclusion.RefreshRewardData(prize, launch, perfect, good, assist);
        if (m_Course)
        {
            // The tutorial goes on to its next step after the result.
            Singleton<UICourse>.Instance.ShowNextCourse();
        }
    }

    // An active boost (state 1) goes back to its gold price (state 0), saved.
    private static int UseUp(DataPlayerInfo player, string column, int state)
    {
        // Any state but 1 is returned unchanged and not saved.
        if (state != 1)
        {
            return state;
        }
        player.DataPlayerInfoUpdate(column, 0);
        return 0;
    }

    public void onGasPressed(bool state)
    {
        m_Car.pressGas(state);
        // Pressing gas at tutorial step 3 hides that step's gas tip.
        if (state && m_Course && DataManager.Instance.dataPlayerInfo.m_CourseIndex == 3)
        {
            Singleton<UICourse>.Instance.HideGasTipIcon();
        }
    }

    public bool CanAccelerate()
    {
        return m_Car.CanAccelerate();
    }

    public void Accelerate()
    {
        m_Car.Accelerate();
    }

    public void ChangeFov()
    {
        m_Fov = FOV_KICK;
    }

    public int GetGear()
    {
        return m_Car.GetGear();
    }

    public bool IsMaxGear()
    {
        // True once the gear reaches m_GMax, the vehicle's top gear.
        return m_Car.GetGear() >= m_GMax;
    }

    public bool IsCameraEndTime()
    {
        return m_State == RacingState.FinalPhase || Distance >= m_Length * END_CAMERA;
    }

    public void UseNitrogen()
    {
        // A second use while IsUsedN2o is set does nothing.
        if (m_Car.IsUsedN2o)
        {
            return;
        }
        m_Car.IsUsedN2o = true;
        // Nitro lasts the vehicle's nitro time; Drive stops its sound when that runs out.
        m_Car.m_N2o_time = m_NitroTime;
        Singleton<UIRacing>.Instance.ActiveNitroState(false);
        SingletonObject<AudioManager>.Instance.Play_no2_1_Sound();
        SingletonObject<AudioManager>.Instance.Play_no2_2_Sound();
    }
}
