/*
 * Pause overlay for a race. Show records the pause in AdPayCallback, freezes time through OnPause,
 * and subscribes to ad messages. It also rewinds and stops the four tweens, which play either at
 * once or after a full-screen ad closes. HandleAction routes button clicks by object name to
 * pause, resume, quit or restart, and each of these except pause clears AdPayCallback.pause. Hide
 * must pair with Show, because it removes the ad-message handler that Show adds.
 */
using UnityEngine;

namespace belviren
{
    public class UIPause : UIBase<UIPause>
    {
        private GameObject continueBtn;
        private GameObject restartBtn;
        private GameObject quitBtn;
        private GameObject pauseLabel;

        /// <summary>
        /// Calls Hide at the end, so the panel starts hidden. Removing a handler that was never
        /// added is harmless for a C# event.
        /// </summary>
        public override void Init(GameObject panel) {
            base.Init(panel);

            pauseLabel = panel.transform.Find("pause_prompt_pause_t1").gameObject;
            continueBtn = panel.transform.Find("pause_prompt_pause_bt_continue").gameObject;
            restartBtn = panel.transform.Find("pause_prompt_pause_bt_restart").gameObject;
            quitBtn = panel.transform.Find("pause_prompt_pause_bt_quit").gameObject;

            Hide();
        }

		public override void HandleAction (NGUIClick uiEvent)
		{
			switch (uiEvent.gameObject.name) {
            // The in-race pause button calls OnPause directly, not Show. Neither the ad handler
            // nor AdPayCallback's pause time is set up on this path.
            case "Racing-lauch_ybp_Pause":
                OnPause(true);
                Debug.Log("+++ case0");
                break;
			case "pause_prompt_pause_bt_continue":
				OnPause(false);
                Debug.Log("+++ case1");
                AdPayCallback.pause = false;
				break;
			case "pause_prompt_pause_bt_quit":
				OnQuitGame ();
                Debug.Log("+++ case2");
                AdPayCallback.pause = false;
				break;
			// Restart unpauses first so time runs again, hides both UIs and then re-initialises
			// the racing car info.
			case "pause_prompt_pause_bt_restart":
				OnPause(false);
				Hide();
				Singleton<UIRacing>.Instance.Hide();
				SingletonObject<CarManager>.Instance.InitRacingCarInfo();
                Debug.Log("+++ case3");
                AdPayCallback.pause = false;
				break;
			default:
				break;
			}
		}

        public void ChangeBtnPos() {
            GameDefine.RePlayTweenAnim(continueBtn);
            GameDefine.RePlayTweenAnim(restartBtn);
            GameDefine.RePlayTweenAnim(quitBtn);
            GameDefine.RePlayTweenAnim(pauseLabel);
        }

        void OnQuitGame() {
            SingletonObject<UIManager>.Instance.OnQuitGame();
            OnPause(false);
            Hide();
            Singleton<UIRacing>.Instance.Hide();
            SingletonObject<CarManager>.Instance.GetCarMove.RacingState = RacingState.None;
        }

        /// <summary>
        /// timeScale 0 freezes scaled time while paused. Ads and game sound switch the opposite way
        /// to the pause state.
        /// </summary>
        void OnPause(bool value) {
            uiPanel.SetActiveRecursively(value);
            Time.timeScale = value ? 0:1;
            if (value && !uiPanel.active) {
                uiPanel.active = true;
            }
            
            if (value) {
                GalbevoPlatform.ShowExitAds();
            } else {
                GalbevoPlatform.HideExitAds();
            }
            SingletonObject<AudioManager>.Instance.SetPlaySound(!value);
        }

		/// <summary>
		/// pauseTime is taken from AdPayCallback.unScaleTime before time is frozen.
		/// </summary>
		public override void Show ()
		{
            Debug.Log("+++ Show()");
            AdPayCallback.pause = true;
            AdPayCallback.pauseTime = AdPayCallback.unScaleTime;
            OnPause(true);
			base.Show ();
            // Added on every Show. Without a matching Hide, a second Show subscribes the handler
            // twice.
            SingletonObject<UnityHandler>.Instance.onHandle += HandleADSMessage;

            // Tweens are rewound and disabled, so the pause items stay at their start position
            // until ChangeBtnPos replays them.
            pauseLabel.GetComponent<TweenAnchor>().ResetToBeginning();
            continueBtn.GetComponent<TweenAnchor>().ResetToBeginning();
            quitBtn.GetComponent<TweenAnchor>().ResetToBeginning();
            restartBtn.GetComponent<TweenAnchor>().ResetToBeginning();

            pauseLabel.GetComponent<TweenAnchor>().enabled = false;
            continueBtn.GetComponent<TweenAnchor>().enabled = false;
            quitBtn.GetComponent<TweenAnchor>().enabled = false;
            restartBtn.GetComponent<TweenAnchor>().enabled = false;

            // Replays at once when ads are not needed or no full-screen ad is ready. Otherwise
            // HandleADSMessage replays them when the ad closes.
            if (SingletonObject<LocalDataManager>.Instance.IsNotNeedShowAds || !GalbevoPlatform.IsFullScreenSmallIsReady()) {
                ChangeBtnPos();
            }
		}

        private void HandleADSMessage(Message message) {
            if (message == Message.onFullScreenClosed) {
                ChangeBtnPos();
            }
        }

		public override void Hide ()
		{
			base.Hide ();
			SingletonObject<UnityHandler>.Instance.onHandle -= HandleADSMessage;
		}

		/// <summary>
		/// Clears the shared pause flag when this component awakes.
		/// </summary>
		public void Awake()
		{
			AdPayCallback.pause = false;
		}
    }
}
