/*
 * Runs the exit-confirmation dialog. Init hides the panel. Show requests a screen ad, rewinds and
 * disables the TweenAnchor on the four buttons, shows the exit ad when allowed, pauses the game
 * and then replays the tweens. A click on Yes quits, No hides the dialog, and MoreGame calls
 * OnMoreGame.
 */
using UnityEngine;
namespace belviren
{
	public partial class UIExitGame : UIBase<UIExitGame>{
		public override void Init (GameObject panel)
		{
			base.Init(panel);
			panel.SetActiveRecursively(false);
		}
		public override void HandleAction (NGUIClick uiEvent)
		{
			// The switch matches the clicked object's name, so these strings must match the child
			// names in the panel.
			switch (uiEvent.gameObject.name)
			{
				case "Yes":
				{
					Application.Quit();
				}
				break;
					
				case "No":{
					Hide();
				}
				break;
				
				case "MoreGame":
				{
					OnMoreGame();
				}
				break;
				
				default:
					break;
			}
		}
		
		public void ChangeBtnPos(){
			GameDefine.RePlayTweenAnim(UITool.FindChild(uiPanel,"MoreGame"));
			GameDefine.RePlayTweenAnim(UITool.FindChild(uiPanel,"No"));
			GameDefine.RePlayTweenAnim(UITool.FindChild(uiPanel,"Yes"));
			GameDefine.RePlayTweenAnim(UITool.FindChild(uiPanel,"Statement"));
		}
		
		public override void Show()
		{
			Adunion4Unity.Instance.DoScreenAd("13");//展示插屏广告
			base.Show();
			// Rewinding each tween first makes ChangeBtnPos replay it from its start on every
			// Show, not from where the last one stopped.
			UITool.FindChild(uiPanel,"MoreGame").GetComponent<TweenAnchor>().ResetToBeginning();
			UITool.FindChild(uiPanel,"MoreGame").GetComponent<TweenAnchor>().enabled=false;
			UITool.FindChild(uiPanel,"No").GetComponent<TweenAnchor>().ResetToBeginning();
			UITool.FindChild(uiPanel,"No").GetComponent<TweenAnchor>().enabled=false;
			UITool.FindChild(uiPanel,"Yes").GetComponent<TweenAnchor>().ResetToBeginning();
			UITool.FindChild(uiPanel,"Yes").GetComponent<TweenAnchor>().enabled=false;
			UITool.FindChild(uiPanel,"Statement").GetComponent<TweenAnchor>().ResetToBeginning();
			UITool.FindChild(uiPanel,"Statement").GetComponent<TweenAnchor>().enabled=false;

			// The exit ad is shown only to a player who still sees ads, and only when it is ready.
			if(LocalDataManager.Instance.IsNotNeedShowAds||!GalbevoPlatform.IsFullScreenSmallIsReady())
			{
				Debug.Log("+++");	
			}
			else
				GalbevoPlatform.ShowExitAds();
			
			// Setting timeScale to 0 freezes the game while the dialog is open, and Hide sets it
			// back to 1.
			Time.timeScale = 0;
			ChangeBtnPos();
		}
		
		public override void Hide ()
		{
			base.Hide();
			GalbevoPlatform.HideExitAds();
			Time.timeScale = 1;
		}
		
		
	}
}
