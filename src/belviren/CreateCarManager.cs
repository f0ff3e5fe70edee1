/*
 * Builds car GameObjects from Resources prefabs named by a CarShapeData. Both kinds of car are
 * instantiated from Car/ plus the vehicle id. Child objects found by fixed names (tyres, tail,
 * lights, nitrous mounts) then receive instantiated hub, tail, light and nitrous prefabs. Racing
 * cars get only the chosen hub and tail, lights only at the high Android level, nitrous and
 * light-line effects only for the player, and a separately tinted body material. Garage cars
 * always get lights, angled front wheels and every hub and tail option attached at once.
 */
using UnityEngine;

namespace belviren
{
    public class CreateCarManager : Singleton<CreateCarManager>{

        public CreateCarManager()
        { }

        //创建比赛用的车
        public GameObject CreateRacingCar(CarShapeData shapeData, GameObject camera, bool isPlayerCar)
        {
            // E.g. vehicle id Vehicle_03 loads Car/Vehicle_03; an unknown id makes Resources.Load
            // return null.
            GameObject car = Object.Instantiate(Resources.Load("Car/" + shapeData.m_Vehicle_ID)) as GameObject;
            if (SingletonObject<GameManager>.Instance.androidSyelevel == AndroidSysLevel.High)
            {
                // The light helpers receive the camera's parent object, not the camera itself.
                addLight(car, camera.transform.parent.gameObject);
            }
            // Vehicle_19 gets neither hubs nor a tail.
            if (shapeData.m_Vehicle_ID != "Vehicle_19")
            {
                AddHub(car, shapeData, true);
                if (shapeData.m_IsHaveTail == 1)
                {
                    AddTail(car, shapeData, true);
                }
            }
            if (isPlayerCar)
            {
                AddNitrogen(car);
                AddEffectLine(car);
            }

            //车身颜色
            Material bodyMaterial = Object.Instantiate(car.transform.Find("Body").GetComponent<MeshRenderer>().material) as Material;
            bodyMaterial.SetColor("_MainTint", GameDefine.ALL_COLOR[shapeData.m_Color_main]);
            car.transform.Find("Body").GetComponent<MeshRenderer>().material = bodyMaterial;
            // A tail added by AddTail shares the cloned body material so it matches the body
            // colour.
            if (car.transform.Find("Tail").childCount > 0)
            {
                car.transform.Find("Tail").GetChild(0).GetComponent<MeshRenderer>().material = bodyMaterial;
            }
            return car;
        }

        //创建车库展示用的车
        public GameObject CreateGarageCar(CarShapeData shapeData, GameObject camera)
        {
            GameObject car = Object.Instantiate(Resources.Load("Car/" + shapeData.m_Vehicle_ID)) as GameObject;
            // Unlike the racing path, lights are added regardless of the Android level, and there
            // is no nitrous, light-line effect or body tint.
            addLight(car, camera.transform.parent.gameObject);
            if (shapeData.m_Vehicle_ID != "Vehicle_19")
            {
                AddHub(car, shapeData, false);
                if (shapeData.m_IsHaveTail == 1)
                {
                    AddTail(car, shapeData, false);
                }
            }
            return car;
        }

        public void AddNitrogen(GameObject car)
        {
            // Prefabs need Nitrogen_L and Nitrogen_R children; reading .gameObject on a missing
            // one throws.
            addOneNitrogen(car.transform.Find("Nitrogen_L").gameObject);
            addOneNitrogen(car.transform.Find("Nitrogen_R").gameObject);
        }

        private void AddEffectLine(GameObject car)
        {
            GameObject leftLines = Object.Instantiate(Resources.Load("Nitrogen/Effects_Light_lines")) as GameObject;
            GameObject rightLines = Object.Instantiate(Resources.Load("Nitrogen/Effects_Light_lines")) as GameObject;
            // Each copy is parented at a rear light's origin and renamed so the name has no
            // (Clone) suffix.
            if (car.transform.Find("Light_BL") != null)
            {
                leftLines.transform.parent = car.transform.Find("Light_BL");
                leftLines.transform.localPosition = Vector3.zero;
                leftLines.transform.localRotation = Quaternion.identity;
                leftLines.name = "Effects_Light_lines";
            }
            if (car.transform.Find("Light_BR") != null)
            {
                rightLines.transform.parent = car.transform.Find("Light_BR");
                rightLines.transform.localPosition = Vector3.zero;
                rightLines.transform.localRotation = Quaternion.identity;
                rightLines.name = "Effects_Light_lines";
            }
        }

        private void AddHub(GameObject car, CarShapeData shapeData, bool isRacing)
        {
            GameObject tireLeftBack = car.transform.Find("Tire_LB").gameObject;
            GameObject tireLeftFront = car.transform.Find("Tire_LF").gameObject;
            GameObject tireRightBack = car.transform.Find("Tire_RB").gameObject;
            GameObject tireRightFront = car.transform.Find("Tire_RF").gameObject;
            // Racing cars get one hub per tyre from m_Hub; right-side tyres pass true so their hub
            // is turned the other way.
            if (isRacing)
            {
                addOneHub(tireLeftBack, shapeData.m_Hub, false);
                addOneHub(tireLeftFront, shapeData.m_Hub, false);
                addOneHub(tireRightBack, shapeData.m_Hub, true);
                addOneHub(tireRightFront, shapeData.m_Hub, true);
            }
            else
            {
                //车库里前轮转个角度
                Vector3 frontAngles = tireLeftFront.transform.localRotation.eulerAngles;
                // Both front wheels take the left front wheel's full Euler angles with y set to
                // 340 degrees.
                frontAngles.y = 340f;
                tireLeftFront.transform.localRotation = Quaternion.Euler(frontAngles);
                tireRightFront.transform.localRotation = Quaternion.Euler(frontAngles);

                //加载全部轮毂
                for (int index = 1; index <= 10; index++)
                {
                    // IDs are two-digit: index 1 gives Hub_01, and 10 would give Hub_010, so it is
                    // set to Hub_10 explicitly; each tyre ends up with all ten hub children.
                    string hubID = "Hub_0" + index.ToString();
                    if (index == 10)
                    {
                        hubID = "Hub_10";
                    }
                    addOneHub(tireLeftBack, hubID, false);
                    addOneHub(tireLeftFront, hubID, false);
                    addOneHub(tireRightBack, hubID, true);
                    addOneHub(tireRightFront, hubID, true);
                }
            }
        }

