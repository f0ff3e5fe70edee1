/*
 * Drives a car-stats panel that shows power, weight, grip, shift time and damage as bars, number
 * labels and floating delta text, plus a score. Init must run first: it caches the child panels
 * and background objects under the given root and hides them all. ShowSelectCarInfo reads one car
 * by ID, clamps each stat into the bound fields and draws only the base bar. Show subscribes to
 * the UI manager's update event and calls RefreshAll_update, which looks up the next level of the
 * part chosen in UIUpdate and passes its deltas to the per-stat set methods. Each of those draws
 * the current car's value against that value plus the delta; Hide removes the subscription.
 */
using UnityEngine;
using belviren;

namespace belviren
{
    /// <summary>
    /// The cached GameObject fields stay null until Init runs, so any method here that touches them
    /// throws NullReferenceException if Init has not been called.
    /// </summary>
    public class UICarProperties : UIBase<UICarProperties>
    {

        /// <summary>
        /// Created eagerly with new, so this one shared instance exists before any panel is
        /// attached; callers still have to pass the panel root to Init.
        /// </summary>
        public static UICarProperties Instance = new UICarProperties();

        GameObject panelPower;				//动力特性物体
        GameObject panelWeight;				//动重量环物体
        GameObject panelGrip;				//附着力特性物体
        GameObject panelGear;				//换挡时间特性特性物体
        GameObject panelDamage;				//可承受损伤量特性物体
        //引用可修改属性的边界值,用来保持展示的值是比较良好的边界内
        float maxWeight = 1800;
        /// <summary>
        /// These bounds clamp weight only in ShowSelectCarInfo. The weight bar subtracts 750 before
        /// dividing by maxWeight, so 1290 fills (1290-750)/1800 = 0.3 and 1800 fills about 0.583,
        /// never a full bar.
        /// </summary>
        float minWeight = 1290;

        /// <summary>
        /// Power labels show the stored value divided by 100, so 90000 displays as 900 and fills
        /// the bar completely.
        /// </summary>
        float maxPower = 90000;
        float minPower = 39500;

        float maxGrip = 30;
        float minGrip = 0;

        /// <summary>
        /// Shift-time bars fill value/0.65, so even the minimum 0.15 fills about 0.23.
        /// </summary>
        float maxShiftTime = 0.65f;
        float minShiftTime = 0.15f;

        /// <summary>
        /// Damage has only an upper bound and is never clamped; this value is used only as the
        /// divisor for the damage bars.
        /// </summary>
        float maxDamage = 100f;

        /// <summary>
        /// Mutually exclusive backgrounds, switched by InitCarDealerBackgroundData and
        /// InitUpgradeBackgroundData.
        /// </summary>
        GameObject updateBG;
        GameObject carDealerBG;
        /// <summary>
        /// Every child name below must exist directly under panel: Transform.Find returns null for
        /// a missing child, and the .gameObject access then throws.
        /// </summary>
        public void Init(GameObject panel)
        {
            uiPanel = panel;
            panelPower = uiPanel.transform.Find("Car_Properties_Car_power").gameObject;
            panelWeight = uiPanel.transform.Find("Car_Properties_Car_weight").gameObject;
            panelGrip = uiPanel.transform.Find("Car_Properties_Car_grip").gameObject;
            panelGear = uiPanel.transform.Find("Car_Properties_Car_gear").gameObject;
            panelDamage = uiPanel.transform.Find("Car_Properties_Car_damage").gameObject;
            updateBG = uiPanel.transform.Find("UpdateBG").gameObject;
            carDealerBG = uiPanel.transform.Find("CarDealerBG").gameObject;
            // The panel and all its children start inactive, so nothing shows until the caller
            // activates it.
            uiPanel.SetActiveRecursively(false);
        }

