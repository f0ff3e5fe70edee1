/*
 * Drives the post-race results panel. Init looks up every label, arrow and button under the panel
 * once and leaves the panel hidden. SetPlayerCarID and SetOtherCarID must run before Show, because
 * Show's tween replay copies those ids into the car sprites. SetName and RefreshRewardData fill
 * the names and cash rows, and Show fills and colours the time and speed rows, chooses which
 * buttons stay visible, and advances the saved guide and course progress. Each element's tween is
 * then replayed, and its sound starts after that tween's delay in a coroutine hosted on UIManager;
 * disabling a source through StopSound cancels a play that is still waiting.
 */
using System;
using System.Collections;
using UnityEngine;

namespace belviren
{
    public class UIConclusion : UIBase<UIConclusion>
    {
        #region data
        /// <summary>
        /// Public, but Init overwrites each of these from fixed child paths, so any value set in
        /// the inspector is replaced.
        /// </summary>
        public UILabel playerName;
        public UILabel competitorName;
        public UILabel overEndTime;
        public UILabel overMaxV;
        public UILabel otherCarOverEndTime;
        public UILabel otherCarOverMaxV;

        /// <summary>
        /// Paired indicators; ShowTimeArrow and ShowSpeedArrow always turn on exactly one of each
        /// pair.
        /// </summary>
        private GameObject _playerTimeArrow;
        private GameObject _otherTimeArrow;
        private GameObject _playerSpeedArrow;
        private GameObject _otherSpeedArrow;

        public GameObject win;
        public GameObject lose;

        /// <summary>
        /// Five labels in a fixed order: prize, perfect launch, perfect shift, good shift, assist.
        /// RefreshRewardData and both sound loops rely on this order and on the length of 5.
        /// </summary>
        private UILabel[] rewards;
        private GameObject rewardAll;

        private GameObject upgradeBtn;
        private GameObject restartBtn;
        private GameObject nextBtn;
        /// <summary>
        /// Sprite names for the two car icons, applied in ReplayTweenAnim during Show.
        /// </summary>
        private string playerCarId;
        private string otherCarId;

        private Color colorWin;
        private Color colorLose;

        private bool isWin;
        #endregion
        
        public void SetPlayerCarID(string carID) {
            playerCarId = carID;
        }

        public void SetOtherCarID(string carID) {
            otherCarId = carID;
        }

        /// <summary>
        /// Does not call base.Init and assigns uiPanel itself. Every path must exist in the panel
        /// hierarchy: Transform.Find returns null for a missing child, and the following
        /// .gameObject or GetComponent then throws.
        /// </summary>
        public override void Init(GameObject panel) {
            uiPanel = panel;

            nextBtn = uiPanel.transform.Find("conclusion_bc_panle01/conclusion_nestbtn").gameObject;
            restartBtn = uiPanel.transform.Find("conclusion_bc_panle01/conclusion_restartbtn").gameObject;
            upgradeBtn = uiPanel.transform.Find("conclusion_bc_panle01/conclusion_upgrade").gameObject;

            playerName = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_02/conclusion_PlayerName").GetComponent<UILabel>();
            competitorName = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_02/conclusion_CompetitorName").GetComponent<UILabel>();
            overEndTime = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Total_Time/conclusion_ourpart01").gameObject.GetComponent<UILabel>();
            overMaxV = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Top_Speed/conclusion_ourpart03").gameObject.GetComponent<UILabel>();
            otherCarOverEndTime = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Total_Time/conclusion_otpart01").gameObject.GetComponent<UILabel>();
            otherCarOverMaxV = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Top_Speed/conclusion_otpart03").gameObject.GetComponent<UILabel>();

            win = uiPanel.transform.Find("conclusion_bc_panle_04/conclusion_panleyouwin").gameObject;
            lose = uiPanel.transform.Find("conclusion_bc_panle_04/conclusion_panleyoulose").gameObject;

            _playerTimeArrow = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Total_Time/conclusion_icontri01").gameObject;
            _otherTimeArrow = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Total_Time/conclusion_icontri02").gameObject;
            _playerSpeedArrow = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Top_Speed/conclusion_icontri05").gameObject;
            _otherSpeedArrow = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_03/conclusion_Top_Speed/conclusion_icontri06").gameObject;

            Transform reward = uiPanel.transform.Find("conclusion_bc_panle_03");
            // The array is created only once, so a repeated Init refills the same five slots.
            if (rewards == null) {
                rewards = new UILabel[5];
            }
            rewards[0] = reward.Find("conclusion_winner").Find("conclusion_itotalcash01").gameObject.GetComponent<UILabel>();
            rewards[1] = reward.Find("conclusion_PerfectLaunch").Find("conclusion_itotalcash02").gameObject.GetComponent<UILabel>();
            rewards[2] = reward.Find("conclusion_PerfectShift").Find("conclusion_itotalcash03").gameObject.GetComponent<UILabel>();
            rewards[3] = reward.Find("conclusion_GoodShift").Find("conclusion_itotalcash04").gameObject.GetComponent<UILabel>();
            rewards[4]= reward.Find("conclusion_Assistant").Find("conclusion_itotalcash05").gameObject.GetComponent<UILabel>();
            rewardAll = reward.Find("conclusion_Total").Find("conclusion_itotalcash06").gameObject;

            // Leaves the whole panel inactive until Show.
            uiPanel.SetActiveRecursively(false);
        }

