// Stand-in for the ad services: Unity Ads (UnityEngine.Advertisements) and the ads plug-in
// (AdsManager, eGameStates). No ad is fetched: showing one prints a line.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		static bool initialized;

		public static void Initialize (string gameId, bool testMode) {
			initialized = true;
			Console.WriteLine ($"ads initialized for {gameId}");
		}

		public static bool isReady () { return initialized; }
		public static void Show () { Console.WriteLine ("ad shown"); }
	}
}

public enum eGameStates { MAINMENU, GAMEPLAY }

public static class AdsManager {
	public static void ShowGameStateAd (eGameStates state) { Console.WriteLine ("state ad " + state); }
}
