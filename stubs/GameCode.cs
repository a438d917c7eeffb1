// Stand-in for the game's own classes (one local game, its players and their movement) and for the
// On.* events that MonoMod HookGen makes over them: each added hook wraps the chain.
using System;
using UnityEngine.Localization.Settings;

public class GameState
{
    public enum EGameState
    {
        Play,
        Meeting,
    }

    public EGameState Current { get; }
}

public class GameManager
{
    public static GameManager Instance { get; internal set; }

    public static GameState State { get; internal set; }

    public int Score { get; }

    public int MaxScore { get; }

    /// <summary>Début de partie : le jeu construit la table « UI Text » de la locale choisie.</summary>
    public void Spawned() { On.GameManager.SpawnedChain(this); }
}

public struct PlayerRef
{
    public int PlayerId { get; set; }
}

public class PlayerController
{
    public const float WalkSpeed = 5f;

    public PlayerController(int playerId) { Ref = new PlayerRef { PlayerId = playerId }; }

    public enum PlayerRole
    {
        Villager,
        Hunter,
    }

    public PlayerRef Ref { get; }

    public PlayerRole Role { get; set; }

    public bool IsAiming { get; set; }

    public float Position { get; internal set; }

    public bool CanMove() { return On.PlayerController.CanMoveChain(this); }

    public void Move(float speed) { On.PlayerController.MoveChain(this, speed); }

    /// <summary>Un pas de marche, s'il peut bouger.</summary>
    public void Tick()
    {
        if (CanMove())
            Move(WalkSpeed);
    }
}

namespace On
{
    public static class GameManager
    {
        public delegate void orig_Spawned(global::GameManager self);

        public delegate void hook_Spawned(orig_Spawned orig, global::GameManager self);

        internal static orig_Spawned SpawnedChain = self =>
        {
            global::GameManager.Instance = self;
            global::GameManager.State = new GameState();
            LocalizationSettings.StringDatabase.Build("UI Text");
        };

        public static event hook_Spawned Spawned
        {
            add { orig_Spawned inner = SpawnedChain; SpawnedChain = self => value(inner, self); }
            // Removing a hook throws in this stub, unlike MonoMod HookGen, whose events also let a
            // hook be removed.
            remove { throw new NotSupportedException(); }
        }
    }

    public static class PlayerController
    {
        public delegate bool orig_CanMove(global::PlayerController self);

        public delegate bool hook_CanMove(orig_CanMove orig, global::PlayerController self);

        public delegate void orig_Move(global::PlayerController self, float speed);

        public delegate void hook_Move(orig_Move orig, global::PlayerController self, float speed);

        // The game stops a player who aims.
        internal static orig_CanMove CanMoveChain = self => !self.IsAiming;
        internal static orig_Move MoveChain = (self, speed) => self.Position += speed;

        public static event hook_CanMove CanMove
        {
            add { orig_CanMove inner = CanMoveChain; CanMoveChain = self => value(inner, self); }
            // As with Spawned, removal throws here, unlike HookGen.
            remove { throw new NotSupportedException(); }
        }

        public static event hook_Move Move
        {
            add { orig_Move inner = MoveChain; MoveChain = (self, speed) => value(inner, self, speed); }
            // As with Spawned, removal throws here, unlike HookGen.
            remove { throw new NotSupportedException(); }
        }
    }
}