        /// <summary>
        /// Sets the flag before leaving the scene, so the main page can read it after the reload.
        /// Show clears the flag again on every display.
        /// </summary>
        public void OnUpgrade() {
            SingletonObject<UIManager>.Instance.isNeedUpgrade = true;
            SingletonObject<GameManager>.Instance.ReturnMainPageScene();
        }

        /// <summary>
        /// Removes the feature view that Show places at the bottom before the base hide runs.
        /// </summary>
        public override void Hide() {
            GalbevoPlatform.HideFeatureview();

            base.Hide();
        }

        /// <summary>
        /// Only RacingConclusion.Player colours the player's name as the winner. Any other value,
        /// Quit included, gives the competitor the win colour.
        /// </summary>
        public void SetName(RacingConclusion conclusionType, string player, string competitor) {
            if (conclusionType == RacingConclusion.Player) {
                playerName.color = colorWin;
                competitorName.color = colorLose;
            } else {
                playerName.color = colorLose;
                competitorName.color = colorWin;
            }
            playerName.text = player;
            competitorName.text = competitor; 
        }

        public void Show(float playerUsedTime, float matchUsedTime, float playerMaxV, float matchMaxV, int racingType, RacingConclusion conclusionType) {
            Adunion4Unity.Instance.ShowVideoIcon();
            Adunion4Unity.Instance.ShowFullScreenAd("12");
            SingletonObject<UIManager>.Instance.isNeedUpgrade = false;

            // All child sources are disabled before the panel is activated. Only RePlayAudiosource
            // turns them back on and starts them, after each tween's delay.
            AudioSource[] audioSources = uiPanel.GetComponentsInChildren<AudioSource>();
            for (int i = 0; i < audioSources.Length; i++) {
                audioSources[i].enabled = false;
            }
            
            base.Show();

            // Read before the course block below sets m_IsFinishCourse. The race that completes
            // the course therefore gets its ad from the course block, not from this check.
            int raceCount = DataManager.Instance.dataPlayerInfo.m_RaceCount;
            if (raceCount > 1 && DataManager.Instance.dataPlayerInfo.m_IsFinishCourse) {
                GalbevoPlatform.ShowAds();
            }

            GalbevoPlatform.ShowFeatureviewRect(GalbevoPlatform.LAND_BOTTOM);

            if (conclusionType == RacingConclusion.Player) {
                overEndTime.color = colorWin;
                overMaxV.color = colorWin;
                otherCarOverEndTime.color = colorLose;
                otherCarOverMaxV.color = colorLose;    

                isWin = true;
                win.active = true;
                lose.active = false;
                // A win hides restart and upgrade and leaves only the next button.
                restartBtn.SetActiveRecursively(false);
                upgradeBtn.SetActiveRecursively(false);
            } else {
                overEndTime.color = colorLose;
                overMaxV.color = colorLose;
                otherCarOverEndTime.color = colorWin;
                otherCarOverMaxV.color = colorWin;

                win.active = false;
                lose.active = true;

                // On a loss, Underground hides only restart, and Daily hides both restart and
                // upgrade. In Regular mode both stay visible unless later checks hide them.
                if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Underground) {
                    restartBtn.SetActiveRecursively(false);
                }
                if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Daily) {
                    restartBtn.SetActiveRecursively(false);
                    upgradeBtn.SetActiveRecursively(false);
                }
            }

            // Guide flags step from 2 to 3. Each check also requires the current race mode, so one
            // race advances at most one stage. For example, a Regular win here sets the daily flag
            // to 2, but the Daily check below still fails until a Daily race is run.
            if (SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid == 2 && SingletonObject<GameManager>.Instance.raceMode == RacingMode.Regular) {
                SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid = 3;
                restartBtn.SetActiveRecursively(false);
                // The upgrade and nitro guide (course steps 17, 18) and the daily guide come next.
                SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid = 2;
                SingletonObject<LocalDataManager>.Instance.IsFinishDailyModeGuid = 2;
            }

