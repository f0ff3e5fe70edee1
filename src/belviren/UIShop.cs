/*
 * Runs the shop panel with three tabs: gold, cash and a limited-time offer. Four content panels
 * back them, because the offer has one variant for when Vehicle_13 is owned and another for when
 * it is not. Show sets up the video-ad block, hides platform ads, chooses the offer variant, adds
 * UIUpdate to onUiUpdate and opens the current tab. HandleAction routes clicks by object name to
 * tab switching, ad playback and purchases through UIManager. RefreshLimitTime runs on each UI
 * update; it decides how many tabs the arrows cycle through, shows or hides the offer tab and
 * updates its countdown.
 */
using UnityEngine;
using System;

namespace belviren
{
    public class UIShop : UIBase<UIShop>
    {
        public enum Category { Gold = 0, Cash = 1 }

        /// <summary>
        /// Tab headers in the order gold, cash, limit; each has a Shop_shoptop_select_state child
        /// that marks the selected tab.
        /// </summary>
        GameObject[] topTips = new GameObject[3];
        GameObject[] shopContents = new GameObject[4];//0,1,2,3依次为金币商店，钻石商店，限时显示，限时隐藏
        /// <summary>
        /// Tab to open; it keeps its value across Hide and Show, so reopening returns to the last
        /// tab unless Show(int) sets another.
        /// </summary>
        int contentIndex = 0;
        /// <summary>
        /// Highest tab that ShowNext and ShowPrevious reach: 2 while an offer is running, otherwise
        /// 1. It starts at 0 until RefreshLimitTime first runs.
        /// </summary>
        int maxContentIndex = 0;

        GameObject videoAds;

        /// <summary>
        /// Set by InitLimitTimeData on each Show; true selects shopContents[2], false selects
        /// shopContents[3].
        /// </summary>
        bool isHaveVehicle_13 = false;
        public override void Init(GameObject panel)
        {
            uiPanel = panel;

            // The child paths are fixed; if one is absent, Find returns null and reading
            // gameObject throws.
            topTips[0] = uiPanel.transform.Find("Shop_shoptop/Shop_shoptop_g").gameObject;
            topTips[1] = uiPanel.transform.Find("Shop_shoptop/Shop_shoptop_c").gameObject;
            topTips[2] = uiPanel.transform.Find("Shop_shoptop/Shop_shoptop_l").gameObject;

            shopContents[0] = uiPanel.transform.Find("Shop_shop_gcl/Shop_shop_g").gameObject;
            shopContents[1] = uiPanel.transform.Find("Shop_shop_gcl/Shop_shop_c").gameObject;
            shopContents[2] = uiPanel.transform.Find("Shop_shop_gcl/Shop_shop_l").gameObject;
            shopContents[3] = uiPanel.transform.Find("Shop_shop_gcl/Shop_shop_l2").gameObject;

            videoAds = uiPanel.transform.Find("VideoAD").gameObject;

            uiPanel.SetActiveRecursively(false);
        }

        public void VideoAdsReady()
        {
            // Ignored while the panel or the ad block is inactive; otherwise both buttons follow
            // the ad helper's ready flag.
            if (!uiPanel.active)
            {
                return;
            }
            if (!videoAds.active)
            {
                return;
            }
            videoAds.transform.Find("VideoAdsShopF").gameObject.active = UnityAdsHelper.Instance.isReady;
            videoAds.transform.Find("VideoF").gameObject.active = UnityAdsHelper.Instance.isReady;
        }
        public void VideoAdsError()
        {
            if (!uiPanel.active)
            {
                return;
            }
            // Hides both buttons whenever the panel is active, even if the ad block itself is
            // inactive.
            videoAds.transform.Find("VideoAdsShopF").gameObject.active = false;
            videoAds.transform.Find("VideoF").gameObject.active = false;
        }
        public void VideoAdsPlayFinish()
        {
            // Re-reads FreeGold after an ad so that the displayed reward matches it.
            RefreshVideoAdsState();
        }

