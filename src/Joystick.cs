/*
 * Turns a touch that starts in the left third of the screen (or the mouse, in the editor) into a
 * virtual stick, and publishes its values in hor and vert. The first pass only records the start
 * point and sets isActive. Later passes measure the drag from that point until the finger or
 * button lets go. The same pass stores the two rectangles that OnGUI draws, and OnGUI also drops
 * the stick when the menu reaches loss, win or pause.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	
	public struct JoysticInput {
		public float vertical;
		public float horizontal;
		
		public JoysticInput(float p1, float p2) {
			vertical = p1;
			horizontal = p2;
		}
	}
	
	public float hor = 0.0f;
	public float vert = 0.0f;
	
	public Texture2D foregroundTexture;
	public Texture2D backgroundTexture;
	public Texture2D fireButtonTexture;
	
	/// <summary>
	/// Left third of the screen at full height. Because it spans every row, testing it with
	/// bottom-up touch or mouse coordinates gives the same answer as GUI coordinates. Like the
	/// sizes below, it is computed once when the component is created, so later resolution changes
	/// are not picked up.
	/// </summary>
	Rect joystickArea = new Rect(0, 0, Screen.width / 3, Screen.height );
	/// <summary>
	/// Fire button at three quarters of the width and half the height, drawn with GUI coordinates,
	/// which have y growing downward.
	/// </summary>
	Rect fireButtonArea = new Rect( Screen.width * 3 / 4, Screen.height / 2, Screen.height / 8, Screen.height / 8 );
	
	/// <summary>
	/// Drag distance in pixels that gives full deflection; integer division, so a screen 800 px
	/// high gives 50.
	/// </summary>
	float maxRadius = Screen.height / 16; 
	float joyBGSize = Screen.height / 4;  
	float joyFGSize = Screen.height / 8; 
	
	bool isActive = false; 	
	
	Rect joyBGrct, joyFGrct;
	
	JoysticInput tmp;
	
	void Start() {
		
	}
	
	void Update() {
		// hor and vert change only in the Game state; in any other state they keep the last values
		// written.
		if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game) {
			// In the editor the mouse stands in for the touch: the touch pass would find no finger
			// and drop the stick that the mouse grabbed.
			tmp = Application.isEditor ? DemoMode() : CheckJoysticInput();
			if (isActive) {
				hor = tmp.horizontal;
				vert = tmp.vertical;
			} else {
				hor = 0;
				vert = 0;
			}
		}
	}
	
	void OnGUI () {
		if (isActive) {
			GUI.DrawTexture(joyBGrct, backgroundTexture, ScaleMode.ScaleToFit);
			GUI.DrawTexture(joyFGrct, foregroundTexture, ScaleMode.ScaleToFit);
		}

		if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss || NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win || NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause ) {
			isActive = false;
		}
		if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game) {
			GUI.DrawTexture(fireButtonArea, fireButtonTexture);
		}
	}
	
	int tid;
	float h;
	float v;
	
	float offset = 0;
	float offsetCoef = 0;
	
	float currAngle = 0;
	
	Touch[] tchs;
	Touch neededTouch;
	Vector2 startPos, currPos, bgpos, fgpos;
	
	public JoysticInput CheckJoysticInput() {
		
		JoysticInput tmpcntrlr = new JoysticInput();
		tmpcntrlr.horizontal = 0;
		tmpcntrlr.vertical = 0;
		
		// Not yet tracking: this pass can only capture a new finger, and it returns zero, so the
		// first frame of a drag never moves anything.
		if (!isActive) {
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game) {
				if (Input.touchCount > 0) {
					tchs = Input.touches;
					if (CheckNewTouch(tchs, out neededTouch)) {
						
						startPos = neededTouch.position;
						currPos = startPos;
						// The finger id keeps the stick bound to this finger while other touches
						// come and go.
						tid = neededTouch.fingerId;
						
						bgpos = startPos;
						fgpos = startPos;
						
						isActive = true;
						
					}
					return tmpcntrlr;
				} else {
					return tmpcntrlr;
				}
			} else {
				return tmpcntrlr;
			}
		} else {
			if (GetTouchByID(tid, out neededTouch)) {
				
				currPos = neededTouch.position;
				
				bgpos = startPos;
				
				// Clamps the knob to a circle of maxRadius around the start point; with maxRadius
				// 50, a drag 120 px to the right puts the knob 50 px to the right.
				fgpos = startPos + ( (currPos - startPos).magnitude <= maxRadius ? currPos - startPos : (currPos - startPos).normalized * maxRadius);					
				
				offset = (fgpos - bgpos).magnitude;
				offsetCoef = offset / maxRadius;
				
				// Cosine of the unsigned angle to each axis, divided by sin 45° and then clamped
				// to ±1. Straight right gives h = 1.414 → 1 and v = 0. At 30° above right, h =
				// 1.22 → 1 and v = 0.5 / 0.707 = 0.707, so diagonals reach full value on both
				// axes. Both are then scaled by offsetCoef, which is 0 at the start point and 1 at
				// maxRadius.
				float h = (Mathf.Cos(Vector2.Angle( Vector2.right, fgpos - bgpos ) * Mathf.Deg2Rad)) / Mathf.Sin(Mathf.PI/4);
				float v = (Mathf.Cos(Vector2.Angle( Vector2.up, fgpos - bgpos ) * Mathf.Deg2Rad)) / Mathf.Sin(Mathf.PI/4);
				
				
				tmpcntrlr.horizontal = offsetCoef * (Mathf.Abs(h) > 1 ? Mathf.Sign(h) : h);
				tmpcntrlr.vertical = offsetCoef * (Mathf.Abs(v) > 1 ? Mathf.Sign(v) : v);
				
				// Touch y counts up from the bottom and GUI y counts down from the top, so InvertY
				// flips it and the textures centre on the finger.
				joyBGrct = new Rect(bgpos.x - joyBGSize / 2, InvertY(bgpos.y) - joyBGSize / 2, joyBGSize, joyBGSize);
				joyFGrct = new Rect(fgpos.x - joyFGSize / 2, InvertY(fgpos.y) - joyFGSize / 2, joyFGSize, joyFGSize);
				return tmpcntrlr;
			} else {
				// The tracked finger is no longer in Input.touches, so the stick is released and
				// returns zero.
				isActive = false;
				return tmpcntrlr;
			}
		}
	}
	
	/// <summary>
	/// Mirrors CheckJoysticInput with mouse button 0: a press inside joystickArea starts the stick,
	/// holding drags it, and releasing lets it go. The calculation and the rectangles are the same.
	/// </summary>
	private JoysticInput DemoMode() {
		JoysticInput tmp = new JoysticInput();
		tmp.horizontal = 0;
		tmp.vertical = 0;
		
		if (!isActive) {
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game) {
				if (Input.GetMouseButtonDown(0) && joystickArea.Contains(Input.mousePosition)) {
					
					startPos = Input.mousePosition;
					currPos = startPos;
					
					bgpos = startPos;
					fgpos = startPos;
					
					isActive = true;
					
				}
			}
			return tmp;
		} else {
			if (Input.GetMouseButton(0)) {
				
				currPos = Input.mousePosition;
				
				bgpos = startPos;
				
				fgpos = startPos + ( (currPos - startPos).magnitude <= maxRadius ? currPos - startPos : (currPos - startPos).normalized * maxRadius);					
				
				offset = (fgpos - bgpos).magnitude;
				offsetCoef = offset / maxRadius;
				float h = (Mathf.Cos(Vector2.Angle( Vector2.right, fgpos - bgpos ) * Mathf.Deg2Rad)) / Mathf.Sin(Mathf.PI/4);
				float v = (Mathf.Cos(Vector2.Angle( Vector2.up, fgpos - bgpos ) * Mathf.Deg2Rad)) / Mathf.Sin(Mathf.PI/4);
				
				tmp.horizontal = offsetCoef * (Mathf.Abs(h) > 1 ? Mathf.Sign(h) : h);
				tmp.vertical = offsetCoef * (Mathf.Abs(v) > 1 ? Mathf.Sign(v) : v);
				
				joyBGrct = new Rect(bgpos.x - joyBGSize / 2, InvertY(bgpos.y) - joyBGSize / 2, joyBGSize, joyBGSize);
				joyFGrct = new Rect(fgpos.x - joyFGSize / 2, InvertY(fgpos.y) - joyFGSize / 2, joyFGSize, joyFGSize);
				return tmp;
			} else {
				isActive = false;
				return tmp;
			}
		}
	}
	
	/// <summary>
	/// Returns the first touch in its Began phase inside joystickArea; when there is none, the out
	/// value is a default Touch and the result is false.
	/// </summary>
	public bool CheckNewTouch( Touch[] ts, out Touch tch1 ) {
		if (Input.touchCount > 0) {
			for (int i = 0; i < ts.Length; i++) {
				if (ts[i].phase == TouchPhase.Began) {
					if (joystickArea.Contains(ts[i].position)) {
						tch1 = ts[i];
						return true;
					}
				}
			}
			
			tch1 = new Touch();
			return false;
		} else {
			tch1 = new Touch();
			return false;
		}
	}
	
	/// <summary>
	/// Finds the touch with the given finger id among this frame's touches; returns false with a
	/// default Touch when it is absent.
	/// </summary>
	public bool GetTouchByID( int id, out Touch tch ) {
		if (Input.touchCount > 0) {
			foreach( Touch atouch in Input.touches ) {
				if (atouch.fingerId == id) {
					tch = atouch;
					return true;
				}
			}
			tch = new Touch();
			return false;
		} else {
			tch = new Touch();
			return false;
		}
	}
	
	/// <summary>
	/// Converts between bottom-up screen y and top-down GUI y; applying it twice gives back the
	/// input.
	/// </summary>
	private float InvertY(float i) {
		return Screen.height - i;
	}
	
	private Vector2 InvertY(Vector2 i) {
		i.y = Screen.height - i.y;
		return i;
	}
	
	private Vector3 InvertY(Vector3 i) {
		i.y = Screen.height - i.y;
		return i;
	}
}
