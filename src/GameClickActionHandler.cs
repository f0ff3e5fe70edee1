/*
 * Routes main-game clicks by matching the clicked object's name against fixed strings.
 * HandleActionClick passes every click to the conclusion handler, which can return to the main
 * page, hide the result screen and reset racing car info, or open upgrades.
 */
using UnityEngine;

/// <summary>
/// Routes main-game clicks by the clicked object's name: the result screen's buttons.
/// </summary>
public class GameClickActionHandler
{
	//主游戏界面
    public void HandleActionClick(NGUIClick uiEvent)
	{
		handleConclusionAction(uiEvent);
	}
	
	#region Racing
	void handleRacingAction(NGUIClick uiEvent)
	{
		switch (uiEvent.gameObject.name) 
		{
			default :
				break;
		}
	}
	#endregion
	
	
	#region Conclusion
	void handleConclusionAction(NGUIClick uiEvent)
	{
		switch(uiEvent.gameObject.name)
		{
		case "conclusion_nestbtn":
			SingletonObject<GameManager>.Instance.ReturnMainPageScene();
			break;
		case "conclusion_restartbtn":
			Singleton<belviren.UIConclusion>.Instance.Hide();
			SingletonObject<CarManager>.Instance.InitRacingCarInfo();
			break;
		case "conclusion_upgrade":
			Singleton<belviren.UIConclusion>.Instance.OnUpgrade();
			break;
		// Unmatched names are ignored.
		default :
			break;
		}
		
	}
	#endregion
	

	
}
