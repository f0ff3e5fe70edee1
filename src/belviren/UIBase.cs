/*
 * Generic singleton base for panel-backed screens. Init stores the root panel, Show and Hide
 * toggle it and all its children when it is set, and active reports false when there is no panel.
 */
using UnityEngine;

namespace belviren
{
	public class UIBase<T>:Singleton<T>
	{
		public GameObject uiPanel;			//做现实和隐藏的UI面板
	
		public virtual void Init(GameObject panel)
		{
			uiPanel = panel;
		}
		
		public virtual void HandleAction(NGUIClick uiEvent)
		{
			
		}
		
		
		
		public virtual void Show()
		{
			if(uiPanel!=null)
				uiPanel.SetActiveRecursively(true);
		}
		public virtual void Hide()
		{
			if(uiPanel != null)
				uiPanel.SetActiveRecursively(false);
		}
		
		public GameObject getChild(string name)
		{
			return uiPanel.transform.Find(name).gameObject;
		
		}
		public bool active
		{
			get
			{
				if(uiPanel == null) return false;
				return uiPanel.active;
			}
		}
	}
}
