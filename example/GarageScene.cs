/*
 * Builds the garage scene's objects in code. Build first gathers the managers through Keep, which
 * returns an instance already in the scene or makes a new object named after the type. It then
 * gives AudioManager an AudioSource for each of its empty private source fields and hands the
 * garage camera to CarManager. Next it creates "UI Root" with one child per screen through Panel
 * and stores those children in MainRoot's and UIManager's fields. Last it adds the two list row
 * templates and a UISprite on each listed sprite path; RaceScene reuses Panel for its own screens.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The garage scene's root objects, as the scene file would hold them: the managers (those a
/// previous scene kept alive are reused), the garage camera, "UI Root" with one panel per screen,
/// MainRoot and UIManager with their panels wired.
/// </summary>
public static class GarageScene
{
	// Buttons inside groups their screens show and hide, which the screens never look up.
	static readonly string[] Buttons =
	{
		"UIUpdate/Update_UF/Update_upgrade/Update_b_upgrade",
		"UIUpdate/Update_UF/Update_finishnow/Update_b_finishnow",
		"UICarDealer/CarDealer_CarDealer_02/CarDealer_CarDealer_02_1/CarDealer_CarDealer_02_103",
		"UICarDealer/CarDealer_CarDealer_02/CarDealer_CarDealer_02_2/CarDealer_CarDealer_02_203",
		"UICarDealer/CarDealer_CarDealer_02/CarDealer_CarDealer_02_3/CarDealer_CarDealer_02_303",
		"UICarDealer/CarDealer_CarDealer_02/CarDealer_CarDealer_02_4/CarDealer_CarDealer_02_403",
		"UICarDealer/CarDealer_CarDealer_03/CarDealer_CarDealer_buy/CarDealer_CarDealer_cash/CarDealer_CarDealer_cash_01",
		"UICarDealer/CarDealer_CarDealer_03/CarDealer_CarDealer_buy/CarDealer_CarDealer_gold/CarDealer_CarDealer_gold_01",
		"UICarDealer/CarDealer_CarDealer_03/CarDealer_CarDealer_own/CarDealer_CarDealer_start_bt",
		"UICustomize/customize_all_customize_buy/customize_all_paint_buy/customize_all_paint_buy_b",
		"UIAssistant/mode_assistant_agent/mode_assistant_agent_gold1/mode_assistant_agent_gold1_bt",
		"UIAssistant/mode_assistant_agent/mode_assistant_agent_gold2/mode_assistant_agent_gold2_bt",
		"UIAssistant/mode_assistant_agent/mode_assistant_agent_gold3/mode_assistant_agent_gold3_bt",
		"UIShop/Shop_shoptop/Shop_shoptop_l/Limit_bt",
		"UIPrompt/Promp_1_VideoAD/adsRewardBtn",
		"UIPrompt/PromptOneTimeOfferTip/Enter",
		"UIPrompt/PromptOneTimeOfferTip/Leave",
		"UIUpdate/VideoAD/VideoAdsUpdateF",
		"UIAssistant/VideoAD/VideoAdsAssitF",
		"UIPrompt/Maintain/VideoAD/VideoAdsPromptAssitF",
		"UIMode/mode2panel/mode2_mode_share/mode2_ticket_share/mode2_mode2_ticket",
		"UIMode/mode2panel/mode2_mode_share/mode2_race_share/mode2_mode2_race",
		"UIUnderground/mode_underground_underground2/mode_underground_u2_race/mode_underground_u2_race_bt",
		"UIMode/mode1panel/mode1_mode1_career/mode1_mode1_career02",
		"UIMode/mode1panel/mode1_mode1_ragular/mode1_mode1_ragular06",
		"UIMode/mode1panel/mode1_mode1_daily/mode1_mode1_daily_02",
		"UIMode/mode1panel/mode1_mode1_underground/mode1_mode1_underground06",
		"UIMainPage/MainPage_MainPage/MainPage_race/MainPage_race02",
		"UIMainPage/MainPage_MainPage/MainPage_garage/MainPage_garage03",
		"UIMainPage/MainPage_MainPage/MainPage_upgrade/MainPage_upgrade03",
		"UIMainPage/MainPage_MainPage/MainPage_customize/MainPage_customize03",
		"UIMainPage/MainPage_MainPage/MainPage_moregame/MainPage_moregame03",
		"UIMainPage/MainPage_MainPage/MainPage_achieve/MainPage_TopPanle_achieve1",
		"UIMainPage/MainPage_MainPage/MainPage_achieve/MainPage_TopPanle_achieve2",
		"UIMainPage/MainPage_MainPage/MainPage_achieve/MainPage_TopPanle_achieve3"
	};

	// Sprites the screens switch on and off without reading them: red dots, settings rows, the exit dialog, the network tips, the boost marks.
	static readonly string[] Sprites =
	{
		"UIMainPage/MainPage_MainPage/MainPage_achieve/RED1",
		"UIMainPage/MainPage_MainPage/MainPage_achieve/RED2",
		"UIMainPage/MainPage_MainPage/MainPage_moregame/Red",
		"UIPrompt/Promp_1_prompt_setting/Promp_1_prompt_setting_bt1/Promp_1_prompt_setting_bt1_on",
		"UIPrompt/Promp_1_prompt_setting/Promp_1_prompt_setting_bt1/Promp_1_prompt_setting_bt1_off",
		"UIPrompt/Promp_1_prompt_setting/Promp_1_prompt_setting_bt2/Promp_1_prompt_setting_bt2_on",
		"UIPrompt/Promp_1_prompt_setting/Promp_1_prompt_setting_bt2/Promp_1_prompt_setting_bt2_off",
		"UIPrompt/Promp_1_prompt_setting/Promp_1_prompt_setting_bt3/Promp_1_prompt_setting_bt3_on",
		"UIPrompt/Promp_1_prompt_setting/Promp_1_prompt_setting_bt3/Promp_1_prompt_setting_bt3_off",
		"UIExitGame/Yes",
		"UIExitGame/No",
		"UIExitGame/MoreGame",
		"UIMode/mode2panel/mode2_mode_share/mode2_NEEDNETWORK",
		"UIPrompt/Promp_1_prompt_error",
		"UIUnderground/mode_underground_underground2/mode_underground_u2_01/mode_underground_u2_pitchon01",
		"UIUnderground/mode_underground_underground2/mode_underground_u2_02/mode_underground_u2_pitchon02",
		"UIUnderground/mode_underground_underground2/mode_underground_u2_03/mode_underground_u2_pitchon03",
		"UIUnderground/mode_underground_underground2/mode_underground_u2_04/mode_underground_u2_pitchon04",
		"UIUnderground/mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_pitchon005"
	};

	public static void Build()
	{
		Keep<UnityHandler>();
		Keep<UnityAdsHelper>();
		AudioManager audio = Keep<AudioManager>();
		// Reflection fills every private instance field of type AudioSource that is still null
		// with a new child object named after the field, so the manager's sound calls have a
		// source to play on; fields already set, as on a reused manager, are left as they are.
		foreach (FieldInfo f in typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (f.FieldType == typeof(AudioSource) && (AudioSource)f.GetValue(audio) == null)
			{
				GameObject source = new GameObject(f.Name);
				// The source becomes a child of the manager's object, so it moves and is destroyed
				// along with it.
				source.transform.parent = audio.transform;
				f.SetValue(audio, source.AddComponent<AudioSource>());
			}
		}
		Keep<ServerManager>();
		Keep<LocalDataManager>();
		Keep<CarLicenseManager>();
		Keep<GameManager>();
		Keep<CarFlash>();
		CameraControlGarage camera = Keep<CameraControlGarage>();
		// CameraControlGarage only moves its transform; the Camera component is what renders the
		// view.
		camera.gameObject.AddComponent<Camera>();
		// Place sets localPosition and localRotation, so the orbit is measured in the rig's space
		// rather than the world's.
		camera.transform.parent = new GameObject("CameraRig").transform;
		// GarageCar.RebuildGarageCar passes CarManager.m_Camera to each CarShapeBase it makes, and
		// CarManager.Start calls it one frame later, so the camera has to be assigned here.
		Keep<CarManager>().m_Camera = camera.gameObject;

		Transform uiRoot = new GameObject("UI Root").transform;
		// MainRoot is always new, unlike the managers, so its six panel fields get their values
		// only from the lines below.
		MainRoot mainRoot = new GameObject("MainRoot").AddComponent<MainRoot>();
		mainRoot.m_MainPagepanel = Panel(uiRoot, "UIMainPage");
		mainRoot.m_CarDealerpanel = Panel(uiRoot, "UICarDealer");
		mainRoot.m_CarPropertiespanel = Panel(uiRoot, "UICarProperties");
		mainRoot.m_CustomizeAllpanel = Panel(uiRoot, "UICustomize");
		mainRoot.m_Garagepanel = Panel(uiRoot, "UIGarage");
		mainRoot.m_Mode = Panel(uiRoot, "UIMode");
		// UIManager may be reused, so each panel field assigned below replaces whatever an earlier
		// scene left in it.
		UIManager ui = Keep<UIManager>();
		ui.m_MainRoot = mainRoot;
		ui.m_TopPanel = Panel(uiRoot, "UITop");
		ui.m_UpdatePanel = Panel(uiRoot, "UIUpdate");
		ui.m_UndergroundPanel = Panel(uiRoot, "UIUnderground");
		ui.m_RankPanel = Panel(uiRoot, "UIRank");
		ui.m_AssistantPanel = Panel(uiRoot, "UIAssistant");
		ui.m_AchievementPanel = Panel(uiRoot, "UIAchievement");
		ui.m_ShopPanel = Panel(uiRoot, "UIShop");
		ui.m_OnetimeOfferPanel = Panel(uiRoot, "UIOnetimeOffer");
		ui.m_PromptPanel = Panel(uiRoot, "UIPrompt");
		ui.m_CarInfoPanel = Panel(uiRoot, "UICarInfo");
		ui.m_CoursePanel = Panel(uiRoot, "UICourse");
		ui.m_ExitGamePanel = Panel(uiRoot, "UIExitGame");
		// The row templates the achievement and rank lists are cloned from.
		Panel(ui.m_AchievementPanel.transform.Find("Achievement_Achievement_b/Achievement_Ach_b_4/ScrollView/Table"), "AchievementItem").AddComponent<AchievementItem>();
		// The rank row gets no component here, unlike the achievement row above.
		Panel(ui.m_RankPanel.transform.Find("underground_top_mut_b/RankArea/ScrollView/Table"), "RankItem");
		// Find's result is unused: the loop relies on Find making each missing path under uiRoot,
		// the same behaviour Program.Target counts on for names nothing carries.
		foreach (string button in Buttons)
			uiRoot.Find(button);
		// Each path gets a UISprite, which is what Program's show command lists while it is
		// enabled.
		foreach (string sprite in Sprites)
			uiRoot.Find(sprite).gameObject.AddComponent<UISprite>();
	}

	/// <summary>
	/// Reuses the instance of T that FindObjectOfType returns, so a manager from an earlier scene
	/// keeps its state; otherwise a new root object named after the type, e.g. "AudioManager",
	/// carries a fresh component.
	/// </summary>
	static T Keep<T>() where T : Component
	{
		T kept = (T)Object.FindObjectOfType(typeof(T));
		// Unity's Object comparison also treats a destroyed component as null, so a destroyed
		// instance is replaced rather than returned.
		return kept != null ? kept : new GameObject(typeof(T).Name).AddComponent<T>();
	}

	/// <summary>
	/// Makes an empty, componentless child; e.g. Panel(uiRoot, "UIShop") yields "UI Root/UIShop".
	/// The caller adds any component it needs.
	/// </summary>
	internal static GameObject Panel(Transform parent, string name)
	{
		GameObject panel = new GameObject(name);
		panel.transform.parent = parent;
		return panel;
	}
}
