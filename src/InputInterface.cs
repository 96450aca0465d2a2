/*
 * Bridges on-screen buttons and a virtual joystick to player 1's UFE input controller. Button
 * callbacks only set flags in p1AttackButtons, a dictionary keyed by input button name that is
 * built at game begin. UpdateButInput turns each set flag into one press on the matching
 * controller inputs, clears the flag, and writes joystick deflection past the threshold as full
 * axis values. Static counters of combo and special clicks feed the win screen's bonus score.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputInterface : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake.
    /// </summary>
    public static InputInterface Inst;

    public static int CountComboClick;
    public static int CountSpecClick;

    [Range(0f, 1f)]
    public float joystickThreshold;

    [HideInInspector]
    public Joystick jstck;

    private ControlsScript p1Controls;
    private AbstractInputController p1InputController;

    public Dictionary<string, TrickBool> p1AttackButtons = new Dictionary<string, TrickBool>();

    void Awake()
    {
        Inst = this;
        jstck = (Joystick)gameObject.GetComponent(typeof(Joystick));
        UFE.OnGameBegin += OnGameBegin;
    }

    void OnDestroy()
    {
        UFE.OnGameBegin -= OnGameBegin;
    }

    void Start()
    {
        CountComboClick = 0;
        CountSpecClick = 0;
    }

    private void OnGameBegin(CharacterInfo_UFE player1, CharacterInfo_UFE player2, StageOptions stage)
    {   
        p1Controls = UFE.GetPlayer1ControlsScript();
        p1InputController = UFE.GetPlayer1Controller();

        foreach (InputReferences item in p1InputController.buttons) {
            // P1Start gets no flag; the ContainsKey check keeps a later game begin from adding
            // duplicate keys, which Dictionary.Add rejects with an exception.
            if (item.inputButtonName != "P1Start" && !p1AttackButtons.ContainsKey(item.inputButtonName))
            {
                p1AttackButtons.Add(item.inputButtonName, new TrickBool(false));
            }
            
        }
    }

    public void P1Button1Press()
    {
        p1AttackButtons["P1Button1"].bl = true;
    }

    public void P1Button2Press()
    {
        p1AttackButtons["P1Button2"].bl = true;
    }
    
    /// <summary>
    /// The combo button is counted for the bonus score as well as flagged; P1Button6Press does the
    /// same for the special button.
    /// </summary>
    public void P1Button3ress()
    {
        CountComboClick++;
        p1AttackButtons["P1Button3"].bl = true;
    }
    
    public void P1Button4Press()
    {
        p1AttackButtons["P1Button4"].bl = true;
    }

    public void P1Button5Press()
    {
        p1AttackButtons["P1Button5"].bl = true;
    }

    public void P1Button6Press()
    {
        CountSpecClick++;
        p1AttackButtons["P1Button6"].bl = true;
    }

    /// <summary>
    /// A reference wrapper, so a flag can be changed through an entry's Value while the dictionary
    /// is being enumerated; assigning a dictionary entry during a foreach breaks the enumeration.
    /// </summary>
    public class TrickBool
    {
        public bool bl;

        public TrickBool(bool b)
        {
            bl = b;
        }
    }

    public void UpdateButInput()
    {
        foreach (var item in p1AttackButtons)
        {
            if (item.Value.bl == true)
            {
                // Each flag gives a single press: it is cleared first, then copied to every input
                // whose button name matches.
                item.Value.bl = false;

                foreach (KeyValuePair<InputReferences, InputEvents> inputPair in p1InputController.inputs)
		        {
			        if (inputPair.Key.inputButtonName == item.Key) {
				        inputPair.Value.button = true;
			        }
                }
            }
        }
        
        if (jstck.vert != 0)
        {
            // Deflection within plus or minus joystickThreshold writes nothing; beyond it the axis
            // is forced to plus or minus 1. E.g. with a threshold of 0.3, a vert of 0.5 gives 1.
            if (jstck.vert > joystickThreshold)
            {
                InputEvents inputEvents = null;
				p1InputController.inputs.TryGetValue(p1InputController.verticalAxis, out inputEvents);
				inputEvents.axis = 1f;
				inputEvents.axisRaw = 1f;
            }

            if (jstck.vert < -joystickThreshold)
            {
                InputEvents inputEvents = null;
				p1InputController.inputs.TryGetValue(p1InputController.verticalAxis, out inputEvents);
				inputEvents.axis = -1f;
				inputEvents.axisRaw = -1f;
            }
        }

        if (jstck.hor != 0)
        {
            if (jstck.hor > joystickThreshold)
            {
                InputEvents inputEvents = null;
				p1InputController.inputs.TryGetValue(p1InputController.horizontalAxis, out inputEvents);
				inputEvents.axis = 1f;
				inputEvents.axisRaw = 1f;
            }

            if (jstck.hor < -joystickThreshold)
            {
                InputEvents inputEvents = null;
				p1InputController.inputs.TryGetValue(p1InputController.horizontalAxis, out inputEvents);
				inputEvents.axis = -1f;
				inputEvents.axisRaw = -1f;
            }
        }
    }  
}