        /// <summary>
        /// 展示选定车辆的所有信息
        /// </summary>
        /// <param name="selectCarID"></param>
        public void ShowSelectCarInfo(string selectCarID)
        {

            GameDefine.RePlayTweenAnim(uiPanel);

            // The damage panel is switched off in this view, and no method in this class switches
            // panelDamage itself back on.
            if (panelDamage.active)
            {
                panelDamage.SetActiveRecursively(false);
            }

            //显示选中车辆的基本属性

            DataCarInfoOne selectCarInfo = DataManager.Instance.dataCarInfo.getOneCar(selectCarID);
            // Each stat is clamped before display. For example, an m_P of 100000 becomes 90000,
            // shown as 900 with a full yellow bar, and 30000 becomes 39500, shown as 395 with a
            // fill of about 0.439.
            float value = selectCarInfo.m_P;

            if (value > maxPower)
            {
                value = maxPower;
            }
            if (value < minPower)
            {
                value = minPower;
            }
            panelPower.transform.Find("Car_Properties_power_number").GetComponent<UILabel>().text=(value / 100).ToString();
            panelPower.transform.Find("Car_Properties_power_yellow").GetComponent<UISprite>().fillAmount = value / maxPower;
            // Green, red and the delta-text child belong to the upgrade preview; hiding them
            // leaves only the base yellow bar.
            panelPower.transform.Find("Car_Properties_power_green").gameObject.active=false;
            panelPower.transform.Find("Car_Properties_power_red").gameObject.active=false;
            panelPower.transform.Find("Car_Properties_power_a").gameObject.active=false;

            value = selectCarInfo.m_M;
            if (value > maxWeight)
            {
                value = maxWeight;
            }
            if (value < minWeight)
            {
                value = minWeight;
            }
            panelWeight.transform.Find("Car_Properties_weight_number").GetComponent<UILabel>().text=value.ToString();
            // Example: a weight of 1500 shows "1500" and fills (1500-750)/1800 ≈ 0.417.
            panelWeight.transform.Find("Car_Properties_weight_yellow").GetComponent<UISprite>().fillAmount = (value - 750) / maxWeight;
            panelWeight.transform.Find("Car_Properties_weight_green").gameObject.active=false;
            panelWeight.transform.Find("Car_Properties_weight_red").gameObject.active=false;
            panelWeight.transform.Find("Car_Properties_weight_a").gameObject.active=false;

            value = selectCarInfo.m_S;
            if (value > maxGrip)
            {
                value = maxGrip;
            }
            if (value < minGrip)
            {
                value = minGrip;
            }
            panelGrip.transform.Find("Car_Properties_grip_number").GetComponent<UILabel>().text=value.ToString();
            panelGrip.transform.Find("Car_Properties_grip_yellow").GetComponent<UISprite>().fillAmount = value / maxGrip;
            panelGrip.transform.Find("Car_Properties_grip_green").gameObject.active=false;
            panelGrip.transform.Find("Car_Properties_grip_red").gameObject.active=false;
            panelGrip.transform.Find("Car_Properties_grip_a").gameObject.active=false;

            // Shift time works the same way: a value of 0.1 is raised to 0.15 and fills 0.15/0.65
            // ≈ 0.23.
            value = selectCarInfo.m_C;
            if (value > maxShiftTime)
            {
                value = maxShiftTime;
            }
            if (value < minShiftTime)
            {
                value = minShiftTime;
            }
            panelGear.transform.Find("Car_Properties_gear_number").GetComponent<UILabel>().text=value.ToString();
            panelGear.transform.Find("Car_Properties_gear_yellow").GetComponent<UISprite>().fillAmount = value / maxShiftTime;
            panelGear.transform.Find("Car_Properties_gear_green").gameObject.active=false;
            panelGear.transform.Find("Car_Properties_gear_red").gameObject.active=false;
            panelGear.transform.Find("Car_Properties_gear_a").gameObject.active=false;


            //获得该车等级的分数
            {
                // The score here comes from the selected ID, whereas SetScore reads the player's
                // car ID. Turning off score_jia means no "+n" increment appears in this view.
                int score = DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(selectCarID);
                //重置飘字动画，显示“分数n”
                if (uiPanel.transform.Find("score_jia").gameObject.active)
                {
                    uiPanel.transform.Find("score_jia").gameObject.active = false;
                }
                uiPanel.transform.Find("score_n").GetComponent<UILabel>().text = score.ToString();
            }
        }

