using System;
using System.Collections.Generic;

// State of one player awareness question (PlayerAwarenessScript.QST_*), kept in the profile at list position idx.
public class AwarenessQuestion
{
	private const int QUESTION_CNT = 20;
	
	public int idx;
	public bool repeatAlways;
	public DateTime askNextTime;
	public int correctAnswers;
	public string addInfo;
	
	public AwarenessQuestion(int idx, bool repeatAlways, DateTime askNextTime, int correctAnswers)
	{
		this.idx = idx;
		this.repeatAlways = repeatAlways;
		this.askNextTime = askNextTime;
		this.correctAnswers = correctAnswers;
	}
	
	// questions 0..19 are due from today; the ones about the room (1..10) wait 30 days after a right answer,
	// the others change their answer and repeat always. Entry 20 only holds the last game played (addInfo).
	public static List<AwarenessQuestion> GetDefaultAwarenessQuestions()
	{
		List<AwarenessQuestion> ret = new List<AwarenessQuestion>();
		for(int i = 0; i <= QUESTION_CNT; ++i)
		{
			ret.Add(new AwarenessQuestion(i, i == 0 || i > 10, i < QUESTION_CNT ? DateTime.Today : DateTime.MaxValue, 0));
		}
		return ret;
	}
}
