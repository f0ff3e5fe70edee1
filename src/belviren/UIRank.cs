/*
 * Runs the ranking panel. Init caches the panel's widgets and builds a fixed pool of 20 row
 * objects from a template row. Show hides the table, starts GetRanks and adds OnUIUpdate to
 * UIManager's onUiUpdate. GetRanks polls the rank request until it finishes, then fills the pooled
 * rows, the player's own row, the reward tiers and the season label, and sets targetTime so that
 * UpdateTime can count down on each UI update. Each Show adds one OnUIUpdate handler and each Hide
 * removes one and stops the countdown, so the timer runs only between the two calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using com.galbevo.request;
using RacingClient;

namespace belviren
{
    /// <summary>
    /// 排行榜结界面
    /// </summary>
    public class UIRank : UIBase<UIRank>
    {
        UIScrollView scrollView;
        UITable table;
        GameObject prefab;
        List<GameObject> rankUserListObj = new List<GameObject>();//自己和玩家的信息
        /// <summary>
        /// Seven tier markers, found by name as mark1 to mark7 in Init; InitMyRankRange hides all
        /// of them and then shows at most one.
        /// </summary>
        GameObject[] rankMarkArray = new GameObject[7];
        UILabel seasonAndTimeRemain;//排行报时间
        RankHelper rankHelper;
        bool isFinishGetRankPlayers = false;
        bool isReposition = false;

        /// <summary>
        /// Reset value copied into delayRepositionTime on each successful fetch in GetRanks.
        /// </summary>
        float delayRepositionTimeOrigin = 0.1f;
        float delayRepositionTime = 0.1f;
        int ss = 0;

        bool isCanUpdateTime = false;
        /// <summary>
        /// Season end in whole seconds (UTCTime ticks divided by TicksPerSecond), set in GetRanks
        /// and compared against the current time in UpdateTime.
        /// </summary>
        long targetTime;

        public override void Init(GameObject panel)
        {
            base.Init(panel);

            table = uiPanel.transform.Find("underground_top_mut_b/RankArea/ScrollView/Table").GetComponent<UITable>();
            seasonAndTimeRemain = uiPanel.transform.Find("underground_top_mut_b/underground_top_mup_t_remaining").GetComponent<UILabel>();

            scrollView = table.transform.parent.GetComponent<UIScrollView>();

            // The table's first child serves as the row template: it is cloned 20 times below and
            // then destroyed, so only the pooled rows remain under the table.
            prefab = table.transform.GetChild(0).gameObject;

            for (int i = 0; i < rankMarkArray.Length; i++)
            {
                rankMarkArray[i] = uiPanel.transform.Find("underground_top_mup_mark" + (i + 1).ToString()).gameObject;
            }

            // The panel is deactivated before cloning, so the clones start inactive and GetRanks
            // activates only as many rows as the server returns users.
            uiPanel.SetActiveRecursively(false);

            rankUserListObj.Clear();
            // The pool size caps the list at 20 rows; GetRanks stops at whichever is smaller, the
            // user count or the pool.
            for (int i = 0; i < 20; i++)
            {
                GameObject newObj = Object.Instantiate(prefab) as GameObject;
                newObj.transform.parent = table.transform;
                newObj.transform.localScale = Vector3.one;
                rankUserListObj.Add(newObj);
            }

            Object.Destroy(prefab);
        }

        public override void HandleAction(NGUIClick uiEvent)
        {
            // Only the close button is handled here; clicks on any other name are ignored.
            switch (uiEvent.gameObject.name)
            {
                case "underground_top_mup_close":
                    UIRank.Instance.Hide();
                    break;
            }
        }

        public override void Show()
        {
            base.Show();
            // The table stays hidden until GetRanks gets at least one user back.
            table.gameObject.SetActiveRecursively(false);
            RefreshRanks();
            UIManager.Instance.onUiUpdate += OnUIUpdate;
        }

        /// <summary>
        /// Can also be called while the panel is shown to fetch again; each call starts a new
        /// GetRanks coroutine on UIManager's instance.
        /// </summary>
        public void RefreshRanks()
        {
            isFinishGetRankPlayers = false;
            UIManager.Instance.StartCoroutine(GetRanks());
        }

        public override void Hide()
        {
            base.Hide();
            isCanUpdateTime = false;
            UIManager.Instance.onUiUpdate -= OnUIUpdate;
        }

        /// <summary>
        /// 配置自己排名区域的排名
        /// </summary>
        private void InitMyRankRange()
        {
            // Fills the seven prize slots from the first seven reward configs: Reason 1 shows the
            // gold icon, any other value shows the cash icon, and the label shows the award
            // amount.
            RewardList rewardList = rankHelper.Rewards;
            int listLen = rewardList.RewardsLength;
            for (int i = 0; i < 7; i++)
            {
                RewardConfig reward = rewardList.GetRewards(i);
                if (reward.Award.Reason == 1)
                {
                    uiPanel.transform.Find("underground_top_mup_prize/underground_top_mupprize_0" + (i + 1).ToString()).GetComponent<UISprite>().spriteName = "icon_gold";

                }
                else
                {
                    uiPanel.transform.Find("underground_top_mup_prize/underground_top_mupprize_0" + (i + 1).ToString()).GetComponent<UISprite>().spriteName = "icon_cash";
                }
                uiPanel.transform.Find("underground_top_mup_prize/underground_top_prize_t0" + (i + 1).ToString()).GetComponent<UILabel>().text = reward.Award.Award.ToString();
            }


            int myRank = rankHelper.Rank;
            int total = rankHelper.Total;
            int index = -1;
            // A rank above the total, or a total of zero, means the player is unranked, so every
            // marker is hidden and the method returns before it divides by total.
            if (myRank > total || total <= 0)
            {
                for (int i = 0; i < rankMarkArray.Length; i++)
                {
                    rankMarkArray[i].active = false;
                }
                return;
            }
            // Example: rank 30 of 200 gives 0.15, which is stored in GameContext and compared as
            // 15 against Type 2 ranges.
            float percent = (float)myRank / total;
            GameContext.Instance.ac_underground_rank = percent;

            // The first tier whose range holds the player wins. Type 1 ranges are absolute ranks,
            // Type 2 ranges are percent. If none match, index stays -1 and no marker is shown.
            for (int i = 0; i < 7; i++)
            {
                RewardConfig reward = rewardList.GetRewards(i);
                if (reward.Award.Type == 1)
                {
                    if (myRank >= reward.Start && myRank <= reward.End)
                    {
                        index = i;
                        break;
                    }
                }
                else if (reward.Award.Type == 2)
                {
                    if (percent * 100 >= reward.Start && percent * 100 <= reward.End)
                    {
                        index = i;
                        break;
                    }
                }
            }
            // Clears all markers before showing the matched tier, so a marker from an earlier
            // refresh does not stay visible.
            for (int i = 0; i < rankMarkArray.Length; i++)
            {
                rankMarkArray[i].active = false;
            }
            if (index >= 0)
                rankMarkArray[index].active = true;
        }

        /// <summary>
        /// Hides every marker, then shows the given one; index must be between 0 and 6.
        /// </summary>
        private void ShowRankMark(int index)
        {
            for (int i = 0; i < rankMarkArray.Length; i++)
            {
                rankMarkArray[i].active = false;
            }
            rankMarkArray[index].active = true;
        }

        IEnumerator GetRanks()
        {
            rankHelper = ServerManager.Instance.request.getRank(ServerManager.Instance.playerUuid);
            // Polls once per frame until the request finishes. If the status is not Complete,
            // nothing below runs and the table stays hidden.
            while (!rankHelper.hasComplete)
            {
                yield return null;
            }
            if (rankHelper.Status == BasicClient.RequestStats.Complete)
            {
                isFinishGetRankPlayers = true;
                delayRepositionTime = delayRepositionTimeOrigin;
                isReposition = false;
                List<User> rankUserListTemp = rankHelper.Users;
                if (rankUserListTemp.Count > 0)
                {
                    table.gameObject.active = true;
                }
                for (int i = 0; i < rankUserListTemp.Count && i < rankUserListObj.Count; i++)
                {
                    rankUserListObj[i].SetActiveRecursively(true);
                    rankUserListObj[i].transform.Find("underground_top_mup1_name").GetComponent<UILabel>().text = rankUserListTemp[i].Name;
                    // The rank shown is the position in the returned list plus one, so the list
                    // order is taken as the rank order.
                    rankUserListObj[i].transform.Find("underground_top_mup1_ranking").GetComponent<UILabel>().text = (i + 1).ToString();
                    rankUserListObj[i].transform.Find("underground_top_mup1_rp").GetComponent<UILabel>().text = rankUserListTemp[i].Rp.ToString();
                    UISprite sprite = rankUserListObj[i].transform.Find("underground_top_mup1_icon").GetComponent<UISprite>();
                    // The icon is cleared first so that a pooled row reused on a refresh loses its
                    // old medal; only the first three rows get crown, silver and copper.
                    sprite.spriteName = string.Empty;
                    if (i == 0)
                    {
                        sprite.spriteName = "icon_crown";
                    }
                    if (i == 1)
                    {
                        sprite.spriteName = "icon_silver";
                    }
                    if (i == 2)
                    {
                        sprite.spriteName = "icon_copper";
                    }
                    
                }
                Transform rankMy = uiPanel.transform.Find("underground_top_mut_b/RankArea/RankMySelfPanel/Rankmine");
                rankMy.Find("underground_top_mup1_name").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_name;
                string rank = rankHelper.Rank.ToString();
                // Total 0 shows "-/-", but the rank-above-total check comes second and wins; for
                // example, Rank 1 with Total 0 shows "-".
                if (rankHelper.Total == 0)
                {
                    rank = "-/-";
                }
                if (rankHelper.Rank > rankHelper.Total)
                {
                    rank = "-";
                }
                rankMy.Find("underground_top_mup1_ranking").GetComponent<UILabel>().text = rank;
                // The score comes from local player data, not from the rank response.
                rankMy.Find("underground_top_mup1_rp").GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Score.ToString();
                UISprite rankSprite = rankMy.Find("underground_top_mup1_icon").GetComponent<UISprite>();
                rankSprite.spriteName = string.Empty;
                if (rankHelper.Rank == 1)
                {
                    rankSprite.spriteName = "icon_crown";
                }
                if (rankHelper.Rank == 2)
                {
                    rankSprite.spriteName = "icon_silver";
                }
                if (rankHelper.Rank == 3)
                {
                    rankSprite.spriteName = "icon_copper";
                }

                InitMyRankRange();

                uiPanel.transform.Find("underground_top_mut_b/underground_top_mup_t_season").GetComponent<UILabel>().text = "Season " + rankHelper.SeasonNum;

                // Example: now at 1,000,000 s with TimeRemain 3600 gives a targetTime of
                // 1,003,600.
                targetTime = LocalDataManager.Instance.UTCTime / System.TimeSpan.TicksPerSecond + rankHelper.TimeRemain;
                isCanUpdateTime = true;
                UIManager.Instance.StartCoroutine(RePositionTable());
            }

        }


        public IEnumerator RePositionTable()
        {
            // Waits half a second so the newly activated rows exist before the table lays them out
            // and the scroll view returns to its start.
            yield return new WaitForSeconds(0.5f);
            table.Reposition();
            scrollView.ResetPosition();
        }

        private void UpdateTime()
        {
            if (isCanUpdateTime)
            {
                // Whole days are shown when at least one day remains; for example, 190000 s
                // divided by 86400 gives "2Day Remaining". Otherwise 3725 s gives hour 1, min 2,
                // sec 5.
                long timeTemp = targetTime - LocalDataManager.Instance.UTCTime / System.TimeSpan.TicksPerSecond;
                string time = string.Empty;
                if (timeTemp > 0)
                {
                    if ((int)(timeTemp / 60 / 60 / 24) >= 1)
                    {
                        time = (int)(timeTemp/60/60/24) + "Day Remaining";
                    }
                    else
                    {
                        int hour = (int)timeTemp / 60 / 60;
                        int min = (int)((timeTemp / 60) % 60);
                        int sec = (int)timeTemp % 60;
                        time = GameDefine.getTimeHMS(hour, min, sec);
                    }
                }
                else
                {
                    // When the time runs out, the label shows zeros and UpdateReward starts once;
                    // clearing isCanUpdateTime stops further calls until the next successful
                    // fetch.
                    time = "00:00:00";
                    UIManager.Instance.StartCoroutine(ServerManager.Instance.UpdateReward());
                    isCanUpdateTime = false;
                }
                seasonAndTimeRemain.text = time;
            }
        }

        private void OnUIUpdate()
        {
            // Runs on every UI update while the handler added in Show is attached.
            UpdateTime();
        }
    }

}