        /// <summary>
        /// Show and Hide should alternate, because each Show attaches updateUI once more and each
        /// Hide detaches one copy. RefreshAll_update runs after base.Show, so the preview is drawn
        /// on the panel as it is shown.
        /// </summary>
        public override void Show()
        {
            base.Show();

            SingletonObject<UIManager>.Instance.onUiUpdate += updateUI;


            RefreshAll_update();
        }

        /// <summary>
        /// Car dealer mode shows the dealer background and hides the upgrade one;
        /// InitUpgradeBackgroundData does the reverse.
        /// </summary>
        public void InitCarDealerBackgroundData()
        {
            updateBG.active = false;
            carDealerBG.active = true;
        }

        public void InitUpgradeBackgroundData()
        {
            updateBG.active = true;
            carDealerBG.active = false;

        }
        public override void Hide()
        {
            base.Hide();
            // Undoes the subscription added in Show.
            SingletonObject<UIManager>.Instance.onUiUpdate -= updateUI;
        }



        /// <summary>
        ///  --上次选择配件的记录
        /// *   1:玩家还没有选择任何配件，选择道具功能不可用，玩家选择功能，尾翼功能，是升级道具按钮可用
        /// *   2:玩家选择功能和所有配件点道具按钮不开启
        /// *   3:玩家已经选择了配件                      道具功能开启                                  
        /// </summary>
        public void RefreshAll_update()
        {

            // A part index of 0 means no part is selected. The method then returns without
            // touching any bar, so whatever was drawn last stays on screen.
            if (UIUpdate.Instance.getSelectPart() == 0)
            {
                //必须要选定一个配件才能升级
                return;
            }
            // For a maxed part, every setter gets a delta of 0. That draws the current values with
            // no floating text, turns off each effect object and hides the score increment.
            if (UIUpdate.Instance.isSelectPartMaxLevel() == true)
            {
                //玩家已经满级的配件状态。
                setPower_update(0);
                setWeight_update(0);
                setGrip_update(0);
                setGear_update(0);
                SetDamageUpdate(0);
                SetScore(0);
                return;
            }
            // The lookup key is built from the current vehicle's level, the selected part's name
            // from GameDefine.partName, and that part's current level plus one. For example, a
            // part at level 2 looks up the level 3 upgrade.
            car_part_level cpl = new car_part_level(DataManager.Instance.dataVehicle.getOneVehicle(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID).m_Vehicle_level, GameDefine.partName[UIUpdate.Instance.getSelectPart()], DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[UIUpdate.Instance.getSelectPart()] + 1);
            DataUpgradOne oneUpgrad = DataManager.Instance.dataUpgrad.upgradInfo[cpl];
            // m_powerup is read by position: 0 is weight, 1 is power, 2 is grip and 3 is shift
            // time. Changing these indices changes which bar each delta lands on.
            setPower_update(oneUpgrad.m_powerup[1]);
            setWeight_update(oneUpgrad.m_powerup[0]);
            setGrip_update(oneUpgrad.m_powerup[2]);
            setGear_update(oneUpgrad.m_powerup[3]);
            SetDamageUpdate(oneUpgrad.m_Damage);
            SetScore(oneUpgrad.m_Score);
        }

        /// <summary>
        /// score_jia is first switched on, then off again when d is 0, and its text is set to "+d"
        /// either way. For example, d = 15 shows "+15" beside the score. The total uses the
        /// player's car ID, not carInfoNow.
        /// </summary>
        public void SetScore(int d)
        {
            int score = DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(DataManager.Instance.dataPlayerInfo.m_Car_ID);

            //重置飘字动画，显示“分数+d”----》成功升级的飘字动画部份
            if (!uiPanel.transform.Find("score_jia").gameObject.active)
            {
                uiPanel.transform.Find("score_jia").gameObject.active = true;
            }

            if (d == 0)
            {
                uiPanel.transform.Find("score_jia").gameObject.active = false;
            }
            uiPanel.transform.Find("score_jia").GetComponent<UILabel>().text = "+" + d.ToString();
            uiPanel.transform.Find("score_n").GetComponent<UILabel>().text = score.ToString();

        }

