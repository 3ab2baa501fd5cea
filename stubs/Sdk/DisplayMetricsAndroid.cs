// Stand-in for the DisplayMetricsAndroid helper (android.util.DisplayMetrics): the device's screen density.
public static class DisplayMetricsAndroid {
	/// <summary>
	/// This stays fixed at 1 unless set, whereas a device reports its own screen density.
	/// </summary>
	public static float Density { get; set; } = 1.0f;
}
