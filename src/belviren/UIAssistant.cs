/*
 * Runs an assistant panel with two sub-views: a mechanic view that repairs the selected car's
 * engine damage, and an agent view that buys a racing-count package for gold. Init caches the
 * child widgets once by path and hides the panel. Show hides both sub-views and subscribes
 * updateUI to the UI manager's update event, and Hide removes that subscription again. Button
 * clicks arrive through HandleAction, which routes them by the clicked object's name. Repair state
 * lives on the selected car as a damage value and a finish time in 10,000,000-per-second ticks: a
 * cash repair starts the timer, gold clears it at once, and each rewarded video moves it 600
 * seconds earlier, while RefreshEngineFixTime counts it down on every UI update and clears the
 * damage when time runs out.
 */
namespace belviren
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Every widget reference below stays null until Init has run, so Show, HandleAction and the
    /// video callbacks all depend on Init being called first.
    /// </summary>
    public class UIAssistant : UIBase<UIAssistant>
    {
        private GameObject _assistantSelect;
        private GameObject _mechanic;
        private GameObject _agent;
        private UILabel _engineDamageProcess;
        private UISprite _engineDamageSlider;
        private UILabel _assistantFinishWaitTime;
        private UILabel _mechanicFixUsedCash;
        /// <summary>
        /// Index 0, 1 and 2 correspond to the 1-, 5- and 15-race packages, and RefreshAgent toggles
        /// each entry together with the matching raceStateLabel entry.
        /// </summary>
        private GameObject[] _agentGold = new GameObject[3];

        /// <summary>
        /// fixWayContainer holds the repair choices shown before a timer starts, and
        /// fixTimeContainer holds the countdown shown while one runs. The two are kept mutually
        /// exclusive by the code below.
        /// </summary>
        private GameObject fixWayContainer;
        private GameObject fixTimeContainer;
        /// <summary>
        /// The text of these two labels is parsed back as a gold price by OnFixEngineByGold, so
        /// each must always hold a plain integer.
        /// </summary>
        private UILabel needGoldOnFixTime;
        private UILabel fixImmedGold;

        private UILabel agentState;
        private UILabel agentState2;
        private GameObject[] raceStateLabel = new GameObject[3];

        /// <summary>
        /// Root of the rewarded-video buttons. It is turned on only by RefreshEngineFixTime, and
        /// only while a repair timer runs.
        /// </summary>
        private GameObject videoAds;

        /// <summary>
        /// Each Find path must match the prefab hierarchy. Transform.Find returns null on a miss,
        /// and the following .gameObject or GetComponent call then throws. Renaming a child in the
        /// prefab therefore breaks Init.
        /// </summary>
        public override void Init(GameObject panel)
        {
            uiPanel = panel;

            fixWayContainer = panel.transform.Find("mode_assistant_mechanic/FixWayContainer").gameObject;
            fixTimeContainer = panel.transform.Find("mode_assistant_mechanic/FixTimeContainer").gameObject;
            needGoldOnFixTime = fixTimeContainer.transform.Find("Fixtime_btn/mode_assistant_mechanic_gold_t").GetComponent<UILabel>();
            fixImmedGold = fixWayContainer.transform.Find("mode_assistant_mechanic_gold/mode_assistant_mechanic_gold_t").GetComponent<UILabel>();
            _mechanic = panel.transform.Find("mode_assistant_mechanic").gameObject;
            _agent = panel.transform.Find("mode_assistant_agent").gameObject;
            _assistantFinishWaitTime = _mechanic.transform.Find("FixTimeContainer/Fixtime").GetComponent<UILabel>();
            _engineDamageProcess = _mechanic.transform.Find("mode_assistant_e90").GetComponent<UILabel>();
            _engineDamageSlider = _mechanic.transform.Find("mode_assistant_mechanic_pr").GetComponent<UISprite>();
            _assistantSelect = panel.transform.Find("mode_assistant_assistart").gameObject;
            _mechanicFixUsedCash = _mechanic.transform.Find("FixWayContainer/mode_assistant_mechanic_cash/mode_assistant_mechanic_cash_t").GetComponent<UILabel>();
            _agentGold[0] = _agent.transform.Find("mode_assistant_agent_gold1").gameObject;
            _agentGold[1] = _agent.transform.Find("mode_assistant_agent_gold2").gameObject;
            _agentGold[2] = _agent.transform.Find("mode_assistant_agent_gold3").gameObject;
            raceStateLabel[0] = _agent.transform.Find("mode_assistant_1race_t").gameObject;
            raceStateLabel[1] = _agent.transform.Find("mode_assistant_5race_t").gameObject;
            raceStateLabel[2] = _agent.transform.Find("mode_assistant_15race_t").gameObject;
            // The two selector captions are set once here from GameContext text and are never
            // refreshed afterwards.
            panel.transform.Find("mode_assistant_assistart/mode_assistant_agent_t2").GetComponent<UILabel>().text = GameContext.Instance.txt_agent;
            panel.transform.Find("mode_assistant_assistart/mode_assistant_mechanic_t2").GetComponent<UILabel>().text = GameContext.Instance.txt_mechanic;
            agentState = _agent.transform.Find("mode_assistant_agent_hire").GetComponent<UILabel>();
            agentState2 = _agent.transform.Find("mode_assistant_agent_hire2").GetComponent<UILabel>();
            videoAds = uiPanel.transform.Find("VideoAD").gameObject;
            // The panel ends Init fully hidden, so nothing is visible until Show runs.
            this.uiPanel.SetActiveRecursively(false);
        }

        /// <summary>
        /// Ad-availability callback. It updates the two video buttons only while the panel and the
        /// video root are both visible and the selected car has a running repair timer; otherwise
        /// it leaves the buttons unchanged.
        /// </summary>
        public void VideoAdsReady()
        {
            if (!uiPanel.active)
            {
                return;
            }

            if (!videoAds.active)
            {
                return;
            }

            if (DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select).m_Damage_time <= 0)
            {
                return;
            }

            // Both buttons follow isReady, so they always appear together and disappear together.
            videoAds.transform.Find("VideoAdsAssitF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
            videoAds.transform.Find("VideoF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
        }

        /// <summary>
        /// Called by RefreshEngineFixTime right after the video root has been switched on
        /// recursively.
        /// </summary>
        private void InitVideoState()
        {
            if (!SingletonObject<UnityAdsHelper>.Instance.isReady)
            {
                videoAds.transform.Find("VideoAdsAssitF").gameObject.active = true;
                videoAds.transform.Find("VideoF").gameObject.active = true;
            }
        }

        /// <summary>
        /// Hides both video buttons while the panel is open. The video root itself stays active, so
        /// RefreshEngineFixTime will not switch the buttons back on until the root is turned off
        /// and on again.
        /// </summary>
        public void VideoAdsError()
        {
            if (!uiPanel.active)
            {
                return;
            }

            videoAds.transform.Find("VideoAdsAssitF").gameObject.active = false;
            videoAds.transform.Find("VideoF").gameObject.active = false;
        }

        /// <summary>
        /// Reward for one watched video. FixSpeedCount counts at most three rewards, and each one
        /// pulls the finish time 600 seconds earlier: 6000000000 ticks at the 10,000,000-per-second
        /// rate that RefreshEngineFixTime divides by. Reaching the third reward hides the video
        /// root.
        /// </summary>
        public void VideoAdsPlayFinish()
        {
            if (!uiPanel.active)
            {
                return;
            }

            if (SingletonObject<LocalDataManager>.Instance.FixSpeedCount < 3)
            {
                SingletonObject<LocalDataManager>.Instance.FixSpeedCount = SingletonObject<LocalDataManager>.Instance.FixSpeedCount + 1;
                if (SingletonObject<LocalDataManager>.Instance.FixSpeedCount >= 3)
                {
                    videoAds.SetActiveRecursively(false);
                }

                var car = DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
                if (car.m_Damage_time > 0)
                {
                    // remaining is the time that would be left after the cut. Example: with the
                    // finish 500 s away, 5,000,000,000 - 6,000,000,000 is below zero, so the
                    // repair completes now instead of storing a finish time that has already
                    // passed.
                    long remaining = car.m_Damage_time - SingletonObject<LocalDataManager>.Instance.UTCTime - 6000000000L;
                    if (remaining <= 0)
                    {
                        videoAds.SetActiveRecursively(false);
                        car.m_Damage_time = 0;
                        DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(0, car.m_Vehicle_ID);
                        DataManager.Instance.dataCarInfo.UpdateCarDamageInfo(0, car.m_Vehicle_ID);
                        fixWayContainer.SetActiveRecursively(false);
                        fixTimeContainer.SetActiveRecursively(false);
                        _engineDamageProcess.text = car.m_Damage.ToString() + "%";
                        _engineDamageSlider.fillAmount = car.m_Damage / 100f;
                        // UITop's damage display is refreshed only after both stored values have
                        // been cleared.
                        UITop.Instance.InitDamageInfo();
                    }
                    else
                    {
                        // Only the stored finish time moves earlier; the damage stays until the
                        // countdown in RefreshEngineFixTime or this method reaches zero and clears
                        // it.
                        car.m_Damage_time = car.m_Damage_time - 6000000000L;
                        DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(car.m_Damage_time,
                                                                                       car.m_Vehicle_ID);
                    }
                }
            }
        }

        /// <summary>
        /// Routes clicks by the clicked GameObject's name, so renaming a button in the prefab
        /// silently drops its action. Names not listed here do nothing. The three close buttons all
        /// call Hide, which also detaches updateUI.
        /// </summary>
        public override void HandleAction(NGUIClick uiEvent)
        {
            switch (uiEvent.gameObject.name)
            {
                case "VideoAdsAssitF":
                    if (UnityAdsHelper.IsUnityAdsReady())
                    {
                        SingletonObject<UnityAdsHelper>.Instance.ShowUnityAds("Type_Fix");
                    }
                    break;
                case "VideoAdsUnFAssist":
                    if (!SingletonObject<UnityAdsHelper>.Instance.isReady)
                    {
                        UnityAdsHelper.ShowUnityAdsText();
                    }
                    break;
                case "Close":
                    Hide();
                    break;
                case "mode_assistant_mechanic_bt":
                    OnOpenMechanicPanel();
                    break;
                case "mode_assistant_agent_bt":
                    OnOpenAgentPanel();
                    break;
                case "mode_assistant_agent_gold1_bt":
                    // The arguments are the package number and its race count: 1 gives 1 race, 2
                    // gives 5 and 3 gives 15. The gold prices are set inside OnRaisePrizeReward.
                    this.OnRaisePrizeReward(1, 1);
                    break;
                case "mode_assistant_agent_gold2_bt":
                    this.OnRaisePrizeReward(2, 5);
                    break;
                case "mode_assistant_agent_gold3_bt":
                    this.OnRaisePrizeReward(3, 15);
                    break;
                case "mode_assistant_mechanic_gold_bt":
                    OnFixEngineByGold(type: 0);
                    break;
                case "mode_assistant_mechanic_cash_bt":
                    OnFixEngineByCash();
                    break;
                case "mode_assistant_mechanic_close":
                    Hide();
                    break;
                case "mode_assistant_agent_close":
                    Hide();
                    break;
                case "FixNow":
                    OnFixEngineByGold(type: 1);
                    break;
            }
        }

        /// <summary>
        /// Switches from the selector to the mechanic view and fills it for the selected car. The
        /// video root starts hidden here, and only RefreshEngineFixTime can turn it on later.
        /// </summary>
        public void OnOpenMechanicPanel()
        {
            videoAds.SetActiveRecursively(false);
            var car = DataManager.Instance.dataCarInfo.getOneCar(
                DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
            _assistantSelect.SetActiveRecursively(false);
            _mechanic.SetActiveRecursively(true);

            // f1 keeps one decimal place. For example, a damage of 37.26 shows as 37.3% and fills
            // the slider to 0.3726.
            _engineDamageProcess.text = car.m_Damage.ToString("f1") + "%";
            _engineDamageSlider.fillAmount = (car.m_Damage/100f);

            // With a repair timer running, neither container is set here; RefreshEngineFixTime
            // shows the countdown on the next UI update.
            if (car.m_Damage_time == 0)
            {
                if (car.m_Damage > 0)
                {
                    if (fixWayContainer.active == false)
                    {
                        fixWayContainer.SetActiveRecursively(true);
                    }

                    if (fixTimeContainer.active == true)
                    {
                        fixTimeContainer.SetActiveRecursively(false);
                    }

                    // getInfo looks up the repair table by vehicle level and damage. Its time is
                    // in seconds (OnFixEngineByCash multiplies it by 10,000,000 ticks), so 90
                    // becomes 1.5 and reads "Finish in 1.5min".
                    var oneDamage = DataManager.Instance.dataDamage.getInfo(car.m_Vehicle.m_Vehicle_level,
                                                                            car.m_Damage);
                    float minutes = oneDamage.time/60f;
                    fixWayContainer.transform.Find("mode_assistant_finishTime").GetComponent<UILabel>().text = "Finish in " + minutes.ToString() + "min";
                    // These two labels are the prices that OnFixEngineByCash and
                    // OnFixEngineByGold(0) parse back. They must be filled before either button is
                    // used.
                    _mechanicFixUsedCash.text = oneDamage.cash.ToString();
                    fixImmedGold.text = oneDamage.gold.ToString();
                }
                else
                {
                    if (fixWayContainer.active)
                    {
                        fixWayContainer.SetActiveRecursively(false);
                    }

                    if (fixTimeContainer.active == true)
                    {
                        fixTimeContainer.SetActiveRecursively(false);
                    }
                }
            }
        }

        private void OnOpenAgentPanel()
        {
            _assistantSelect.SetActiveRecursively(false);
            _agent.SetActiveRecursively(true);
            // RefreshAgent decides which offers are visible from the stored agent type.
            this.RefreshAgent();
        }

        /// <summary>
        /// An m_AgentType of 0 means no package is held: all three offers and race labels are shown
        /// with the hire caption. Any other value hides them and shows txt_agent_bought, formatted
        /// with m_RacingCount as its argument.
        /// </summary>
        private void RefreshAgent()
        {
            if (DataManager.Instance.dataPlayerInfo.m_AgentType == 0)
            {
                for (int i = 0; i < this._agentGold.Length; i++)
                {
                    this._agentGold[i].SetActiveRecursively(true);
                    this.raceStateLabel[i].SetActiveRecursively(true);
                }
                this.agentState2.gameObject.active = false;
                this.agentState.gameObject.active = true;
                this.agentState.text = GameContext.Instance.txt_agent;
            }
            else
            {
                for (int j = 0; j < this._agentGold.Length; j++)
                {
                    this._agentGold[j].SetActiveRecursively(false);
                    this.raceStateLabel[j].SetActiveRecursively(false);
                }
                this.agentState.gameObject.active = false;
                this.agentState2.gameObject.active = true;
                this.agentState2.text = string.Format(GameContext.Instance.txt_agent_bought, DataManager.Instance.dataPlayerInfo.m_RacingCount);
            }
        }

        /// <summary>
        /// Buys a package only while none is held. Type 1 costs 1 gold, type 2 costs 5 and type 3
        /// costs 10 while granting 15 races. Any other type leaves the cost at 0 and logs nothing.
        /// </summary>
        private void OnRaisePrizeReward(int agentType, int racingCount)
        {
            if (DataManager.Instance.dataPlayerInfo.m_AgentType == 0)
            {
                int goldCost = 0;
                if (agentType == 1)
                {
                    goldCost = 1;
                    FlurryLogger.Instance.Assistant_Use(DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, "1gold");
                }
                if (agentType == 2)
                {
                    goldCost = 5;
                    FlurryLogger.Instance.Assistant_Use(DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, "5gold");
                }
                if (agentType == 3)
                {
                    goldCost = 10;
                    FlurryLogger.Instance.Assistant_Use(DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, "10gold");
                }
                // On success the player record is updated before RefreshAgent reads it, and the
                // spend is reported afterwards. If the gold cannot be paid, the gold shop opens
                // and the purchase is marked as waiting with reason Assistant.
                if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
                {
                    DataManager.Instance.dataPlayerInfo.UpdateAgentTypeAndRacingCount(agentType, racingCount);
                    this.RefreshAgent();
                    DataManager.Instance.ConsumeGold(UseGoldReason.Assistant, goldCost);
                }
                else
                {
                    UIShop.Instance.Show((int)(UIShop.Category.Gold));
                    DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Assistant);
                }
            }
        }

        /// <summary>
        /// Starts a timed repair, but only when the car has damage and no timer is running. The
        /// price is parsed from _mechanicFixUsedCash, so int.Parse throws if OnOpenMechanicPanel or
        /// RefreshMechanicUIData has not filled that label.
        /// </summary>
        private void OnFixEngineByCash()
        {
            var car = DataManager.Instance.dataCarInfo.getOneCar(
                DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
            if (car.m_Damage_time == 0 && car.m_Damage > 0)
            {
                int cost = int.Parse(_mechanicFixUsedCash.text);
                if (DataManager.Instance.dataPlayerInfo.costCash(cost))
                {
                    var oneDamage = DataManager.Instance.dataDamage.getInfo(car.m_Vehicle.m_Vehicle_level,
                                                                            car.m_Damage);
                    int waitTime = oneDamage.time;
                    // The finish time is now plus the repair seconds times 10,000,000. For
                    // example, 90 s from a UTCTime of T gives T + 900,000,000. The damage itself
                    // stays until the timer ends.
                    long td =
                        SingletonObject<LocalDataManager>.Instance.UTCTime +
                        waitTime*10000000L;
                    DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(td,
                                                                                   car.m_Vehicle_ID);
                    FlurryLogger.Instance.Cash_Consume("Mechanic", cost);
                    FlurryLogger.Instance.Mechanic_Use(car.m_Vehicle_ID, (int) car.m_Damage);
                    UITop.Instance.InitDamageInfo();
                }
                else
                {
                    // If the cash cannot be paid, the cash shop opens and the purchase waits with
                    // reason Mechanic.
                    UIShop.Instance.Show((int)(UIShop.Category.Cash));
                    DataManager.Instance.SetCashPurchaseStateInWait(PurchaseCashReason.Mechanic);
                }
            }
        }

        /// <summary>
        /// Clears the damage at once for gold, with or without a running timer. The price is parsed
        /// from the label selected by type, so that label must hold a number.
        /// </summary>
        private void OnFixEngineByGold(int type)
        {
            var car = DataManager.Instance.dataCarInfo.getOneCar(
                DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
            if (car.m_Damage > 0)
            {
                int cost = 0;

                if (type == 0)
                {
                    // type 0 is "repair at once" from the fix-way view and charges the immediate
                    // gold price. type 1 is "FixNow" during a running timer and charges the
                    // cooldown cost that RefreshEngineFixTime writes every update.
                    cost = int.Parse(this.fixImmedGold.text);
                }
                else
                {
                    cost = int.Parse(this.needGoldOnFixTime.text);
                }

                if (DataManager.Instance.dataPlayerInfo.costGold(cost))
                {
                    // A running timer is zeroed and the spend is recorded as MechanicCD; otherwise
                    // it is recorded as Mechanic. The same split picks the waiting reason when the
                    // gold runs short.
                    if (car.m_Damage_time > 0)
                    {   
                        DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(0,car.m_Vehicle_ID);
                        DataManager.Instance.ConsumeGold(UseGoldReason.MechanicCD,cost);
                    }
                    else
                    {
                        DataManager.Instance.ConsumeGold(UseGoldReason.Mechanic,cost);
                    }

                    DataManager.Instance.dataCarInfo.UpdateCarDamageInfo(0,car.m_Vehicle_ID);
                    RefreshMechanicUIData();
                    // ac_fix is set to 1 after every successful gold repair; nothing in this class
                    // reads it.
                    GameContext.Instance.ac_fix = 1;
                    FlurryLogger.Instance.Mechanic_Use(car.m_Vehicle_ID,(int)car.m_Damage);

                    // With no repair left, both containers and the video root are hidden.
                    fixWayContainer.SetActiveRecursively(false);
                    fixTimeContainer.SetActiveRecursively(false);
                    videoAds.SetActiveRecursively(false);

                    UITop.Instance.InitDamageInfo();
                }

                else
                {
                    UIShop.Instance.Show((int)(UIShop.Category.Gold));

                    if (car.m_Damage_time > 0)
                    {
                        DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.MechanicCD);
                    }

                    else
                    {
                        DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Mechanic);
                    }
                }
            }
        }

        /// <summary>
        /// Each Show adds one updateUI subscription and each Hide removes one, so calls must
        /// alternate to avoid duplicate updates. Both sub-views and the video root start hidden.
        /// </summary>
        public override void Show()
        {
            base.Show();
            SingletonObject<UIManager>.Instance.onUiUpdate += updateUI;
            _mechanic.SetActiveRecursively(false);
            _agent.SetActiveRecursively(false);
            videoAds.SetActiveRecursively(false);
        }

        /// <summary>
        /// Rewrites the labels from the repair table for the current damage. The finish label gets
        /// the table's full duration, which RefreshEngineFixTime replaces with the live countdown
        /// on the next update while a timer runs. fixImmedGold is not touched here.
        /// </summary>
        public void RefreshMechanicUIData()
        {
            var car = DataManager.Instance.dataCarInfo.getOneCar(
                DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
            var oneDamage = DataManager.Instance.dataDamage.getInfo(car.m_Vehicle.m_Vehicle_level,
                                                                    car.m_Damage);

            float minutes = oneDamage.time/60f;
            _assistantFinishWaitTime.text = "Finish in " + minutes.ToString() + "min";
            _mechanicFixUsedCash.text = oneDamage.cash.ToString();
            _engineDamageProcess.text = car.m_Damage.ToString() + "%";
            _engineDamageSlider.fillAmount = car.m_Damage/100f;
        }

        public override void Hide()
        {
            base.Hide();
            SingletonObject<UIManager>.Instance.onUiUpdate -= updateUI;
        }

        /// <summary>
        /// Runs on every UI update while the panel is shown. When the selected car has no timer
        /// set, it does nothing at all.
        /// </summary>
        private void RefreshEngineFixTime()
        {
            var car = DataManager.Instance.dataCarInfo.getOneCar(
                DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
            if (car.m_Damage_time > 0)
            {
                long td =
                    car.m_Damage_time - SingletonObject<LocalDataManager>.Instance.UTCTime;
                if (td > 0)
                {
                    // Once a timer runs, the fix-way choices are hidden. The countdown container
                    // is shown only while the mechanic view is open.
                    if (this.fixWayContainer.active)
                    {
                        fixWayContainer.SetActiveRecursively(false);
                        this.videoAds.SetActiveRecursively(false);
                    }

                    if (false == fixTimeContainer.active && _mechanic.active)
                    {
                        fixTimeContainer.SetActiveRecursively(true);
                    }

                    // The video root is switched on only while it is off, so this branch runs once
                    // per activation. After three rewards the root stays off.
                    if (_mechanic.active && !videoAds.active && AndroidManager.Instance.IsHigherThan23())
                    {
                        if (SingletonObject<LocalDataManager>.Instance.FixSpeedCount < 3)
                        {
                            this.videoAds.SetActiveRecursively(true);
                            this.InitVideoState();
                        }
                        else
                        {
                            this.videoAds.SetActiveRecursively(false);
                        }
                    }
                    

                    // td is in ticks, and dividing by 10,000,000 gives whole seconds. Example:
                    // 37,250,000,000 ticks gives d = 3725, then h = 1, m = 62 % 60 = 2 and s = 5.
                    long d = td/10000000L;

                    int h = (int)d / 3600;
                    int m = (int)(d/60) % 60;
                    int s = (int)d % 60;
                    _assistantFinishWaitTime.text = GameDefine.getTimeHMS(h, m, s);
                    // The early-finish gold price comes from the cooldown table for the remaining
                    // seconds. It is rewritten every update, so FixNow always parses the current
                    // price.
                    this.needGoldOnFixTime.text =
                        DataManager.Instance.dataCoolDown.GetCoolDownCost((int) d).ToString();
                }
                else
                {
                    // Time is up: the timer and damage are cleared in storage, the view drops to
                    // the no-repair state, and UITop is refreshed.
                    DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(0, car.m_Vehicle_ID);
                    DataManager.Instance.dataCarInfo.UpdateCarDamageInfo(0,car.m_Vehicle_ID);

                    fixWayContainer.SetActiveRecursively(false);
                    fixTimeContainer.SetActiveRecursively(false);
                    _engineDamageProcess.text = car.m_Damage.ToString() + "%";
                    _engineDamageSlider.fillAmount = car.m_Damage / 100f;
                    UITop.Instance.InitDamageInfo();
                    this.videoAds.SetActiveRecursively(false);
                }
            }
        }

        /// <summary>
        /// Handler attached to UIManager.onUiUpdate by Show. It stays a single method reference so
        /// that the removal in Hide matches it.
        /// </summary>
        public void updateUI()
        {
            RefreshEngineFixTime();
        }
    }
}
