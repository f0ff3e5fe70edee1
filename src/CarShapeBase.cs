using UnityEngine;
using belviren;

/// <summary>
/// The visible car under carBodyParent: a racing car (player's with nitro and light lines) or,
/// when isRacing is false, a garage car with every hub and tail mounted.
/// </summary>
public class CarShapeBase
{
    public static readonly string[] Tires = { "Tire_LB", "Tire_LF", "Tire_RB", "Tire_RF" };
    static readonly string[] s_nitrogenEffects = { "Nitrogen_L", "Nitrogen_R", "Light_BL/Effects_Light_lines", "Light_BR/Effects_Light_lines" };
    private GameObject m_Car;
    private GameObject m_Smoke;
    private float m_TireAngle;

    public CarShapeBase(GameObject carBodyParent, CarShapeData shapeData, GameObject camera, bool isPlayerCar, bool isRacing)
    {
        m_Car = isRacing ? CreateCarManager.Instance.CreateRacingCar(shapeData, camera, isPlayerCar) : CreateCarManager.Instance.CreateGarageCar(shapeData, camera);
        m_Car.name = "car";
        m_Car.transform.parent = carBodyParent.transform;
        m_Car.transform.localPosition = Vector3.zero;
        m_Car.transform.localRotation = Quaternion.identity;
        m_Smoke = new GameObject("TireSmoke");
        m_Smoke.transform.parent = m_Car.transform;
        m_Smoke.active = false;
    }

    public GameObject Car
    {
        get { return m_Car; }
    }

    /// <summary>
    /// Turns the wheels by the distance the speed (m/s) covers this frame on 0.3 m wheels.
    /// </summary>
    public void RotateTire(float speed)
    {
        m_TireAngle = (m_TireAngle + speed * Time.deltaTime / 0.3f * 57.29578f) % 360f;
        for (int i = 0; i < Tires.Length; i++)
        {
            m_Car.transform.Find(Tires[i]).localEulerAngles = new Vector3(0, 0, m_TireAngle);
        }
    }

    public void ShowNitrogenEffect(bool on)
    {
        for (int i = 0; i < s_nitrogenEffects.Length; i++)
        {
            Transform effect = m_Car.transform.Find(s_nitrogenEffects[i]);
            if (effect != null && effect.gameObject.active != on)
            {
                effect.gameObject.SetActiveRecursively(on);
            }
        }
    }

    public void ShowTireEffect(bool on)
    {
        m_Smoke.active = on;
    }
}
