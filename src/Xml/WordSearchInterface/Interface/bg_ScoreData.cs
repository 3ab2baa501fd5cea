/*
 * Sequentially laid out score record holding the time used and time bonus, correct and failed task
 * counts with their points or penalty, and the total score.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
public struct bg_ScoreData
{
	public float fTimeUsed;
	public int iTimeBonus;
	public int iCorrectTasks;
	public int iCorrectTaskPoints;
	public int iFailedTasks;
	public int iFailedTaskPenalty;
	public int iTotalScore;
}