        private void AddTail(GameObject car, CarShapeData shapeData, bool isRacing)
        {
            GameObject tail = car.transform.Find("Tail").gameObject;
            if (isRacing)
            {
                // Tail_01 instantiates no prefab here, and the garage loop starts at 2, so Tail_01
                // never gets a tail object.
                if (shapeData.m_Tail != "Tail_01")
                {
                    addOneTail(tail, shapeData.m_Tail);
                }
            }
            else
            {
                //加载全部尾翼
                for (int index = 2; index <= 10; index++)
                {
                    // Same ID scheme as hubs: Tail_02 to Tail_09, then Tail_10, nine children in
                    // all.
                    string tailID = "Tail_0" + index.ToString();
                    if (index == 10)
                    {
                        tailID = "Tail_10";
                    }
                    addOneTail(tail, tailID);
                }
            }
        }

        public void addLight(GameObject car, GameObject camera)
        {
            if (car.transform.Find("Light_FL") != null)
            {
                // Each mount passes its own four r values and a shared lightV of 0.65 into
                // LightManager; the extra BLL and BRR mounts reuse the BL and BR values.
                addOneLight(car.transform.Find("Light_FL").gameObject, "Light_F", camera, new Vector4(190f, 220f, 290f, 315f), 0.65f);
            }
            if (car.transform.Find("Light_FR") != null)
            {
                addOneLight(car.transform.Find("Light_FR").gameObject, "Light_F", camera, new Vector4(225f, 250f, 320f, 350f), 0.65f);
            }
            if (car.transform.Find("Light_BL") != null)
            {
                addOneLight(car.transform.Find("Light_BL").gameObject, "Light_B", camera, new Vector4(30f, 45f, 130f, 160f), 0.65f);
            }
            if (car.transform.Find("Light_BLL") != null)
            {
                addOneLight(car.transform.Find("Light_BLL").gameObject, "Light_B", camera, new Vector4(30f, 45f, 130f, 160f), 0.65f);
            }
            if (car.transform.Find("Light_BR") != null)
            {
                addOneLight(car.transform.Find("Light_BR").gameObject, "Light_B", camera, new Vector4(10f, 40f, 125f, 140f), 0.65f);
            }
            if (car.transform.Find("Light_BRR") != null)
            {
                addOneLight(car.transform.Find("Light_BRR").gameObject, "Light_B", camera, new Vector4(10f, 40f, 125f, 140f), 0.65f);
            }
        }

        public void addOneLight(GameObject light, string lightID, GameObject camera, Vector4 v4, float lightV)
        {
            // The prefab path is Light/ plus the id; the copy sits at the mount's origin with no
            // local rotation and takes the id as its name.
            GameObject lightObject = Object.Instantiate(Resources.Load("Light/" + lightID)) as GameObject;
            lightObject.transform.parent = light.transform;
            lightObject.name = lightID;
            lightObject.transform.localPosition = Vector3.zero;
            lightObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

            lightObject.AddComponent<LightManager>();
            LightManager lightManager = lightObject.GetComponent<LightManager>();
            lightManager.camera = camera;
            lightManager.r1 = v4.x;
            lightManager.r2 = v4.y;
            lightManager.r3 = v4.z;
            lightManager.r4 = v4.w;
            lightManager.lightV = lightV;
        }

        public void addOneTail(GameObject Tail, string tailID)
        {
            GameObject tailObject = Object.Instantiate(Resources.Load("Tail/" + tailID)) as GameObject;
            tailObject.transform.parent = Tail.transform;
            tailObject.name = tailID;
            tailObject.transform.localPosition = Vector3.zero;
            tailObject.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// isRightSide only picks the hub's local X rotation: false gives 90 degrees and true gives
        /// -90.
        /// </summary>
        public void addOneHub(GameObject Tire, string hubID, bool isRightSide)
        {
            GameObject hubObject = Object.Instantiate(Resources.Load("Hub/" + hubID)) as GameObject;
            hubObject.transform.parent = Tire.transform;
            hubObject.name = hubID;
            hubObject.transform.localPosition = Vector3.zero;
            if (!isRightSide)
            {
                Vector3 angles = new Vector3(90f, 0f, 0f);
                hubObject.transform.localRotation = Quaternion.Euler(angles);
            }
            else
            {
                Vector3 angles = new Vector3(-90f, 0f, 0f);
                hubObject.transform.localRotation = Quaternion.Euler(angles);
            }
        }

        public void addOneNitrogen(GameObject Nitrogen)
        {
            // The effect sits at the mount's origin; its rotation and name are left as
            // instantiated.
            GameObject effect = Object.Instantiate(Resources.Load("Nitrogen/Nitrogen_effects")) as GameObject;
            effect.transform.parent = Nitrogen.transform;
            effect.transform.localPosition = Vector3.zero;
        }
    }
}
