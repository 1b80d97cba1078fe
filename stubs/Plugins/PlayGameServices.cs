// Stand-in for the Play Games plugin, not the plugin: a plain sign-in and game-server stand-in with
// only what GPGSActions calls. Boards, rooms and messages stay in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Prime31
{
    public enum GPGLeaderboardTimeScope { AllTime }

    public enum GPGRoomUpdateStatus { PeerConnected }

    public class GPGRoom
    {
    }

    public static class PlayGameServices
    {
        internal static bool signedIn;
        static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

        public static void authenticate()
        {
            // Signs in at once, with no sign-in dialog, unlike the plugin, where sign-in completes
            // later.
            signedIn = true;
            Debug.Log("Play Games: signed in");
        }

        // There is no earlier sign-in to find: the player stays signed out.
        public static void attemptSilentAuthentication()
        {
            Debug.Log("Play Games: no earlier sign-in");
        }

        public static bool isSignedIn()
        {
            return signedIn;
        }

        /// <summary>
        /// The tag is ignored here, unlike the plugin, which submits it with the score.
        /// </summary>
        public static void submitScore(string leaderboardId, long score, string tag)
        {
            if (!boards.ContainsKey(leaderboardId))
            {
                boards[leaderboardId] = new List<long>();
            }
            boards[leaderboardId].Add(score);
        }

        public static void showLeaderboard(string leaderboardId)
        {
            // Logs the board's scores, highest first, instead of opening the plugin's leaderboard
            // screen.
            Debug.Log("Play Games: showing board " + Scores(leaderboardId));
        }

        public static void showLeaderboards()
        {
            Debug.Log("Play Games: showing boards " + string.Join("; ", boards.Keys.Select(Scores)));
        }

        public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool forceReload)
        {
            Debug.Log("Play Games: scores loaded " + Scores(leaderboardId));
        }

        public static void showShareDialog(string prefillText, string urlToShare)
        {
            Debug.Log("Play Games: sharing " + urlToShare);
        }

        static string Scores(string leaderboardId)
        {
            List<long> scores;
            boards.TryGetValue(leaderboardId, out scores);
            return leaderboardId + " [" + string.Join(", ", (scores ?? new List<long>()).OrderByDescending(s => s)) + "]";
        }
    }

    public static class GPGMultiplayer
    {
        internal static readonly List<string> sentMessages = new List<string>();
        static string participantId;
        static int rooms;

        // The room connects on a later frame.
        public static void startQuickMatch(int minAutoMatchPlayers, int maxAutoMatchPlayers, long exclusiveBitMask, int variant)
        {
            // Connects on the next frame whatever the player counts, bit mask and variant are,
            // unlike the plugin, whose matchmaking waits for other players.
            Debug.Log("Play Games: quick match, variant " + variant);
            PluginCallbacks.Later(() =>
            {
                participantId = "p_" + ++rooms;
                GPGMultiplayerManager.RoomConnected(new GPGRoom());
            });
        }

        public static string getCurrentPlayerParticipantId()
        {
            return participantId;
        }

        public static void sendUnreliableRealtimeMessageToAll(byte[] message)
        {
            Send("unreliable", message);
        }

        public static void sendReliableRealtimeMessageToAll(byte[] message)
        {
            Send("reliable", message);
        }

        public static void leaveRoom()
        {
            participantId = null;
            PluginCallbacks.Later(GPGMultiplayerManager.LeftRoom);
        }

        static void Send(string kind, byte[] message)
        {
            string text = Encoding.UTF8.GetString(message);
            sentMessages.Add(text);
            Debug.Log("Play Games: sent " + kind + " \"" + text + "\"");
        }
    }

    public static class GPGMultiplayerManager
    {
        public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomConnectedEvent;
        public static event Action<string, byte[]> onRealTimeMessageReceivedEvent;
        /// <summary>
        /// Nothing in this stub raises this event, while the plugin raises it when the room
        /// connection drops.
        /// </summary>
        public static event Action onDisconnectedFromRoomEvent;
        public static event Action onLeftRoomEvent;

        // The host's part: a message from the other participant arrives.
        public static void DeliverMessage(string senderParticipantId, string text)
        {
            onRealTimeMessageReceivedEvent?.Invoke(senderParticipantId, Encoding.UTF8.GetBytes(text));
        }

        internal static void RoomConnected(GPGRoom room)
        {
            onRoomConnectedEvent?.Invoke(room, GPGRoomUpdateStatus.PeerConnected);
        }

        internal static void LeftRoom()
        {
            onLeftRoomEvent?.Invoke();
        }
    }
}
