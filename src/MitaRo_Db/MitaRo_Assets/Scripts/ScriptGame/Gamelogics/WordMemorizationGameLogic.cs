/*
 * Runs a timed word-memorization round in three phases. In the memo phase a grid of words drawn at
 * random from a localized XML list is shown with a countdown. When that time runs out or the start
 * button is pressed, the boxes fade out, and Update, once the box animations stop, switches to the
 * input phase: the words are hidden and the player retypes them on the touch keyboard. Each change
 * of the keyboard text is mirrored into a label and matched by prefix against the unfound words; a
 * full match reveals and scores that box, while a wrong or stalled entry shows a feedback message
 * after a configured delay. A second fade leads to the display phase, which reveals missed words
 * in red with a message chosen by the share found, until the finish button ends the challenge;
 * PrepareGame must run before StartGame because it allocates the per-slot arrays that CreateGrid
 * and NextChallenge fill.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Globalization;

public class WordMemorizationGameLogic : GameLogicBase
{
    public const string CONFIG_PATH = "Assets/Text/";	// Path to Playlist and Config files

    // Main game field prefabs
    public Transform    m_goWordReference;

    // Button Positioning
    public Transform[]  InputAnchors;
    public Transform    m_TimerAnimationAnchor;

    public Transform    m_GameWindowBG;
    public Transform    m_FeedbackMsgBG;
    /// <summary>
    /// Blinks after the typed text only in the input phase and only while no feedback message is
    /// showing; the blink is driven from Update.
    /// </summary>
    public Transform    m_Cursor;
    /// <summary>
    /// Background textures swapped onto m_GameWindowBG by phase: index 0 for memo, 1 for input with
    /// the keyboard hidden, 2 for input with the keyboard visible, 3 for the display phase.
    /// </summary>
    public Texture[]    m_BGTex;

	// Standard Text
	public TextMesh		m_TimeLeft;
    /// <summary>
    /// Holds the letters typed in the input phase, lowercased and capped at nine; matching reads
    /// this label rather than the keyboard text, so the two can differ.
    /// </summary>
    public TextMesh     m_InputText;
    public TextMesh     m_FeedbackMsg;

	// Configuration
    private string[]    m_strWordArray;
    /// <summary>
    /// For each grid slot, an index into m_strWordArray; -1 marks a slot not yet filled while
    /// InitWordList draws.
    /// </summary>
    private int[]       m_iPlayWordList;
    /// <summary>
    /// True once the word in that slot has been found, so IsInputInWordList skips it for the rest
    /// of the round.
    /// </summary>
    private bool[]      m_bWordFlags;

    /// <summary>
    /// One instantiated box per possible slot, created once in CreateGrid; a round uses only the
    /// first GridSize of them.
    /// </summary>
    private Transform[]      m_WordField;
    public Transform    m_ShadowObj;

    // onscreen keyboard button
    public ButtonScript m_btnKeyboard;
    public ButtonScript m_btnDone;
    public ButtonScript m_ButtonFinish;

    // Gameplay Textures
    public Texture[]    m_ActiveTex;
    public Texture[]    m_InactiveTex;
    public Texture[]    m_ButtonTex;

    /// <summary>
    /// Pool size read from the MaxWords attribute; the random draws in InitWordList range over it.
    /// </summary>
    private int         m_iMaxWordsInList;
	/// <summary>
	/// Difficulty cached in PrepareGame; LoadStrings reads the feedback timers with it, so it must
	/// be set before LoadStrings runs.
	/// </summary>
	private int			iDA;
    /// <summary>
    /// Number of words in the current round, read from the "words" gameplay parameter; it bounds
    /// every per-slot loop and is the divisor for progress and scoring.
    /// </summary>
    private int         GridSize;
    private int         m_iWordLeftCounter;
    /// <summary>
    /// Selects the four-column layout and makes StartGame lower the slot cap to 28; otherwise five
    /// columns and up to 35 slots.
    /// </summary>
    private bool        m_bSmallDisplay = true;
    private int         m_iMaxGridSize = 35;
    /// <summary>
    /// Cleared by Pause; while false, Update returns at once, so timers and feedback countdowns
    /// freeze, and ButtonDown ignores presses.
    /// </summary>
    private bool        m_bIsActive;
    private bool        m_bDisplayPhase;
    /// <summary>
    /// Set when a fade-out starts; Update polls the box animations and advances to the next phase
    /// once both have stopped.
    /// </summary>
    private bool        m_bIsAnimating;
    private bool        m_bWrongSpelling;
    private bool        m_bIncomplete;
    /// <summary>
    /// Set whenever a feedback message is on screen (wrong word, repeated word or the final
    /// message); while it is set typed input is ignored, and m_fCountdownWrongSpelling counts down
    /// to clearing the message.
    /// </summary>
    private bool        m_bCorrect;
    /// <summary>
    /// Seconds left before a wrong spelling is reported; it is then reused as the one-second
    /// display time of the feedback message.
    /// </summary>
    private float       m_fCountdownWrongSpelling;
    private float       m_fCountdownIncomplete;
    /// <summary>
    /// Delays in seconds from the gameplay config, read in LoadStrings.
    /// </summary>
    private float       m_fIncompleteTimer;
    private float       m_fWrongWordTimer;

    // Localised Strings
    private string      m_strLocaTimeLeft;
    private string      m_strLocaStartBtn;
    private string      m_strLocaWrongWord;
    private string      m_strLocaDone;
    private string[]    m_strLocaFinalMsg;

	// Animation Scripts
	public AnimPosition m_TimerVibrationScript;
	public AnimScaling	m_TimerPulsateScript;
    public AnimScaling  m_TimerScaleInScript;
    public AnimScaling  m_TimerScaleOutScript;
    public AnimFading   m_TimerFadeInScript;
    public AnimFading   m_TimerFadeOutScript;

    public AnimScaling  m_ButtonScaleInScript;
    public AnimScaling  m_ButtonScaleOutScript;
    public AnimScaling  m_BoxesScaleInScript;
    public AnimScaling  m_BoxesScaleOutScript;
    public AnimFading   m_ShadowsFadeInScript;
    public AnimFading   m_ShadowsFadeOutScript;
    public AnimFading   m_BoxesFadeInScript;
    public AnimFading   m_BoxesFadeOutScript;

    public AnimScaling  m_BoxPulsateScript;

    /// <summary>
    /// Remaining seconds of the current phase; after the memo time-up it is -1, which makes
    /// UpdateTimer return early until InitInputState refills it.
    /// </summary>
    private float       m_fTimeLeft = 120.00f;
    private float		m_TimerDuration;
    /// <summary>
    /// Latch so the looping tick-tock is started only once when the count reaches 30.
    /// </summary>
    private bool        m_bTicker = false;
	private bool		m_WindowsPlayer;

    // Menu Vector
    // moves the position of the gui elements
    // so they dont overlap with the keyboard
    public Transform    m_TextInputField;
    public Transform    m_TimerField;

    /// <summary>
    /// Local positions for the timer and text input field: Memo during the memo phase, Default in
    /// the input phase with the keyboard hidden, Kbd while the keyboard is visible.
    /// </summary>
    private Vector3     timerPositionMemo     = new Vector3(-6.0f, 0.2f, 0f);
    private Vector3     textInputPositionDefault = new Vector3(7.0f, -6.9f, -0.2f);
    private Vector3     textInputPositionKbd     = new Vector3(28.5f, 16.9f, -0.2f);
    private Vector3     timerPositionDefault  = new Vector3(-9.5f, 4.8f, 0f);
    private Vector3     timerPositionKbd      = new Vector3(-18.4f, 16.9f, 0f);
    /// <summary>
    /// Latch so the keyboard layout swap in Update is applied once per show or hide, not on every
    /// frame.
    /// </summary>
    private bool        m_bFieldPositionChanged;

    private TouchScreenKeyboard keyboard;

    /// <summary>
    /// Phase order: memo (m_bMemoPhase set), then input (both phase flags clear), then display
    /// (m_bDisplayPhase set).
    /// </summary>
    private bool        m_bMemoPhase = true;
    private bool        m_bShowCursor = true;
    /// <summary>
    /// Makes the first finished fade-out spend one Update pass only clearing this flag, so
    /// InitInputState runs on the following frame.
    /// </summary>
    private bool        m_bInitFade = true;

    /// <summary>
    /// Last keyboard text seen and its length; Update compares the keyboard's current length with
    /// m_KeyboardInLength to detect one typed or deleted character.
    /// </summary>
    private string      m_StoreKeyboardText = string.Empty;
    private int         m_KeyboardInLength = 0;
    public GUIStyle     m_TransparentStyle;  // text entry style
    private WS_ControlCenter ControlCenterScript;

	public int		GetGridSize()
	{
		return GridSize;
	}

    /// <summary>
    /// Per-frame state machine: keyboard layout, phase change after fade-outs, the countdown,
    /// feedback timers and finally the typed input, in that order.
    /// </summary>
    private void Update()
	{
  		if (!m_bIsActive)
  		    return;

        // Input Field changes place depending if keyboard is active or not
        if (ControlCenterScript != null)
        {
          Debug.Log("->" + ControlCenterScript.KbdVisible());
          // When the keyboard appears, hides both buttons, uses background 2 and moves the fields
          // to the keyboard positions; the else branch undoes this once it closes.
          if (ControlCenterScript.KbdVisible())
          {
            if (!m_bFieldPositionChanged)
            {
                m_btnKeyboard.SetVisible(false, false);
                m_btnDone.SetVisible(false, false);
                m_GameWindowBG.renderer.material.mainTexture = m_BGTex[2];
                SetAlphaMask(m_BGTex[2]);
                m_TextInputField.localPosition = textInputPositionKbd;
                m_TimerField.localPosition = timerPositionKbd;
                m_bFieldPositionChanged = true;
            }

          }
          else
          {
            if (m_bFieldPositionChanged)
            {
                m_btnKeyboard.SetVisible(true, true);
                m_btnDone.SetVisible(true, true);
                m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
                SetAlphaMask(m_BGTex[1]);
                m_TextInputField.localPosition = textInputPositionDefault;
                m_TimerField.localPosition = timerPositionDefault;
                m_bFieldPositionChanged = false;
            }
          }
        }

        // Waits until both box animations have stopped before changing phase. The first time only
        // m_bInitFade is cleared; after that, the memo phase leads to InitInputState and the input
        // phase to InitDisplayState.
        if (m_bIsAnimating)
            if (!m_BoxesScaleOutScript.IsAnimating() && !m_BoxesScaleInScript.IsAnimating())
            {
                if (m_bInitFade)
                {
                    m_bMemoPhase = true;
                    m_bInitFade = false;
                }
                else if (m_bMemoPhase)
                {
                    InitInputState();
                    m_bIsAnimating = false;
                }
                else if (!m_bMemoPhase)
                {
                    InitDisplayState();
                    m_bIsAnimating = false;
                }
            }

		// UpdateTimer returns false only on the frame the memo or input time runs out, so that
		// frame skips the cursor, feedback and input handling.
		if(UpdateTimer())
		{
		    // Blinks once per second: at Time.time 0.3, (int)0.6 is 0, even, so the cursor shows;
		    // at 0.7, (int)1.4 is 1, so it hides.
		    if(!m_bMemoPhase && !m_bDisplayPhase && m_bShowCursor && (int)(Time.time * 2) % 2 == 0)
    		    m_Cursor.renderer.enabled = true;
    		else
                m_Cursor.renderer.enabled = false;

		    // A feedback message is up; once its countdown passes zero the typed label is cleared
		    // and the message hidden, and the return skips input handling for this frame.
		    if(m_bCorrect)
			{
			    m_fCountdownWrongSpelling -= Time.deltaTime;
				if(m_fCountdownWrongSpelling < 0)
				{
					m_bCorrect = false;
					m_InputText.text = "";
					m_FeedbackMsg.renderer.enabled = false;
					m_FeedbackMsgBG.renderer.enabled =false;
					m_bShowCursor = true;
					return;
				}
			}

			// The wrong spelling has stood for m_fWrongWordTimer seconds: show the message for one
			// second through m_bCorrect, which also blocks input meanwhile.
			if(m_bWrongSpelling)
			{
			    m_fCountdownWrongSpelling -= Time.deltaTime;
				if(m_fCountdownWrongSpelling < 0)
				{
					m_bWrongSpelling = false;
					m_FeedbackMsg.text = m_strLocaWrongWord;
					m_FeedbackMsg.renderer.enabled = true;
					m_FeedbackMsgBG.renderer.enabled = true;

					m_bCorrect = true;
					m_fCountdownWrongSpelling = 1.0f;
                    m_fCountdownIncomplete = Time.time;
                    m_bShowCursor = false;

                    SoundManager.Play("bg_sfx_14_ui_wronganswer");
				}
			}

			// Same as above for a prefix left standing for m_fIncompleteTimer seconds; the
			// countdown is armed only when the input first becomes incomplete, so more letters
			// that still form a prefix do not restart it.
			if(m_bIncomplete)
            {
                m_fCountdownIncomplete -= Time.deltaTime;
                if(m_fCountdownIncomplete < 0)
                {
                    m_bIncomplete = false;
                    m_FeedbackMsg.text = m_strLocaWrongWord;
                    m_FeedbackMsg.renderer.enabled =true;
                    m_FeedbackMsgBG.renderer.enabled =true;

                    m_bCorrect = true;
                    m_fCountdownIncomplete = Time.time;
                    m_fCountdownWrongSpelling = 1f;
                    m_bShowCursor = false;

                    SoundManager.Play("bg_sfx_14_ui_wronganswer");
                }
            }

            // dont process input
            if(!m_bIsActive || m_bMemoPhase || m_bCorrect)
                return;
            // check for Input change
            bool bChange = false;

            // backspace pressed on keyboard
            if (ControlCenterScript.KbdText().Length < m_KeyboardInLength)
            {
                // store text before deletion
                m_StoreKeyboardText = ControlCenterScript.KbdText();
                // reduce last letter
                m_KeyboardInLength = ControlCenterScript.KbdText().Length;
                // also remove character in label to keep up with input %
                if (m_InputText.text.Length > 0)
                {
                    // One letter is removed from the label per detected shrink, whatever the size
                    // of the drop in the keyboard text.
                    m_InputText.text = m_InputText.text.Substring(0, (m_InputText.text.Length -1));
                    bChange = true;
                }
            }
            else if (ControlCenterScript.KbdText().Length > m_KeyboardInLength)
            {
                // store text before deletion
                m_StoreKeyboardText = ControlCenterScript.KbdText();

                // count last letter
                m_KeyboardInLength = ControlCenterScript.KbdText().Length;

                // Only the newest character is taken, lowercased: if the keyboard text grows from
                // "ca" to "cat", "t" is appended. Past nine letters the keyboard length is still
                // recorded, but nothing is appended.
                string inKey = m_StoreKeyboardText.Substring(m_KeyboardInLength - 1, 1).ToLower();
                //input only max 9 letters
                if (m_InputText.text.Length < 9)
                {
                    m_InputText.text += inKey;
                    bChange = true;
                }
            }
            // Check if the current input is wrong, incomplete or found in list
            if(bChange)
            {
                // A slot index for a full match, -1 when the label is a prefix of an unfound word,
                // -2 otherwise.
                int ia = IsInputInWordList();

                if(ia == -2)        // wrong spelling
                {
                    Debug.Log("WrongSpelling");
                    // The countdown is armed only on the first wrong keystroke; later wrong
                    // letters do not restart it.
                    if(!m_bWrongSpelling)
                    {
                        m_bWrongSpelling = true;
                        m_bIncomplete = false;
                        m_fCountdownWrongSpelling = m_fWrongWordTimer;
                    }
                }
                else if(ia == -1)   // incomplete
                {
                    Debug.Log("Incomplete");
                    if(!m_bIncomplete)
                    {
                        m_bIncomplete = true;
                        m_bWrongSpelling = false;
                        m_fCountdownIncomplete = m_fIncompleteTimer;
                    }
                }
                else if(ia >= 0)    // found correct word
                {
                    Debug.Log("FoundWord");
                    m_bWrongSpelling = false;
                    m_bIncomplete = false;

                    // Word is already been found, inform player
                    if(m_WordField[ia].Find("Box").Find("Word").renderer.enabled)
                    {
                        m_bWrongSpelling = true;
                        m_fCountdownWrongSpelling = m_fWrongWordTimer;
                        m_bCorrect = true;
                        return;
                    }

                    // Word accepted: the counter drops, the box switches back to its inactive
                    // texture with the word shown, the slot is flagged so matching skips it, and
                    // the box pulses.
                    SoundManager.Play("bg_sfx_13_ui_correctanswer");
                    SoundManager.Play("bg_sfx_41_prof_scribble");
					m_iWordLeftCounter--;

                    // Switch Field
                    SwitchField(ia);
                    m_bWordFlags[ia] = true;
                    m_BoxPulsateScript.AddAnimObj(m_WordField[ia], true);
                    m_BoxPulsateScript.StartAnimation();

                    // CalculateTaskScore(true) is called once per found word; DoneBtnPressed later
                    // calls it with false.
                    CalculateTaskScore(true);

                    m_fCountdownWrongSpelling = 1;
                    // Only the label is cleared; m_KeyboardInLength keeps the keyboard's length,
                    // so the next typed character is still detected as growth.
                    m_InputText.text = "";

                    // All words where found, TaskCompleted
                    if(m_iWordLeftCounter == 0)
					{
                        // Last word found: the input phase ends early, then the keyboard is hidden
                        // and the no-keyboard layout and its latch are reset directly.
                        DoneBtnPressed(string.Empty);

                        ControlCenterScript.HideKbd();
                        m_btnKeyboard.SetVisible(true, true);
                        m_btnDone.SetVisible(true, true);
                        m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
                        SetAlphaMask(m_BGTex[1]);
                        m_TextInputField.localPosition = textInputPositionDefault;
                        m_TimerField.localPosition = timerPositionDefault;
                        m_bFieldPositionChanged = false;
					}
                }
            }
        }
    }

	/// <summary>
	/// Sets the slot cap, caches the control center script used for every keyboard call, builds all
	/// boxes once and starts the first round; CreateGrid writes into m_WordField, which only
	/// PrepareGame allocates.
	/// </summary>
	public override void StartGame()
	{
        if (m_bSmallDisplay)
            m_iMaxGridSize = 28;

		GameObject obj_controlCenter = HelperFunctions.GetControlCenterObj();

        ControlCenterScript = (WS_ControlCenter) obj_controlCenter.GetComponent("WS_ControlCenter");

		m_bFieldPositionChanged = false;  // make sure its set to default
		m_bTimerDefaultStartUp = false;
        CreateGrid();
        NextChallenge();
    }

    /// <summary>
    /// Deactivates the whole game tree and stops the tick-tock; clearing m_bTicker lets UpdateTimer
    /// start it again if the count reads 30 after Resume.
    /// </summary>
    public override void Pause()
    {
       HelperFunctions.ActivateRecursively(m_RootObj, false);
       SoundManager.StopSound("bg_sfx_19_ui_ticktack");
       m_bTicker = false;
       m_bIsActive = false;
    }

   /// <summary>
   /// Reactivates the game tree; timers continue from where Pause froze them.
   /// </summary>
   public override void Resume()
   {
       HelperFunctions.ActivateRecursively(m_RootObj, true);
       m_bIsActive = true;
   }

    /// <summary>
    /// Reads the round's word count and timer for the current difficulty, resets the phase and
    /// feedback flags, then lays out and fills the grid and fades the memo scene in. The helper
    /// order matters: SetBoxTexture resets textures before SetGridPos applies corner textures, and
    /// SetButtonPos reads the phase flags set just above.
    /// </summary>
    public override void NextChallenge()
    {
        m_FeedbackMsg.renderer.enabled = false;
        m_FeedbackMsgBG.renderer.enabled = false;

        m_bTicker = false;

        // Difficulty Settings
        GridSize            =       System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "words"));
		m_TimerDuration		=		System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "timer"));
        // Spreads the score multiplier across the words and sets the scoring curve; with a 120
        // second timer and 12 words, m_fCurveBegin is 10.
        m_fScoreMultiplier /= GridSize;
        m_fCurveBegin = m_TimerDuration / GridSize;
        m_fCurveDuration = m_TimerDuration;

        m_fTimeLeft = m_TimerDuration;
        m_iWordLeftCounter = GridSize;
        m_InputText.text = string.Empty;

        m_bIsActive = true;
        m_bInitFade = true;
        m_bMemoPhase = true;
        m_bDisplayPhase = false;
        m_bCorrect = false;
        m_bWrongSpelling = false;
        m_bIncomplete = false;

        SetBoxTexture();
        SetGridPos();
        InitGrid();
        InitWordList();
        SetButtonPos();
        FadeInMemoScene();
        // The fade-in sets no flag, so Update's phase switch waits for the first fade-out.
        m_bIsAnimating = false;
    }

	/// <summary>
	/// Allocates the per-slot arrays at the current slot cap, loads the word pool and localized
	/// texts, and turns off the base class's default scoring.
	/// </summary>
	public override void PrepareGame()
	{
	    iDA = GetDifficulty();

        // Allocation
        m_WordField = new Transform[m_iMaxGridSize];
        m_iPlayWordList = new int[m_iMaxGridSize];
        m_bWordFlags = new bool[m_iMaxGridSize];
        m_strLocaFinalMsg = new string[5];

        // Read in XML file
		ReadXMLFile("word_memorization");
		LoadStrings();
	    m_bDefaultScoreCalculation = false;
	}

    /// <summary>
    /// Starts the timer, button and box fade-ins together; unlike the fade-outs it does not set
    /// m_bIsAnimating.
    /// </summary>
    private void FadeInMemoScene()
    {

        m_TimerScaleInScript.StartAnimation();
        m_TimerFadeInScript.StartAnimation();

        m_ButtonScaleInScript.StartAnimation();

        m_BoxesScaleInScript.StartAnimation();
        m_BoxesFadeInScript.StartAnimation();
    }

    /// <summary>
    /// Sets m_bIsAnimating so that Update advances to the input phase once the box animations stop.
    /// </summary>
    private void FadeOutMemoScene()
    {
        m_bIsAnimating = true;
        m_TimerScaleOutScript.StartAnimation();
        m_TimerFadeOutScript.StartAnimation();

        m_ButtonScaleOutScript.StartAnimation();

        m_BoxesScaleOutScript.StartAnimation();
        m_BoxesFadeOutScript.StartAnimation();
    }

    private void FadeInInputScene()
    {
        m_TimerScaleInScript.StartAnimation();
        m_TimerFadeInScript.StartAnimation();

        m_ButtonScaleInScript.StartAnimation();

        m_BoxesScaleInScript.StartAnimation();
        m_BoxesFadeInScript.StartAnimation();
    }

    /// <summary>
    /// Sets m_bIsAnimating so that Update runs InitDisplayState once the box animations stop.
    /// </summary>
    private void FadeOutInputScene()
    {
        m_bIsAnimating = true;
        m_TimerScaleOutScript.StartAnimation();
        m_TimerFadeOutScript.StartAnimation();

        m_ButtonScaleOutScript.StartAnimation();

        m_BoxesScaleOutScript.StartAnimation();
        m_BoxesFadeOutScript.StartAnimation();
    }

    /// <summary>
    /// Loads the localized word list: the document's first node must be a wordList element whose
    /// MaxWords attribute sizes m_strWordArray, and each entry child's word attribute fills the
    /// next slot in document order. An entry without a word attribute still takes a slot, which
    /// stays null.
    /// </summary>
    private void ReadXMLFile(string filename)
    {
		// Prepare config file
		string localizationPath = "Text/" + HelperFunctions.GetLocalization().GetLocaName() + "/";
		string configFileName = localizationPath + filename;

        int iCount = 0;

        MemoryStream filestr = HelperFunctions.GetLocalization().GetMemoryStreamFromResource(configFileName);
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(filestr);

        // FirstChild is the document's first node of any kind, so a leading XML declaration or
        // comment would fail the name check below.
        XmlNode root = doc.FirstChild;

        if (root.Name.CompareTo("wordList") != 0)
        {
            Debug.LogError(configFileName + " not valid");
            filestr.Close();
        }
        else
        {
            XmlAttribute maxSize =(XmlAttribute) root.Attributes.GetNamedItem("MaxWords");

            filestr.Close();

            m_iMaxWordsInList = System.Convert.ToInt32(maxSize.Value);
            m_strWordArray = new string[m_iMaxWordsInList];
        }

        if (root.HasChildNodes)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "entry")
                {
                    XmlAttribute entrie = (XmlAttribute) node.Attributes.GetNamedItem("word");

                    if(entrie != null)
                    {
                        m_strWordArray[iCount] = entrie.Value;
                    }
                    iCount++;
                }
            }
        }
    }

    /// <summary>
    /// Draws GridSize distinct pool indices and writes each word into its box's text. The retry
    /// loop needs at least GridSize entries in the pool to finish.
    /// </summary>
    private void InitWordList()
    {
        // Reset List
        ResetList();

        // Grid has Index from 0 to GridSize
        for (int i = 0; i < GridSize; i++)
        {
            // m_iPlayWordList holds random indices into m_strWordArray
            int iNumber;

            // Get new Number until its unique
            do
            {
                iNumber = HelperFunctions.GetRandomNumber(0, m_iMaxWordsInList);
            }
            while (IsValueInList(iNumber));

            // Write number in list
            m_iPlayWordList[i] = iNumber;

            // Set WordFlags index on false
            m_bWordFlags[i] = false;

            // set Testmesh to value of m_iPlayWordList
            TextMesh tmWord = (TextMesh) m_WordField[i].GetComponentInChildren(typeof(TextMesh));
            tmWord.text = m_strWordArray[m_iPlayWordList[i]];
        }
    }

    /// <summary>
    /// Instantiates m_iMaxGridSize boxes under the root at the reference position, fully
    /// transparent, and registers each one with the four box scale and fade animations, so those
    /// animations cover all boxes, used or not.
    /// </summary>
    private void CreateGrid()
    {
        for (int i = 0; i < m_iMaxGridSize; i++)
        {
            // Instantiate MenuField
            m_WordField[i] = (Transform) Instantiate(m_goWordReference);
            m_WordField[i].parent = m_RootObj.transform;
            m_WordField[i].position = m_goWordReference.position;

			// Hide all fields
            Transform tBox = m_WordField[i].Find("Box");
            Color newColor = tBox.renderer.material.color;
            newColor.a = 0;
            tBox.renderer.material.color = newColor;

            // Grid set up for screen animations
            m_BoxesScaleInScript.AddAnimObj(m_WordField[i].transform, false);
            m_BoxesFadeInScript.AddAnimObj(m_WordField[i].transform, false);
            m_BoxesScaleOutScript.AddAnimObj(m_WordField[i].transform, false);
            m_BoxesFadeOutScript.AddAnimObj(m_WordField[i].transform, false);
        }
    }

    /// <summary>
    /// Returns every used box to its inactive texture and black text for a new round. m_ActiveTex
    /// and m_InactiveTex are parallel: index i of one pairs with index i of the other.
    /// </summary>
    private void SetBoxTexture()
    {
        // set Texture always from InActive to Active
        for(int i = 0; i < GridSize; i++)
        {
            for(int j = 0; j < m_InactiveTex.Length; j++)
            {
                Transform b = m_WordField[i].Find("Box");
                if(b.renderer.material.mainTexture.name.Equals(m_ActiveTex[j].name))
                    SwitchTexture(i);
            }
            TextMesh t = (TextMesh)m_WordField[i].Find("Box").Find("Word")
                                         .GetComponent(typeof(TextMesh));
            t.renderer.material.color = Color.black;
        }
    }

    /// <summary>
    /// Arranges buttons, labels and background for the phase given by the flags: the memo phase
    /// shows only the done button at anchor 0, the display phase shows the finish button, and the
    /// input phase puts done at anchor 1 and the keyboard button at anchor 2 with the text field
    /// shown.
    /// </summary>
    private void SetButtonPos()
    {
        // Set done button to center
        if (m_bMemoPhase)
        {
            Vector3 pos = m_btnDone.GetTransform().position;
            pos = InputAnchors[0].position;
            m_btnDone.GetTransform().position = pos;

            pos.x = m_btnDone.GetTransform().position.x;
            m_btnDone.GetTransform().position = pos;

            m_btnKeyboard.SetVisible(false, false);
            m_ButtonFinish.SetVisible(false, false);
            m_btnDone.SetVisible(true, true);
			m_InputText.renderer.enabled = false;
			m_TimeLeft.renderer.enabled = true;
            m_GameWindowBG.renderer.material.mainTexture = m_BGTex[0];
            SetAlphaMask(m_BGTex[0]);
            m_TimerField.localPosition = timerPositionMemo;
        }
        else if(m_bDisplayPhase)
        {
            Vector3 pos = m_btnDone.GetTransform().position;
            pos = InputAnchors[0].position;
            m_btnDone.GetTransform().position = pos;

            pos.x = m_ButtonFinish.GetTransform().position.x;

			m_TimeLeft.renderer.enabled = false;
			m_InputText.renderer.enabled = false;
            m_btnKeyboard.SetVisible(false, false);
            m_ButtonFinish.SetVisible(true, true);
            m_btnDone.SetVisible(false, false);
            m_GameWindowBG.renderer.material.mainTexture = m_BGTex[3];
            SetAlphaMask(m_BGTex[3]);
        }
        else
        {
            m_btnKeyboard.SetVisible(true, true);
            m_ButtonFinish.SetVisible(false, false);
            m_btnDone.SetVisible(true, true);
			m_InputText.renderer.enabled = true;

            // set done button to left
            Vector3 pos = m_btnDone.GetTransform().position;
            pos = InputAnchors[1].position;
            m_btnDone.GetTransform().position = pos;

            // sets the timer animation pivot point to
            // the left center of the done button
            pos.x = m_TimerAnimationAnchor.position.x;
            m_TimerAnimationAnchor.position = pos;

            // Set keyboard button to right
            pos = m_btnKeyboard.GetTransform().position;
            pos = InputAnchors[2].position;
            m_btnKeyboard.GetTransform().position = pos;
            m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
            SetAlphaMask(m_BGTex[1]);
            m_TextInputField.localPosition = textInputPositionDefault;
            m_TimerField.localPosition = timerPositionDefault;
            m_bFieldPositionChanged = false;
        }
    }

    /// <summary>
    /// Places GridSize boxes in rows of four (small display) or five, centred horizontally on zero
    /// and vertically around a fixed offset, and gives the four corner boxes their corner textures.
    /// </summary>
    private void SetGridPos()
    {
        // Variables for offset
        float yHeight   = 5.4f;
        float xWidth    = 11.7f;

        if (m_bSmallDisplay)
        {
            // Small display: the column spacing is 11.7*5.5/4 = 16.0875, so x is about -24.13,
            // -8.04, 8.04 and 24.13. With 12 words there are 3 rows, centred on 5.4*1.7+10.12 =
            // 19.3, so y is 13.9, 19.3 and 24.7.
            xWidth = xWidth * 5.5f/4;

            for (int i = 0; i < (GridSize/4); i++)          // sets n rows depending on the GridSize
            {
                for (int j = 0; j < 4; j++)                 // sets max 4 columns
                {
                    // sets position of each box relative to its parent
                    m_WordField[j + (i * 4)].transform.localPosition =
                        new Vector3(( j -1.5f) * xWidth,                        // horizontal, {-1.5,1.5}
                                    (i- (GridSize/4 -1)/2f) * yHeight + yHeight * 1.7f + 10.12f, // vertical
                                    0);

                    if (j == 0)       // first column
                    {
                        if (i == 0)   // first row
                        {
                            m_WordField[j + (i * 4)].Find("Box").renderer.material.mainTexture = m_InactiveTex[2];
                        }
                        else if (i == (GridSize/4 - 1)) // last row
                        {
                            m_WordField[j + (i * 4)].Find("Box").renderer.material.mainTexture = m_InactiveTex[0];
                        }
                    }
                    else if (j == 3)  // last column
                    {
                        if (i == 0)
                        {
                            m_WordField[j + (i * 4)].Find("Box").renderer.material.mainTexture = m_InactiveTex[3];
                        }
                        else if (i == (GridSize/4 - 1))
                        {
                            m_WordField[j + (i * 4)].Find("Box").renderer.material.mainTexture = m_InactiveTex[1];
                        }
                    }

                }
            }
        }
        else
        {
            for (int i = 0; i < (GridSize/5); i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    m_WordField[j + (i * 5)].transform.localPosition =
                        new Vector3(( j -2) * xWidth, (i-(GridSize/5 -1)/2f) * yHeight + yHeight * 1.7f + 9.82f, 0);

                    if(j == 0)
                    {
                        if(i == 0)
                        {   // SW Corner
                            m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[2];
                        }
                        else if (i == (GridSize/5 - 1))
                        {   // NW Corner
                            m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[0];
                        }
                    }
                    else if(j == 4)
                    {
                        if(i == 0)
                        {   // SE Corner
                            m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[3];
                        }
                        else if (i == (GridSize/5 - 1))
                        {   // NE Corner
                            m_WordField[j + (i * 5)].renderer.material.mainTexture = m_InactiveTex[1];
                        }
                    }
                }
            }
        }
        // deactivate shadow on game start
        m_ShadowObj.renderer.enabled = false;
    }

    /// <summary>
    /// Makes each used box and its word renderer visible for the memo phase.
    /// </summary>
    private void InitGrid()
    {
        for (int i=0; i < GridSize; i++)
        {
            m_WordField[i].Find("Box").renderer.enabled = true;
            TextMesh t = (TextMesh) m_WordField[i].Find("Box").Find("Word")
                                                    .GetComponent("TextMesh");
            t.renderer.enabled = true;
        }
    }

    /// <summary>
    /// -1 never comes out of the random draw, so unfilled slots never block a real index such as 0,
    /// and the indices from the last round are forgotten.
    /// </summary>
    private void ResetList()
    {
        // reset value to -1 BEFORE each new round, evertime a game begins
        for (int i = 0; i< GridSize; i++)
        {                            // this resets the list with -1
            m_iPlayWordList[i] = -1; // -1 so it wont be zero and begins with first word / entry.
        }
    }

    /// <summary>
    /// Scans all GridSize slots, including the unfilled ones that hold -1.
    /// </summary>
    private bool IsValueInList(int iValue)// checks if a number is unque
    {
        for(int i = 0; i < GridSize; i++)
        {
            if (iValue == m_iPlayWordList[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Toggles a box between its active and inactive texture and flips its word's visibility;
    /// calling it twice restores the box.
    /// </summary>
    private void SwitchField(int iValue)
    {
        SwitchTexture(iValue);
        SwitchTextRenderer(iValue);
    }

	/// <summary>
	/// Flips by texture name: a box showing m_ActiveTex[i] gets m_InactiveTex[i], and the reverse.
	/// Out-of-range slots and textures found in neither array are left alone.
	/// </summary>
	private void SwitchTexture(int iValue)
	{
	    if(iValue < 0 || iValue >= GridSize)
	        return;

	    for(int i = 0; i< m_ActiveTex.Length; i++)
	    {
	        Transform b = m_WordField[iValue].Find("Box");
	        if(b.renderer.material.mainTexture.name.Equals(m_ActiveTex[i].name))
	        {
	            b.renderer.material.mainTexture = m_InactiveTex[i];
	        }
	        else if(b.renderer.material.mainTexture.name.Equals(m_InactiveTex[i].name))
	        {
	            b.renderer.material.mainTexture = m_ActiveTex[i];
	        }
	    }
	}

	/// <summary>
	/// Toggles rather than sets, so calls must pair up across phases: the word is hidden in
	/// InitInputState and shown again when it is found or in InitDisplayState.
	/// </summary>
	private void SwitchTextRenderer(int iValue)
	{
	    if(iValue < 0 || iValue >= GridSize)
	        return;

	    TextMesh t = (TextMesh) m_WordField[iValue].Find("Box").Find("Word")
	                                             .GetComponent(typeof(TextMesh));
	    t.renderer.enabled = !t.renderer.enabled;
	}

    private void LoadStrings()
    {
        // called 1x in game not in a loop, only gui texts here good place
        m_strLocaTimeLeft = HelperFunctions.GetLocalization().GetLocalized("time_left", m_strGameIdent);
        // The keys finalMsg0 to finalMsg4 fill the messages that InitDisplayState picks by
        // progress, index 0 for the best result.
        m_strLocaWrongWord = HelperFunctions.GetLocalization().GetLocalized("wrong", m_strGameIdent);

        // max 5 strings with final msgs
        m_strLocaFinalMsg[0] = HelperFunctions.GetLocalization().GetLocalized("finalMsg0", m_strGameIdent);
        m_strLocaFinalMsg[1] = HelperFunctions.GetLocalization().GetLocalized("finalMsg1", m_strGameIdent);
        m_strLocaFinalMsg[2] = HelperFunctions.GetLocalization().GetLocalized("finalMsg2", m_strGameIdent);
        m_strLocaFinalMsg[3] = HelperFunctions.GetLocalization().GetLocalized("finalMsg3", m_strGameIdent);
        m_strLocaFinalMsg[4] = HelperFunctions.GetLocalization().GetLocalized("finalMsg4", m_strGameIdent);

        // read durations from gameconfig
		CultureInfo ci = new CultureInfo("en-AU");
		// Wrong and Incomplete, both will get displayed, needs more time, does have parse on duration from xml
        m_fWrongWordTimer =  (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, iDA, "wrong_word_timer"),ci);    // converts input value ident to an float and outputs time in seconds, till wrong word
        // Both timers are parsed with the en-AU culture, so a '.' decimal separator in the config
        // is read the same whatever the device culture is.
        m_fIncompleteTimer =  (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, iDA, "incomplete_timer"),ci); // converts input value ident to an float and outputs time in seconds, till incomplete
    }

    /// <summary>
    /// Counts down the memo and input time. Returns true on normal frames and in the display phase,
    /// where the time does not run, and false on the frame the time runs out.
    /// </summary>
    private bool UpdateTimer()
    {
        if(m_fTimeLeft < 0)
		{
			return true;
		}

        if(!m_bDisplayPhase)
        {
            m_fTimeLeft -= Time.deltaTime;
            // Truncation: at 0.9 seconds left iCT is 0, so time-up fires once less than one second
            // remains; 75 seconds displays as 1:15.
            int iCT = (int) m_fTimeLeft;

            // pulsating Timer at 60 seconds and from 15 seconds on
			if (iCT == 60 || iCT <= 15)
				if (!m_TimerPulsateScript.IsAnimating())
					m_TimerPulsateScript.StartAnimation();

			// Starts the looping tick-tock once, when the count reaches 30.
			if (iCT == 30 && !m_bTicker)
			{
				SoundManager.Play("bg_sfx_19_ui_ticktack", true);
				m_bTicker = true;
			}

			if (iCT <= 0)
			{
				SoundManager.StopSound("bg_sfx_19_ui_ticktack");
				SoundManager.Play("bg_sfx_20_ui_timeup");

                // Memo time-up: setting -1 keeps this branch from firing again during the
                // fade-out, since the method returns early on negative time.
                if(m_bMemoPhase)
                {
                    m_fTimeLeft = -1f;
                    FadeOutMemoScene();
                }
                else if(m_bDisplayPhase)
                {
                    EndGame();
                }
                else
                {
                    // Input time-up: enter the display phase now, restore the layout, and go
                    // through DoneBtnPressed to score the misses and fade out; Update then calls
                    // InitDisplayState.
                    m_bDisplayPhase = true;

                    // keyboard is called so it gets closed
                    ControlCenterScript.HideKbd();
                    m_btnKeyboard.SetVisible(true, true);
                    m_btnDone.SetVisible(true, true);
                    m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
                    SetAlphaMask(m_BGTex[1]);
                    m_TextInputField.localPosition = textInputPositionDefault;
                    m_TimerField.localPosition = timerPositionDefault;
                    m_bFieldPositionChanged = false;

                    DoneBtnPressed("done");
                }
				return false;
			}

			// format timer as m:ss
			if (!m_bFieldPositionChanged)
			     m_TimeLeft.text = m_strLocaTimeLeft + " " + (iCT / 60).ToString() + ":" + (iCT % 60).ToString("00");
			else
			     m_TimeLeft.text = (iCT / 60).ToString() + ":" + (iCT % 60).ToString("00");

			return true;
        }
        else if(!m_bDisplayPhase && !m_bMemoPhase)
        {
            m_fTimeLeft -= Time.deltaTime;
            int iCT = (int) m_fTimeLeft;

            if (iCT == 30 && !m_bTicker)
            {
                SoundManager.Play("bg_sfx_19_ui_ticktack", true);
                m_bTicker = true;
            }

            if (iCT <= 0)
            {
                SoundManager.StopSound("bg_sfx_19_ui_ticktack");
                SoundManager.Play("bg_sfx_20_ui_timeup");

                ControlCenterScript.HideKbd();
                m_btnKeyboard.SetVisible(true, true);
                m_btnDone.SetVisible(true, true);
                m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
                SetAlphaMask(m_BGTex[1]);
                m_TextInputField.localPosition = textInputPositionDefault;
                m_TimerField.localPosition = timerPositionDefault;
                m_bFieldPositionChanged = false;
            }
        }
		return true;
    }

    /// <summary>
    /// Hides every word and gives each box its active texture, refills the timer, then opens the
    /// keyboard with empty text and a zero length baseline, so the first typed letter is read as
    /// growth.
    /// </summary>
    private void InitInputState()
    {
        for (int i = 0; i < GridSize; i++)
        {
            SwitchTextRenderer(i);
            SwitchTexture(i);
        }

        m_fTimeLeft = m_TimerDuration;
        m_bMemoPhase = false;
		m_InputText.text = string.Empty;

        SetButtonPos();

        FadeInInputScene();

        m_StoreKeyboardText = m_InputText.text;

        m_KeyboardInLength = 0;
        ControlCenterScript.KbdSetText(m_StoreKeyboardText);
        ControlCenterScript.ShowKbd();

        // Both buttons are hidden because the keyboard starts open; the latch in Update shows them
        // again when it closes.
        m_btnKeyboard.SetVisible(false, false);
        m_btnDone.SetVisible(false, false);
    }

    /// <summary>
    /// Reveals unfound words in red, sets m_bCorrect with m_fWrongWordTimer so Update later hides
    /// the feedback, and shows the final message chosen from the share of words found.
    /// </summary>
    private void InitDisplayState()
    {
        for (int i = 0; i < GridSize; i++)
        {
            for (int j = 0; j < m_InactiveTex.Length; j++)
            {
                if (!m_WordField[i].Find("Box").Find("Word").GetComponent(typeof(TextMesh)).renderer.enabled)
                {
                    m_WordField[i].Find("Box").Find("Word").GetComponent(typeof(TextMesh)).renderer.enabled = true;
                    m_WordField[i].Find("Box").Find("Word").GetComponent(typeof(TextMesh)).renderer.material.color = Color.red;
                }
            }
        }
        m_fTimeLeft = m_TimerDuration;
        m_bCorrect = true;
        m_fCountdownWrongSpelling = m_fWrongWordTimer;
        m_bDisplayPhase = true;

        SetButtonPos();

        string FinalMsg = null;

        // With 12 words and 3 left, 3/12 = 0.25, so progress is 75 and message 1 is used; all
        // found gives 100 and message 0, none found gives 0 and message 4.
        int progress = 100 - (int)(((float) m_iWordLeftCounter / (float) GridSize) * 100);

        if (progress >= 81)
            FinalMsg = m_strLocaFinalMsg[0];
        else if (progress >= 61 && progress <= 80)
            FinalMsg = m_strLocaFinalMsg[1];
        else if (progress >= 31 && progress <= 60)
            FinalMsg = m_strLocaFinalMsg[2];
        else if (progress >= 11 && progress <= 30)
            FinalMsg = m_strLocaFinalMsg[3];
        else if (progress <= 10)
            FinalMsg = m_strLocaFinalMsg[4];

        m_FeedbackMsg.text = FinalMsg;
        m_FeedbackMsg.renderer.enabled = true;
        m_FeedbackMsgBG.renderer.enabled = true;

        FadeInInputScene();
    }

    /// <summary>
    /// Stops the tick-tock before reporting the challenge as completed.
    /// </summary>
    private void EndGame()
    {
        SoundManager.StopSound("bg_sfx_19_ui_ticktack");
        ChallengeCompleted(false, false);
    }

    /// <summary>
    /// Compares the typed text letter by letter with each unfound word in slot order and returns at
    /// the first word that the input fully covers or is a prefix of; a mismatch moves on to the
    /// next slot. Empty input matches nothing and gives -2. With cat and cart unfound in that
    /// order, "ca" gives -1 and "cat" gives cat's slot.
    /// </summary>
    private int IsInputInWordList()
	{
	    for(int i = 0; i < GridSize; i++)
	    {
	        if(m_bWordFlags[i] == true)
	            continue;

            string s1 = m_InputText.text.ToLower();
            string s2 = m_strWordArray[m_iPlayWordList[i]].ToLower();

            for(int j = 0; j < s1.Length; j++)
            {
				if (s1[j] != s2[j])
					break;
				if(j+1 == s2.Length)
				    return i;
                if(j+1 == s1.Length)
                    return -1;
            }
	    }
	    return -2;
	}

    public void OnGUI()
    {
    }

    public override void OnGameGUI()
    {
    }

    /// <summary>
    /// Dispatches by callback parameter: "done" ends the memo phase early or finishes the input
    /// phase, "keyboard" reopens the keyboard, and "finish" ends the challenge.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        // should not accept input during these phases
        if (!m_bIsActive)
            return;

        // call specific functions
        if (strCallbackParam.Equals("done"))
        {
            if (m_bMemoPhase)
                StartBtnPressed(string.Empty);
            else if (!m_bMemoPhase)
                DoneBtnPressed(string.Empty);
        }
        else if (strCallbackParam.Equals("keyboard"))
            {
                // The keyboard is reopened with the stored text, so its length matches
                // m_KeyboardInLength and reopening is not read as typing.
                ControlCenterScript.KbdSetText(m_StoreKeyboardText);
                ControlCenterScript.ShowKbd();
                m_btnKeyboard.OnMouseLeave();
                m_btnKeyboard.SetVisible(false, false);
                m_btnDone.SetVisible(false, false);
            }
        else if (strCallbackParam.Equals("finish"))
            EndGame();
    }

    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
    }

	/// <summary>
	/// Ends the memo phase early by starting its fade-out; Update then runs InitInputState.
	/// </summary>
	public void StartBtnPressed(string strArg)
	{
	    if (m_bMemoPhase && m_bIsActive)
	    {
	        SoundManager.StopSound("bg_sfx_19_ui_ticktack");
	        FadeOutMemoScene();
	    }
	}

	/// <summary>
	/// Removes the last letter with a click and re-runs the match: a non-empty wrong or prefix
	/// label re-arms its countdown, and an empty label clears the flag.
	/// </summary>
	public void ClearBtnPressed(string strArg)
	{
		m_bWrongSpelling = false;

		if(m_InputText.text.Length > 0)
		{
			m_InputText.text = m_InputText.text.Remove(m_InputText.text.Length -1);
			SoundManager.Play("bg_sfx_02_ui_click");
		}
        int ia = IsInputInWordList();
        if (ia == -2)
        {
            if(!m_bWrongSpelling)
            {
                if(m_InputText.text.Length > 0)
                    m_bWrongSpelling = true;
                else
                    m_bWrongSpelling = false;
                m_fCountdownWrongSpelling = m_fWrongWordTimer;
            }
        }
        else if (ia == -1)
        {
            if(m_InputText.text.Length > 0)
                m_bIncomplete = true;
            else
                m_bIncomplete = false;
            m_fCountdownIncomplete = m_fIncompleteTimer;
        }
	}

	/// <summary>
	/// Scores the misses, starts the input fade-out, which leads to the display phase through
	/// Update, and stops the tick-tock; it does nothing in the memo phase or while paused.
	/// </summary>
	public void DoneBtnPressed(string strArg)
	{
        if(!m_bMemoPhase && m_bIsActive)
        {
			CalculateTaskScore(false);	// check incorrect words
            FadeOutInputScene();
            StopLoopingSounds();
        }
	}

	// stop sounds that are looping
	public override void StopLoopingSounds()
	{
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
	}

	/// <summary>
	/// Hides the keyboard and stops looping sound, tells the control center to leave the game, then
	/// destroys the game objects.
	/// </summary>
	public override void Exit(bool bRegular)
    {
        ControlCenterScript.HideKbd();

		// Make sure sound is stopped
		StopLoopingSounds();

        // everythings gets destoryed when CC is called, now inform ccc that GameLogic wants to Leave
        GameObject cc = HelperFunctions.GetControlCenterObj();
        // A Unity object converts to false when it is null or destroyed.
        if ((bool) cc)
        {
            cc.SendMessage("LeaveGame", bRegular);
        }

        // Destroy Objects
        DestroyGame();

        // Reset game manager references
        if (!bRegular)
        {
            // Only on a non-regular exit: clears the result screen's and game setup's manager
            // references and unloads assets no longer referenced.
            m_GameMgr.GetResultScreenScript().SetGameMgr(null);
            ControlCenterScript.m_GameSetup.SetGameMgr(null);
            Resources.UnloadUnusedAssets();                         // Unity safety sweep for unused assets
        }
    }
}
