using UnityEngine;

/// <summary>
/// The race scenes' root objects ("CityScene", "DesertScene"): the UI Root with the race screens'
/// panels, the scene's UIManager wired to them, and CarManager with the race controller, the two
/// car roots and the camera, which rides on the player's car.
/// </summary>
public static class RaceScene
{
    // Sprites the race screens switch on and off without reading them: shift lights, countdown,
    // toasts, the result and its buttons, the exit dialog.
    static readonly string[] Sprites =
    {
        "UIRacing/Racing-lauch_countdown321/Racing-lauch_countdown_", "1", "2", "3", "go",
        "UIRacing/Racing-lauch_ybp/Racing-lauch_ybplight/Racing-lauch_ybplight1/Racing-lauch_ybplight10", "1", "2", "3", "4", "5",
        "UIRacing/Racing-lauch_lauch_prompt/Racing-lauch_", "early_shift", "good_shift", "perfect_shift", "late_shift", "good_launch", "perfect_launch",
        "UIRacing/", "GearTip",
        "UIPause/pause_prompt_pause_", "t1", "bt_continue", "bt_restart", "bt_quit",
        "UIConclusion/conclusion_bc_panle_04/conclusion_panleyou", "win", "lose",
        "UIConclusion/conclusion_bc_panle01/conclusion_", "nestbtn", "restartbtn", "upgrade",
        "UIExitGame/", "Yes", "No", "MoreGame"
    };

    public static void Build(string sceneName)
    {
        Transform uiRoot = new GameObject("UI Root").transform;
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.m_RacingPanel = GarageScene.Panel(uiRoot, "UIRacing");
        ui.m_PausePanel = GarageScene.Panel(uiRoot, "UIPause");
        ui.m_ConclusionPanel = GarageScene.Panel(uiRoot, "UIConclusion");
        ui.m_LoadingPanel = GarageScene.Panel(uiRoot, "UILoading");
        ui.m_CoursePanel = GarageScene.Panel(uiRoot, "UICourse");
        ui.m_PromptPanel = GarageScene.Panel(uiRoot, "UIPrompt");
        ui.m_ExitGamePanel = GarageScene.Panel(uiRoot, "UIExitGame");
        string prefix = null;
        foreach (string s in Sprites)
        {
            if (s.Contains("/"))
                prefix = s;
            else
                uiRoot.Find(prefix + s).gameObject.AddComponent<UISprite>();
        }

        GameObject manager = new GameObject("CarManager");
        CarManager cars = manager.AddComponent<CarManager>();
        manager.AddComponent<CarMove>();
        cars.m_PlayerCar = new GameObject("PlayerCar");
        cars.m_CompetitorCar = new GameObject("CompetitorCar");
        cars.m_CompetitorCar.transform.localPosition = new Vector3(0, 0, 4);
        GameObject rig = new GameObject("CameraRig");
        rig.transform.parent = cars.m_PlayerCar.transform;
        rig.transform.localPosition = new Vector3(-6, 2, -2);
        cars.m_Camera = new GameObject("Main Camera");
        cars.m_Camera.AddComponent<Camera>();
        cars.m_Camera.transform.parent = rig.transform;
        cars.m_Camera.transform.localPosition = Vector3.zero;
    }
}
