// The fighting engine's part, done by the example host: the game and its first round begin when
// the fight scene has started, the presses pass to player 1's controller at each frame, and the
// fight's events are offered as static methods (call Fight.Hit 2 100, and so on).
using System;
using System.Linq;
using UnityEngine;

public static class Fight
{
    static CharacterInfo_UFE Player(int player) => player == 1 ? UFE.config.player1Character : UFE.config.player2Character;

    /// <summary>
    /// The engine gives each fighter its own character: when player 2 is player 1's character, it
    /// fights with a copy of it, moves, attack moves and hits included.
    /// </summary>
    public static void GiveEachFighterItsOwnCharacter()
    {
        if (UFE.config.player2Character == UFE.config.player1Character)
            UFE.config.player2Character = (CharacterInfo_UFE)Copy(UFE.config.player1Character);
    }

    /// <summary>A deep copy of the character's data; its pictures, clips and strings are shared.</summary>
    static object Copy(object value)
    {
        if (value is Array array)
        {
            var copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i)), i);
            return copy;
        }
        if (value == null || value is string || value.GetType().IsValueType || value is UnityEngine.Object && value is not CharacterInfo_UFE)
            return value;
        var clone = Activator.CreateInstance(value.GetType());
        foreach (var field in value.GetType().GetFields()) field.SetValue(clone, Copy(field.GetValue(value)));
        return clone;
    }

    /// <summary>The game and round 1 begin: life and gauge reset, the round time on the timer.</summary>
    public static void Begin()
    {
        foreach (var c in new[] { UFE.config.player1Character, UFE.config.player2Character })
        {
            c.currentLifePoints = c.lifePoints;
            c.currentGaugePoints = 0f;
        }
        UFE.config.currentRound = 1;
        UFE.OnGameBegin?.Invoke(UFE.config.player1Character, UFE.config.player2Character, UFE.config.selectedStage);
        UFE.OnRoundBegins?.Invoke(1);
    }

    /// <summary>The player is hit: life falls by the damage, and the new life is reported.</summary>
    public static void Hit(int player, float damage)
    {
        var c = Player(player);
        c.currentLifePoints = Math.Max(0f, c.currentLifePoints - damage);
        UFE.OnLifePointsChange?.Invoke(c.currentLifePoints, c);
    }

    /// <summary>The player's gauge is at these points, at most its maximum.</summary>
    public static void Gauge(int player, float points)
    {
        var c = Player(player);
        c.currentGaugePoints = Math.Min(points, c.maxGaugePoints);
    }

    public static void Timer(float seconds) => UFE.OnTimer?.Invoke(seconds);

    public static void Move(int player, string moveName)
    {
        var c = Player(player);
        var move = c.moves[0].attackMoves.FirstOrDefault(m => m.moveName == moveName) ?? new MoveInfo { moveName = moveName };
        UFE.OnMove?.Invoke(move, c);
    }

    /// <summary>The player wins the round; the next round begins.</summary>
    public static void RoundWon(int player)
    {
        UFE.OnRoundEnds?.Invoke(Player(player), Player(3 - player));
        UFE.config.currentRound++;
        UFE.OnRoundBegins?.Invoke(UFE.config.currentRound);
    }

    public static void GameWon(int player) => UFE.OnGameEnds?.Invoke(Player(player), Player(3 - player));

    /// <summary>The water hose's particles hit the object of that name.</summary>
    public static void Spray(string targetName)
    {
        var hose = (WaterHoseParticles)Engine.FindActive(typeof(WaterHoseParticles));
        var target = GameObject.Find(targetName);
        if (hose == null || target == null) { Console.WriteLine("error: no water hose or no " + targetName); return; }
        hose.GetComponent<ParticleSystem>().Collide(target);
        hose.gameObject.SendMessage("OnParticleCollision", target);
    }
}

/// <summary>The engine's part in the fight scene, made last so that it starts after the game's scripts.</summary>
public class FightEngine : MonoBehaviour
{
    void Start() => Fight.Begin();

    void Update()
    {
        UFE.GetPlayer1Controller().Clear();
        if (InputInterface.Inst) InputInterface.Inst.UpdateButInput();
    }
}

/// <summary>A burning object of the fight scene: the water hose puts it out.</summary>
public class Fire : MonoBehaviour
{
    public int extinguished;

    void Extinguish()
    {
        extinguished++;
        Debug.Log(name + " extinguished");
    }
}
