// Plain stand-in for the fighting engine that the game's scripts run inside: its static entry
// point, its events (public delegates a host can raise), its config asset and the data classes
// the scripts read and write. The fighting itself is the host's part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GlobalInfo : ScriptableObject
{
    public CharacterInfo_UFE[] characters;
    public StageOptions[] stages;
    public AIOptions aiOptions = new AIOptions();
    public RoundOptions roundOptions = new RoundOptions();
    public InputReferences[] player1_Inputs;
    public StageOptions selectedStage;
    public CharacterInfo_UFE player1Character;
    public CharacterInfo_UFE player2Character;
    public CharacterInfo_UFE p1CharStorage;
    public CharacterInfo_UFE p2CharStorage;
    public int currentRound;
}

[Serializable]
public class CharacterInfo_UFE : ScriptableObject
{
    public string characterName;
    public string characterDescription;
    public Texture2D profilePictureSmall;
    public Texture2D profilePictureBig;
    public float lifePoints;
    public float currentLifePoints;
    public float maxGaugePoints;
    public float currentGaugePoints;
    public MoveSetData[] moves;
    public override string ToString() => characterName;
}

[Serializable]
public class MoveSetData
{
    public MoveInfo cinematicIntro;
    public MoveInfo[] attackMoves;
}

[Serializable]
public class MoveInfo
{
    public string moveName;
    public float animationSpeed = 1f;
    public int fps = 60;
    public int totalFrames;
    public AnimationClip animationClip;
    public Hit[] hits = new Hit[0];
    public override string ToString() => moveName;
}

[Serializable]
public class Hit
{
    public int activeFramesEnds;
    public float damageOnHit;
}

[Serializable]
public class StageOptions
{
    public string stageName;
    public Texture2D screenshot;
    public override string ToString() => stageName;
}

[Serializable]
public class AIOptions
{
    public float inputFrequency;
}

[Serializable]
public class RoundOptions
{
    public float timer;
}

public enum InputType { Button, HorizontalAxis, VerticalAxis }

[Serializable]
public class InputReferences
{
    public InputType inputType;
    public string inputButtonName;
}

public class InputEvents
{
    public bool button;
    public float axis;
    public float axisRaw;
}

public class ControlsScript
{
}

/// <summary>
/// Player input as the engine reads it each frame: one InputEvents per input that the config names.
/// </summary>
public class AbstractInputController
{
    public List<InputReferences> buttons = new List<InputReferences>();
    public Dictionary<InputReferences, InputEvents> inputs = new Dictionary<InputReferences, InputEvents>();
    public InputReferences horizontalAxis;
    public InputReferences verticalAxis;

    public AbstractInputController(IEnumerable<InputReferences> references)
    {
        foreach (var r in references)
        {
            inputs[r] = new InputEvents();
            if (r.inputType == InputType.Button) buttons.Add(r);
            else if (r.inputType == InputType.HorizontalAxis) horizontalAxis = r;
            else verticalAxis = r;
        }
    }

    /// <summary>The input of that name, or null.</summary>
    public InputEvents this[string inputName] => inputs.FirstOrDefault(p => p.Key.inputButtonName == inputName).Value;

    /// <summary>The engine's input step starts each frame from released buttons and centred axes.</summary>
    public void Clear()
    {
        foreach (var e in inputs.Values) { e.button = false; e.axis = 0f; e.axisRaw = 0f; }
    }
}

public static class UFE
{
    public delegate void GameBeginHandler(CharacterInfo_UFE player1, CharacterInfo_UFE player2, StageOptions stage);
    public delegate void RoundBeginsHandler(int newInt);
    public delegate void ResultHandler(CharacterInfo_UFE winner, CharacterInfo_UFE loser);
    public delegate void TimerHandler(float time);
    public delegate void LifePointsChangeHandler(float newFloat, CharacterInfo_UFE player);
    public delegate void MoveHandler(MoveInfo move, CharacterInfo_UFE player);

    public static GlobalInfo config;

    public static GameBeginHandler OnGameBegin;
    public static RoundBeginsHandler OnRoundBegins;
    public static ResultHandler OnRoundEnds;
    public static ResultHandler OnGameEnds;
    public static TimerHandler OnTimer;
    public static LifePointsChangeHandler OnLifePointsChange;
    public static MoveHandler OnMove;

    public static float soundFXVolume = 1f;
    public static float musicVolume = 1f;

    static AbstractInputController p1Controller;
    static InputReferences[] p1ControllerInputs;

    public static void SetSoundFXVolume(float volume) => soundFXVolume = volume;
    public static void SetMusicVolume(float volume) => musicVolume = volume;

    /// <summary>
    /// Each call gives a new, empty ControlsScript here, while in UFE it returns player 1's live
    /// ControlsScript, the same object on each call during a fight.
    /// </summary>
    public static ControlsScript GetPlayer1ControlsScript() => new ControlsScript();

    public static AbstractInputController GetPlayer1Controller()
    {
        if (p1Controller == null || p1ControllerInputs != config.player1_Inputs)
        {
            p1ControllerInputs = config.player1_Inputs;
            p1Controller = new AbstractInputController(p1ControllerInputs);
        }
        return p1Controller;
    }
}