        private void InitVideoState()
        {
            // When IsHigherThan23 is false, the whole ad block is hidden. Otherwise the reward
            // display is refreshed, and both buttons are shown when ads are not ready.
            if (!AndroidManager.Instance.IsHigherThan23())
            {
                videoAds.SetActiveRecursively(false);
            }
            else
            {
                RefreshVideoAdsState();
                if (!UnityAdsHelper.Instance.isReady)
                {
                    videoAds.transform.Find("VideoAdsShopF").gameObject.active = true;
                    videoAds.transform.Find("VideoF").gameObject.active = true;
                }
            }
        }

        public void RefreshVideoAdsState()
        {
            if (!uiPanel.active)
            {
                return;
            }
            // The reward shown depends on FreeGold: for example, 2 shows gold "+5", while 3 or
            // more shows cash "+200".
            if (LocalDataManager.Instance.FreeGold < 3)
            {
                videoAds.transform.Find("Cash").GetComponent<UISprite>().spriteName = "icon_gold";
                videoAds.transform.Find("nob").GetComponent<UILabel>().text = "+5";
            }
            else
            {
                videoAds.transform.Find("Cash").GetComponent<UISprite>().spriteName = "icon_cash";
                videoAds.transform.Find("nob").GetComponent<UILabel>().text = "+200";
            }
        }

        private void InitCashData()
        {
            Transform trans_cash = shopContents[1].transform;
            // Rows 1 to 6 read entries CASH_01 to CASH_06 and fill the ad-free badge, the count
            // and the dollar price of the matching Shop_shopbuy_cash_N row.
            for (int i = 1; i <= 6; i++)
            {
                //钻石
                DataShopOne shopData1 = DataManager.Instance.dataShop.shopDic["CASH_0" + (i).ToString()];
                trans_cash.Find("Shop_shopbuy_cash_" + i + "/Shop_cash_adfree" + i).gameObject.SetActiveRecursively(shopData1.m_Adfree);
                trans_cash.Find("Shop_shopbuy_cash_" + i + "/Shop_shopbuy_cash_" + i + "_n1").GetComponent<UILabel>().text = shopData1.m_Count.ToString();
                trans_cash.Find("Shop_shopbuy_cash_" + i + "/Shop_shopbuy_cash_" + i + "_b2/Shop_shopbuy_cash_" + i + "_n3").GetComponent<UILabel>().text = "$" + shopData1.m_Price_Dollar.ToString();
            }
        }

        private void InitGoldData()
        {
            Transform trans_gold = shopContents[0].transform;
            //金币
            for (int i = 1; i <= 6; i++)
            {
                // Same layout as the cash rows, using entries Golds_01 to Golds_06 and the
                // Shop_shopbuy_gold_N rows.
                DataShopOne shopData0 = DataManager.Instance.dataShop.shopDic["Golds_0" + (i).ToString()];
                trans_gold.Find("Shop_shopbuy_gold_" + i + "/Shop_gold_adfree" + i).gameObject.SetActiveRecursively(shopData0.m_Adfree);
                trans_gold.Find("Shop_shopbuy_gold_" + i + "/Shop_shopbuy_gold_" + i + "_n1").GetComponent<UILabel>().text = shopData0.m_Count.ToString();
                trans_gold.Find("Shop_shopbuy_gold_" + i + "/Shop_shopbuy_gold_" + i + "_b2/Shop_shopbuy_gold_" + i + "_n3").GetComponent<UILabel>().text = "$" + shopData0.m_Price_Dollar.ToString();
            }
        }

