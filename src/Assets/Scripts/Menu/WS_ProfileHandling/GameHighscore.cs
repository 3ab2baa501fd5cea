using System;

// Best score of one game, as read from a profile's game_highscores.
public class GameHighscore
{
	public string ident;
	public int score;
	public DateTime datum;
	
	/// <summary>
	/// Keeps the arguments as given, with no check on ident or score.
	/// </summary>
	public GameHighscore(string ident, int score, DateTime datum)
	{
		this.ident = ident;
		this.score = score;
		this.datum = datum;
	}
}
