// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements) and the AdMob plug-in's AdmobAd:
// no ad network is reached and no ad is shown. Initialize makes rewarded videos ready for every
// scene; Show reports Finished unless the host or a test chose Skipped or Failed for the next show.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;
		/// <summary>Host only: what the next Show reports; it goes back to Finished after that show.</summary>
		public static ShowResult nextResult = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool IsReady(string placementId) { return initialized; }
		public static void Show(string placementId, ShowOptions options) {
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			options.resultCallback?.Invoke(result);
		}
		internal static void Reset() {
			initialized = false;
			nextResult = ShowResult.Finished;
		}
	}
}

/// <summary>The AdMob plug-in's entry point: it records interstitial requests and shows nothing.</summary>
public class AdmobAd {
	static readonly AdmobAd instance = new AdmobAd();
	public int interstitialRequests;

	public static AdmobAd Instance() { return instance; }
	public void LoadInterstitialAd(bool show) { interstitialRequests++; }
}
