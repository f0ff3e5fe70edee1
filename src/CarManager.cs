using System.Collections;
using UnityEngine;
using belviren;

/// <summary>
/// The scene's cars: the garage car (shown under CarFlash as "car") and, in a race scene, the
/// race controller on this object. The scene wires the camera and the two race car roots.
/// </summary>
public class CarManager : SingletonObject<CarManager>
{
    public GameObject m_Camera;
    public GameObject m_PlayerCar;
    public GameObject m_CompetitorCar;
    public GarageCar garageCar = new GarageCar();

    public CarMove GetCarMove
    {
        get { return GetComponent<CarMove>(); }
    }

    IEnumerator Start()
    {
        // One frame later, so the licence textures are loaded.
        yield return null;
        if (SingletonObject<GameManager>.Instance.m_currentScene == GameScene.MainPage && garageCar.m_Shape == null)
        {
            garageCar.RebuildGarageCar(DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData);
        }
    }

    public void InitRacingCarInfo()
    {
        GetCarMove.InitRace();
    }

    public void ShowCarInCourse()
    {
        garageCar.m_Shape.Car.SetActiveRecursively(true);
    }
}

/// <summary>
/// The car on show in the garage; every hub and tail is mounted and only the chosen one shown.
/// </summary>
public class GarageCar
{
    public CarShapeBase m_Shape;

    public void RebuildGarageCar(CarShapeData shape)
    {
        if (m_Shape != null)
        {
            m_Shape.Car.transform.parent = null;
            Object.Destroy(m_Shape.Car);
        }
        m_Shape = new CarShapeBase(SingletonObject<CarFlash>.Instance.gameObject, shape, SingletonObject<CarManager>.Instance.m_Camera, false, false);
        ChangeAll(shape);
    }

    public void ChangeAll(CarShapeData shape)
    {
        ChangeHub(shape.m_Hub);
        ChangeTail(shape.m_Tail);
        ChangeColorMain(shape.m_Color_main);
        ChangeLicense(shape.m_License, shape.m_License_text);
    }

    private void ShowOnly(Transform parent, string id)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActiveRecursively(parent.GetChild(i).name == id);
        }
    }

    public void ChangeHub(string hubId)
    {
        for (int i = 0; i < CarShapeBase.Tires.Length; i++)
        {
            ShowOnly(m_Shape.Car.transform.Find(CarShapeBase.Tires[i]), hubId);
        }
    }

    public void ChangeTail(string tailId)
    {
        ShowOnly(m_Shape.Car.transform.Find("Tail"), tailId);
    }

    public void ChangeColorMain(string colorId)
    {
        Material mat = m_Shape.Car.transform.Find("Body").GetComponent<MeshRenderer>().material;
        mat.SetColor("_MainTint", GameDefine.ALL_COLOR[colorId]);
        Transform tail = m_Shape.Car.transform.Find("Tail");
        for (int i = 0; i < tail.childCount; i++)
        {
            tail.GetChild(i).GetComponent<MeshRenderer>().material = mat;
        }
    }

    public void ChangeLicense(string licenseId, string text)
    {
        Texture plate;
        SingletonObject<CarLicenseManager>.Instance.licenseDic.TryGetValue(licenseId, out plate);
        m_Shape.Car.transform.Find("License").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", plate);
        ChangeLicenceText(text);
    }

    public void ChangeLicenceText(string text)
    {
        m_Shape.Car.transform.Find("License/LicenseText").GetComponent<UILabel>().text = text;
    }
}
