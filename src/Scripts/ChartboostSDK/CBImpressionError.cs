/*
 * Named integer codes for impression errors, each pinned to an explicit fixed value.
 */
namespace ChartboostSDK
{
	public enum CBImpressionError : int
	{
		Internal = 0,
		InternetUnavailable = 1,
		TooManyConnections = 2,
		WrongOrientation = 3,
		FirstSessionInterstitialsDisabled = 4,
		NetworkFailure = 5,
		NoAdFound = 6,
		/// <summary>
		/// No member has the value 7; the numbering skips from 6 to 8.
		/// </summary>
		ImpressionAlreadyVisible = 8,
		NoHostActivity = 9,
		UserCancellation = 10
	}
}
