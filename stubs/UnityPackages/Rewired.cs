// Stand-in for Rewired (input manager): player 0 reads UnityEngine.Input keys through a remappable action-to-key table.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public sealed class PlayerHelper
        {
            /// <summary>
            /// Only player 0 exists here, and its actions read fixed keyboard keys; Rewired itself
            /// builds players and maps from its editor setup.
            /// </summary>
            readonly Player[] _players = { new Player(0) };

            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < _players.Length ? _players[playerId] : null;
            }
        }
    }

    public class Player
    {
        public readonly int id;

        // Action name -> keys that press it; a remap replaces the entry.
        public readonly Dictionary<string, KeyCode[]> keyMap = new Dictionary<string, KeyCode[]>
        {
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter } },
            { "Cancel", new[] { KeyCode.Backspace } },
            { "Menu", new[] { KeyCode.Escape } },
        };

        public Player(int id) { this.id = id; }

        public bool GetButtonDown(string actionName)
        {
            KeyCode[] keys;
            if (!keyMap.TryGetValue(actionName, out keys)) { return false; }
            foreach (KeyCode k in keys)
            {
                if (Input.GetKeyDown(k)) { return true; }
            }
            return false;
        }
    }
}
