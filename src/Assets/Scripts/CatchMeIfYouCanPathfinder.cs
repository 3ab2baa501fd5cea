using System.Collections.Generic;
using UnityEngine;

// Creates a new random path for the robo, so the player can get to the ziel
public class CatchMeIfYouCanPathfinder
{
	// Easy to use representation of a field on the board
	public class Field
	{
		public int m_X;
		public int m_Y;
		
		public Field(int x, int y)
		{
			m_X = x;
			m_Y = y;
		}
	}

	private enum Direction
	{
		LEFT = 0,
		RIGHT,
		TOP,
		BOTTOM
	}; 

	// Size of the grid
	private int m_iGridSize;
	
	// Field on wich the robo enters the board
	private Field m_Start;
	
	// Field wich the robo leaves the board
	private Field m_End;
	
	// List of fields wich where used to get up
	private List<Field> m_Path;
	
	// Counts how often the algorithm checks a field
	private int m_iCheckFunctionCalls;
	
	// Constructor
	public CatchMeIfYouCanPathfinder(int iGridSize)
	{
		m_iGridSize = iGridSize;
	}
	
	// Makes a valid, random path between our start point and somewhere outside the board
	public void MakePath (int iTurns)
	{
		// Choose a random side of the board to start on
		int iSide = HelperFunctions.GetRandomNumber(0, 4);
		
		// Decide where to place the start point
		int iRndNumber = HelperFunctions.GetRandomNumber(0, m_iGridSize - 1);
		
		// Decide where we will end the recursive calls
		int iStartX = 0;
		int iStartY = 0;
		int iEndX = 0;
		int iEndY = 0;
		Direction dirStart = Direction.LEFT;
		if (iSide == 0)
		{
			iStartX = -1;
			iStartY = iRndNumber + 1;
			iEndX = 0;
			iEndY = iRndNumber + 1;
			dirStart = Direction.RIGHT;
		}
		else if (iSide == 1)
		{
			iStartX = m_iGridSize;
			iStartY = iRndNumber + 1;
			iEndX = m_iGridSize - 1;
			iEndY = iRndNumber + 1;
			dirStart = Direction.LEFT;
		}
		else if (iSide == 2)
		{
			iStartX = iRndNumber + 1;
			iStartY = -1;
			iEndX = iRndNumber + 1;
			iEndY = 0;
			dirStart = Direction.BOTTOM;
		}
		else
		{
			iStartX = iRndNumber + 1;
			iStartY = m_iGridSize;
			iEndX = iRndNumber + 1;
			iEndY = m_iGridSize - 1;
			dirStart = Direction.TOP;
		}
		
		m_Start = new Field(iStartX, iStartY);
		
		// Search random paths till one is found without a too expensive calculation
		List<Field> Path = null;
		while(Path == null) 
		{
			m_iCheckFunctionCalls = 0;
			Path = CheckFieldForPath(iEndX, iEndY, true, dirStart, iTurns, new List<Field>(), 0, 0);
			if(Path == null)
				Debug.LogWarning("Too expensive path calculation, using other one");
		}
		
		m_Path = new List<Field>();
		for (int i = Path.Count - 1; i > 0; --i)
		{
			m_Path.Add(Path[i]);
		}
		
		m_End = Path[0];
	}
	
