/*
 * Scales a menu label up while its CurStateSelect matches the shared selection index of the game
 * or main menu, and back down otherwise, checked every frame.
 */
using UnityEngine;

public class GlobalSelect : MonoBehaviour {

	public enum enScene{
		game,
		menu,
		levelselect
	}

	//LOCAL VALUES
	private UILabel thisLabel;
	private TweenScale thisTween;

	//PUBLIC VALUES
	public int CurStateSelect;
	public enScene SceneType;

	void Start(){
		thisLabel = GetComponent<UILabel> ();
		thisTween = GetComponent<TweenScale> ();

		thisTween.Play(false);
	}

	void Update(){
		if (SceneType == enScene.game) {
			if(MacGameMenu.CurSelectState == CurStateSelect){
				OnLabel();
			}else{
				ExitLabel();
			}
		} else if(SceneType == enScene.menu){
			if(MacMainMenu.CurSelectState == CurStateSelect){
				OnLabel();
			}else{
				ExitLabel();
			}
		} else if(SceneType == enScene.levelselect){

		}
	}

	/// <summary>
	/// Also writes its index into the shared selection, so calling it from outside makes this label
	/// the selected one.
	/// </summary>
	public void OnLabel(){
		thisTween.Play(true);

		if (SceneType == enScene.game) {
			MacGameMenu.CurSelectState = CurStateSelect;
		} else if(SceneType == enScene.menu){
			MacMainMenu.CurSelectState = CurStateSelect;
		}else if(SceneType == enScene.levelselect){
			
		}
	}

	public void ExitLabel(){
		thisTween.Play(false);
	}

}
