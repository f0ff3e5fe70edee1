/*
 * Drives an achievement page: it shows one row per achievement, lets the player claim rewards, and
 * shows the player's stats and an editable name. Init clones a row template into a fixed pool of
 * rows inside a scrollable table. Show waits half a second before filling those rows and the stats
 * labels, then repositions the table after another half-second delay. HandleAction sends close,
 * claim and rename clicks. Renaming opens a touch keyboard that Update polls each UI frame, but
 * only between Show and Hide, which subscribe and unsubscribe it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Yx.Cs;

namespace belviren
{

    public class UIAchievement : UIBase<UIAchievement>
    {

        /// <summary>
        /// Scroll view that holds the table; its content position is reset after the table is laid
        /// out again.
        /// </summary>
        private UIScrollView scrollView;
        private UITable table;
        /// <summary>
        /// First child of the table, used only as the template for the cloned rows and destroyed
        /// once the pool is built.
        /// </summary>
        private GameObject gridPrefab;

        /// <summary>
        /// Background and font colours for the three row states, chosen in SetAchievementState: not
        /// achieved, achieved but not claimed, and claimed.
        /// </summary>
        private Color colorBackNoAch;
        private Color colorBackAch;
        private Color colorBackAchReward;

        private Color colorFontNoAch;
        private Color colorFontAch;
        private Color colorFontAchReward;

        /// <summary>
        /// Fixed pool of row components built in Init; RefreshAchievementTableData fills it by
        /// position, so data entry i always lands in row i.
        /// </summary>
        private List<AchievementItem> achItemList = new List<AchievementItem>();

        /// <summary>
        /// Set by OnChangeName and polled by Update; nameText is the label that gets the committed
        /// name.
        /// </summary>
        private TouchScreenKeyboard nameKey;
        private UILabel nameText;


        /// <summary>
        /// Must run before Show, because the refresh and layout steps read the table, scroll view
        /// and row pool that it fills in.
        /// </summary>
        public override void Init(GameObject panel)
        {
            uiPanel = panel;

            table = uiPanel.transform.Find("Achievement_Achievement_b/Achievement_Ach_b_4/ScrollView/Table").GetComponent<UITable>();
            scrollView = table.transform.parent.GetComponent<UIScrollView>();
            gridPrefab = table.transform.GetChild(0).gameObject;

            // The page starts hidden; Show reveals it later.
            uiPanel.SetActiveRecursively(false);

            achItemList.Clear();
            // Builds 17 rows, named AchievementItem0 to AchievementItem16, each parented to the
            // table so that Reposition lays it out.
            for (int i = 0; i < 17; i++)
            {
                GameObject obj = UnityEngine.Object.Instantiate(this.gridPrefab) as GameObject;
                obj.name = "AchievementItem" + i;
                obj.transform.parent = table.transform;
                this.achItemList.Add(obj.GetComponent<AchievementItem>());
            }
            // The template is destroyed only after the loop, because every clone is made from it.
            UnityEngine.Object.Destroy(this.gridPrefab);
        }

        /// <summary>
        /// Finds the action by the name of the clicked GameObject, so renaming a button in the
        /// prefab silently stops its case from matching.
        /// </summary>
        public override void HandleAction(NGUIClick uiEvent)
        {
            switch (uiEvent.gameObject.name)
            {
                case "Achievement_Ach_close":
                    UIManager.Instance.HidePage(UIPage.AchievementPage);
                    UIManager.Instance.OpenPage(UIPage.MainPage);
                    break;
                case "Achievement_Ach2_01_bt":
                    // The claim button sits two levels below the row root that carries the
                    // AchievementItem, so parent.parent reaches the row's data.
                    AchievementItem item = uiEvent.gameObject.transform.parent.parent.GetComponent<AchievementItem>();
                    // Only state 1, achieved but not yet claimed, can be claimed; clicks in states
                    // 0 and 2 do nothing.
                    if (item.condition == 1)
                    {
                        AudioManager.Instance.PlayFX_UI_buy();

                        DataManager.Instance.dataAchievement.UpdateRewardAchievement(item.achievementId, item.groupType);
                        // Re-reads all rows from the data store, so the claimed row switches to
                        // state 2 along with any other rows it affects.
                        this.RefreshAchievementTableData();
                    }

                    break;
                case "Achievement_Ach_rename":

                    this.OnChangeName();

                    break;

            }
        }

        public void OnChangeName()
        {
            // The label is looked up again on each rename, and its current text seeds the
            // keyboard.
            this.nameText = uiPanel.transform.Find("Achievement_Achievement1/Achievement_Ach_name").GetComponent<UILabel>();
            nameKey = TouchScreenKeyboard.Open(this.nameText.text, TouchScreenKeyboardType.NamePhonePad);
        }

        /// <summary>
        /// Runs through the onUiUpdate subscription from Show; it does nothing until a rename has
        /// opened the keyboard.
        /// </summary>
        public void Update()
        {
            if (nameKey != null)
            {
                // Caps the name at 10 characters while the user types; for example, 12 typed
                // characters are cut down to the first 10.
                if (this.nameKey.text.Length > 10)
                {
                    this.nameKey.text = this.nameKey.text.Substring(0, 10);
                }

                // Commits only when the keyboard has closed by finishing and the text is not
                // empty, so an empty entry keeps the old name.
                if (!this.nameKey.active && this.nameKey.done && !String.IsNullOrEmpty(this.nameKey.text))
                {
                    this.nameText.text = this.nameKey.text;
                    DataManager.Instance.dataPlayerInfo.m_Player_name = nameText.text;
                    DataManager.Instance.dataPlayerInfo.UpdatePlayerName();
                    // The name is pushed to the server only when a server request object exists;
                    // the local save above happens either way.
                    if (ServerManager.Instance.request != null)
                        ServerManager.Instance.UpdatePlayerNameToServer();
                    // Clearing the text makes the empty-text check fail on later frames, so the
                    // same name is not committed again on each frame while the closed keyboard
                    // stays referenced.
                    this.nameKey.text = String.Empty;
                }
            }
        }


        public override void Show()
        {
            base.Show();

            // Pairs with the unsubscribe in Hide; without it, Update would never poll the rename
            // keyboard.
            UIManager.Instance.onUiUpdate += this.Update;
            // Rows and stats are filled half a second after the page shows, not at once.
            Handler.Instance.HandleDelay((a) =>
            {
                this.InitGrid();
                this.InitPlayerDataInfo();
            }, 0.5f);
        }

        public override void Hide()
        {
            base.Hide();

            UIManager.Instance.onUiUpdate -= this.Update;
        }

        /// <summary>
        /// Fills the summary labels: completed count over total count, then the player's name,
        /// level, level progress and race stats.
        /// </summary>
        void InitPlayerDataInfo()
        {
            uiPanel.transform.Find("Achievement_Achievement3/Achievement_Achievement_p").GetComponent<UILabel>().text =
                DataManager.Instance.dataAchievement.AchievementFinish.ToString();

            uiPanel.transform.Find("Achievement_Achievement3/Achievement_Achievement_progess_t2").GetComponent<UILabel>().text =
                "/" + DataManager.Instance.dataAchievement.AchievementCount.ToString();

            Transform tran = uiPanel.transform.Find("Achievement_Achievement1");
            tran.Find("Achievement_Ach_name").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_name;
            tran.Find("Achievement_Ach_level_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_level.ToString();
            tran.Find("Achievement_Achievement_pro").GetComponent<UISprite>().fillAmount = DataManager.Instance.dataPlayerInfo.GetPlayerLevelUpProcess();
            tran.Find("Achievement_Ach_won_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_RaceCount.ToString();
            // The win rate is scaled to a percentage with one decimal; for example, 0.456 becomes
            // "45.6%".
            tran.Find("Achievement_Ach_ratio_n").GetComponent<UILabel>().text = (DataManager.Instance.dataPlayerInfo.RacingWinRate * 100f).ToString("F1") + "%";
            tran.Find("Achievement_Ach_collection_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Vehicle_Collection.ToString();
            tran.Find("Achievement_Ach_score_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_TopScore.ToString();
            tran.Find("Achievement_Ach_14mph_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_TopSpeed_1_4.ToString("f1");
            tran.Find("Achievement_Ach_12mph_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_TopSpeed_1_2.ToString("f1");
            // A best time of -1 means no time is recorded, and it shows as "--"; otherwise it
            // shows three decimals, so 12.3456 becomes "12.346".
            if (DataManager.Instance.dataPlayerInfo.m_BestTime_1_4 == -1)
                tran.Find("Achievement_Ach_14s_n").GetComponent<UILabel>().text = "--";
            else
                tran.Find("Achievement_Ach_14s_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_BestTime_1_4.ToString("F3");
            if (DataManager.Instance.dataPlayerInfo.m_BestTime_1_2 == -1)
                tran.Find("Achievement_Ach_12s_n").GetComponent<UILabel>().text = "--";
            else
                tran.Find("Achievement_Ach_12s_n").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_BestTime_1_2.ToString("f3");
        }
        /// <summary>
        /// Fills the rows first and then starts the delayed relayout on the UIManager's coroutine
        /// runner.
        /// </summary>
        void InitGrid()
        {
            this.RefreshAchievementTableData();
            UIManager.Instance.StartCoroutine(this.RePositionTable());
        }

        private static Dictionary<string, int> achievementGroupKind = new Dictionary<string, int>()
        {
            {"CYCLE_COUNT",17},
            {"CUMULATIVE_RACE_COUNT",14},
            {"NUMBER_OF_WINS",13},
            {"WINNING_PERCENTAGE",12},
            {"CUMULATIVE_EQUIP",11},
            {"1_4_END_SPEED",10},
            {"1_2_END_SPEED",9},
            {"1_4_RECORD",8},
            {"1_2_RECORD",7},
            {"SCORE",6},
            {"CUMULATIVE_SEND_MONEY_TO_FRIEND",5},
            {"CUMULATIVE_SEND_CREDIT_TO_FRIEND",4},
            {"FOLLOW",3},
            {"CUMULATIVE_RECEIVE_MONEY",2},
            {"CUMULATIVE_RECEIVE_CREDIT",1},
        };

        /// <summary>
        /// Rows beyond the length of the list keep whatever they last showed, because the loop
        /// touches only as many rows as there are entries.
        /// </summary>
        private void RefreshAchievementTableData()
        {
            List<DataAchievementOne> achievementList = DataManager.Instance.dataAchievement.GetAchievementGroupData();
            for (int i = 0; i < achievementList.Count; i++)
            {
                DataAchievementOne achievementOne = achievementList[i];

                // Copies the id, state and group into the row component so a later claim click can
                // report them without going back to the list.
                this.achItemList[i].achievementId = achievementOne.m_AchievementInfo;
                this.achItemList[i].condition = achievementOne.m_Condition;
                this.achItemList[i].groupType = achievementOne.m_AchieveGroup;
                GameObject item = this.achItemList[i].gameObject;
                item.transform.Find("Achievement_Ach2_01/Achievement_Ach2_01_1").GetComponent<UILabel>().text = achievementOne.m_Name;
                // The description text goes through GameDefine.DealDescribeInfo together with the
                // achievement's group.
                item.transform.Find("Achievement_Ach2_01/Achievement_Ach2_01_2").GetComponent<UILabel>().text = GameDefine.DealDescribeInfo(achievementOne.m_AchieveGroup, achievementOne.m_Describe);
                item.transform.Find("Achievement_Ach2_01/get_N").GetComponent<UILabel>().text = "x" + achievementOne.m_PrizeCount.ToString();
                this.SetAchievementState(item.transform, achievementOne.m_Condition);
            }
            // After the rows, the overall progress bar takes its fill fraction from the
            // achievement data.
            uiPanel.transform.Find("Achievement_Achievement3/Achievement_Achievement_pro").GetComponent<UISprite>().fillAmount = DataManager.Instance.dataAchievement.GetAchievementProcess();
        }

        /// <summary>
        /// Each state turns its own set of widgets on or off and sets their colours. A condition
        /// other than 0, 1 or 2 matches no branch, so the row keeps its previous look.
        /// </summary>
        private void SetAchievementState(Transform tran, int condition)
        {
            //0 是未达成，1是已达成未领取，2是已领取
            if (condition == 0)
            {
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_get").gameObject.active = false;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_bt").gameObject.active = false;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_cash").gameObject.active = true;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_b").GetComponent<UISprite>().color = colorBackNoAch;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_1").GetComponent<UILabel>().color = colorFontNoAch;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_2").GetComponent<UILabel>().color = colorFontNoAch;
                tran.Find("Achievement_Ach2_01/get").gameObject.active = false;
                tran.Find("Achievement_Ach2_01/get_N").gameObject.active = true;
            }
            if (condition == 1)
            {
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_get").gameObject.active = false;
                // The claim button is visible only in state 1, which matches the check in
                // HandleAction.
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_bt").gameObject.active = true;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_cash").gameObject.active = true;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_b").GetComponent<UISprite>().color = colorBackAch;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_1").GetComponent<UILabel>().color = colorFontAch;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_2").GetComponent<UILabel>().color = colorFontAch;
                tran.Find("Achievement_Ach2_01/get").gameObject.active = true;
                tran.Find("Achievement_Ach2_01/get_N").gameObject.active = true;
            }
            if (condition == 2)
            {
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_get").gameObject.active = true;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_bt").gameObject.active = false;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_cash").gameObject.active = false;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_b").GetComponent<UISprite>().color = colorBackAchReward;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_1").GetComponent<UILabel>().color = colorFontAchReward;
                tran.Find("Achievement_Ach2_01/Achievement_Ach2_01_2").GetComponent<UILabel>().color = colorFontAchReward;
                tran.Find("Achievement_Ach2_01/get").gameObject.active = false;
                tran.Find("Achievement_Ach2_01/get_N").gameObject.active = false;
            }
        }

        /// <summary>
        /// Waits half a second before calling Reposition. The scroll view is then reset, and its
        /// local position is set to zero so the list starts at its origin.
        /// </summary>
        public IEnumerator RePositionTable()
        {
            yield return new WaitForSeconds(0.5f);
            table.Reposition();
            scrollView.ResetPosition();
            scrollView.transform.localPosition = Vector3.zero;
        }
    }
}