        private void InitLimitTimeData()
        {
            DataCarOne carData = DataManager.Instance.dataCarInfo.getOneCar("Vehicle_13");
            // An m_have of 0 means the car is not owned; any other value counts as owned.
            if (carData.m_have == 0)
            {
                isHaveVehicle_13 = false;
            }
            else
            {
                isHaveVehicle_13 = true;
            }
            // Only the variant in use gets its labels; both receive the same fixed texts.
            Transform trans = isHaveVehicle_13 ? shopContents[2].transform : shopContents[3].transform;
            trans.Find("Shop_LimitTime_3/Shop_LimitTime_buy/Shop_LimitTime_buy_n").GetComponent<UILabel>().text = "1.99";
            trans.Find("Shop_LimitTime_1/Shop_LimitTime_1_n").GetComponent<UILabel>().text = "60";
            trans.Find("Shop_LimitTime_2/Shop_LimitTime_2_n").GetComponent<UILabel>().text = "7000";
            trans.Find("Off/BG2").GetComponent<UILabel>().text = "62% OFF";
        }

        public override void HandleAction(NGUIClick uiEvent)
        {
            switch (uiEvent.gameObject.name)
            {
                case "VideoAdsShopF":
                    // The ad plays only when IsUnityAdsReady is true; the other button shows its
                    // message only when ads are not ready.
                    if (UnityAdsHelper.IsUnityAdsReady())
                    {
                        UnityAdsHelper.Instance.ShowUnityAds("Type_GoldOrCashShop");
                    }
                    break;
                case "VideoAdsUnFShop":
                    if (!UnityAdsHelper.Instance.isReady)
                    {
                        UnityAdsHelper.ShowUnityAdsText();
                    }
                    break;
                case "Shop_shop_close":
                    Hide();
                    break;
                // Tab buttons open a tab directly; ShowContent turns tab 2 into variant 3 when
                // needed.
                case "Gold_bt":
                    ShowContent(0);
                    break;
                case "Cash_bt":
                    ShowContent(1);
                    break;
                case "Limit_bt":
                    ShowContent(2);
                    break;
                case "Shop_sign_R_3":
                    ShowNext();
                    break;
                case "Shop_sign_L_3":
                    ShowPrevious();
                    break;
                case "Shop_LimitTime_buy":
                    UIManager.Instance.PurchaseLto();
                    break;
                // Button names map to Purchse(type, index): type 1 for cash and type 2 for gold,
                // with index 1 to 6 matching the row number.
                case "Shop_shopbuy_cash_1_b":
                    Purchse(uiEvent.gameObject, 1, 1);
                    break;
                case "Shop_shopbuy_cash_2_b":
                    Purchse(uiEvent.gameObject, 1, 2);
                    break;
                case "Shop_shopbuy_cash_3_b":
                    Purchse(uiEvent.gameObject, 1, 3);
                    break;
                case "Shop_shopbuy_cash_4_b":
                    Purchse(uiEvent.gameObject, 1, 4);
                    break;
                case "Shop_shopbuy_cash_5_b":
                    Purchse(uiEvent.gameObject, 1, 5);
                    break;
                case "Shop_shopbuy_cash_6_b":
                    Purchse(uiEvent.gameObject, 1, 6);
                    break;
                case "Shop_shopbuy_gold_1_b":
                    Purchse(uiEvent.gameObject, 2, 1);
                    break;
                case "Shop_shopbuy_gold_2_b":
                    Purchse(uiEvent.gameObject, 2, 2);
                    break;
                case "Shop_shopbuy_gold_3_b":
                    Purchse(uiEvent.gameObject, 2, 3);
                    break;
                case "Shop_shopbuy_gold_4_b":
                    Purchse(uiEvent.gameObject, 2, 4);
                    break;
                case "Shop_shopbuy_gold_5_b":
                    Purchse(uiEvent.gameObject, 2, 5);
                    break;
                case "Shop_shopbuy_gold_6_b":
                    Purchse(uiEvent.gameObject, 2, 6);
                    break;
            }
        }

