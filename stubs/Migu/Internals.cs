// Stand-in for the Migu SDK MiguMag.Internals: the user-agreement flag (1 agreed, 0 not) kept in PlayerPrefs.
// As the SDK does, it answers an agreement or a refusal a frame later with the game's events MIGU_AGREE / MIGU_REFUSE.
using UnityEngine;

namespace MiguMag
{
    public static class Internals
    {
        private const string AGREE_KEY = "MiguMag_agree";

        public static int GetMiguagree()
        {
            return PlayerPrefs.GetInt(AGREE_KEY, 0);
        }

        public static void ArgreeMigu()
        {
            PlayerPrefs.SetInt(AGREE_KEY, 1);
            PlayerPrefs.Save();
            MainThread.Post(() => vp_GlobalEvent.Send("MIGU_AGREE"));
        }

        public static void RefuseMigu()
        {
            PlayerPrefs.SetInt(AGREE_KEY, 0);
            PlayerPrefs.Save();
            MainThread.Post(() => vp_GlobalEvent.Send("MIGU_REFUSE"));
        }
    }
}
