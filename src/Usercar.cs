/*
 * Controls the player's car during a race. UpdateUserCar picks what to do from the race state and
 * asks the Newton physics object for RPM or speed. It then moves the car body along its local x
 * axis, spins the tyres and refreshes the speed label, tachometer and effects on the racing UI.
 * CountDown only revs the engine from the stored gas state; Running and FinalPhase advance physics
 * through updateCar, and only Running refreshes the tachometer. startRunning records the launch
 * RPM that updateTacho uses in first gear, and reset returns physics, nitrous and effects to their
 * starting state.
 */
using UnityEngine;
using belviren;

public class Usercar : CarMovementBase
{
    [SerializeField]
    private Newton m_Physics;

    private CarShapeBase m_CarShape;

    /// <summary>
    /// RPM captured in startRunning and zeroed by reset; updateTacho's first-gear jitter branch
    /// needs it within 1 of the maximum RPM.
    /// </summary>
    private float m_LaunchRpm;
    private bool m_bIsPerfectStart;
    /// <summary>
    /// Seconds of nitrous left. While it is above zero, updateSpeed is told nitrous is active.
    /// updateCarEffect counts it down only outside Daily mode.
    /// </summary>
    public float m_N2o_time;
    private bool m_isUsedN2o;

    public Usercar(GameObject carBodyParent,GameObject cam,CarShapeData carShapeData,DataVehicleOne carAttrib,DataCarInfoOne carInfo) 
        : base(carBodyParent){

        //创建车身
        m_CarShape = new CarShapeBase(carBodyParent,carShapeData,cam,true,true);
        m_Physics = new Newton(carAttrib, carInfo);
    }

    public bool IsUsedN2o
    {
        get { return m_isUsedN2o; }
        set { m_isUsedN2o = value; }
    }

    public float GetMaxCarSpeed()
    {
        return m_Physics.GetMaxCarSpeed();
    }

    public void reset()
    {
        m_isUsedN2o = false;
        m_N2o_time = 0;
        base.reset();
        m_Physics.Reset();
        m_LaunchRpm = 0 ;
        m_bIsPerfectStart = false;
        // Runs after m_Physics.Reset so the speed label and needle show the reset values.
        updateTacho();
        m_CarShape.ShowNitrogenEffect(false);
    }
    public void UpdateUserCar(float deltaTime, RacingState state)
    {
        switch(state){

            case RacingState.ShowTime:
                {
                }
                break;

            case RacingState.StartEngine:
                {
                }
                break;
            case RacingState.CountDown:
                {
                    m_Physics.updateRPM(m_GasPressed);
                    updateTacho();
                }

                break;
            case RacingState.Running:
                {
                    updateCar(deltaTime);
                    updateTacho();
                }
                break;

            case RacingState.FinalPhase:
                {
                    updateCar(deltaTime);
                }

                break;
            case RacingState.Concllusion:
                {
					//游戏胜利或者失败
                }
                break;
        }
    }

    public override void updateCar(float time)
    {
        // Speed is scaled by the step time, so it is distance per second along local x; e.g. speed
        // 20 at 0.02 s moves 0.4 units.
        m_CarBodyParent.transform.Translate(m_Physics.getCurrentSpeed()*time,0,0);

        m_CarShape.RotateTire(-m_Physics.getCurrentSpeed());

        //更新车辆特效
        updateCarEffect(time);
    }