        /// <summary>
        /// 购买
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="type">1钻石，2金币</param>
        /// <param name="index"></param>
        private void Purchse(GameObject obj, int type, int index)
        {
            // The tween on the button's parent replays first; a type or index outside the mapped
            // values only plays the tween.
            GameDefine.RePlayTweenAnim(obj.transform.parent.gameObject);
            if (type == 1)
            {
                switch (index)
                {
                    case 1:
                        UIManager.Instance.PurchaseCash(PurchaseType.Cash1_99);
                        break;
                    case 2:
                        UIManager.Instance.PurchaseCash(PurchaseType.Cash4_99);
                        break;
                    case 3:
                        UIManager.Instance.PurchaseCash(PurchaseType.Cash9_99);
                        break;
                    case 4:
                        UIManager.Instance.PurchaseCash(PurchaseType.Cash19_99);
                        break;
                    case 5:
                        UIManager.Instance.PurchaseCash(PurchaseType.Cash49_99);
                        break;
                    case 6:
                        UIManager.Instance.PurchaseCash(PurchaseType.Cash99_99);
                        break;
                }
            }
            if (type == 2)
            {
                switch (index)
                {
                    case 1:
                        UIManager.Instance.PurchaseGold(PurchaseType.Gold1_99);
                        break;
                    case 2:
                        UIManager.Instance.PurchaseGold(PurchaseType.Gold4_99);
                        break;
                    case 3:
                        UIManager.Instance.PurchaseGold(PurchaseType.Gold9_99);
                        break;
                    case 4:
                        UIManager.Instance.PurchaseGold(PurchaseType.Gold19_99);
                        break;
                    case 5:
                        UIManager.Instance.PurchaseGold(PurchaseType.Gold49_99);
                        break;
                    case 6:
                        UIManager.Instance.PurchaseGold(PurchaseType.Gold99_99);
                        break;
                }
            }
        }

        public void PurchaseLTOSuccess()
        {
            // The car is granted only if it was not already owned when the panel was last shown.
            if (!isHaveVehicle_13)
            {
                DataManager.Instance.dataCarInfo.buyCar("Vehicle_13");
            }
            // When the offer tab was reachable, the maximum drops to 1 before ShowNext runs. For
            // example, contentIndex 2 becomes 3, which is above 1 and wraps to 0 (gold);
            // contentIndex 0 moves to 1 (cash). Clearing m_LimitTime then keeps the offer tab
            // hidden on later updates.
            if (maxContentIndex == 2)
            {
                maxContentIndex = 1;
                ShowNext();
                DataManager.Instance.dataPlayerInfo.m_LimitTime = 0;
                DataManager.Instance.dataPlayerInfo.UpdateLimitTime();
            }
        }

        private void ShowNext()
        {
            // Wraps past maxContentIndex; for example, with a maximum of 1, tab 1 goes to 0.
            contentIndex++;
            if (contentIndex > maxContentIndex)
            {
                contentIndex = 0;
            }
            ShowContent(contentIndex);
        }
        private void ShowPrevious()
        {
            // Wraps below zero to maxContentIndex; for example, tab 0 goes to 2 while an offer
            // runs.
            contentIndex--;
            if (contentIndex < 0)
            {
                contentIndex = maxContentIndex;
            }
            ShowContent(contentIndex);
        }

        public override void Hide()
        {
            base.Hide();
            // Removes the handler added in Show; when UIMode is active, the platform feature view
            // is shown again at the bottom.
            UIManager.Instance.onUiUpdate -= this.UIUpdate;
            if (UIMode.Instance.active)
            {
                GalbevoPlatform.ShowFeatureviewRect(GalbevoPlatform.LAND_BOTTOM);
            }
        }

