/*
 * Declares a garage click entry point and a customize switch keyed on the clicked object's name.
 */
using UnityEngine;

public class GarageClickActionHandler {
    public void HandleActionClick(NGUIClick uiEvent) {
	}

	
	#region Customize
	void handleCustomize(NGUIClick uiEvent)
	{
		switch(uiEvent.gameObject.name)
		{
		default :
			break;
		}
	}
	#endregion
	

}
