public static class Localizator
{
	public static bool isInited;

	/// <summary>
	/// No translations are loaded, so a key stands for itself.
	/// </summary>
	public static string GetString(string key)
	{
		return key;
	}
}
