// Stand-ins for the ad plug-ins (Unity Ads and the Google Mobile Ads demo script): there is no ad network here,
// so nothing is ever ready and nothing is shown; the Google script only counts the interstitials asked of it.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool isInitialized { get; internal set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady() { return false; }
		public static void Show() { }
	}
}

public class GoogleMobileAdsDemoScript : UnityEngine.MonoBehaviour {
	public int interstitialsAsked;
	public void ShowInterstitial() { interstitialsAsked++; }
}
