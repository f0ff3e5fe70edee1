/*
 * Drives the garage's top bar: the money counters, the selected car's name, score and class, a
 * back button, and a damage gauge that alternates with a repair countdown. Init caches every
 * widget by hierarchy path, so it must run before any other method. Show draws the current state
 * and hooks updateUI onto UIManager's onUiUpdate event, and Hide unhooks it. While hooked, each
 * update nudges the displayed cash and gold toward the real balances and ticks the repair timer.
 * The timer clears the car's damage when it runs out.
 */
using UnityEngine;

namespace belviren
{
    public class UITop : UIBase<UITop>
    {
        GameObject moneyPanel;
        GameObject cash;
        GameObject gold;
        UILabel carName;
        UILabel carScore;
        UILabel carLevel;
        GameObject back;
        GameObject backBtn;
        GameObject setting;

        GameObject damageInfo;

        GameObject maintainState;
        UILabel maintainTime;

        /// <summary>
        /// Ends and middle of the damage gauge gradient used in InitDamageInfo: red at 0%, yellow
        /// at 50%, green from 90% up.
        /// </summary>
        Color startColor = Color.red;
        Color endColor = Color.green;
        Color midColor = Color.yellow;

        float raiseTime = 0;
        int numOfPerFrame = 0;

        /// <summary>
        /// Transform.Find returns null for a missing path, so a renamed child in the prefab makes
        /// the chained .gameObject or GetComponent call throw here rather than later.
        /// </summary>
        public override void Init(GameObject root)
        {
            uiPanel = root;
            maintainState = uiPanel.transform.Find("MaintainState").gameObject;
            maintainTime = uiPanel.transform.Find("MaintainState/Time").GetComponent<UILabel>();
            damageInfo = uiPanel.transform.Find("DamageInfo").gameObject;
            GameObject topPanel = uiPanel.transform.Find("TopPanle_TopPanle").gameObject;
            moneyPanel = topPanel.transform.Find("TopPanle_TopPanle_money").gameObject;
            cash = moneyPanel.transform.Find("TopPanle_TopPanle_money01").gameObject;
            gold = moneyPanel.transform.Find("TopPanle_TopPanle_money02").gameObject;
            carName = topPanel.transform.Find("TopPanle_Car_name/TopPanle_car_name").GetComponent<UILabel>();
            carScore = topPanel.transform.Find("TopPanle_Car_name/TopPanle_car_name_number").GetComponent<UILabel>();
            carLevel = topPanel.transform.Find("TopPanle_Car_name/TopPanle_car_name_number2").GetComponent<UILabel>();
            // back is the icon and backBtn the clickable object beside it; Show/HideBackBtnIcon
            // always toggle the pair together.
            back = topPanel.transform.Find("TopPanle_TopPanle_back").Find("TopPanle_TopPanle_backicon").gameObject;
            backBtn = topPanel.transform.Find("TopPanle_TopPanle_back/TopPanle_TopPanle_backbtn").gameObject;
        }

