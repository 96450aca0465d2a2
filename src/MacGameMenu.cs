/*
 * Drives a keyboard version of the in-game menu built on NGameMenu. Up and Down move a shared
 * selection index between minSelectStates and maxSelecetStates, and Return runs the entry at that
 * index. The index is static so GlobalSelect labels can read it to highlight themselves and write
 * it when chosen. Start hides every label and the black screen; when standaloneSetup is set, it
 * also localizes the labels, hides NGameMenu's sprite buttons and applies the theme style. Each
 * Update then sets the visible labels and the allowed index range for the current NGameMenu state:
 * pause, win or any other non-game state.
 */
using UnityEngine;

public class MacGameMenu : MonoBehaviour {

	[Header ("Settings")]
	public bool HasNextLevel;

	[Header ("Other")]
	public UILabel BackButton;
	public UILabel RestartButton;
	public UILabel ExitButton;
	public UILabel NextLevel;

	public GameObject BlackScreen;

	//LOCAL_VALUES
	private int maxSelecetStates;
	/// <summary>
	/// Lowest and highest selectable index; Update resets them for each menu state.
	/// </summary>
	private int minSelectStates = 0;

	/// <summary>
	/// Entry indices: 0 resume, 1 restart, 2 exit, 3 next level.
	/// </summary>
	public static int CurSelectState;

	private GameObject globalWidget;

	private bool standaloneSetup;

	private UILabel[] allLabels;

	//INSTANCE
	public static MacGameMenu Instance;
	
	void Start () {
		// Static handle to the first MacGameMenu on this object.
		Instance = this.gameObject.GetComponent<MacGameMenu>();
		standaloneSetup = false;

		// The first child holds the keyboard menu widgets; it is shown only for the standalone
		// setup.
		globalWidget = this.transform.GetChild(0).gameObject;

		BlackScreen.SetActive(false);

		BackButton.gameObject.SetActive(false);
		RestartButton.gameObject.SetActive(false);
		ExitButton.gameObject.SetActive(false);
		NextLevel.gameObject.SetActive(false);

		#region SETTINGS_MENU
		if (standaloneSetup) {
			if (GlobalMenuSetting.isInited) {
				if (Localizator.isInited) {
					BackButton.text = Localizator.GetString ("Back");
					RestartButton.text = Localizator.GetString ("Restart");
					ExitButton.text = Localizator.GetString ("Exit");
				}else{
					// Without localization, the current level is reloaded instead of filling in
					// the texts.
					CustomLevelLoader.LoadLevel(Application.loadedLevel);
				}

				if (HasNextLevel) {
					NextLevel.text = Localizator.GetString ("NextLevel");
					NextLevel.gameObject.SetActive (true);
					this.maxSelecetStates = 3;
				} else {
					NextLevel.gameObject.SetActive (false);
					this.maxSelecetStates = 2;
				}

				globalWidget.SetActive (true);
				// NGameMenu's own buttons lose their sprites so only the keyboard labels are
				// visible.
				NGameMenu.Instance.restartButton.GetComponent<UISprite> ().enabled = false;
				NGameMenu.Instance.menuButton.GetComponent<UISprite> ().enabled = false;
				NGameMenu.Instance.playBackButton.GetComponent<UISprite> ().enabled = false;
				NGameMenu.Instance.pauseButton.GetComponent<UISprite> ().enabled = false;
				NGameMenu.Instance.nextLevelButton.GetComponent<UISprite> ().enabled = false;

				if (GlobalMenuSetting.Instance.NeedThemeColor) {
					this.SetMenuStyle ();
				}
			}
		}else{
			globalWidget.SetActive(false);
		}
		#endregion
	}

