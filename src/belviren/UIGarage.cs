/*
 * Garage page whose Init only stores the root and hides it.
 */
using UnityEngine;
namespace belviren
{
	public class UIGarage : UIBase<UIGarage>
	{	
		
		
		
		public override void Init (GameObject root)
		{
			uiPanel = root;
			uiPanel.SetActiveRecursively(false);
		}
	
		
	}
}