        /// <summary>
        /// Yellow shows the current power, green the power after the upgrade, and red is cleared.
        /// Unlike ShowSelectCarInfo, the value is not clamped. Example: m_P 60000 with d 3000 gives
        /// label 600, yellow ≈ 0.667, green 0.7 and text "+30".
        /// </summary>
        public void setPower_update(float d)
        {
            float value = DataManager.Instance.dataCarInfo.carInfoNow.m_P;
            panelPower.transform.Find("Car_Properties_power_number").GetComponent<UILabel>().text=(value / 100).ToString();
            panelPower.transform.Find("Car_Properties_power_yellow").GetComponent<UISprite>().fillAmount = value / maxPower;
            panelPower.transform.Find("Car_Properties_power_green").GetComponent<UISprite>().fillAmount = (value + d) / maxPower;
            panelPower.transform.Find("Car_Properties_power_red").GetComponent<UISprite>().fillAmount = 0;
            //飘字
            if (d == 0)
            {
                // A zero delta clears the floating text, so no "+0" is shown.
                panelPower.transform.Find("Car_Properties_power_a").GetComponent<UILabel>().text=string.Empty;
            }
            else if (d < 0)
            {
                panelPower.transform.Find("Car_Properties_power_a").GetComponent<UILabel>().text= (d / 100).ToString();
            }
            else
            {
                panelPower.transform.Find("Car_Properties_power_a").GetComponent<UILabel>().text= "+" + (d / 100).ToString();
            }

            // The effect child is switched only when its state differs, and it ends up active
            // exactly when d is nonzero.
            if (d == 0)
            {
                if (panelPower.transform.Find("Car_Properties_power_ef").gameObject.active)
                {
                    panelPower.transform.Find("Car_Properties_power_ef").gameObject.active = false;
                }
            }
            else
            {
                //开启光效动画
                if (!panelPower.transform.Find("Car_Properties_power_ef").gameObject.active)
                {
                    panelPower.transform.Find("Car_Properties_power_ef").gameObject.active = true;
                }
            }

        }

