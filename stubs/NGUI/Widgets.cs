// Stand-in for the NGUI user-interface library (not available here): widgets keep the text,
// sprite, fill and colour the game sets (nothing is drawn); UIEventListener turns the messages the
// host sends (OnSelect, OnInput) into its delegates.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;
	// The nearest UIRect above this one.
	public UIRect parent
	{
		get
		{
			for (var t = transform.parent; t != null; t = t.parent)
			{
				var r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget { public string text = ""; }

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

// Lays the active children out in one column, in child order.
public class UITable : MonoBehaviour
{
	public Vector2 padding = new Vector2(0, 100);
	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			var t = transform.GetChild(c);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(0, -padding.y * i++, 0);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UIAnchor : MonoBehaviour
{
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset;
}

// A disabled button turns its collider off, so it takes no clicks.
public class UIImageButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { var c = GetComponent<Collider>(); return c == null || c.enabled; }
		set { var c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UICamera : MonoBehaviour
{
	// Receives the events that hit no widget (drags on the background).
	public static GameObject fallThrough;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void StringDelegate(GameObject go, string text);
	public BoolDelegate onSelect;
	public StringDelegate onInput;

	void OnSelect(bool selected) { onSelect?.Invoke(gameObject, selected); }
	void OnInput(string text) { onInput?.Invoke(gameObject, text); }

	public static UIEventListener Get(GameObject go)
	{
		var l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}
