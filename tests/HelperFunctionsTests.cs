/*
 * Checks HelperFunctions by its results alone. Random numbers stay in a half-open range. XML
 * searches find descendants by name and return nothing for a null root. Text splitting keeps every
 * line within a width and joins the same way either way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xunit;

public class HelperFunctionsTests
{
	[Fact]
	public void RandomNumberStaysInRangeWithMaxExclusive()
	{
		var seen = new HashSet<int>();
		// Across 2000 draws from four values, one value going unseen is vanishingly unlikely, so
		// the count check also proves each value is reachable.
		for (int i = 0; i < 2000; i++) {
			int r = HelperFunctions.GetRandomNumber(3, 7);
			Assert.InRange(r, 3, 6);
			seen.Add(r);
		}
		Assert.Equal(4, seen.Count);
		// When max is not above min the result is min: (5,5) and (5,2) both give 5.
		Assert.Equal(5, HelperFunctions.GetRandomNumber(5, 5));
		Assert.Equal(5, HelperFunctions.GetRandomNumber(5, 2));
	}

	[Fact]
	public void XmlSearchFindsDescendantsAndToleratesNull()
	{
		var doc = new XmlDocument();
		doc.LoadXml("<profile><user_data><daily steadily='2'><highscore score='1'/><highscore score='2'/></daily></user_data><game/></profile>");
		XmlNode daily = HelperFunctions.SearchXMLNode(doc.DocumentElement, "daily");
		Assert.Equal("2", daily.Attributes["steadily"].Value);
		Assert.Null(HelperFunctions.SearchXMLNode(doc.DocumentElement, "online"));
		Assert.Null(HelperFunctions.SearchXMLNode(null, "daily"));

		var found = new List<XmlNode>();
		HelperFunctions.SearchXMLNodes(doc.DocumentElement, "highscore", ref found);
		Assert.Equal(new[] { "1", "2" }, found.Select(n => n.Attributes["score"].Value));
		// A null root adds nothing, so found keeps its two nodes.
		HelperFunctions.SearchXMLNodes(null, "highscore", ref found);
		Assert.Equal(2, found.Count);
	}

	[Theory]
	[InlineData("", 10)]
	[InlineData("The quick brown fox jumps over the lazy dog", 10)]
	[InlineData("Supercalifragilisticexpialidocious word", 8)]
	[InlineData("two\\nlines and more words", 9)]
	public void LinesNeverExceedTheLimitAndKeepFittingWordsWhole(string text, int n)
	{
		// The test data holds a backslash and n; this turns them into a real line break.
		text = text.Replace("\\n", "\n");
		string[] lines = HelperFunctions.SplitStringArray(text, n);
		Assert.NotEmpty(lines);
		Assert.All(lines, l => Assert.True(l.Length <= n, l));
		// Only words that fit within n must stay whole, so the long word in the third case is
		// exempt.
		foreach (string word in text.Split(' ', '\n').Where(w => w.Length <= n && w.Length > 0))
			Assert.Contains(lines, l => l.Split(' ').Contains(word));
		Assert.Equal(string.Join("\n", lines), HelperFunctions.SplitString(text, n));
	}
}