        /// <summary>
        /// Weight assigns bars by the sign of d. A drop puts the lower new value on yellow and the
        /// current value on green. A gain puts the current value on yellow and the higher new value
        /// on red. Zero gives yellow and green the same fill. Every fill subtracts 750 before
        /// dividing by maxWeight, and the value is not clamped.
        /// </summary>
        public void setWeight_update(float d)
        {
            float value = DataManager.Instance.dataCarInfo.carInfoNow.m_M;
            panelWeight.transform.Find("Car_Properties_weight_number").GetComponent<UILabel>().text=(value).ToString();
            //当d为0时的显示
            if (d == 0)
            {
                panelWeight.transform.Find("Car_Properties_weight_a").GetComponent<UILabel>().text=string.Empty;
                panelWeight.transform.Find("Car_Properties_weight_yellow").GetComponent<UISprite>().fillAmount = (value + d - 750) / maxWeight;
                panelWeight.transform.Find("Car_Properties_weight_green").GetComponent<UISprite>().fillAmount = (value - 750) / maxWeight;
                panelWeight.transform.Find("Car_Properties_weight_red").GetComponent<UISprite>().fillAmount = 0;
            }
            //当d为负数时，现实状态为 现有值+d与d应显示颜色为下降状态
            else if (d < 0)
            {
                // Example: value 1500 with d -50 gives text "-50", yellow (1450-750)/1800 ≈ 0.389
                // and green ≈ 0.417.
                panelWeight.transform.Find("Car_Properties_weight_a").GetComponent<UILabel>().text=(d).ToString();
                panelWeight.transform.Find("Car_Properties_weight_yellow").GetComponent<UISprite>().fillAmount = (value + d - 750) / maxWeight;
                panelWeight.transform.Find("Car_Properties_weight_green").GetComponent<UISprite>().fillAmount = (value - 750) / maxWeight;
                panelWeight.transform.Find("Car_Properties_weight_red").GetComponent<UISprite>().fillAmount = 0;
            }
            //当d为正数时，现实状态为 现有值与d应显示颜色为现有於现有值＋ｄ
            else
            {
                // Example: value 1500 with d 50 gives text "+50", yellow ≈ 0.417 and red
                // (1550-750)/1800 ≈ 0.444.
                panelWeight.transform.Find("Car_Properties_weight_a").GetComponent<UILabel>().text= "+" + (d).ToString();
                panelWeight.transform.Find("Car_Properties_weight_yellow").GetComponent<UISprite>().fillAmount = (value - 750) / maxWeight;
                panelWeight.transform.Find("Car_Properties_weight_green").GetComponent<UISprite>().fillAmount = 0;
                panelWeight.transform.Find("Car_Properties_weight_red").GetComponent<UISprite>().fillAmount = (value + d - 750) / maxWeight;
            }

            // The effect child follows the same rule as the other stats: active when d is nonzero,
            // inactive otherwise.
            if (d == 0)
            {
                if (panelWeight.transform.Find("Car_Properties_weight_ef").gameObject.active)
                {
                    panelWeight.transform.Find("Car_Properties_weight_ef").gameObject.active = false;

                }
            }
            else
            {
                //开启光效动画
                if (!panelWeight.transform.Find("Car_Properties_weight_ef").gameObject.active)
                {
                    panelWeight.transform.Find("Car_Properties_weight_ef").gameObject.active = true;

                }
            }


        }

        /// <summary>
        /// Same layout as power but without the /100 scaling: yellow is the current grip and green
        /// is grip plus d, both over maxGrip. Example: 20 with d 3 gives yellow ≈ 0.667, green ≈
        /// 0.767 and text "+3".
        /// </summary>
        public void setGrip_update(float d)
        {
            //显示当前属性值
            float value = DataManager.Instance.dataCarInfo.carInfoNow.m_S;
            panelGrip.transform.Find("Car_Properties_grip_number").GetComponent<UILabel>().text=(value).ToString();
            panelGrip.transform.Find("Car_Properties_grip_yellow").GetComponent<UISprite>().fillAmount = value / maxGrip;
            panelGrip.transform.Find("Car_Properties_grip_green").GetComponent<UISprite>().fillAmount = (value + d) / maxGrip;
            panelGrip.transform.Find("Car_Properties_grip_red").GetComponent<UISprite>().fillAmount = 0;
            //飘字
            if (d == 0)
            {
                panelGrip.transform.Find("Car_Properties_grip_a").GetComponent<UILabel>().text=string.Empty;
            }
            else if (d < 0)
            {
                panelGrip.transform.Find("Car_Properties_grip_a").GetComponent<UILabel>().text= (d).ToString();
            }
            else
            {
                panelGrip.transform.Find("Car_Properties_grip_a").GetComponent<UILabel>().text= "+" + (d).ToString();
            }

            if (d == 0)
            {
                if (panelGrip.transform.Find("Car_Properties_grip_ef").gameObject.active)
                {
                    panelGrip.transform.Find("Car_Properties_grip_ef").gameObject.active = false;

                }
            }
            else
            {
                //开启光效动画
                if (!panelGrip.transform.Find("Car_Properties_grip_ef").gameObject.active)
                {
                    panelGrip.transform.Find("Car_Properties_grip_ef").gameObject.active = true;

                }
            }
        }

