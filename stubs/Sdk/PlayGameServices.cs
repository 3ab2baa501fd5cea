// Stand-in for prime31's Google Play Game Services plugin: never signed in, reports each call on standard output.
using System;

public enum GPGLeaderboardTimeScope { Unknown, Today, ThisWeek, AllTime }

public static class PlayGameServices {
	public static bool isSignedIn() => false;
	public static void submitScore(string leaderboardId, long score) => Console.WriteLine("[gpg] submitScore " + leaderboardId + " " + score);
	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) => Console.WriteLine("[gpg] showLeaderboard " + leaderboardId + " " + timeScope);
}
