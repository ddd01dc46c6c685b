// Stand-in for the Chartboost and AdMob SDKs: no ad is shown; each call writes one line saying
// what was asked.
using System;

namespace ChartboostSDK {

	public enum CBLocation { Default }

	public static class Chartboost {
		public static void showInterstitial(CBLocation location) { Console.WriteLine("Chartboost showInterstitial " + location); }
		public static void cacheInterstitial(CBLocation location) { Console.WriteLine("Chartboost cacheInterstitial " + location); }
	}
}

public static class AdMobAndroid {
	public static void init(string publisherId) { Console.WriteLine("AdMobAndroid init " + publisherId); }
}
