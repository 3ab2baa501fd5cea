/*
 * Places up to iObstacleCnt obstacles on a square grid with m_iGridSize cells per side, never on a
 * path cell or on an earlier obstacle. Each obstacle first tries a random cell. If that cell is
 * taken, a scan runs from it toward one randomly chosen corner, column by column or row by row,
 * and takes the first free cell. If that whole region is taken, the obstacle is dropped, so the
 * returned list can be shorter than requested.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatchMeIfYouCanObstaclePlacer
{
    private int m_iGridSize;

    public CatchMeIfYouCanObstaclePlacer(int iGridSize)
    {
        m_iGridSize = iGridSize;
    }

    public List<Obstacle> PlaceObstacles(List<CatchMeIfYouCanPathfinder.Field> Path, int iObstacleCnt)
    {
        List<Obstacle> Obstacles = new List<Obstacle>();
        for (int i = 0; i < iObstacleCnt; i++)
        {
            int iX = HelperFunctions.GetRandomNumber(0, m_iGridSize);
            int iY = HelperFunctions.GetRandomNumber(0, m_iGridSize);
            if (IsFieldFree(iX, iY, Path, Obstacles))
            {
                Obstacles.Add(new Obstacle(iX, iY));
                continue;
            }

            // Random directions and scan axis for the fallback; bUpDir and bLeftDir set to true
            // mean that coordinates increase.
            bool bUpDir = ((HelperFunctions.GetRandomNumber(0, 2) == 1) ? true : false);
            bool bLeftDir = ((HelperFunctions.GetRandomNumber(0, 2) == 1) ? true : false);
            bool bVerticalScan = ((HelperFunctions.GetRandomNumber(0, 2) == 1) ? true : false);
            int outer = ((bVerticalScan) ? iY : iX);
            int outerEnd = ((bUpDir) ? m_iGridSize : (-1));
            int outerSteps = ((bUpDir) ? 1 : (-1));
            int inner = ((bVerticalScan) ? iX : iY);
            int innerEnd = ((bLeftDir) ? m_iGridSize : (-1));
            int innerSteps = ((bLeftDir) ? 1 : (-1));
            // Example: grid 5, taken cell (2,3), vertical scan, bUpDir true, bLeftDir false:
            // columns x = 2, 1 and 0 are checked in turn, each at y = 3 and then y = 4.
            for (int j = inner; j != innerEnd; j += innerSteps)
            {
                bool bObstacleFound = false;
                for (int k = outer; k != outerEnd; k += outerSteps)
                {
                    if (bVerticalScan)
                    {
                        if (IsFieldFree(j, k, Path, Obstacles))
                        {
                            Obstacles.Add(new Obstacle(j, k));
                            bObstacleFound = true;
                            break;
                        }

                        continue;
                    }

                    if (IsFieldFree(k, j, Path, Obstacles))
                    {
                        Obstacles.Add(new Obstacle(k, j));
                        bObstacleFound = true;
                        break;
                    }
                }

                if (bObstacleFound)
                {
                    break;
                }
            }
        }

        return Obstacles;
    }

    /// <summary>
    /// Checks the path and the placed obstacles one by one, so the cost grows with the length of
    /// both lists.
    /// </summary>
    private bool IsFieldFree(int x, int y, List<CatchMeIfYouCanPathfinder.Field> Path, List<Obstacle> Obstacles)
    {
        bool result = true;
        for (int i = 0; i < Path.Count; i++)
        {
            if (Path[i].m_X == x && Path[i].m_Y == y)
            {
                result = false;
                break;
            }
        }

        if (result)
        {
            for (int i = 0; i < Obstacles.Count; i++)
            {
                if (Obstacles[i].m_X == x && Obstacles[i].m_Y == y)
                {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// A grid cell that holds an obstacle.
    /// </summary>
    public class Obstacle
    {
        public int m_X;

        public int m_Y;

        public Obstacle(int x, int y)
        {
            m_X = x;
            m_Y = y;
        }
    }
}
