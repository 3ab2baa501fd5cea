// Stand-in for the Chartboost Unity SDK (ads): shows nothing, reports each request on standard output.
using System;

namespace ChartboostSDK {
	public class CBLocation {
		readonly string m_strName;
		CBLocation(string name) { m_strName = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public static CBLocation locationFromName(string name) => new CBLocation(name);
		public override string ToString() => m_strName;
	}

	public static class Chartboost {
		/// <summary>
		/// Only prints the location; the SDK shows an interstitial ad there.
		/// </summary>
		public static void showInterstitial(CBLocation location) => Console.WriteLine("[ad] interstitial " + location);
		public static bool hasMoreApps(CBLocation location) => false;
		public static void showMoreApps(CBLocation location) => Console.WriteLine("[ad] more apps " + location);
		public static void cacheMoreApps(CBLocation location) => Console.WriteLine("[ad] cache more apps " + location);
	}
}