    public int GetGear()
    {
        return m_Physics.getCurrentGear();
    }
    private void updateTacho()
    {
        int rr = m_Physics.getCurrentRPM();
        // 3.6 converts metres per second to km/h and the cast truncates, e.g. 27.9 m/s shows 100.
        Singleton<belviren.UIRacing>.Instance.label_speed.text = ((int)(m_Physics.getCurrentSpeed()*3.6f)).ToString();
        float random = UnityEngine.Random.Range(0.0f,5.0f);
        float initRotation = 15;
        // The needle angle is 15 - rpm/9000*210, e.g. 4500 rpm gives -90 degrees. The two jitter
        // branches add 0 to 5 degrees and drop the label by up to 50; in first gear after a
        // near-max launch, the needle follows the launch RPM instead.
        if (m_Physics.getCurrentGear() == 1 && m_LaunchRpm >= (m_Physics.getMaxRPM() - 1))
        {
            Singleton<belviren.UIRacing>.Instance.label_tacho.text = ((int)(rr-(random*10))).ToString();
            Singleton<belviren.UIRacing>.Instance.Pointer.transform.localEulerAngles = new Vector3(0, 0, (initRotation-m_LaunchRpm/9000.0f*210.0f+random));
        }
        else if (m_Physics.isAtMaxRPM())
        {
            Singleton<belviren.UIRacing>.Instance.label_tacho.text = ((int)(rr - (random * 10))).ToString();
            Singleton<belviren.UIRacing>.Instance.Pointer.transform.localEulerAngles = new Vector3(0, 0, (initRotation - rr / 9000.0f * 210.0f + random));
        }
        else
        {
            Singleton<belviren.UIRacing>.Instance.label_tacho.text = rr.ToString();
            Singleton<belviren.UIRacing>.Instance.Pointer.transform.localEulerAngles = new Vector3(0, 0, (initRotation-rr/9000.0f*210.0f));
        }
    }

    private void updateCarEffect(float deltaTime)
    {
        //更新车速
        int lights = m_Physics.updateSpeed(deltaTime, m_N2o_time > 0);
        // A negative result means no light change; zero or more is handed to the UI.
        if (lights >= 0)
        {
            Singleton<belviren.UIRacing>.Instance.changePoint(lights);
        }
        
        // Skid warning and tyre smoke are shown whenever physics reports too little force to move.
        if (m_Physics.hasEnoughForceToMove())
        {
            Singleton<belviren.UIRacing>.Instance.setSkid(false);
            //轮胎不冒烟
            m_CarShape.ShowTireEffect(false);
        }
        else
        {
            Singleton<belviren.UIRacing>.Instance.setSkid(true);
            //轮胎冒烟
            m_CarShape.ShowTireEffect(true);
        }

        if (SingletonObject<GameManager>.Instance.raceMode != RacingMode.Daily)
        {
            // On the last frame the time can go slightly below zero; the > 0 test treats that as
            // empty and turns the effect off next frame.
            if (m_N2o_time > 0)
            {
                Singleton<belviren.UIRacing>.Instance.setN2o(true);
                m_N2o_time = m_N2o_time - deltaTime;
                Singleton<belviren.UIRacing>.Instance.ShowScreen();
                m_CarShape.ShowNitrogenEffect(true);
            }
            else
            {
                Singleton<belviren.UIRacing>.Instance.setN2o(false);
                Singleton<belviren.UIRacing>.Instance.HideScreen();
                m_CarShape.ShowNitrogenEffect(false);
            }    
        }

    }

    public override void startEngine(){
        
    }

    public void startRunning(){
        base.startRunning();
        m_LaunchRpm =  m_Physics.getCurrentRPM();
        // A launch counts as perfect inside the band the launch toast calls perfect (PerfectLaunchRpm +-250),
        // and it is added to the game's count.
        if(m_Physics.hasEnoughForceToMove() && m_LaunchRpm - m_Physics.PerfectLaunchRpm > -250)
        {
            m_bIsPerfectStart = true;
            //获得完美启动
            SingletonObject<GameManager>.Instance.m_gameInfo.m_perfectLaunchTime++;
            
        }else{
            m_bIsPerfectStart = false;
        }
    }

    public override void pressGas(bool state)
    {
        m_GasPressed = state;
        // Only before the car is running does a press add 500 RPM and play the start sound;
        // otherwise the state is just stored for CountDown's updateRPM.
        if (m_GasPressed && !m_Running)
        {
            m_Physics.incrRPM(500);
            SingletonObject<AudioManager>.Instance.PlayFX_UI_startrace();
        }
    }

    public override void shiftGear()
    {

    }

    public bool CanAccelerate()
    {
        // Both the running flag and the physics object must allow a gear change.
        return (m_Running && m_Physics.CanAccelerate());
    }

    public void Accelerate()
    {
        SingletonObject<AudioManager>.Instance.PlayChangeGear();
        // The value returned by the physics gear change is passed straight to the UI's gear-click
        // handler.
        Singleton<belviren.UIRacing>.Instance.onGearClick(m_Physics.Accelerate());
    }

    public override bool isEngineStarted()
    {
        return m_Physics.isEngineStarted();
    }

    public Newton getPhysics()
    {
        return m_Physics;
    }
}   
