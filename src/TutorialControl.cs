/*
 * Shortly after start (0.1 s), plays the joystick's scale tween forward, then hides the joystick
 * 1.1 s later.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour {


		public TweenScale AttackButtonsTween;
		public GameObject Joystic;
		public TweenScale JoysticTween;

		void Start () {
				Invoke("ShowTutorial", 0.1f);
		}

		private void ShowTutorial() {
				JoysticTween.PlayForward();
				Invoke("HideJoystic", 1.1f);
		}

		private void HideJoystic() {
				Joystic.SetActive( false );
		}


}