        private void ShowContent(int index)
        {
            // Opening the offer tab logs OpenLimitTime, then swaps to panel 3 when the car is not
            // owned. contentIndex still holds 2, so the arrows keep working on tab numbers.
            if (index == 2)
            {
                OpenLimitTime();
                //顺次判断
                if (!isHaveVehicle_13)
                {
                    index = 3;
                }
            }
            // All headers and panels are cleared before one is turned on, so exactly one tab
            // appears selected.
            for (int i = 0; i < topTips.Length; i++)
            {
                topTips[i].transform.Find("Shop_shoptop_select_state").gameObject.SetActiveRecursively(false);
            }
            for (int i = 0; i < shopContents.Length; i++)
            {
                shopContents[i].SetActiveRecursively(false);
            }

            // Both offer variants share the third header, so panel 3 lights header 2.
            if (index == 3)
            {
                topTips[2].transform.Find("Shop_shoptop_select_state").gameObject.SetActiveRecursively(true);
            }
            else
            {
                topTips[index].transform.Find("Shop_shoptop_select_state").gameObject.SetActiveRecursively(true);
            }
            shopContents[index].SetActiveRecursively(true);
            // Gold and cash data are refilled each time their tab opens.
            if (index == 0)
            {
                InitGoldData();
            }
            if (index == 1)
            {
                InitCashData();
            }
        }

        public void Show(int index)
        {
            // The tab is set before Show, so ShowContent opens it.
            contentIndex = index;
            Show();
        }

        public override void Show()
        {
            base.Show();
            InitVideoState();
            GalbevoPlatform.HideFeatureview();
            GalbevoPlatform.HideAds();
            GalbevoPlatform.HideExitAds();
            // Runs before ShowContent so that isHaveVehicle_13 is current when the offer variant
            // is chosen.
            InitLimitTimeData();
            UIManager.Instance.onUiUpdate += this.UIUpdate;
            ShowContent(contentIndex);
        }

        private void OpenLimitTime()
        {
            long targetTime = DataManager.Instance.dataPlayerInfo.m_LimitTime;
            long currTime = LocalDataManager.Instance.UTCTime;
            // Both times are in ticks; for example, 2 h 30 min remaining is 9000 s, which logs
            // hour 2.
            long sec = (targetTime - currTime) / TimeSpan.TicksPerSecond;
            int hour = (int)sec / 60 / 60;
            Singleton<FlurryLogger>.Instance.LimitedOffer_Open(hour);
        }

        private void UIUpdate()
        {
            RefreshLimitTime();
        }

        private void RefreshLimitTime()
        {
            long targetTime = DataManager.Instance.dataPlayerInfo.m_LimitTime;

            // A positive end time means an offer exists: the third tab becomes reachable and
            // visible.
            if (targetTime > 0)
            {
                maxContentIndex = 2;
                if (!topTips[2].active)
                {
                    topTips[2].SetActiveRecursively(true);
                }

                long currTime = LocalDataManager.Instance.UTCTime;
                // Once the end time passes, it is cleared and saved through UpdateLimitTime; the
                // next update takes the else branch and hides the tab.
                if ((targetTime - currTime) <= 0)
                {
                    DataManager.Instance.dataPlayerInfo.m_LimitTime = 0;
                    DataManager.Instance.dataPlayerInfo.UpdateLimitTime();
                }
                else
                {
                    // Example: 5025 s remaining gives 1, 23, 45, which is written into BG4 of
                    // whichever offer variant applies.
                    long sec = (targetTime - currTime) / TimeSpan.TicksPerSecond;
                    int hour = (int)sec / 60 / 60;
                    int min = (int)((sec / 60) % 60);
                    int s = (int)sec % 60;
                    string time = GameDefine.getTimeHMS(hour, min, s);
                    if (!isHaveVehicle_13)
                    {
                        shopContents[3].transform.Find("BG4").GetComponent<UILabel>().text = time;
                    }
                    else
                    {
                        shopContents[2].transform.Find("BG4").GetComponent<UILabel>().text = time;
                    }
                }
            }
            else
            {
                // With no offer, the arrows cycle only between gold and cash, and the offer header
                // is hidden.
                maxContentIndex = 1;
                if (topTips[2].active)
                {
                    topTips[2].SetActiveRecursively(false);
                }
            }
        }
    }
}
