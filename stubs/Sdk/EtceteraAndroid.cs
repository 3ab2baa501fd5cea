// Stand-in for prime31's Etcetera Android plugin (inline web view): reports the web view on standard output.
using System;

public static class EtceteraAndroid {
	public static void inlineWebViewShow(string url, int x, int y, int width, int height) => Console.WriteLine($"[webview] {url} {x} {y} {width} {height}");
	public static void inlineWebViewClose() => Console.WriteLine("[webview] closed");
}
