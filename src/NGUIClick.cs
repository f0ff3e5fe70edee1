using UnityEngine;

/// <summary>
/// Carried by every clickable widget: NGUI's OnClick and OnPress reach UIManager from here.
/// </summary>
public class NGUIClick : MonoBehaviour
{
	void OnClick()
	{
		SingletonObject<UIManager>.Instance.OnClick(this);
	}

	void OnPress(bool pressed)
	{
		SingletonObject<UIManager>.Instance.OnPress(gameObject, pressed);
	}
}
