using UnityEngine;

/// <summary>
/// Menu style shared by the scenes while it lives.
/// </summary>
public class GlobalMenuSetting : MonoBehaviour {

	public enum enStyle {
		normal,
		bold,
		italic,
		boldItalic
	}

	public static bool isInited;
	public static GlobalMenuSetting Instance;

	public bool NeedThemeColor;
	public enStyle FontStyle;
	public bool HasShadowLine;
	public Color ThemeColor = Color.white;
	public int FontSize = 20;

	void Awake () {
		Instance = this;
		isInited = true;
	}

	public void DestroySettings () {
		isInited = false;
		Destroy(gameObject);
	}
}