        /// <summary>
        /// Bars are assigned the reverse way from grip: yellow takes value plus d and green the
        /// current value, so a shorter shift time leaves green longer than yellow. Example: 0.5
        /// with d -0.05 gives yellow 0.45/0.65 ≈ 0.692, green ≈ 0.769 and text "-0.05".
        /// </summary>
        public void setGear_update(float d)
        {

            //显示当前属性值
            float value = DataManager.Instance.dataCarInfo.carInfoNow.m_C;
            panelGear.transform.Find("Car_Properties_gear_number").GetComponent<UILabel>().text=(value).ToString();
            panelGear.transform.Find("Car_Properties_gear_yellow").GetComponent<UISprite>().fillAmount = (value + d) / maxShiftTime;
            panelGear.transform.Find("Car_Properties_gear_green").GetComponent<UISprite>().fillAmount = value / maxShiftTime;
            panelGear.transform.Find("Car_Properties_gear_red").GetComponent<UISprite>().fillAmount = 0;
            //飘字
            if (d == 0)
            {
                panelGear.transform.Find("Car_Properties_gear_a").GetComponent<UILabel>().text=string.Empty;
            }
            else if (d < 0)
            {
                panelGear.transform.Find("Car_Properties_gear_a").GetComponent<UILabel>().text= (d).ToString();
            }
            else
            {
                panelGear.transform.Find("Car_Properties_gear_a").GetComponent<UILabel>().text= "+" + (d).ToString();
            }
            if (d == 0)
            {
                if (panelGear.transform.Find("Car_Properties_gear_ef").gameObject.active)
                {
                    panelGear.transform.Find("Car_Properties_gear_ef").gameObject.active = false;

                }
            }
            else
            {
                //开启光效动画
                if (!panelGear.transform.Find("Car_Properties_gear_ef").gameObject.active)
                {
                    panelGear.transform.Find("Car_Properties_gear_ef").gameObject.active = true;

                }
            }
        }

        /// <summary>
        /// Damage values are printed with one decimal. Yellow is DamageNeed/100, green is cleared
        /// and red shows the value after d. Example: 40 with d 5 gives label "40.0", yellow 0.4,
        /// red 0.45 and text "+5.0".
        /// </summary>
        public void SetDamageUpdate(float d)
        {

            //显示当前属性值
            float value = DataManager.Instance.dataCarInfo.carInfoNow.DamageNeed;

            panelDamage.transform.Find("Car_Properties_damage_number").GetComponent<UILabel>().text=(value).ToString("f1");
            panelDamage.transform.Find("Car_Properties_damage_yellow").GetComponent<UISprite>().fillAmount = value / maxDamage;
            panelDamage.transform.Find("Car_Properties_damage_green").GetComponent<UISprite>().fillAmount = 0;
            panelDamage.transform.Find("Car_Properties_damage_red").GetComponent<UISprite>().fillAmount = (value + d) / maxDamage;
            //飘字
            if (d == 0)
            {
                panelDamage.transform.Find("Car_Properties_damage_a").GetComponent<UILabel>().text=string.Empty;
            }
            else if (d < 0)
            {
                panelDamage.transform.Find("Car_Properties_damage_a").GetComponent<UILabel>().text= (d).ToString("f1");
            }
            else
            {
                panelDamage.transform.Find("Car_Properties_damage_a").GetComponent<UILabel>().text= "+" + (d).ToString("f1");
            }

            // As with the other stats, the effect child is active exactly when d is nonzero.
            if (d == 0)
            {
                if (panelDamage.transform.Find("Car_Properties_damage_ef").gameObject.active)
                {
                    panelDamage.transform.Find("Car_Properties_damage_ef").gameObject.active = false;

                }
            }
            else
            {
                //开启光效动画
                if (!panelDamage.transform.Find("Car_Properties_damage_ef").gameObject.active)
                {
                    panelDamage.transform.Find("Car_Properties_damage_ef").gameObject.active = true;

                }
            }
        }
        /// <summary>
        /// This is the handler that Show and Hide attach to and detach from UIManager's
        /// onUiUpdate. It does nothing here.
        /// </summary>
        public void updateUI()
        {

        }
    }
}
