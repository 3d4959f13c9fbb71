// Stand-in for Chartboost.CBBinding, the Chartboost ads plugin. No ads: it keeps the plugin's state (started,
// cached and showing interstitials, paused) so a caller sees the same answers.
using System.Collections.Generic;

namespace Chartboost
{
    public static class CBBinding
    {
        public static string appId = null;
        public static bool paused = false;
        public static string showingInterstitial = null;

        static HashSet<string> cached = new HashSet<string>();

        public static void init(string appId, string appSignature)
        {
            CBBinding.appId = appId;
        }

        public static void cacheInterstitial(string location)
        {
            if (appId != null) cached.Add(location);
        }

        public static bool hasCachedInterstitial(string location)
        {
            return cached.Contains(location);
        }

        // Shows a cached interstitial and uses it up.
        public static void showInterstitial(string location)
        {
            if (cached.Remove(location)) showingInterstitial = location;
        }

        // True while an interstitial shows; the back press closes it.
        public static bool onBackPressed()
        {
            if (showingInterstitial == null) return false;
            showingInterstitial = null;
            return true;
        }

        public static void pause(bool paused)
        {
            CBBinding.paused = paused;
        }

        public static void destroy()
        {
            appId = null;
            cached.Clear();
            showingInterstitial = null;
        }
    }
}
