// Stand-in for the Migu SDK MiguMag.Internals: the user-agreement flag (1 agreed, 0 not) kept in PlayerPrefs.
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
        }

        public static void RefuseMigu()
        {
            PlayerPrefs.SetInt(AGREE_KEY, 0);
            PlayerPrefs.Save();
        }
    }
}
