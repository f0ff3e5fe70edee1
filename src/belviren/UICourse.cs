/*
 * Drives a step-by-step tutorial overlay. Init finds each step's panel under the root, fills its
 * dialog text, portrait and speaker name from the dialog and character tables, and maps step
 * numbers 1 to 21 to those panels. The player's saved course index selects the step:
 * ShowNextCourse increments it, and ShowCourse hides every step, sets the mask and next button,
 * then shows the panel for that index. NextBtn clicks either page through a queued dialog list
 * with ShowDialog or advance the tutorial, and the rating buttons move past step 13. The other
 * public methods show or hide single guides, and some pause the game by setting the time scale to
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;
namespace belviren
{
	public class UICourse : UIBase<UICourse>
	{
		/// <summary>
		/// Maps each tutorial step number to its panel. Keys run from 1 to 21 without gaps, so the
		/// loops here can index from 1 to Count.
		/// </summary>
		Dictionary<int, GameObject> courseDic = new Dictionary<int, GameObject>();
		GameObject afterStory1;
		GameObject afterStory2;
		GameObject afterStory3;
		GameObject assistantCourse;
		GameObject basic_2;
		GameObject basic_3;
		GameObject basic_4;
		GameObject basic_5;
		GameObject basic_6;
		GameObject basic_7;
		GameObject basic_8;
		GameObject basic_9;
		GameObject careerMode;
		GameObject dailyMode;
		GameObject lto;
		GameObject nitroCourse;
		GameObject race;
		GameObject rate;
		GameObject regularMode;
		GameObject shop_1_course;
		GameObject shop_2_course;
		GameObject shop_3_course;
		GameObject shop_4_course;
		GameObject undergroundMode;
		GameObject upgradeCourse;
		GameObject nextBtn;
		GameObject mask;
		GameObject dialogLeft;
		GameObject dialogRight;
		GameObject buycarTip;
		
		/// <summary>
		/// Set true by ShowAssistant and never reset within this class.
		/// </summary>
		public bool isInAssistantGuid = false;
	
		public override void Init( GameObject panel)
		{
			base.Init(panel);
			
			//进游戏又到出现棋盘选择界面时为mainpage，此为其他的guid页面
			if (SingletonObject<GameManager>.Instance.m_currentScene == GameScene.MainPage) 
			{
				buycarTip = uiPanel.transform.Find("Course_BuyCarTips").gameObject;
			}
			
			dialogLeft = uiPanel.transform.Find("CommonDialogLeft").gameObject;
			dialogRight = uiPanel.transform.Find("CommonDialogRight").gameObject;
			nextBtn = uiPanel.transform.Find("NextBtn").gameObject;
			
			mask = uiPanel.transform.Find("Mask").gameObject;
			afterStory1 = uiPanel.transform.Find("Course_AfterStory_1").gameObject;
			afterStory2 = uiPanel.transform.Find("Course_AfterStory_2").gameObject;
			afterStory3 = uiPanel.transform.Find("Course_AfterStory_3").gameObject;
			assistantCourse = uiPanel.transform.Find("Course_AssistantCourse").gameObject;
			// Each InitDialog call fills one step's text, portrait and speaker name from a dialog
			// ID. The dialog and character tables must already hold those keys, because a missing
			// key makes the dictionary lookup throw.
			InitDialog("dialog_18", assistantCourse);
			basic_2 = uiPanel.transform.Find("Course_Basic_2").gameObject;
			InitDialog("dialog_01", basic_2);
			basic_3 = uiPanel.transform.Find("Course_Basic_3").gameObject;
			InitDialog("dialog_02", basic_3);
			basic_4 = uiPanel.transform.Find("Course_Basic_4").gameObject;
			// Steps 3 to 5 (basic_4 to basic_6) take their text from the game context's tutorial
			// strings instead of the dialog table, and their portraits are not set here.
			UILabel label = basic_4.transform.Find("DialogContainer/Content").GetComponent<UILabel>();
			label.text = Singleton<GameContext>.Instance.txt_tutorial_1;
			basic_5 = uiPanel.transform.Find("Course_Basic_5").gameObject;
			UILabel label1 = basic_5.transform.Find("DialogContainer/Content").GetComponent<UILabel>();
			label1.text = Singleton<GameContext>.Instance.txt_tutorial_2;
			basic_6 = uiPanel.transform.Find("Course_Basic_6").gameObject;
			UILabel label2 = basic_6.transform.Find("DialogContainer/Content").GetComponent<UILabel>();
			label2.text = Singleton<GameContext>.Instance.txt_tutorial_3;
			
			basic_7 = uiPanel.transform.Find("Course_Basic_7").gameObject;
			InitDialog("dialog_03", basic_7);
			basic_8 = uiPanel.transform.Find("Course_Basic_8").gameObject;
			InitDialog("dialog_04", basic_8);
			basic_9 = uiPanel.transform.Find("Course_Basic_9").gameObject;
			InitDialog("dialog_05", basic_9);
			careerMode = uiPanel.transform.Find("Course_CareerMode").gameObject;
			InitDialog("dialog_11", careerMode);
			dailyMode = uiPanel.transform.Find("Course_DailyMode").gameObject;
			InitDialog("dialog_16", dailyMode);
			lto = uiPanel.transform.Find("Course_LTO").gameObject;
			InitDialog("dialog_15", lto);
			nitroCourse = uiPanel.transform.Find("Course_NitroCourse").gameObject;
			InitDialog("dialog_14", nitroCourse);
			race = uiPanel.transform.Find("Course_Race").gameObject;
			InitDialog("dialog_10", race);
			// rate and shop_1_course get no InitDialog call, so their content stays as it is in
			// the scene.
			rate = uiPanel.transform.Find("Course_Rate").gameObject;
			regularMode = uiPanel.transform.Find("Course_RegularMode").gameObject;
			InitDialog("dialog_12", regularMode);
			shop_1_course = uiPanel.transform.Find("Course_Shop_1_Course").gameObject;
			shop_2_course = uiPanel.transform.Find("Course_Shop_2_Course").gameObject;
			InitDialog("dialog_07", shop_2_course);
			shop_3_course = uiPanel.transform.Find("Course_Shop_3_Course").gameObject;
			InitDialog("dialog_08", shop_3_course);
			shop_4_course = uiPanel.transform.Find("Course_Shop_4_Course").gameObject;
			InitDialog("dialog_09", shop_4_course);
			undergroundMode = uiPanel.transform.Find("Course_UndergroundMode").gameObject;
			InitDialog("dialog_17", undergroundMode);
			upgradeCourse = uiPanel.transform.Find("Course_UpgradeCourse").gameObject;
			InitDialog("dialog_13", upgradeCourse);
			
			
			// Cleared first so that a second Init does not throw on duplicate keys from Add.
			courseDic.Clear();
			courseDic.Add(1, basic_2);
			courseDic.Add(2, basic_3);
			courseDic.Add(3, basic_4);
			courseDic.Add(4, basic_5);
			courseDic.Add(5, basic_6);
			courseDic.Add(6, basic_7);
			courseDic.Add(7, basic_8);
			courseDic.Add(8, basic_9);
			courseDic.Add(9, shop_1_course);
			courseDic.Add(10, shop_2_course);
			courseDic.Add(11, shop_3_course);
			courseDic.Add(12, shop_4_course);
			courseDic.Add(13, rate);
			courseDic.Add(14, race);
			courseDic.Add(15, careerMode);
			courseDic.Add(16, regularMode);
			courseDic.Add(17, upgradeCourse);
			courseDic.Add(18, nitroCourse);
			courseDic.Add(19, lto);
			courseDic.Add(20, dailyMode);
			courseDic.Add(21, undergroundMode);
			
			// Activating and then deactivating the whole hierarchy leaves every step and child
			// inactive; the root alone is then switched back on so that steps can be shown one at
			// a time.
			uiPanel.SetActiveRecursively(true);
			uiPanel.SetActiveRecursively(false);
			uiPanel.active = true;
			for (int i = 1; i <= courseDic.Count; i++)
			{
				if (courseDic[i].active)
				{
					courseDic[i].SetActiveRecursively(false);
				}
			}
			
			// A saved index of 8 advances at once to 9, which shows shop_1_course.
			if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 8)
			{
				ShowNextCourse();
			}
		}
		

		/// <summary>
		/// Toggles the root and the buy-car tip together; buycarTip is only set after Init has run
		/// in the main page scene.
		/// </summary>
		public void ShowBuyCarTip(bool value)
		{
			uiPanel.active = value;
			buycarTip.SetActiveRecursively(value);
		}
		
		public bool IsNtoRacingGuidShow
		{
			get
			{
				return nitroCourse.active;
			}
		}
		public void ShowUndergroundModeGuid(bool value)
		{
			undergroundMode.SetActiveRecursively(value);
		}
		
		public void ShowDailyModeGuid(bool value)
		{
			dailyMode.SetActiveRecursively(value);
		}
		
		public void ShowRegularModeGuid(bool value)
		{
			regularMode.SetActiveRecursively(value);
		}
		
		//[others]
		public void ShowAssistant()
		{
			isInAssistantGuid = true;
			uiPanel.active = true;
			assistantCourse.SetActiveRecursively(true);
		}
		/// <summary>
		/// Turns on the root if it is off, and shows the sale tip only when lto is off. lto itself
		/// is activated non-recursively and then its Sale child, so lto's other children keep their
		/// current state.
		/// </summary>
		public void ShowSale()
		{
			if (!uiPanel.active)
			{
				uiPanel.active = true;
			}
			if (!lto.active)
			{
				lto.active = true;
				lto.transform.Find("Sale").gameObject.SetActiveRecursively(true);
			}
		}
		
		/// <summary>
		/// Deactivates lto together with all its children, Sale included.
		/// </summary>
		public void HideSale()
		{
			if (lto.active)
			{
				lto.SetActiveRecursively(false);
			}
		}		

		/// <summary>
		/// Shows one queued dialog line in the left or right bubble, chosen by m_Left_Right. Both
		/// bubbles are hidden first so that only one is visible, and the mask and next button are
		/// turned on so the player can click through. Any value other than "left" or "right" leaves
		/// both bubbles hidden. m_Character_ID serves as both the portrait sprite name and the key
		/// into the character table for the speaker name.
		/// </summary>
		public void ShowDialog(DataDialogOne data)
		{
			dialogLeft.SetActiveRecursively(false);
			dialogRight.SetActiveRecursively(false);
			if (!mask.active)
			{
				mask.active = true;
			}
			if (!nextBtn.active)
			{
				nextBtn.SetActiveRecursively(true);
			}

			if (data.m_Left_Right == "left")
			{
				dialogLeft.SetActiveRecursively(true);

				Transform LLabelTran = dialogLeft.transform.Find("DialogContainer/Content");
				UILabel label = LLabelTran.GetComponent<UILabel>();
				label.text = data.m_Content;
				
				Transform LHeadIconTran = dialogLeft.transform.Find("IconContainer/Icon");
				UISprite headIcon = LHeadIconTran.GetComponent<UISprite>();
				headIcon.spriteName = data.m_Character_ID;
				
				Transform LNameLabelTran = dialogLeft.transform.Find("IconContainer/Name");
				UILabel nameLabel = LNameLabelTran.GetComponent<UILabel>();
				nameLabel.text = DataManager.Instance.dataCharacter.characterDic[data.m_Character_ID].m_Name;
				
				GameDefine.RePlayTweenAnim(dialogLeft);
			}
			if (data.m_Left_Right == "right")
			{
				dialogRight.SetActiveRecursively(true);

				Transform LLabelTran = dialogRight.transform.Find("DialogContainer/Content");
				UILabel label = LLabelTran.GetComponent<UILabel>();
				label.text = data.m_Content;

				Transform LHeadIconTran = dialogRight.transform.Find("IconContainer/Icon");
				UISprite headIcon = LHeadIconTran.GetComponent<UISprite>();
				headIcon.spriteName = data.m_Character_ID;
				
				Transform LNameLabelTran = dialogRight.transform.Find("IconContainer/Name");
				UILabel nameLabel = LNameLabelTran.GetComponent<UILabel>();
				nameLabel.text = DataManager.Instance.dataCharacter.characterDic[data.m_Character_ID].m_Name;
				
				GameDefine.RePlayTweenAnim(dialogRight);
			}
		}
		
		/// <summary>
		/// Hides only the gas hint inside step 3's panel (basic_4).
		/// </summary>
		public void HideGasTipIcon()
		{
			basic_4.transform.Find("Course_Basic_4_Gas").gameObject.SetActiveRecursively(false);
		}
		
		
		/// <summary>
		/// Looks up the dialog by ID for its text and its character ID; that ID is used as the
		/// portrait sprite name and as the key into the character table for the name label. An
		/// absent ID throws at either lookup.
		/// </summary>
		void InitDialog(string dialogID, GameObject obj)
		{
			Transform LLabelTran = obj.transform;
			UILabel label = LLabelTran.Find("DialogContainer/Content").GetComponent<UILabel>();
			label.text = DataManager.Instance.dataDialog.dialogDic[dialogID].m_Content;
			
			string characterID = DataManager.Instance.dataDialog.dialogDic[dialogID].m_Character_ID;
			
			Transform LHeadIconTran = LLabelTran.Find("IconContainer/Icon");
			UISprite headIcon = LHeadIconTran.GetComponent<UISprite>();
			headIcon.spriteName = characterID;
			
			Transform LNameLabelTran = LLabelTran.Find("IconContainer/Name");
			UILabel nameLabel = LNameLabelTran.GetComponent<UILabel>();
			nameLabel.text = DataManager.Instance.dataCharacter.characterDic[characterID].m_Name;
		}
		
		/// <summary>
		/// Overload that sets only the text and the portrait on components passed in; it leaves any
		/// name label untouched.
		/// </summary>
		void InitDialog(string dialogID, UILabel dialogLabel, UISprite headIcon)
		{
			dialogLabel.text = DataManager.Instance.dataDialog.dialogDic[dialogID].m_Content;
			
			headIcon.spriteName = DataManager.Instance.dataDialog.dialogDic[dialogID].m_Character_ID;
		}
		/// <summary>
		/// Needs the saved index to be a courseDic key (1 to 21), since any other value throws.
		/// </summary>
		public bool IsCurrentCourseActive()
		{
			return courseDic[DataManager.Instance.dataPlayerInfo.m_CourseIndex].active;
		}
		
		public void ShowNextCourse()
		{
			DataManager.Instance.dataPlayerInfo.CourseIndexAddOne();
			ShowCourse(DataManager.Instance.dataPlayerInfo.m_CourseIndex);
		}
		
		/// <summary>
		/// Setting timeScale to 0 freezes time-scaled updates while the step is shown; it is not
		/// restored in this method.
		/// </summary>
		public void ShowNextCourseAndPauseGame()
		{
			Time.timeScale = 0;
			DataManager.Instance.dataPlayerInfo.CourseIndexAddOne();
			ShowCourse(DataManager.Instance.dataPlayerInfo.m_CourseIndex);
		}
		
		public void ShowCourse()
		{
			ShowCourse(DataManager.Instance.dataPlayerInfo.m_CourseIndex);
		}
		
		/// <summary>
		/// Shows the current step, then hides its Course_NitroCourse_N2O child. The current step's
		/// panel must contain that child, or Find returns null.
		/// </summary>
		public void ShowCareerModeCourseAfterUpgradeNitroCourse()
		{
			ShowCourse(DataManager.Instance.dataPlayerInfo.m_CourseIndex);
			Transform LCourseTran = courseDic[DataManager.Instance.dataPlayerInfo.m_CourseIndex].transform;
			LCourseTran.Find("Course_NitroCourse_N2O").gameObject.active = false;
		}

		/// <summary>
		/// Fills the nitro guide with a different dialog, shows it, hides its Course_NitroCourse_3
		/// child and pauses the game. It does not go through ShowCourse, so the course index and
		/// the other steps are left as they are.
		/// </summary>
		public void ShowNitroCourse()
		{
			InitDialog("dialog_79", nitroCourse);
			nitroCourse.SetActiveRecursively(true);
			Transform LCourseTran = nitroCourse.transform;
			LCourseTran.Find("Course_NitroCourse_3").gameObject.active = false;
			Time.timeScale = 0;
		}
		
		public void HideUpgradePageCourse()
		{
			upgradeCourse.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Shows the upgrade guide but hides its Course_UpgradeCourse_Course_4 and CareerGuid
		/// children, leaving the rest visible.
		/// </summary>
		public void ShowEnterUpgradePageCourse()
		{
			if (!uiPanel.active)
			{
				uiPanel.active = true;
			}
			upgradeCourse.SetActiveRecursively(true);
			Transform LCourseTran = upgradeCourse.transform;
			LCourseTran.Find("Course_UpgradeCourse_Course_4").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("CareerGuid").gameObject.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Shows the upgrade guide and hides sub-course 3, the dialog and icon containers and the
		/// career guide, leaving its other children visible.
		/// </summary>
		public void ShowUpgradeNitroByCashBtnCourse()
		{
			if (!uiPanel.active)
			{
				uiPanel.active = true;
			}
			upgradeCourse.SetActiveRecursively(true);
			Transform LCourseTran = upgradeCourse.transform;
			LCourseTran.Find("Course_UpgradeCourse_Course_3").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("DialogContainer").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("IconContainer").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("CareerGuid").gameObject.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Hides the same children as ShowUpgradeNitroByCashBtnCourse, but sets the root active
		/// without first checking it.
		/// </summary>
		public void ShowUpgradeNitroAfterUpdate()
		{
			uiPanel.active = true;
			upgradeCourse.SetActiveRecursively(true);
			Transform LCourseTran = upgradeCourse.transform;
			LCourseTran.Find("Course_UpgradeCourse_Course_3").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("DialogContainer").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("IconContainer").gameObject.SetActiveRecursively(false);
			LCourseTran.Find("CareerGuid").gameObject.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Keeps the root on but hides the whole upgrade guide.
		/// </summary>
		public void ShowCareerTipAfterUpdate()
		{
			uiPanel.active = true;
			upgradeCourse.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Index 13 is the rate step and is skipped here: SkipRate increments the index, saves it
		/// and calls back in with 14, so the rate panel is never shown through this path.
		/// </summary>
		void ShowCourse(int index)
		{
			if (index == 13)
			{
				SkipRate();
				return;
			}
			
			FlurryLogger.Instance.Tutorial_Start(index.ToString());
			uiPanel.active = true;
			// Hides every active step so that only the chosen one ends up visible.
			for (int i = 1; i <= courseDic.Count; i++)
			{
				if (courseDic[i].active)
				{
					courseDic[i].SetActiveRecursively(false);
				}
			}
			// For these indices the mask and next button are turned off. Any index not matched by
			// either test gets both turned on; for example, index 2 shows basic_3 with the mask
			// and the next button.
			if (index == 3
			|| index == 4
			|| index == 5
			|| index == 12
			|| index == 14
			|| index == 15
			|| index == 16
			|| index == 17
			|| index == 18
			|| index == 19
			|| index == 20
			|| index == 21
			|| index == 22)
			{
				if (mask.active)
				{
					mask.active = false;
				}
				if (nextBtn.active)
				{
					nextBtn.SetActiveRecursively(false);
				}
			}
			else if (index == 16 || index == 13)
			{
				if (!mask.active)
				{
					mask.active = true;
				}
				nextBtn.SetActiveRecursively(false);
			}
			else
			{
				if (!mask.active)
				{
					mask.active = true;
				}
				if (!nextBtn.active)
				{
					nextBtn.SetActiveRecursively(true);
				}
			}
			
			// The index must be a courseDic key at this point. The panel is shown last so the
			// hiding loop above cannot switch it off again.
			courseDic[index].SetActiveRecursively(true);
		}
		
		/// <summary>
		/// The three name tests run one after another. A click on Course_prompt_Rate_bt2 matches
		/// both the first and the last test, so it calls Rate and then advances the tutorial.
		/// </summary>
		public override void HandleAction(NGUIClick uiEvent)
		{
			if (uiEvent.gameObject.name == "Course_prompt_Rate_bt2")
			{
				GalbevoPlatform.Rate ("com.example.racing");
			}
			if (uiEvent.gameObject.name == "NextBtn")
			{
				// While a dialog bubble is visible, NextBtn steps through the dialog list; at the
				// end of the list it hides the bubbles, mask and button and does not advance the
				// tutorial.
				if (dialogLeft.active || dialogRight.active)
				{
					if (!DataManager.Instance.dataDialog.IsEndDialogInList())
					{
						DataDialogOne data = DataManager.Instance.dataDialog.GetDialogDataInList();
						ShowDialog(data);
					}
					else
					{
						dialogLeft.SetActiveRecursively(false);
						dialogRight.SetActiveRecursively(false);
						mask.active = false;
						nextBtn.SetActiveRecursively(false);
					}
				}
				else
				{
					//当新手引导步骤=8时，点击确定按钮跳转至Home
					if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 8)
					{
						// The index is saved without being incremented; Init later moves a saved 8
						// on to 9.
						SingletonObject<GameManager>.Instance.ReturnMainPageScene();
						Debug.Log("+++ UICourse.HandleAction()");
						DataManager.Instance.dataPlayerInfo.UpdateCourseIndex();
					}
					else
					{
						// ShowNextCourse increments the index but does not call UpdateCourseIndex.
						ShowNextCourse();
					}
				}
			}
			if (uiEvent.gameObject.name == "Course_prompt_Rate_bt2" ||
				uiEvent.gameObject.name == "Course_prompt_Rate_bt1" ||
				uiEvent.gameObject.name == "Promp_1_prompt_Rate_close_bt")
			{
				//如果点击的是确定按钮或者差评按钮，则进入下一步引导，并保存
				DataManager.Instance.dataPlayerInfo.CourseIndexAddOne();
				DataManager.Instance.dataPlayerInfo.UpdateCourseIndex();
				ShowCourse();
			}
		}
		
		
		public override void Show()
		{
			base.Show();
		}
		public override void Hide()
		{
			base.Hide();
		}
		
		/// <summary>
		/// Increments and saves the index, then shows the new step. When ShowCourse calls it at 13,
		/// this gives 14; called at 12, it reaches 13, goes through ShowCourse once more and ends
		/// on 14.
		/// </summary>
		public void SkipRate()
		{
			DataManager.Instance.dataPlayerInfo.CourseIndexAddOne();
			DataManager.Instance.dataPlayerInfo.UpdateCourseIndex();
			ShowCourse();
		}
		
		
	}
}