        /// <summary>
        /// Dispatch is by the clicked GameObject's name, so renaming a button in the scene silently
        /// drops its action into the default branch.
        /// </summary>
        public override void HandleAction(NGUIClick uiEvent)
        {
            switch (uiEvent.gameObject.name)
            {
                // The cash button opens the shop with argument 1 and the gold button with 0.
                case "TopPanle_moneyCashBtn":
                    UIManager.Instance.ShowShopPanel(1);
                    break;
                case "TopPanle_moneyGoldBtn":
                    UIManager.Instance.ShowShopPanel(0);
                    break;
                case "TopPanle_TopPanle_backbtn":
                    OnBack();
                    break;
                case "TopPanle_TopPanle_setbtn":
                    UIManager.Instance.ShowSettingPanel();
                    break;
                // Clicking either the damage gauge or the repair countdown opens the assistant
                // straight onto the mechanic panel.
                case "DamageInfo":
                case "MaintainState":
                    UIAssistant.Instance.Show();
                    UIAssistant.Instance.OnOpenMechanicPanel();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Back is two-level: if the camera is zoomed on car info, it only returns to the garage
        /// view; otherwise it navigates between pages. Nothing happens when the player owns no
        /// vehicles.
        /// </summary>
        public void OnBack()
        {
            if (CameraControlGarage.Instance.cameraState == GarageCameraState.CarInfoCamera)
            {
                CameraControlGarage.Instance.SetGarageCameraState(GarageCameraState.AutoCamera);
                UICarInfo.Instance.Hide();
                HideBackBtnIcon();
                UIMainPage.Instance.SetButtonState(true);
            }
            else
            {
                // 车辆车库数量小于1时.
                if (DataManager.Instance.dataPlayerInfo.m_Vehicle_Collection < 1)
                {
                    return;
                }

                // The one-time-offer page is not left here; only the leave prompt is shown, and
                // the back icon stays visible.
                if (UIManager.Instance.CurrentPage == UIPage.OneTimeOfferPage)
                {
                    UIPrompt.Instance.ShowLeaveOneTimeOfferTip();
                }
                else if (UIManager.Instance.CurrentPage == UIPage.UnderGroundPage)
                {
                    UIManager.Instance.OpenPage(UIPage.RacingModePage);
                }
                else
                {
                    UIManager.Instance.OpenPage(UIPage.MainPage);
                    HideBackBtnIcon();
                }
                // Runs after any of the three page branches and shows m_Car_ID, not
                // m_Car_ID_Select, so a previewed selection is replaced by the player's current
                // car.
                UIManager.Instance.ShowCarInfoOnTopPanel(DataManager.Instance.dataPlayerInfo.m_Car_ID);
            }
        }

        /// <summary>
        /// Chooses between the damage gauge (no repair pending, m_Damage_time == 0) and the repair
        /// countdown (any other value). The two are never left visible together. It reads the car
        /// in m_Car_ID_Select, so callers must set that first.
        /// </summary>
        public void InitDamageInfo()
        {     
            if (DataManager.Instance.dataPlayerInfo.m_Vehicle_Collection == 0)
            {
                // 车辆车库数量为0  隐藏与车辆相关的顶部控件。
                damageInfo.SetActiveRecursively(false);
                maintainState.SetActiveRecursively(false);
                carName.transform.parent.gameObject.SetActiveRecursively(false);
                return;
            }
            else
            {
                // The car-name group may have been hidden by an earlier call made while the garage
                // was empty; it is re-shown once a car exists.
                if (!carName.transform.parent.gameObject.active)
                {
                    carName.transform.parent.gameObject.SetActiveRecursively(true);
                }
            }

            DataCarInfoOne carInfo = DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);

            // 修复时间为0.
            if (carInfo.m_Damage_time == 0)
            {
                if (!damageInfo.active)
                {
                    damageInfo.SetActiveRecursively(true);
                }

                if (maintainState.active)
                {
                    maintainState.SetActiveRecursively(false);
                }
                // The label shows one decimal, e.g. 37.25 becomes "Damage:37.3%" (rounded by
                // ToString("F1")).
                float damage = carInfo.m_Damage;
                damageInfo.transform.Find("Car_Properties_damage_number").GetComponent<UILabel>().text = "Damage:" + damage.ToString("F1") + "%";
                Color targetColor = startColor;
                // Two linear segments: damage 25 gives t = 25/50 = 0.5, halfway from red to
                // yellow.
                if (damage >= 0f && damage <= 50f)
                {
                    targetColor = Color.Lerp(startColor, midColor, damage / 50);
                }
                else if (damage > 50f && damage <= 90)
                {
                    // Damage 70 gives t = (70-50)/40 = 0.5, halfway from yellow to green; at 90 it
                    // reaches pure green.
                    targetColor = Color.Lerp(midColor, endColor, (damage - 50) / 40);
                }
                else
                {
                    // Catches both damage above 90 and negative damage, so a negative value is
                    // drawn green.
                    targetColor = endColor;
                }
                // The bar fill is the plain percentage, e.g. 37.3 becomes 0.373; the fill and the
                // colour are computed independently.
                damageInfo.transform.Find("Car_Properties_damage_color").GetComponent<UISprite>().fillAmount = damage / 100;
                damageInfo.transform.Find("Car_Properties_damage_color").GetComponent<UISprite>().color = targetColor;
            }
            else
            {
                // A repair is running, so the gauge is swapped for the countdown, whose text
                // RefreshEngineFixTime writes each update.
                if (damageInfo.active)
                {
                    damageInfo.SetActiveRecursively(false);
                }

                if (!maintainState.active)
                {
                    maintainState.SetActiveRecursively(true);
                }
            }
        }
        
        
        /// <summary>
        /// InitDamageInfo runs first with the previously stored selection. ShowSelectCarInfo then
        /// stores carInfoNow's ID and runs it again, so the final gauge reflects carInfoNow.
        /// </summary>
        public override void Show()
        {
            base.Show();
            InitDamageInfo();

            // Paired with the removal in Hide; while subscribed, money and repair time refresh on
            // every UI update.
            UIManager.Instance.onUiUpdate += updateUI;

            ShowSelectCarInfo(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID);

            // Both labels start from the Origin (displayed) values, not the real balances, so
            // RefreshMoney can count up or down from there.
            cash.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin.ToString();
            gold.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_gold.ToString();

            
        }

        /// <summary>
        /// Skipped while the assistant panel is active. A countdown therefore freezes there and
        /// resumes, or expires, on the first update after the panel closes.
        /// </summary>
        void RefreshEngineFixTime()
        {
            if (UIAssistant.Instance.active)
            {
                return;
            }

            DataCarInfoOne carInfo = DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
            if (carInfo.m_Damage_time > 0)
            {
                long timeLeft = carInfo.m_Damage_time - LocalDataManager.Instance.UTCTime;
                if (timeLeft > 0)
                {
                    // totalTime is split as seconds: 3725 gives h = 1, m = 62 % 60 = 2, s = 5.
                    long totalTime = timeLeft / 10000000;
                    int h = (int)totalTime / 3600;
                    int m = (int)(totalTime / 60) % 60;
                    int s = (int)totalTime % 60;
                    maintainTime.text = GameDefine.getTimeHMS(h, m, s);
                }
                else
                {
                    // On expiry, damage and repair time are both zeroed for this car, and
                    // InitDamageInfo then swaps the countdown back to a gauge at 0% (red).
                    DataManager.Instance.dataCarInfo.UpdateCarDamageInfo(0f, carInfo.m_Vehicle_ID);
                    DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(0L, carInfo.m_Vehicle_ID);
                    InitDamageInfo();
                }

            }
        }

        /// <summary>
        /// Unsubscribing before base.Hide stops further refreshes from writing to hidden labels.
        /// </summary>
        public override void Hide()
        {
            UIManager.Instance.onUiUpdate -= updateUI;
            base.Hide();
        }
        /*开机数字动画*/
        public void RefreshMoney()
        {
            // Steps the shown cash one increment per call toward m_Player_cash and clamps so it
            // never overshoots. Example: real 1000, shown 900, step 30 gives 930, 960, 990, then
            // 1020 clamped to 1000. Once equal, the label is no longer touched.
            if (null != cash)
            {
                if (DataManager.Instance.dataPlayerInfo.m_Player_cash != DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin)
                {
                    DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin += DataManager.Instance.dataPlayerInfo.cashNumAddPerFrame;
                    // 增长估计值
                    if (DataManager.Instance.dataPlayerInfo.cashNumAddPerFrame > 0)
                    {
                        if (DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin > DataManager.Instance.dataPlayerInfo.m_Player_cash)
                        {
                            DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin = DataManager.Instance.dataPlayerInfo.m_Player_cash;
                        }
                    }
                    else if (DataManager.Instance.dataPlayerInfo.cashNumAddPerFrame < 0)
                    {
                        if (DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin < DataManager.Instance.dataPlayerInfo.m_Player_cash)
                        {
                            DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin = DataManager.Instance.dataPlayerInfo.m_Player_cash;
                        }
                    }
                    else
                    {
                        // A zero step would never converge, so the shown value jumps straight to
                        // the real balance.
                        DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin = DataManager.Instance.dataPlayerInfo.m_Player_cash;
                    }

                    cash.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_cashOrigin.ToString();
                }
               
            }
            // Same stepping and clamping as cash, using the gold fields and goldNumAddPerFrame.
            if (null != gold)
            {
                if (DataManager.Instance.dataPlayerInfo.m_Player_gold != DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin)
                {
                    DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin += DataManager.Instance.dataPlayerInfo.goldNumAddPerFrame;
                    // 增长估计值
                    if (DataManager.Instance.dataPlayerInfo.goldNumAddPerFrame > 0)
                    {
                        if (DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin > DataManager.Instance.dataPlayerInfo.m_Player_gold)
                        {
                            DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin = DataManager.Instance.dataPlayerInfo.m_Player_gold;
                        }
                    }
                    else if (DataManager.Instance.dataPlayerInfo.goldNumAddPerFrame < 0)
                    {
                        if (DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin < DataManager.Instance.dataPlayerInfo.m_Player_gold)
                        {
                            DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin = DataManager.Instance.dataPlayerInfo.m_Player_gold;
                        }
                    }
                    else
                    {
                        DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin = DataManager.Instance.dataPlayerInfo.m_Player_gold;
                    }

                    gold.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_goldOrigin.ToString();
                }
            }
        }
        /*开机数字动画*/

        public void RefreshCarInfo()
        {
            //get vehcile infor
            DataVehicleOne vehicleInfo = DataManager.Instance.dataVehicle.getOneVehicle(DataManager.Instance.dataPlayerInfo.m_Car_ID);
            //set vehcile name
            if (null != carName)
            {
                // Shows the player's current car (m_Car_ID); ShowSelectCarInfo does the same for
                // an arbitrary selection.
                carName.text = vehicleInfo.m_Vehicle_name;
            }
            //set vehcile score&level
            if (null != carScore)
            {
                int score = DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(vehicleInfo.m_Vehicle_ID);
                carScore.text = score.ToString();
                // carLevel is written inside the carScore null check, so it is assumed to exist
                // whenever carScore does.
                carLevel.text = "CLASS " + vehicleInfo.m_Vehicle_level;
            }
        }

        /// <summary>
        /// Only back's state is checked, and backBtn simply follows it.
        /// </summary>
        public void ShowBackBtnIcon()
        {
            if (!back.active)
            {
                back.active = true;
                backBtn.active = true;
            }
        }

        /// <summary>
        /// Also called from OnBack after leaving car info or returning to the main page.
        /// </summary>
        public void HideBackBtnIcon()
        {
            if (back.active)
            {
                back.active = false;
                backBtn.active = false;
            }
        }

        /// <summary>
        /// Handler attached to onUiUpdate in Show and removed in Hide.
        /// </summary>
        private void updateUI()
        {
            RefreshMoney();
            RefreshEngineFixTime();
        }

        /// <summary>
        /// Updates the name, score and class for selectCarID and stores it as m_Car_ID_Select, so
        /// the damage refresh at the end reads that car.
        /// </summary>
        public void ShowSelectCarInfo(string selectCarID)
        {
            // With an empty garage the car-name group is hidden and the stored selection is left
            // unchanged.
            if (DataManager.Instance.dataPlayerInfo.m_Vehicle_Collection == 0)
            {
                carName.transform.parent.gameObject.SetActiveRecursively(false);
                return;
            }

            DataVehicleOne vehicleInfo = DataManager.Instance.dataVehicle.getOneVehicle(selectCarID);
            //set vehcile name
            if (null != carName)
            {
                carName.text = vehicleInfo.m_Vehicle_name;
            }
            //set vehcile score&level
            if (null != carScore)
            {
                int score = DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(vehicleInfo.m_Vehicle_ID);
                carScore.text = score.ToString();
                carLevel.text = "CLASS " + vehicleInfo.m_Vehicle_level;
            }

            DataManager.Instance.dataPlayerInfo.m_Car_ID_Select = selectCarID;
            InitDamageInfo();
        }



    }
}
