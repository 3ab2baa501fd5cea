/*
 * Draws score charts in a Unity scene: StatisticsGraph plots a line graph of daily, weekly or
 * all-time scores, and StatisticsDiagram reshapes a mesh's vertices into a four-category diagram
 * with dots and an outline. Both classes take template objects, anchor transforms and score arrays
 * in the constructor, then draw by cloning the templates under a shared parent and keeping each
 * clone in a list. A Show method builds one view, and CleanUp destroys the clones and empties the
 * lists. CleanUp has to run between two Show calls, because the drawing code indexes those lists
 * from zero and expects only the current view's clones. In the graph, scores become heights
 * through a fixed value per Y-label step, and scores at or below zero after the first point are
 * replaced by values interpolated from neighbouring scores.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Line graph over one of three fixed-length score series. The series length also picks the X
/// labels and which series is checked to hide dots.
/// </summary>
public class StatisticsGraph
{
    /// <summary>
    /// Chronologically reversed copies of the constructor arrays, so that index 0 is the input's
    /// last element. A negative entry hides its dot and is treated as a gap when positions are
    /// computed.
    /// </summary>
    private int[] m_iLast7DayScores = new int[7];
    private int[] m_iLast4WeeksScores = new int[4];
    private int[] m_iAlltimeScores = new int[10];
	public LineRenderer m_GraphLine;
    public List<LineRenderer> m_GraphList = new List<LineRenderer>();
    public List<Transform> m_GraphDotList = new List<Transform>();
    public List<Transform> m_GraphLabelDotList = new List<Transform>();
    public List<TextMesh> m_YLabelList = new List<TextMesh>();
    private Transform m_Root;
    private Texture m_GraphTexture;
    private Transform m_AncorTopLeft;
    private Transform m_AncorBottomRight;
    private Transform m_Dot;
    /// <summary>
    /// Score value of one Y-label step: 250 per step normally and 1000 when m_bDailyGraphDivider is
    /// set, so the ten steps span 2500 or 10000.
    /// </summary>
    private const float GRAPH_DIVIDER_HIGHSCORE = 250f;
    private const float GRAPH_DIVIDER_DAILY = 1000f;
    private bool m_bDailyGraphDivider = false;
    private const int DAY_DOTS = 7;
    private const int WEEK_DOTS = 4;
    private const int ALLTIME_DOTS = 10;
    private Transform m_LabelYAncorBottom;
    private Transform m_LabelYAncorTop;
    private TextMesh m_YLabel;
    private TextMesh m_XLabelLeft;
    private TextMesh m_XLabelRight;
    private Texture m_YLabelTexture;
    private string m_CreationDate;
    /// <summary>
    /// Localization keys passed to GetLocalized for the X-axis labels, except for
    /// ALLTIME_DISPLAYED, which none of these methods reads.
    /// </summary>
    private const string CURRENT_DISPLAYED = "graph_time_frame_days";
    private const string RECENT_DISPLAYED = "graph_time_frame_weeks";
    private const string ALLTIME_DISPLAYED = "Alltime";
    private const string TODAY_DISPLAYED = "tutorial_graphic_text_today";
    private const string THIS_WEEK_DISPLAYED = "tutorial_graphic_text_recent";

	/// <summary>
	/// Ancors must hold top-left then bottom-right of the plot area, and LabelAncors must hold
	/// bottom then top of the Y axis. bDevelopment selects the 1000-per-step scale. strDate must be
	/// parseable by DateTime.Parse when the all-time graph is shown.
	/// </summary>
	public StatisticsGraph(LineRenderer line, Texture colorTexture, Transform[] Ancors, 
        int[] iLast7Days, int[] iLast4Weeks, int[] iAlltime, Transform smallDot, 
        bool bDevelopment, Transform[] LabelAncors, 
        TextMesh YLabel, TextMesh XLabelLeft, TextMesh XLabelRight, 
        Texture YLabelTexture, string strDate)
	{
		m_GraphLine = line;
		m_Root = m_GraphLine.transform.parent;
		m_GraphTexture = colorTexture;
        m_YLabelTexture = YLabelTexture;
		m_AncorTopLeft = Ancors[0];
		m_AncorBottomRight = Ancors[1];
        m_Dot = smallDot;
        m_bDailyGraphDivider = bDevelopment;
        m_LabelYAncorBottom = LabelAncors[0];
        m_LabelYAncorTop = LabelAncors[1];
        m_YLabel = YLabel;
        m_XLabelLeft = XLabelLeft;
        m_XLabelRight = XLabelRight;
        m_CreationDate = strDate;

        // iLast7Days may have up to seven entries. With fewer, the reversed values fill the front
        // and the remaining slots stay 0.
        int i = 0;
        for (int j = iLast7Days.Length - 1; j >= 0; j--)
        {
            m_iLast7DayScores[i++] = iLast7Days[j];
        }
        i = 0;
        // This loop and the next one run over the stored array's length, so iLast4Weeks needs at
        // least 4 entries and iAlltime at least 10. The reads run from index 3 and 9 down to 0.
        for (int j = m_iLast4WeeksScores.Length - 1; j >= 0; j--)
        {
            m_iLast4WeeksScores[i++] = iLast4Weeks[j];
        }
        i = 0;
        for (int j = m_iAlltimeScores.Length - 1; j >= 0; j--)
        {
            m_iAlltimeScores[i++] = iAlltime[j];
        }
	}

    /// <summary>
    /// Destroys every clone created by the Show methods and empties all four lists. Run it before
    /// showing another series, or the segment loop in DrawGraphLine will walk stale lines.
    /// </summary>
    public void CleanUp()
    {
        for (int i = 0; i < m_GraphList.Count; i++)
        {
            GameObject.Destroy(m_GraphList[i].gameObject);
        }
        for (int k = 0; k < m_GraphDotList.Count; k++)
        {
            GameObject.Destroy(m_GraphDotList[k].gameObject);
        }
        for (int i = 0; i < m_YLabelList.Count; i++)
        {
            GameObject.Destroy(m_YLabelList[i].gameObject);
        }
        for (int k = 0; k < m_GraphLabelDotList.Count; k++)
        {
            GameObject.Destroy(m_GraphLabelDotList[k].gameObject);
        }
        m_GraphLabelDotList.Clear();
        m_GraphList.Clear();
        m_GraphDotList.Clear();
        m_YLabelList.Clear();
    }

    /// <summary>
    /// Each Show method draws on top of whatever is already shown, so callers pair it with CleanUp.
    /// </summary>
    public void ShowCurrentGraph()
    {
        DrawGraphLine(m_iLast7DayScores);
    }

    public void ShowAlltimeGraph()
    {
        DrawGraphLine(m_iAlltimeScores);
    }

    public void ShowRecentGraph()
    {
        DrawGraphLine(m_iLast4WeeksScores);
    }

    /// <summary>
    /// Clones one LineRenderer per gap between points (six for seven scores) and computes the point
    /// positions. It then adds the dots, joins point i to point i+1 with segment i, and redraws
    /// both axes' labels. It returns false only when the template line is missing.
    /// </summary>
    private bool DrawGraphLine(int[] iScores)
    {
        Debug.Log ("Score.length: " + iScores.Length);
        for (int i = 0; i < iScores.Length - 1; i++)
        {
            if (m_GraphLine == null) { Debug.LogError ("DrawGraphLine error! : m_GraphLine"); return false; }
            LineRenderer line = (LineRenderer)GameObject.Instantiate(m_GraphLine, m_GraphLine.transform.position, m_GraphLine.transform.rotation);
            line.transform.parent = m_Root;
            line.SetVertexCount(2);
            line.renderer.material.mainTexture = m_GraphTexture;
            m_GraphList.Add(line);
        }

        // positionList ends with exactly one entry per score. Segment i reads entries i and i+1.
        List<Vector3> positionList = new List<Vector3>();
        CalculateGraphPositions(iScores, ref positionList);

        DrawGraphDots(positionList);

        for (int i = 0; i < m_GraphList.Count; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                m_GraphList[i].SetPosition(j, positionList[i + j]);
            }
        }

        DrawYLabels();
        DrawXLabels(iScores);

        return true;
    }

    /// <summary>
    /// Creates 11 labels, for steps 0 to 10, by cloning the Y template and moving each clone up by
    /// a tenth of the anchor span. In the normal scale, the labels read 0, 250, … 2500.
    /// </summary>
    private void DrawYLabels()
    {
        float distance = (m_LabelYAncorTop.position.y - m_LabelYAncorBottom.position.y) / 10f;
        for (int i = 0; i < 11; i++)
        {
            TextMesh newLabel = (TextMesh)GameObject.Instantiate(m_YLabel, m_YLabel.transform.position, m_YLabel.transform.rotation);
            newLabel.renderer.enabled = true;
            newLabel.transform.parent = m_Root;
            newLabel.transform.Translate(0f, i * distance, 0f);
            int iScore = 0;
            if (m_bDailyGraphDivider)
            {
                iScore = i * (int)GRAPH_DIVIDER_DAILY;
            }
            else
            {
                iScore = i * (int)GRAPH_DIVIDER_HIGHSCORE;
            }
            newLabel.text = iScore.ToString();
            m_YLabelList.Add(newLabel);
        }
    }

    /// <summary>
    /// Picks the two X-axis texts from the series length: 7 gives the days and today keys, 4 gives
    /// the weeks and recent keys, and 10 gives the parsed creation date and today. Any other length
    /// leaves both labels empty.
    /// </summary>
    private void DrawXLabels(int[] iScores)
    {
        Debug.Log ("xlabels");
        string leftLabel, rightLabel;
        leftLabel = rightLabel = string.Empty;

        if (iScores.Length == DAY_DOTS)
        {
            leftLabel = HelperFunctions.GetLocalization().GetLocalized(CURRENT_DISPLAYED);
            rightLabel = HelperFunctions.GetLocalization().GetLocalized(TODAY_DISPLAYED);
        }
        else if (iScores.Length == WEEK_DOTS)
        {
            leftLabel = HelperFunctions.GetLocalization().GetLocalized(RECENT_DISPLAYED);
            rightLabel = HelperFunctions.GetLocalization().GetLocalized(THIS_WEEK_DISPLAYED);
        }
        if (iScores.Length == ALLTIME_DOTS)
        {
            // DateTime.Parse uses the current culture and throws if m_CreationDate cannot be read
            // as a date.
            System.DateTime creationDate = System.DateTime.Parse(m_CreationDate);
            if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
            {
                // For the "jap" locale, the label is the year, a localized month name looked up as
                // "Month" plus the month number, and the two-digit day, each with its Japanese
                // unit suffix.
                leftLabel = creationDate.Year.ToString("00") + "年";
                leftLabel += HelperFunctions.GetLocalization ().GetLocalized ("Month" + creationDate.Month.ToString (), string.Empty);
                leftLabel = leftLabel + creationDate.Day.ToString ("00") + "日";
            }
            else
            {
                // Day 5 of month 3 gives "05.03." followed by the year. The "00" format only pads,
                // so a four-digit year stays whole.
                leftLabel = creationDate.Day.ToString("00") + "." + creationDate.Month.ToString("00") + "." + creationDate.Year.ToString("00");
            }

            rightLabel = HelperFunctions.GetLocalization().GetLocalized(TODAY_DISPLAYED);
        }

        m_XLabelLeft.text = leftLabel;
        m_XLabelRight.text = rightLabel;
    }

    /// <summary>
    /// Fills positionList with offsets from the origin. x is i times the plot width divided by
    /// (count - 1), and y is the score divided by the step value times a tenth of the Y-label span.
    /// A score of 250 in the normal scale therefore sits exactly one label step up.
    /// </summary>
    private void CalculateGraphPositions(int[] iScores, ref List<Vector3> positionList)
    {
        float iDivWidth = (m_AncorBottomRight.position.x - m_AncorTopLeft.position.x) / (iScores.Length - 1);
        float iDivHeight = (m_LabelYAncorTop.position.y - m_LabelYAncorBottom.position.y) / 10f;

        for (int i = 0; i < iScores.Length; i++) { Debug.Log ("Score: " + iScores [i]); }

        for (int i = 0; i < iScores.Length; i++)
        {
            Vector3 vect = new Vector3();
            vect.x = i * iDivWidth;

            // The two branches are identical apart from the divider used for y.
            if (m_bDailyGraphDivider)
            {
                if (i >= 0)
                {
				    // A score at or below zero after index 0 is replaced by a value from the
				    // nearest non-negative score before it (iPolyNeg, or -1 if none) and the first
				    // non-negative score from i onward (iPolyPos, or -1 if none). A zero score at
				    // i counts as its own later neighbour.
				    if (iScores[i] <= 0 && i > 0)
				    {
					    int iPolyNeg = -1;
					    bool bFoundPolyNeg = false;
					    int index1 = i;
					    while (!bFoundPolyNeg)
					    {
						    index1--;
						    if (index1 < 0) 
						    { 
							    bFoundPolyNeg = true; 
						    }
						    if (!bFoundPolyNeg && iScores[index1] >= 0)
						    {
							    iPolyNeg = iScores[index1];
							    bFoundPolyNeg = true;
						    }
					    }
					    // index1 becomes the slot just after the earlier valid score, or 0 when no
					    // earlier score was found.
					    index1++;

					    int iPolyPos = -1;
					    bFoundPolyNeg = false;
					    int index2 = i;
					    while (!bFoundPolyNeg)
					    {
						    if (index2 >= iScores.Length) { bFoundPolyNeg = true; }
						    if(!bFoundPolyNeg && iScores[index2] >= 0)
						    {
							    iPolyPos = iScores[index2];
							    bFoundPolyNeg = true;
						    }
						    else if (!bFoundPolyNeg)
						    {
							    index2++;
						    }
					    }

					    bool bHasToBeAdded = false;
					    if (iPolyPos > iPolyNeg) { bHasToBeAdded = true; }
				    
					    // Example: [100, -1, 300] at i=1 gives iPolyNeg=100, index1=1,
					    // iPolyPos=300, index2=2 and cond=200. tempFloat is shifted to 0.5 because
					    // i equals index1, so the result is 100 + 200×0.5 = 200.
					    int iDistance = index2 - index1;
					    int cond = -1;
					    cond = iPolyPos - iPolyNeg;

					    int result = -1;
					    if (bHasToBeAdded)
					    {
						    float tempFloat = (float)index1;
						    if (i - tempFloat == 0f) { tempFloat -= 0.5f; }
						
						    float iDivision = (float)cond / (float)iDistance;
						    result = (int)(iPolyNeg + iDivision * (i - tempFloat));
					    }
					    else if (iDistance != 0)
					    {
						    // The falling case uses integer division. [300, -1, 100] at i=1 gives
						    // 300 + (-200/1)×1 = 100. [200, -1] with no later score gives 200 +
						    // (-201)×1 = -1.
						    result = iPolyNeg + (cond / iDistance) * (i + 1 - index1);
					    }
					    else
					    {
						    // Reached when index2 equals index1 and the later score is not higher,
						    // for example a zero right after a positive score. The point is drawn
						    // at 0.
						    result = 0;
					    }

                        vect.y = (float)result / GRAPH_DIVIDER_DAILY * iDivHeight;
				    }							
				    else
				    {
					    // This branch also handles index 0 and non-negative scores. A negative
					    // first score plots below the axis, but DrawGraphDots hides its dot.
					    vect.y = (float)iScores[i] / GRAPH_DIVIDER_DAILY * iDivHeight;
				    }
                }
            }
            else
            {
                // Same gap interpolation as the daily branch above, scaled by 250 per step instead
                // of 1000.
                if (i >= 0)
                {
                    if (iScores[i] <= 0 && i > 0)
                    {
                        int iPolyNeg = -1;
                        bool bFoundPolyNeg = false;
                        int index1 = i;
                        while (!bFoundPolyNeg)
                        {
                            index1--;
                            if (index1 < 0)
                            {
                                bFoundPolyNeg = true;
                            }
                            if (!bFoundPolyNeg && iScores[index1] >= 0)
                            {
                                iPolyNeg = iScores[index1];
                                bFoundPolyNeg = true;
                            }
                        }
                        index1++;

                        int iPolyPos = -1;
                        bFoundPolyNeg = false;
                        int index2 = i;
                        while (!bFoundPolyNeg)
                        {
                            if (index2 >= iScores.Length) { bFoundPolyNeg = true; }
                            if (!bFoundPolyNeg && iScores[index2] >= 0)
                            {
                                iPolyPos = iScores[index2];
                                bFoundPolyNeg = true;
                            }
                            else if (!bFoundPolyNeg)
                            {
                                index2++;
                            }
                        }

                        bool bHasToBeAdded = false;
                        if (iPolyPos > iPolyNeg) { bHasToBeAdded = true; }

                        int iDistance = index2 - index1;
                        int cond = -1;
                        cond = iPolyPos - iPolyNeg;

                        int result = -1;
                        if (bHasToBeAdded)
                        {
                            float tempFloat = (float)index1;
                            if (i - tempFloat == 0f) { tempFloat -= 0.5f; }

                            float iDivision = (float)cond / (float)iDistance;
                            result = (int)(iPolyNeg + iDivision * (i - tempFloat));
                        }
                        else if (iDistance != 0)
                        {
                            result = iPolyNeg + (cond / iDistance) * (i + 1 - index1);
                        }
                        else
                        {
                            result = 0;
                        }

                        vect.y = (float)result / GRAPH_DIVIDER_HIGHSCORE * iDivHeight;
                    }
                    else
                    {
                        vect.y = (float)iScores[i] / GRAPH_DIVIDER_HIGHSCORE * iDivHeight;
                    }
                }
            }

            positionList.Add(vect);
        }
    }

    /// <summary>
    /// The first loop places one visible dot per point, offset by the position and by -10 on z. It
    /// hides the dot when the matching stored score is negative, choosing the stored array by the
    /// point count (7, 4 or 10).
    /// </summary>
    private void DrawGraphDots(List<Vector3> positionList)
    {
        for (int i = 0; i < positionList.Count; i++)
        {
            Transform vertex = (Transform)GameObject.Instantiate(m_Dot, m_Dot.position, m_Dot.rotation);
            vertex.parent = m_Root;
            vertex.localPosition += positionList[i];
            vertex.localPosition += new Vector3(0f, 0f, -10f);
            m_GraphDotList.Add(vertex);

            switch (positionList.Count)
            {
                case DAY_DOTS:
                    if (m_iLast7DayScores[i] < 0) { vertex.renderer.enabled = false; }
                    break;
                case WEEK_DOTS:
                    if (m_iLast4WeeksScores[i] < 0) { vertex.renderer.enabled = false; }
                    break;
                case ALLTIME_DOTS:
                    if (m_iAlltimeScores[i] < 0) { vertex.renderer.enabled = false; }
                    break;
                default:
                    Debug.Log ("cnt: " + positionList.Count);
                    break;
            }
        }

        // The second loop places a marker for each point at that point's x while keeping the
        // template's own y, so the markers line up along the X axis. They use the Y-label texture,
        // and the last marker is drawn at double scale.
        for (int i = 0; i < positionList.Count; i++)
        {
            Transform vertex = (Transform)Transform.Instantiate(m_Dot, m_Dot.position, m_Dot.rotation);
            vertex.parent = m_Root;
            vertex.renderer.material.mainTexture = m_YLabelTexture;
            Vector3 vector = new Vector3();
            vector.x = positionList[i].x + vertex.localPosition.x;
            vector.y = vertex.localPosition.y;
            vector.z = vertex.localPosition.z - 10f;
            if (i == positionList.Count - 1)
            {
                vertex.localScale *= 2f;
            }
            vertex.localPosition = vector;
            m_GraphLabelDotList.Add(vertex);
        }

    }
}
/// <summary>
/// Diagram with four categories, driven by score arrays ordered logic, calc, memory, vision. Even
/// mesh vertices carry the category values, and odd vertices carry blends of their two neighbours.
/// </summary>
public class StatisticsDiagram
{
    public Transform m_DiagramMesh;
    private Texture m_DiagramTexture;
    private Texture m_DiagramDotTexture;
    private Transform[] m_DiagramAncors = new Transform[8];
    private MeshFilter m_DiagramMeshFilter;
    private Mesh m_Mesh;
    private Transform m_DiagramDot;
    private LineRenderer m_DiagramOutline;
    private List<Transform> m_DotList = new List<Transform>();
    public List<LineRenderer> m_OutlineList = new List<LineRenderer>();
    private const float DIAGRAM_DIVIDER = 2500f;
    private const float REDUCE_FACTOR = 4f;

    private int[] m_iAllTimeScores;
    private int[] m_iCurrentScores;
   
    /// <summary>
    /// tAncors replaces the default array and needs at least nine entries. Entries 0 to 7 shape the
    /// vertices, and entry 8 is the spawn position for dots and outline lines. Both score arrays
    /// need at least four entries.
    /// </summary>
    public StatisticsDiagram(Transform tMesh, Texture colorTexture, Transform[] tAncors, int[] iCurrentScores, int[] iAllTimeScores, 
                             Transform diagramDot, Texture dotTexture, LineRenderer outline)
    {
        m_DiagramMesh = tMesh;
        m_DiagramTexture = colorTexture;
        m_DiagramAncors = tAncors;
        m_DiagramMesh.renderer.material.mainTexture = m_DiagramTexture;
        m_DiagramMeshFilter = (MeshFilter)m_DiagramMesh.GetComponent("MeshFilter");
        m_Mesh = m_DiagramMeshFilter.mesh;
        m_DiagramDot = diagramDot;
        m_DiagramDotTexture = dotTexture;
        m_DiagramOutline = outline;

        m_iCurrentScores = iCurrentScores;
        m_iAllTimeScores = iAllTimeScores;
    }

    /// <summary>
    /// Destroys the outline lines and any dots that still exist, since the Unity object test skips
    /// destroyed ones, then empties both lists. DrawDots and DrawOutline address their clones by
    /// index from 0, so this must run before the next Show.
    /// </summary>
    public void CleanUp()
    {
        for (int i = 0; i < m_OutlineList.Count; i++)
        {
            GameObject.Destroy(m_OutlineList[i].gameObject);
        }
        for (int j = 0; j < m_DotList.Count; j++)
        {
            if (m_DotList[j])
            {
                GameObject.Destroy(m_DotList[j].gameObject);
            }
        }

        m_OutlineList.Clear();
        m_DotList.Clear();
    }

	public void ShowCurrentDiagram()
	{
		DrawDiagramMesh(m_iCurrentScores[0], m_iCurrentScores[1], m_iCurrentScores[2], m_iCurrentScores[3]);
	}
	
	public void ShowAlltimeDiagram()
	{
		DrawDiagramMesh(m_iAllTimeScores[0], m_iAllTimeScores[1], m_iAllTimeScores[2], m_iAllTimeScores[3]);
	}

    /// <summary>
    /// Rewrites the mesh vertices in place and then adds dots and outline lines at the new
    /// positions. The mesh may have at most eight vertices, since each one reads pointDivider and
    /// an anchor by its index.
    /// </summary>
    private void DrawDiagramMesh(int iAvgLogicScore, int iAvgCalcScore, int iAvgMemoryScore, int iAvgVisionScore)
    {
        float[] pointDivider = new float[8];
        var vertices = new Vector3[m_Mesh.vertices.Length];

        vertices = m_Mesh.vertices;

        // A score of 2500 gives a scale of 1. An odd vertex gets the sum of its neighbours over 4,
        // which is half their average: calc 2500 and vision 2500 give 1 at vertex 0 and 0.5 at
        // vertex 1.
        pointDivider[0] = iAvgCalcScore / DIAGRAM_DIVIDER;
        pointDivider[1] = (iAvgVisionScore + iAvgCalcScore) / REDUCE_FACTOR / DIAGRAM_DIVIDER;
        pointDivider[2] = iAvgVisionScore / DIAGRAM_DIVIDER;
        pointDivider[3] = (iAvgMemoryScore + iAvgVisionScore) / REDUCE_FACTOR / DIAGRAM_DIVIDER;
        pointDivider[4] = iAvgMemoryScore / DIAGRAM_DIVIDER;
        pointDivider[5] = (iAvgLogicScore + iAvgMemoryScore) / REDUCE_FACTOR / DIAGRAM_DIVIDER;
        pointDivider[6] = iAvgLogicScore / DIAGRAM_DIVIDER;
        pointDivider[7] = (iAvgCalcScore + iAvgLogicScore) / REDUCE_FACTOR / DIAGRAM_DIVIDER;

        // Each vertex is a tenth of its anchor's local position, multiplied by its scale. The
        // anchor directions therefore fix the diagram's shape, and the scores only set the
        // distance along each direction.
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i].x = (m_DiagramAncors[i].localPosition.x / 10f) * pointDivider[i];
            vertices[i].y = (m_DiagramAncors[i].localPosition.y / 10f) * pointDivider[i];
            vertices[i].z = (m_DiagramAncors[i].localPosition.z / 10f) * pointDivider[i];
        }

        m_Mesh.vertices = vertices;

        // Dots mark only the four category vertices: logic (6), memory (4), vision (2) and calc
        // (0).
        DrawDots(vertices[6], vertices[4], vertices[2], vertices[0]);
        DrawOutline(vertices);
    }

    /// <summary>
    /// Spawns four dots at anchor 8, parents them to the mesh, then adds each vertex to the dot's
    /// local position and raises z by 1. The list slots 0 to 3 map to north, east, south and west
    /// in that order.
    /// </summary>
    private void DrawDots(Vector3 vNorth, Vector3 vEast, Vector3 vSouth, Vector3 vWest)
    {
        for (int i = 0; i < 4; i++)
        {
            Transform vertex = (Transform)Transform.Instantiate(m_DiagramDot, m_DiagramAncors[8].position, m_DiagramDot.rotation);
            vertex.parent = m_DiagramMesh;
            vertex.renderer.enabled = true;
            vertex.renderer.material.mainTexture = m_DiagramDotTexture;
            m_DotList.Add(vertex);
        }

        Vector3 vector = m_DotList[0].localPosition + vNorth;
        vector.z++;
        m_DotList[0].localPosition = vector;

        vector = m_DotList[1].localPosition + vEast;
        vector.z++;
        m_DotList[1].localPosition = vector;

        vector = m_DotList[2].localPosition + vSouth;
        vector.z++;
        m_DotList[2].localPosition = vector;

        vector = m_DotList[3].localPosition + vWest;
        vector.z++;
        m_DotList[3].localPosition = vector;
    }

    /// <summary>
    /// Creates eight line renderers under the mesh's parent with a fixed (0, 180, 180) rotation and
    /// local-space positions. It then chains vertex 0 to 1, 1 to 2 and so on, with vertex 7 closing
    /// back to 0. Each point is scaled by 9.9.
    /// </summary>
    private void DrawOutline(Vector3[] vVectors)
    {
        for (int i = 0; i < 8; i++)
        {
            LineRenderer outline = (LineRenderer)GameObject.Instantiate(m_DiagramOutline, m_DiagramAncors[8].position, m_DiagramOutline.transform.rotation);
            outline.SetVertexCount(2);

            if(m_DiagramMesh == null || m_DiagramMesh.parent == null) { Debug.LogError ("draw outline error: mDiagramMesh or\0" + 
                                                                                        " m_DiagramMesh.parent"); return; }
            outline.transform.parent = m_DiagramMesh.parent;
            Vector3 rot = new Vector3(0f, 180f, 180f);
            outline.transform.eulerAngles = rot;
            outline.useWorldSpace = false;

            m_OutlineList.Add(outline);
        }

        m_OutlineList[0].SetPosition(0, vVectors[0] * 9.9f);
        m_OutlineList[0].SetPosition(1, vVectors[1] * 9.9f);
        m_OutlineList[1].SetPosition(0, vVectors[1] * 9.9f);
        m_OutlineList[1].SetPosition(1, vVectors[2] * 9.9f);
        m_OutlineList[2].SetPosition(0, vVectors[2] * 9.9f);
        m_OutlineList[2].SetPosition(1, vVectors[3] * 9.9f);
        m_OutlineList[3].SetPosition(0, vVectors[3] * 9.9f);
        m_OutlineList[3].SetPosition(1, vVectors[4] * 9.9f);
        m_OutlineList[4].SetPosition(0, vVectors[4] * 9.9f);
        m_OutlineList[4].SetPosition(1, vVectors[5] * 9.9f);
        m_OutlineList[5].SetPosition(0, vVectors[5] * 9.9f);
        m_OutlineList[5].SetPosition(1, vVectors[6] * 9.9f);
        m_OutlineList[6].SetPosition(0, vVectors[6] * 9.9f);
        m_OutlineList[6].SetPosition(1, vVectors[7] * 9.9f);
        m_OutlineList[7].SetPosition(0, vVectors[7] * 9.9f);
        m_OutlineList[7].SetPosition(1, vVectors[0] * 9.9f);
    }
}