	// Recursive function to "solve" the board : what we actually do is : we start on the exit and walk to a random start point outside the board
	private List<Field> CheckFieldForPath(int x, int y, bool bFirstInPath, Direction dir, int iTurnsRemaining, List<Field> VisitedFields, int QuartersVisited, int iRecursionDepth)
	{
		// Count how often this function is called
		++m_iCheckFunctionCalls;
		
		// If this function is called too often, break up, because we dont want to calculate to long
		if(m_iCheckFunctionCalls > 500)
			return null;

		// If we are walking too deep we dont want to, cancel
		if(iRecursionDepth > 100)
		{
			List<Field> Path =  new List<Field>();
			Path.Add(new Field(x, y));
			return Path;
		}
		
		// Mark this quarter as visited
		if(x <= m_iGridSize / 2 && y <= m_iGridSize / 2)
		{
			QuartersVisited |= 1;
		}
		else if(x <= m_iGridSize / 2 && y > m_iGridSize / 2)
		{
			QuartersVisited |= 2;
		}
		else if(x > m_iGridSize / 2 && y <= m_iGridSize / 2)
		{
			QuartersVisited |= 4;
		}
		else
		{
			QuartersVisited |= 8;
		}
	
		// Exit found, if all turns used, begin recursion to top level
		if(x == -1 || x == m_iGridSize || y == -1 || y == m_iGridSize)
		{	
			if(iTurnsRemaining > 0)
				return null;
			
			if(QuartersVisited != 7 && QuartersVisited != 11 && QuartersVisited != 13 && QuartersVisited != 14 && QuartersVisited != 15)
				return null;
			
			List<Field> Path =  new List<Field>();
			Path.Add(new Field(x, y));
			return Path;
		}
		
		// This is a one-way, forbid going back
		foreach (Field Visited in VisitedFields)
		{
			if(Visited.m_X == x && Visited.m_Y == y)
				return null;
		}
		
		// Decide if and where we will make a turn. If turns remaining == 0, there is no chance we turn, if its the first in path robo must go straight forward
		int[] SearchDirections;
		if(iTurnsRemaining > 0 && !bFirstInPath)
		{
			SearchDirections = new int[3];
			SearchDirections[0] = HelperFunctions.GetRandomNumber(0, 6);
			// 1/6 chance we make a left turn
			if(SearchDirections[0] == 0)
			{
				SearchDirections[1] = 1;
				SearchDirections[2] = 2;
			}
			// 1/6 chance we make a right turn
			else if(SearchDirections[0] == 1)
			{
				SearchDirections[1] = 0;
				SearchDirections[2] = 2;
			}
			// Last chance (2/3) to go straight
			else
			{
				SearchDirections[1] = HelperFunctions.GetRandomNumber(0, 2);
				SearchDirections[2] = (SearchDirections[1] == 0 ? 1 : 0);
			}
		}
		else
		{
			SearchDirections = new int[1];
			SearchDirections[0] = 2;
		}
		
		List<Field> ReturnPath = null;
		
		for(int i = 0 ; i < SearchDirections.Length ; ++i)
		{
			int CurDirection = SearchDirections[i];
			int iNextTurnsRemaining = iTurnsRemaining;
			Direction NewDirection = dir;
			// Make a left turn
			if(CurDirection == 0)
			{
				if(dir == Direction.LEFT)
					NewDirection = Direction.TOP;
				else if(dir == Direction.RIGHT)
					NewDirection = Direction.BOTTOM;
				else if(dir == Direction.TOP)
					NewDirection = Direction.RIGHT;
				else if(dir == Direction.BOTTOM)
					NewDirection = Direction.LEFT;
				
				--iNextTurnsRemaining;
			}
			// Make a right turn
			else if(CurDirection == 1)
			{
				if(dir == Direction.RIGHT)
					NewDirection = Direction.TOP;
				else if(dir == Direction.LEFT)
					NewDirection = Direction.BOTTOM;
				else if(dir == Direction.TOP)
					NewDirection = Direction.LEFT;
				else if(dir == Direction.BOTTOM)
					NewDirection = Direction.RIGHT;
				
				--iNextTurnsRemaining;
			}
			// Go straight
			else
			{
				NewDirection = dir;
			}
		
			// Calculate our new position
			int iNextX = 0;
			int iNextY = 0;
			if(NewDirection == Direction.LEFT)
			{
				iNextX = x - 1;
				iNextY = y;
			}
			else if(NewDirection == Direction.RIGHT)
			{
				iNextX = x + 1;
				iNextY = y;
			}
			else if(NewDirection == Direction.TOP)
			{
				iNextX = x;
				iNextY = y-1;
			}
			else if(NewDirection == Direction.BOTTOM)
			{
				iNextX = x;
				iNextY = y+1;
			}
			
			VisitedFields.Add(new Field(x, y));
			ReturnPath = CheckFieldForPath(iNextX, iNextY, false, NewDirection, iNextTurnsRemaining, VisitedFields, QuartersVisited, iRecursionDepth + 1);
			VisitedFields.RemoveAt(VisitedFields.Count - 1);
			// If a way was found, break up
			if(ReturnPath != null)
				break;
		}
		
		// Add our position to path, because we reached the exit and recursion is unwinding
		if(ReturnPath != null)
		{
			ReturnPath.Add(new Field(x, y));
		}
		
		return ReturnPath;
	}
	
	// Returns list with the path of our robo : where he must walk
	public List<Field> GetPath()
	{
		return m_Path;
	}
	
	// Returns field on wich our robo enters the board
	public Field GetStart()
	{
		return m_Start;
	}
	
	// Returns field on wich our robo leaves the board
	public Field GetEnd()
	{
		return m_End;
	}
}
