/*
 * Fills the loading screen's race-info panel. Init caches the labels and progress sprites by child
 * path and calls InitRacingInfoData. That method reads the current race mode from GameManager and
 * the mode's length from DataManager. It sets the mode name, a "1/4" or "1/2" distance label, the
 * colour of the second progress bar and one random tip. HideRacingInfo turns off only the info
 * subtree, while ShowRacingInfo turns the whole panel back on, including that subtree.
 */
using UnityEngine;
namespace belviren{
	public class UILoading : UIBase<UILoading>
	{
		private UILabel _carLevel;
		private UILabel _modeLength;
		private UISprite _process1; 
		private UISprite _process2; 
		private UILabel _tips;
		private UILabel _modeTypeLabel;
		private GameObject _racingInfoObj;
		
		public override void Init (GameObject panel)
		{
			uiPanel = panel;
			// Each path must match the panel's hierarchy, since GetComponent is called on the
			// lookup's result.
			_carLevel = UITool.FindChild(panel,"Loading_L_RM/Loading_L_levelS").GetComponent<UILabel>();
			_modeLength = UITool.FindChild(panel,"Loading_L_RM/Loading_L_miles/Loading_L_ahalf").GetComponent<UILabel>();
			_tips = UITool.FindChild(panel,"Loading_L_RM/Loading_L_tips").GetComponent<UILabel>();
			
			_process1 = UITool.FindChild(panel,"Loading_L_RM/Loading_L_miles/Loading_L_progressbar").GetComponent<UISprite>();
			_process2 = UITool.FindChild(panel,"Loading_L_RM/Loading_L_miles/Loading_L_progressbar_b").GetComponent<UISprite>();
			_modeTypeLabel = UITool.FindChild(panel,"Loading_L_RM/Loading_L_racingmode").GetComponent<UILabel>();
			_racingInfoObj = UITool.FindChild(panel,"Loading_L_RM").gameObject;
			
			
			InitRacingInfoData();
		}
		
		public void InitRacingInfoData(){
			// The car level always comes from the current career entry, whatever the race mode.
			_carLevel.text = DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_level;
			
			// The four mode checks are separate ifs. For a mode none of them matches, the mode and
			// distance labels keep their earlier text.
			if(SingletonObject<GameManager>.Instance.raceMode == RacingMode.Career)
			{
				_modeTypeLabel.text = "Career Mode";
				// A length of 400 shows "1/4" with a black second bar. Any other length, for
				// example 800, shows "1/2" with a white bar.
				if(DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_length == 400){
					_process2.color = Color.black;
					_modeLength.text = "1/4";
				}
				else{
					_process2.color = Color.white;
					_modeLength.text = "1/2";
				}
			}
			
			if(SingletonObject<GameManager>.Instance.raceMode == RacingMode.Underground)
			{
				// Underground is always shown as a quarter distance, with no lookup.
				_modeTypeLabel.text = "Underground Mode";
				_modeLength.text = "1/4";
				_process2.color = Color.black;
			}
			
			if(SingletonObject<GameManager>.Instance.raceMode == RacingMode.Regular)
			{
				_modeTypeLabel.text = "Regular Mode";
				// 400 stays in place if the difficulty matches none of the three checks, which
				// gives the "1/4" display.
				int length = 400;
				if(Singleton<UIMode>.Instance.racingDiff == RacingDifficulty.Easy)
					length = DataManager.Instance.dataModeRegular.m_ModeRegularEasy.m_Mode_length;
				if(Singleton<UIMode>.Instance.racingDiff == RacingDifficulty.Normal)
					length = DataManager.Instance.dataModeRegular.m_ModeRegularNormal.m_Mode_length;
				if(Singleton<UIMode>.Instance.racingDiff == RacingDifficulty.Hard)
					length = DataManager.Instance.dataModeRegular.m_ModeRegularHard.m_Mode_length;
				
				if(length == 400){
					_process2.color = Color.black;
					_modeLength.text = "1/4";
				}
				else{
					_process2.color = Color.white;
					_modeLength.text = "1/2";
				}
			}
			
			if(SingletonObject<GameManager>.Instance.raceMode == RacingMode.Daily)
			{
				_modeTypeLabel.text = "Daily Mode";
				// Daily reads m_Mode_Length, with a capital L, from its own data set. The 400 rule
				// is the same as for the other modes.
				if(DataManager.Instance.dataModeDaily.m_ModeDailyNow.m_Mode_Length == 400)
				{
					_process2.color = Color.black;
					_modeLength.text = "1/4";
				}
				else{
					_process2.color = Color.white;
					_modeLength.text = "1/2";
				}
					
			}			
			
			
			
			// Random.Range with ints excludes the upper bound, so tipIndex is 1 to 5 and exactly one
			// tip is picked; msg stays empty only if that range changes.
			int tipIndex = Random.Range(1,6);
			string msg = string.Empty;
			if(tipIndex == 1)
				msg = Singleton<GameContext>.Instance.txt_tips_1;
			if(tipIndex == 2)
				msg = Singleton<GameContext>.Instance.txt_tips_2;
			if(tipIndex == 3)
				msg = Singleton<GameContext>.Instance.txt_tips_3;
			if(tipIndex == 4)
				msg = Singleton<GameContext>.Instance.txt_tips_4;
			if(tipIndex == 5)
				msg = Singleton<GameContext>.Instance.txt_tips_5;
			_tips.text = msg;
		}
		
		public void HideRacingInfo(){
			// Only the Loading_L_RM subtree is hidden, and the rest of the panel stays visible.
			_racingInfoObj.SetActiveRecursively(false);
		}
		
		public void ShowRacingInfo(){
			// Reactivating the whole panel recursively also turns the info subtree back on after
			// HideRacingInfo.
			uiPanel.SetActiveRecursively(true);
		}
	}
}
