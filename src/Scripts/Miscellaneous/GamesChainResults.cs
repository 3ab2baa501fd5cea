/*
 * Holds the identifiers, icons, scores and old trophy statuses of four chained games.
 */
using System;
using UnityEngine;

public class GamesChainResults
{
	public string[] m_GameIdent = new String[4];               
	public Texture[] m_GameIcons = new Texture[4];	
	public int[] m_GameScores = new int[4];
	public int[] m_oldTrophyStatus = new int[4];
	
}
