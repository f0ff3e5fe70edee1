using UnityEngine;
using belviren;

/// <summary>
/// Engine and speed model of a car. Power, weight, grip and shift time are the car's upgraded
/// figures when carInfo is the same vehicle, else the vehicle row's. RPM = speed (m/s) x gear
/// ratio x RPM_PER_MS (ratios are overall ratios x10 on 0.3 m wheels). The engine gives
/// m_Power (W) x (1 + rpm / m_Rmax) / 2, pushing with power / speed; the tyres carry
/// m_Grip x GRIP (N), beyond that they slip and carry SLIP of it. At launch the clutch holds
/// the launch RPM, pushing with the tyres' limit x rpm / (PerfectLaunchRpm + PERFECT), the top of the perfect
/// launch band. Wind drag is m_Windage x AIR x v^2, nitro adds m_Nitro m/s^2, a shift takes
/// m_ShiftTime ms without drive.
/// </summary>
public class Newton
{
    private const float RPM_PER_MS = 60f / (2f * Mathf.PI * 0.3f) / 10f;
    private const float GRIP = 3f;
    private const float SLIP = 0.8f;
    private const float AIR = 4f;
    private const float LAUNCH = 0.75f;
    private const float REV_UP = 4000f;
    private const float REV_DOWN = 3000f;
    private const float PERFECT = 250f;
    private const float BOOST = 0.1f;
    private static readonly int[] s_lightSteps = { 250, -250, -1250, -2250, -3250 };

    private DataVehicleOne m_Attrib;
    private float m_Power;
    private float m_Weight;
    private float m_Grip;
    private float m_ShiftTime;
    private int m_Gear;
    private float m_Rpm;
    private float m_LaunchRpm;
    private float m_Speed;
    private float m_MaxSpeed;
    private float m_ShiftLeft;
    private bool m_Slip;
    public float PerfectLaunchRpm;

    public Newton(DataVehicleOne carAttrib, DataCarInfoOne carInfo)
    {
        m_Attrib = carAttrib;
        bool own = carInfo.m_Vehicle_ID == carAttrib.m_Vehicle_ID;
        m_Power = own ? carInfo.m_P : carAttrib.m_Power;
        m_Weight = own ? carInfo.m_M : carAttrib.m_Weight;
        m_Grip = (own ? carInfo.m_S : carAttrib.m_Grip) * GRIP;
        m_ShiftTime = (own ? carInfo.m_C : carAttrib.m_ShiftTime) / 1000f;
        PerfectLaunchRpm = carAttrib.m_Rmin + LAUNCH * (carAttrib.m_Rmax - carAttrib.m_Rmin);
        Reset();
    }

    /// <summary>
    /// The Underground boosts: each one on improves its figure by BOOST, more power and grip, less
    /// weight and shift time.
    /// </summary>
    public void Boost(bool power, bool weight, bool grip, bool shift)
    {
        m_Power *= power ? 1 + BOOST : 1;
        m_Weight *= weight ? 1 - BOOST : 1;
        m_Grip *= grip ? 1 + BOOST : 1;
        m_ShiftTime *= shift ? 1 - BOOST : 1;
    }

    public void Reset()
    {
        m_Gear = 1;
        m_Rpm = m_Attrib.m_Rmin;
        m_LaunchRpm = 0;
        m_Speed = 0;
        m_MaxSpeed = 0;
        m_ShiftLeft = 0;
        m_Slip = false;
    }

    public void updateRPM(bool gasPressed)
    {
        m_Rpm = Mathf.Clamp(m_Rpm + (gasPressed ? REV_UP : -REV_DOWN) * Time.deltaTime, m_Attrib.m_Rmin, m_Attrib.m_Rmax);
        m_Slip = m_Rpm > PerfectLaunchRpm + PERFECT;
    }

    public void incrRPM(int delta)
    {
        m_Rpm = Mathf.Min(m_Rpm + delta, m_Attrib.m_Rmax);
        m_Slip = m_Rpm > PerfectLaunchRpm + PERFECT;
    }

    public int getCurrentRPM()
    {
        return (int)m_Rpm;
    }

    public int getMaxRPM()
    {
        return m_Attrib.m_Rmax;
    }

    public bool isAtMaxRPM()
    {
        return m_Rpm >= m_Attrib.m_Rmax;
    }

    public int getCurrentGear()
    {
        return m_Gear;
    }

    public float getCurrentSpeed()
    {
        return m_Speed;
    }

    public float GetMaxCarSpeed()
    {
        return m_MaxSpeed;
    }

    /// <summary>
    /// Advances the run by deltaTime and returns the shift-light count (the wheels' RPM against
    /// the shift point m_Rmax - 500, same steps as the countdown), or -1 during a shift.
    /// </summary>
    public int updateSpeed(float deltaTime, bool nitroActive)
    {
        if (m_LaunchRpm == 0)
        {
            m_LaunchRpm = m_Rpm;
        }
        float force = 0;
        float wheelRpm = m_Speed * m_Attrib.m_GK[m_Gear - 1] * RPM_PER_MS;
        if (m_ShiftLeft > 0)
        {
            m_ShiftLeft -= deltaTime;
        }
        else if (m_Gear == 1 && wheelRpm < m_LaunchRpm)
        {
            m_Rpm = m_LaunchRpm;
            force = m_Grip * m_LaunchRpm / (PerfectLaunchRpm + PERFECT);
        }
        else if (wheelRpm < m_Attrib.m_Rmax)
        {
            m_Rpm = Mathf.Max(wheelRpm, m_Attrib.m_Rmin);
            force = m_Power * (1 + m_Rpm / m_Attrib.m_Rmax) / 2 / Mathf.Max(m_Speed, 2);
        }
        m_Rpm = Mathf.Clamp(Mathf.Max(m_Rpm, wheelRpm), m_Attrib.m_Rmin, m_Attrib.m_Rmax);
        m_Slip = force > m_Grip;
        if (m_Slip)
        {
            force = m_Grip * SLIP;
        }
        float accel = (force - m_Attrib.m_Windage * AIR * m_Speed * m_Speed) / m_Weight + (nitroActive ? m_Attrib.m_Nitro : 0);
        m_Speed = Mathf.Max(0, m_Speed + accel * deltaTime);
        m_MaxSpeed = Mathf.Max(m_MaxSpeed, m_Speed);
        if (m_ShiftLeft > 0)
        {
            return -1;
        }
        float offset = wheelRpm - (m_Attrib.m_Rmax - 500);
        for (int i = 0; i < s_lightSteps.Length; i++)
        {
            if (offset > s_lightSteps[i])
            {
                return 5 - i;
            }
        }
        return 0;
    }

    public bool hasEnoughForceToMove()
    {
        return !m_Slip;
    }

    public bool CanAccelerate()
    {
        return m_Gear < m_Attrib.m_GMax && m_ShiftLeft <= 0;
    }

    public int Accelerate()
    {
        m_Gear++;
        m_ShiftLeft = m_ShiftTime;
        return m_Gear;
    }

    public bool isEngineStarted()
    {
        return m_Rpm >= m_Attrib.m_Rmin;
    }
}
