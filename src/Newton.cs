using UnityEngine;
using belviren;

/// <summary>
/// Engine and speed model of a car, from its vehicle row. RPM = speed (m/s) x gear ratio x
/// RPM_PER_MS (ratios are overall ratios x10 on 0.3 m wheels). Power rises with RPM squared to
/// m_Power (W) at m_Rmax, so the drive force is m_Power x ratio x RPM_PER_MS x rpm / m_Rmax^2.
/// Drive above m_Grip (N) slips and keeps SLIP of the grip; wind drag is m_Windage x AIR x v^2;
/// nitro adds m_Nitro m/s^2; a shift takes m_ShiftTime ms without drive. VG is the launch RPM
/// whose first-gear force equals the grip.
/// </summary>
public class Newton
{
    private const float RPM_PER_MS = 60f / (2f * 3.14159265f * 0.3f) / 10f;
    private const float AIR = 4f;
    private const float SLIP = 0.8f;
    private const float REV_UP = 4000f;
    private const float REV_DOWN = 3000f;

    private DataVehicleOne m_Attrib;
    private int m_Gear;
    private float m_Rpm;
    private float m_LaunchRpm;
    private float m_Speed;
    private float m_MaxSpeed;
    private float m_ShiftLeft;
    private bool m_Slip;
    public float VG;

    public Newton(DataVehicleOne carAttrib, DataCarInfoOne carInfo)
    {
        m_Attrib = carAttrib;
        VG = Mathf.Clamp(carAttrib.m_Grip / DriveForce(1, carAttrib.m_Rmax) * carAttrib.m_Rmax, carAttrib.m_Rmin, carAttrib.m_Rmax);
        Reset();
    }

    private float DriveForce(int gear, float rpm)
    {
        return m_Attrib.m_Power * m_Attrib.m_GK[gear - 1] * RPM_PER_MS * rpm / ((float)m_Attrib.m_Rmax * m_Attrib.m_Rmax);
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
        m_Slip = DriveForce(1, m_Rpm) > m_Attrib.m_Grip;
    }

    public void incrRPM(int delta)
    {
        m_Rpm = Mathf.Min(m_Rpm + delta, m_Attrib.m_Rmax);
        m_Slip = DriveForce(1, m_Rpm) > m_Attrib.m_Grip;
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
        else if (wheelRpm < m_Attrib.m_Rmax)
        {
            // In first gear the clutch holds the launch RPM until the wheels catch up.
            m_Rpm = Mathf.Max(wheelRpm, m_Gear == 1 ? m_LaunchRpm : m_Attrib.m_Rmin);
            force = DriveForce(m_Gear, m_Rpm);
        }
        m_Rpm = Mathf.Clamp(Mathf.Max(m_Rpm, wheelRpm), m_Attrib.m_Rmin, m_Attrib.m_Rmax);
        m_Slip = force > m_Attrib.m_Grip;
        if (m_Slip)
        {
            force = m_Attrib.m_Grip * SLIP;
        }
        float accel = (force - m_Attrib.m_Windage * AIR * m_Speed * m_Speed) / m_Attrib.m_Weight + (nitroActive ? m_Attrib.m_Nitro : 0);
        m_Speed = Mathf.Max(0, m_Speed + accel * deltaTime);
        m_MaxSpeed = Mathf.Max(m_MaxSpeed, m_Speed);
        if (m_ShiftLeft > 0)
        {
            return -1;
        }
        float offset = wheelRpm - (m_Attrib.m_Rmax - 500);
        int[] range = new int[5] { 250, -250, -1250, -2250, -3250 };
        for (int i = 0; i < range.Length; i++)
        {
            if (offset > range[i])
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
        m_ShiftLeft = m_Attrib.m_ShiftTime / 1000f;
        return m_Gear;
    }

    public bool isEngineStarted()
    {
        return m_Rpm >= m_Attrib.m_Rmin;
    }
}
