/*
 * Loads the front-end scene as soon as the object is enabled. The other fields are scene
 * references and static flags that this class's own code does not read.
 */
using UnityEngine;

public class FrontBanner : MonoBehaviour
{
	public static bool isClickOnRemoveads;

	public GameObject[] StandartLoader;

	public GameObject[] BannerLoader;

	public TweenScale PanelRobots;

	private int SignStartTimer = -1;

	public TweenPosition[] TweenRobots;

	public UnityEngine.UI.Image ProgressBar;

	public UnityEngine.UI.Text TextWaitForGame;

	public GameObject PanelNoWiFi;

	public static bool isFirstLaunch = true;

	public float SpeedFillAmount;

	public float SpentTime;

	public bool isReadyTimer;

	public static bool SHOWN;

	void OnEnable()
	{
		LoadNextScene();
	}

	private void LoadNextScene()
	{
		CustomLevelLoader.LoadLevel(SceneNames.Frontend);
	}

}
