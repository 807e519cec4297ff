// Stand-in for the game's server: what it keeps of the one player that talks to it, for as long
// as it runs (names it suggested, the PVP score the game posts, the name the game sends).
using System;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// The one player of this stand-in: no other players, so its rankings hold this player alone.
    /// </summary>
    public static class PlayerRecord
    {
        /// <summary>Points of a won and a lost PVP fight (a total never goes below 0).</summary>
        private const int WIN_SCORE = 100;
        private const int LOSS_SCORE = -50;

        private static int m_suggested;

        /// <summary>The player's name as the game last sent it, else the last suggested one.</summary>
        public static string Name = string.Empty;

        public static int PvpScore;

        /// <summary>The best endless wave the game posted.</summary>
        public static int EndlessWave;

        public static string SuggestName()
        {
            m_suggested++;
            Name = "Player" + m_suggested;
            return Name;
        }

        /// <summary>Adds the points of a fight and answers them (clipped so the total stays >= 0).</summary>
        public static int PostFight(bool victory)
        {
            int score = victory ? WIN_SCORE : Math.Max(LOSS_SCORE, -PvpScore);
            PvpScore += score;
            return score;
        }

        /// <summary>
        /// Keeps the name and the endless wave of a rank request ("key=value&amp;..." as
        /// PVP_RankManager sends it) and answers the leaderboard: the player, once a wave is posted.
        /// </summary>
        public static string PostEndless(byte[] form)
        {
            foreach (string pair in Encoding.UTF8.GetString(form).Split('&'))
            {
                int index = pair.IndexOf('=');
                string key = index > 0 ? pair.Substring(0, index) : pair;
                string value = index > 0 ? pair.Substring(index + 1) : string.Empty;
                if (key == "name" && value.Length > 0)
                {
                    Name = value;
                }
                else if (key == "wave")
                {
                    EndlessWave = Math.Max(EndlessWave, int.Parse(value));
                }
            }
            string list = EndlessWave > 0 ? string.Format("{{\"name\":\"{0}\",\"score\":{1}}}", Name.Replace("\\", "\\\\").Replace("\"", "\\\""), EndlessWave) : string.Empty;
            return "{\"status\":0,\"list\":[" + list + "]}";
        }

        /// <summary>Place 1 once the player has points, else no place (0).</summary>
        public static int PvpRank
        {
            get { return PvpScore > 0 ? 1 : 0; }
        }
    }
}
