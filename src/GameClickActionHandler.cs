using UnityEngine;

/// <summary>
/// Routes main-game clicks by the clicked object's name. Every name currently falls to the default
/// branch.
/// </summary>
public class GameClickActionHandler
{
	//主游戏界面
    public void HandleActionClick(NGUIClick uiEvent)
	{
		
	}
	
	#region Racing
	void handleRacingAction(NGUIClick uiEvent)
	{
		// Matching is by GameObject name, so renaming a button in the scene changes which case it
		// hits.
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
		default :
			break;
		}
		
	}
	#endregion
	

	
}