            if (SingletonObject<LocalDataManager>.Instance.IsFinishDailyModeGuid == 2 && SingletonObject<GameManager>.Instance.raceMode == RacingMode.Daily) {
                SingletonObject<LocalDataManager>.Instance.IsFinishDailyModeGuid = 3;
                SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid = 2;
            }

            if (SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid == 2 && SingletonObject<GameManager>.Instance.raceMode == RacingMode.Underground) {
                SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid = 3;
            }

            // Before the course is finished, reaching course index 15 marks it finished and saves
            // it, so the regular guide flag set here is first acted on in the next Regular race.
            // Indices below 8 also hide restart.
            if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse) {
                if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 15) {
                    GalbevoPlatform.ShowAds();
                    DataManager.Instance.dataPlayerInfo.m_IsFinishCourse = true;
                    SingletonObject<GameManager>.Instance.isShowMainPageAds = true;
                    DataManager.Instance.dataPlayerInfo.UpdateIsFinishCourse();
                    // Finishing the course starts the regular guide (course step 16).
                    SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid = 2;
                }
                if (DataManager.Instance.dataPlayerInfo.m_CourseIndex < 8) {
                    restartBtn.SetActiveRecursively(false);
                }
            } else {
                // After the course, the count increases only while below 3, so it stops at 3. For
                // example, 2 becomes 3, and 3 stays 3.
                if (SingletonObject<LocalDataManager>.Instance.RaceCountAfterFinishCourse < 3) {
                    SingletonObject<LocalDataManager>.Instance.RaceCountAfterFinishCourse ++;
                }
            }

            // m_IsFinishCourse may have just become true above. In that case the upgrade button is
            // kept for the race that finished the course.
            if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse && upgradeBtn.active) {
                upgradeBtn.SetActiveRecursively(false);
            }

            // A quit has no finish time, so its time is printed as a placeholder.
            if (conclusionType == RacingConclusion.Quit) {
                overEndTime.text = "---";
            } else {
                overEndTime.text = playerUsedTime.ToString("f3");
            }
            
            // "f3" gives three decimals, for example 12.3456 becomes "12.346".
            overMaxV.text = playerMaxV.ToString("f3");
            otherCarOverEndTime.text = matchUsedTime.ToString("f3");
            otherCarOverMaxV.text = matchMaxV.ToString("f3");

            // For a quit, 1000 is passed as the player's time. When the opponent's time is under
            // 1000, for example 14.2, the player's arrow hides and the opponent's arrow shows.
            if (conclusionType == RacingConclusion.Quit) {
                ShowTimeArrow(1000, matchUsedTime);
            } else {
                ShowTimeArrow(playerUsedTime, matchUsedTime);
            }

            ShowSpeedArrow(playerMaxV, matchMaxV);
            ReplayTweenAnim();

            SingletonObject<UIManager>.Instance.StartCoroutine(FinishAnim());
        }

        IEnumerator FinishAnim() {
            yield return new WaitForSeconds(5f);
        }

        /// <summary>
        /// Writes each amount to its label and the sum to the total. For example, 500+100+50+20+0
        /// gives 670. The sum is also stored in AdPayCallback.doubleCoin, and
        /// UnityAdsHelper.DoubleRewardCallBack is registered with AdVedioCallBack.
        /// </summary>
        public void RefreshRewardData(int racingPrize, int perfectLaunchCash, int perfectShiftCash, int goodShiftCash, int assistCash)
        {
            Debug.Log("+++ RefreshRewardData(Int32, Int32, Int32, Int32, Int32) : Void");

            rewards[0].text = racingPrize.ToString();
            rewards[1].text = perfectLaunchCash.ToString();
            rewards[2].text = perfectShiftCash.ToString();
            rewards[3].text = goodShiftCash.ToString();
            rewards[4].text = assistCash.ToString();

            int totalReward = racingPrize + perfectLaunchCash + perfectShiftCash + goodShiftCash + assistCash;
            rewardAll.GetComponent<UILabel>().text = totalReward.ToString();
            AdPayCallback.doubleCoin = totalReward;
            AdVedioCallBack.Instance.SetCallback(UnityAdsHelper.DoubleRewardCallBack);
        }

        /// <summary>
        /// Does nothing while sound is off. An object with an AudioSource must also have a
        /// TweenAnchor, or the delay lookup throws. The source is re-enabled here and played later
        /// by SoundDelay, using the tween's delay as the wait.
        /// </summary>
        private void RePlayAudiosource(GameObject obj) {
            if (!SingletonObject<AudioManager>.Instance.isOpenSound) {
                return;
            }
            if ((obj.GetComponent<AudioSource>() != null)) {
                if (!obj.GetComponent<AudioSource>().enabled)
                    obj.GetComponent<AudioSource>().enabled = true;

                float tweenDelay = obj.GetComponent<TweenAnchor>().delay;

                SingletonObject<UIManager>.Instance.StartCoroutine(SoundDelay(tweenDelay, obj.GetComponent<AudioSource>()));
            }
        }

        /// <summary>
        /// Plays only if the source still exists, is still enabled and this UI is still active when
        /// the wait ends. A source that StopSound disabled in the meantime stays silent.
        /// </summary>
        private IEnumerator SoundDelay(float time,AudioSource audio) {
            yield return new WaitForSeconds(time);
            if (audio != null && audio.enabled == true && this.active == true) {
                audio.Play();
            }
            
        }

        /// <summary>
        /// Disabling after Stop makes any pending SoundDelay for this source skip its play.
        /// </summary>
        private void StopSound(GameObject obj) {
            if ((obj.GetComponent<AudioSource>() != null) && (obj.GetComponent<AudioSource>().enabled == true)) {
                obj.GetComponent<AudioSource>().Stop();
                obj.GetComponent<AudioSource>().enabled = false;
            }
        }

        /// <summary>
        /// 当在比赛结果时退出比赛，结果ui相关声音会漏出来，需要停止
        /// </summary>
        private void StopTweenSoundWhenRestart() {
            // Covers the same objects whose sounds ReplayTweenAnim starts, including the two car
            // icons found again by path.
            StopSound(competitorName.gameObject);
            StopSound(playerName.gameObject);
            StopSound(overMaxV.transform.parent.gameObject);
            StopSound(overEndTime.transform.parent.gameObject);
            for (int i = 0; i < rewards.Length; i++) {
                StopSound(rewards[i].parent.gameObject);
            }
            StopSound(rewardAll.transform.parent.gameObject);
            GameObject playerGo = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_01/conclusion_bgiconcar01").gameObject;
            StopSound(playerGo);
            GameObject otherGo = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_01/conclusion_bgiconcar02").gameObject;
            StopSound(otherGo);
        }

        /// <summary>
        /// Replays each element's tween and, for most of them, schedules its sound. The total row,
        /// the win/lose parent and the three buttons get a tween only.
        /// </summary>
        private void ReplayTweenAnim() {

            GameDefine.RePlayTweenAnim(competitorName.gameObject);
            RePlayAudiosource(competitorName.gameObject);

            GameDefine.RePlayTweenAnim(playerName.gameObject);
            RePlayAudiosource(playerName.gameObject);

            GameDefine.RePlayTweenAnim(overMaxV.transform.parent.gameObject);
            GameDefine.RePlayTweenAnim(overEndTime.transform.parent.gameObject);

            RePlayAudiosource(overMaxV.transform.parent.gameObject);
            RePlayAudiosource(overEndTime.transform.parent.gameObject);

            for (int i = 0; i < rewards.Length; i++) {
                GameDefine.RePlayTweenAnim(rewards[i].parent.gameObject);
                RePlayAudiosource(rewards[i].parent.gameObject);
            }

            GameDefine.RePlayTweenAnim(rewardAll.transform.parent.gameObject);

            GameObject playerGo = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_01/conclusion_bgiconcar01").gameObject;
            // This is where the car ids set before Show become the icon sprites.
            playerGo.GetComponent<UISprite>().spriteName = playerCarId;
            GameDefine.RePlayTweenAnim(playerGo);
            RePlayAudiosource(playerGo);

            GameObject otherGo = uiPanel.transform.Find("conclusion_bc_panle_02/conclusion_panle02_01/conclusion_bgiconcar02").gameObject;
            otherGo.GetComponent<UISprite>().spriteName = otherCarId;
            GameDefine.RePlayTweenAnim(otherGo);
            RePlayAudiosource(otherGo);

            GameDefine.RePlayTweenAnim(win.transform.parent.gameObject);

            GameDefine.RePlayTweenAnim(nextBtn);
            GameDefine.RePlayTweenAnim(restartBtn);
            GameDefine.RePlayTweenAnim(upgradeBtn);
        }

        /// <summary>
        /// The player's arrow shows unless the player took strictly longer. For example, 10.5
        /// against 11.0 shows the player's arrow, and equal times also show the player's.
        /// </summary>
        public void ShowTimeArrow(float playerTime, float otherTime) {
            bool result = playerTime > otherTime;
            _playerTimeArrow.SetActive(!result);
            _otherTimeArrow.SetActive(result);
        }

        /// <summary>
        /// The player's arrow shows only when the player is strictly faster. For example, 210
        /// against 210 shows the opponent's arrow.
        /// </summary>
        public void ShowSpeedArrow(float playerSpeed, float otherSpeed) {
            bool result = playerSpeed > otherSpeed;

            _playerSpeedArrow.SetActive(result);
            _otherSpeedArrow.SetActive(!result);
        }

    }
}