	void Update () {
		if (standaloneSetup) {
			if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Game) {
				
				// Wraps around: in a win with a next level (range 1 to 3), Down at 3 goes to 1 and
				// Up at 1 goes to 3.
				if (Input.GetKeyDown (KeyCode.DownArrow)) {
					
					if (CurSelectState < maxSelecetStates) {
						CurSelectState += 1;
					} else {
						CurSelectState = minSelectStates;
					}
					
				}
				
				if (Input.GetKeyDown (KeyCode.UpArrow)) {
					
					if (CurSelectState > minSelectStates) {
						CurSelectState -= 1;
					} else {
						CurSelectState = maxSelecetStates;
					}
					
				}
				
				if (Input.GetKeyDown (KeyCode.Return)) {
					
					// Any index other than 0, 1 or 2 runs the next level entry.
					if (CurSelectState == 0) {
						Resume ();
					} else if (CurSelectState == 1) {
						RestartGame ();
					} else if (CurSelectState == 2) {
						ExitExecute ();
					} else {
						OnNextLevelExecute ();
					}
					
				}
				
			}


			//BOOL_VALUES 
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game) {

				//BUTTON
				NGameMenu.Instance.pauseButton.SetActive (false);

				//GLOBAL
				BlackScreen.SetActive (false);

				//UiBUTTON
				if (BackButton.gameObject.activeSelf) {
					BackButton.gameObject.SetActive (false);
				}
				if (RestartButton.gameObject.activeSelf) {
					RestartButton.gameObject.SetActive (false);
				}
				if (ExitButton.gameObject.activeSelf) {
					ExitButton.gameObject.SetActive (false);
				}
				if (NextLevel.gameObject.activeSelf) {
					NextLevel.gameObject.SetActive (false);
				}

			} else {
				
				if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause){

					// Pause offers resume, restart and exit: indices 0 to 2.
					maxSelecetStates = 2;
					minSelectStates = 0;
					
					if(!BackButton.gameObject.activeSelf){
						BackButton.gameObject.SetActive(true);
					}
					if(!RestartButton.gameObject.activeSelf){
						RestartButton.gameObject.SetActive(true);
					}
					if(!ExitButton.gameObject.activeSelf){
						ExitButton.gameObject.SetActive(true);
					}
				}else{
					
					if(!RestartButton.gameObject.activeSelf){
						RestartButton.gameObject.SetActive(true);
					}
					if(!ExitButton.gameObject.activeSelf){
						ExitButton.gameObject.SetActive(true);
					}
					// WIN
					if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win){
						// Win and the other non-game states start at 1, so resume cannot be
						// reached with the arrows.
						minSelectStates = 1;
						
						if(HasNextLevel){
							NextLevel.gameObject.SetActive(true);
							maxSelecetStates = 3;
						}else{
							NextLevel.gameObject.SetActive(false);
							maxSelecetStates = 2;
						}
					}else{
						maxSelecetStates = 2;
						minSelectStates = 1;
						NextLevel.gameObject.SetActive(false);
					}
				}



				// Hides NGameMenu's own restart, menu and play-back buttons while the keyboard
				// menu is up.
				BlackScreen.SetActive (true);
				NGameMenu.Instance.restartButton.SetActive (false);
				NGameMenu.Instance.menuButton.SetActive (false);
				NGameMenu.Instance.playBackButton.SetActive (false);
			}
		} else {
			
		}
	}
	/// <summary>
	/// Forwards to NGameMenu's button handler, as Resume and OnNextLevel do.
	/// </summary>
	public void RestartGame(){
		NGameMenu.Instance.OnRestartButton_Click ();
	}

	public void Resume(){
		NGameMenu.Instance.OnPlayBackButton_Click ();
	}
	
	/// <summary>
	/// Destroys the settings, when they exist, before NGameMenu handles the menu button.
	/// </summary>
	public void Exit(){
		if (GlobalMenuSetting.isInited) {
			GlobalMenuSetting.Instance.DestroySettings();
		}

		NGameMenu.Instance.OnMenuButton_Click ();
	}

	/// <summary>
	/// Runs every onClick delegate of the Exit label's UIEventTrigger in list order, so Return does
	/// whatever a click on that label is wired to do instead of calling Exit directly.
	/// </summary>
	public void ExitExecute(){
		UIEventTrigger events = this.ExitButton.gameObject.GetComponent<UIEventTrigger> ();
		for (int i = 0; i < events.onClick.Count; i++) {
			events.onClick[i].Execute();
		}
	}

	public void OnNextLevel(){
		NGameMenu.Instance.OnNextLevelButton_Click ();
	}
	
	/// <summary>
	/// Same as ExitExecute, for the next level label.
	/// </summary>
	public void OnNextLevelExecute(){
		UIEventTrigger events = this.NextLevel.gameObject.GetComponent<UIEventTrigger> ();
		for (int i = 0; i < events.onClick.Count; i++) {
			events.onClick[i].Execute();
		}
	}

	/// <summary>
	/// Copies the GlobalMenuSetting style onto all four labels; any FontStyle value other than
	/// normal, bold or italic gives bold and italic.
	/// </summary>
	public void SetMenuStyle(){
		allLabels = new UILabel[] { BackButton, RestartButton, ExitButton, NextLevel };
		for (int i = 0; i < allLabels.Length; i++) {
			if(GlobalMenuSetting.Instance.FontStyle == GlobalMenuSetting.enStyle.normal){
				allLabels[i].fontStyle = FontStyle.Normal;
			}else if(GlobalMenuSetting.Instance.FontStyle == GlobalMenuSetting.enStyle.bold){
				allLabels[i].fontStyle = FontStyle.Bold;
			}else if(GlobalMenuSetting.Instance.FontStyle == GlobalMenuSetting.enStyle.italic){
				allLabels[i].fontStyle = FontStyle.Italic;
			}else{
				allLabels[i].fontStyle = FontStyle.BoldAndItalic;
			}
			
			if(GlobalMenuSetting.Instance.HasShadowLine){
				allLabels[i].effectStyle = UILabel.Effect.Outline;
			}else{
				allLabels[i].effectStyle = UILabel.Effect.None;
			}
			
			allLabels[i].color = GlobalMenuSetting.Instance.ThemeColor;
			allLabels[i].fontSize = GlobalMenuSetting.Instance.FontSize;
		}
	}

}
