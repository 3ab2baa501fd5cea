// Stand-in for prime31's Etcetera Android plugin (inline web view): reports the web view on standard output, with the
// text of a local page (file://) as the view would show it; other pages are never fetched.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

public static class EtceteraAndroid {
	public static void inlineWebViewShow(string url, int x, int y, int width, int height) {
		Console.WriteLine($"[webview] {url} {x} {y} {width} {height}");
		if (url.StartsWith("file://") && File.Exists(url.Substring(7)))
			foreach (string line in Regex.Replace(File.ReadAllText(url.Substring(7)), "<title>.*</title>|<[^>]*>", "").Split('\n').Select(l => l.Trim()).Where(l => l != ""))
				Console.WriteLine("[webview] " + WebUtility.HtmlDecode(line));
	}
	public static void inlineWebViewClose() => Console.WriteLine("[webview] closed");
}
