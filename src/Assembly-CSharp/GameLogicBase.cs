/*
 * Shared base for minigame logic that times each challenge, scores answers into a score record,
 * adapts difficulty and drives the countdown timer. UpdateBase is not a Unity message by name, so
 * the per-frame state only advances where it is called. ChallengeCompleted locks input, reports to
 * GameMgr, scores and adjusts difficulty, then starts a result display countdown. UpdateBase runs
 * that countdown, starts the fade-out, and on a following frame opens the next challenge through
 * NextChallenge. RetrieveGenericHighscore scales the accumulated totals by the multiplier that
 * SetGameIdent or the Stroop case sets.
 */
using UnityEngine;
using System.Globalization;

public abstract class GameLogicBase : LANBEVIAInterface {
	/// <summary>
	/// Fractions of the gained points that shape the time bonus curves; TRESHOLD_LOW is used only
	/// by the word memorization curve.
	/// </summary>
	protected const float TRESHOLD_HIGH = 0.95f;
	protected const float TRESHOLD_LOW = 0.01f;
	protected string m_strLanguage;
	protected bool m_bJapFont;
	
	private bg_ScoreData m_ScoreData;
	
	public abstract void PrepareGame();
	public abstract void StartGame();
	public abstract void Pause();
	public abstract void Resume();
	public abstract void NextChallenge();
	
	private bool m_bTimeBonus = true;
	
	public virtual void CleanupChallenge(float fFadeoutTime) {}
	public virtual void StopLoopingSounds() {}
	
	protected float m_fCurveBegin = 1.0f;
	protected float m_fCurveDuration = 10f;
	
	protected float m_fScoreMultiplier;
	/// <summary>
	/// Points per difficulty level, indexed 0 to 5; index 0 also serves as the penalty for each
	/// failed task, so m_iDifficulty must stay within 0..5.
	/// </summary>
	private int[] m_iScoreValues = {25,50,60,70,80,90};
	private float m_fCurveParam;
	
	public float m_fFadeOutTime = 0.5f;
	public float m_fRwDisplayTime = 1.0f;
	
	public Texture m_AlphaTex;
	
	protected int m_iDifficulty = 5;
	private bool m_bNewChallenge = true;
	
	public GameObject m_RootObj;
	
	protected string m_strGameIdent;
	
	protected GameObject m_GameWindow;
	public GameObject m_MouseScriptObj;
	
	
	/// <summary>
	/// Fixed culture so that gameplay parameters parse with '.' as the decimal separator whatever
	/// the device locale.
	/// </summary>
	protected CultureInfo m_CultureInfo = new CultureInfo("en-AU");
	
	protected bool m_bDefaultScoreCalculation = true;
	
	public virtual int RetrieveHighscore(ref bg_ScoreData score) {
		return RetrieveGenericHighscore(ref score);
	}
	protected GameMgr m_GameMgr;
	
	bool m_bExitGame;
	
	bool m_bDisplayScore;
	
	bool m_bNextFrameNewChallenge = false;
	bool m_bWaitOnChallengeCompleted;
	
	protected float m_fChallengeCompletedDisplayTime = 0f;
	protected float m_fChallengeTime;
	
	public int m_iGameSuccesses;
	public int m_iHighestDA = 2;
	
	public override bool IsGameInterface() {
		return true;
	}
	
	private MouseScript m_MouseScript;
	
	public MouseScript GetMouseScript() {
		return m_MouseScript;	
	}
	
	public bool IsDisplayScore() {
		return m_bDisplayScore;
	}
	
	public Camera m_RenderCam;
	
	bool m_bFadingOut;
	public float m_fTimerStartValue = 0f;
	public float m_fTimerValue = 0f;
	
	bool m_bTimerInitialized;
	public bool m_bTimerDisp = false;
	
	
	public bool m_bTimerDefaultStartUp = true;

	/// <summary>
	/// When a shared game window exists, the game's own mouse object is destroyed and the control
	/// center's MouseScript is used, with the mouse disabled.
	/// </summary>
	public void Start() {
		Debug.Log("Start GameLogic");
		m_fChallengeCompletedDisplayTime = m_fRwDisplayTime;
		m_GameWindow = GameObject.Find("WS_GameWindow");
		
		if(m_GameWindow != null){
			Object.Destroy(m_MouseScriptObj);
			m_MouseScriptObj = null;
			m_MouseScript = (MouseScript)GameObject.Find("WS_ControlCenter").GetComponent("MouseScript");
			m_MouseScript.SetMouseEnabled(false);
			Debug.Log("MouseOffset changed");
		}
		
		// Starts as already faded so the initial display countdown set above runs out without
		// triggering a cleanup; m_bIsCompleted is false, so nothing happens when it reaches zero.
		m_bFadingOut = true;
	}

		
	/// <summary>
	/// Puts the texture into the "_Mask" slot of the game window material; does nothing if the
	/// window is absent.
	/// </summary>
	public void SetAlphaMask(Texture Tex) {
			Debug.Log("find gamewindow");
		m_GameWindow = GameObject.Find("WS_GameWindow");
		if(m_GameWindow != null){
			Debug.Log("Alpha Mask set to " + Tex.name);
			m_GameWindow.renderer.material.SetTexture("_Mask", Tex);
		}
	}
	
	bool m_bIsCompleted;
	
	public void UpdateBase() {
		m_fChallengeTime += Time.deltaTime;
		
		// The timer is looked up every frame until found; the first time it is found, it starts at
		// once if this game starts its timer by default.
		if (m_TimerScript == null)
        {
            GameObject timer = GameObject.Find("WS_Timer");
            if (timer != null)
            {
                m_TimerScript = (WS_Timer)timer.GetComponent("WS_Timer");
            }
			
			if(m_bTimerDefaultStartUp && m_TimerScript != null) {
				m_bTimerDisp = true;
                StartTimer();
			}
        }
		// Deferred challenge start: m_bNewChallenge comes from GameMgr.ChallengeCompleted, and
		// false means no further challenge follows, so only the score display may run.
		if( m_bNextFrameNewChallenge) {
			m_bNextFrameNewChallenge = false;
			if(m_bNewChallenge) {
							
				SetInput(true);
				if(m_MouseScript) {
					m_MouseScript.SetAnswerButtonsActive(true);
				}
				m_fChallengeTime = 0.0f;
				ShowRightWrongTimerClock(false);
				
				NumpadScript numpad = (NumpadScript)m_RootObj.GetComponentInChildren(typeof(NumpadScript));
				if(numpad != null) {
					numpad.SetBlock(false, -1);
				}
				NextChallenge();
				if(m_bTimerDefaultStartUp && m_TimerScript != null) {
					m_bTimerDisp = true;
	                StartTimer();
				}
			}
			if(m_bDisplayScore) {
				m_GameMgr.DisplayScore();
			}
		}
		// Result display countdown: with m_fRwDisplayTime 1.0 and m_fFadeOutTime 0.5, cleanup and
		// fade-out start after 0.5 s, and at 0 s the completed overlay is hidden; the countdown
		// stops once it is negative.
		if(m_fChallengeCompletedDisplayTime >= 0f) {
			m_fChallengeCompletedDisplayTime -= Time.deltaTime;
			if (m_fChallengeCompletedDisplayTime <= m_fFadeOutTime && !m_bFadingOut) {
				// Start fade out animation
				CleanupChallenge(m_fFadeOutTime);
				
				m_GameMgr.FadeOutCorrectFalseTex();
				
				
				m_bFadingOut = true;
				
			}
			if(m_fChallengeCompletedDisplayTime <= 0f && m_bIsCompleted) {
				m_bIsCompleted = false;
				if((bool)m_GameMgr) {
					m_GameMgr.DisplayChallengeCompleted(false, false);
				}
				// With a wait requested, the next challenge opens only after the result display
				// ends; otherwise ChallengeCompleted has already set the flag.
				if(m_bWaitOnChallengeCompleted) {
					m_bNextFrameNewChallenge = true;
				}
			}
		}
		// Exit check runs last, since Exit destroys the root object the steps above use.
		if(m_bExitGame) {
			if(m_TimerScript != null) {
				m_TimerScript.FadeTimerOut();
			}
			Exit(true);
			return;
		}
	}
	
	/// <summary>
	/// Ends the current challenge; the returned time reflects any reset done during scoring, while
	/// GameMgr receives the elapsed time before that reset.
	/// </summary>
	public float ChallengeCompleted(bool correct, bool bWait) {
		ShowAnswers();
		
		NumpadScript numpad = (NumpadScript)m_RootObj.GetComponentInChildren(typeof(NumpadScript));
		if(numpad != null) {
			numpad.SetBlock(true, -1);
		}
		
		// Re-arms the fade-out that UpdateBase starts near the end of the result display.
		m_bFadingOut = false;
		m_bWaitOnChallengeCompleted = bWait;
		
		if(m_TimerScript != null) {
			m_TimerScript.StopTimer();
		}
		
		// Only games that do not start their timer by default hide it between challenges.
		if(!m_bTimerDefaultStartUp && m_bTimerDisp) {
			m_bTimerDisp = false;
			if(m_TimerScript != null) {
				m_TimerScript.FadeTimerOut();
			}
		}
		
		m_fTimerStartValue = 0f;
		
		SetInput(false);
		if(m_MouseScript) {
			m_MouseScript.SetAnswerButtonsActive(false);
		}
		if((bool)m_GameMgr) {
			m_bNewChallenge = m_GameMgr.ChallengeCompleted(m_fChallengeTime, correct);
			m_GameMgr.DisplayChallengeCompleted(true, correct);
		}
		
		
		m_fChallengeCompletedDisplayTime = m_fRwDisplayTime;
		m_bIsCompleted = true;
		
		if(!bWait) {
			m_bNextFrameNewChallenge = true;
		}
		
		if(m_bDefaultScoreCalculation) {
			CalculateTaskScore(correct);
		}
		else {
			// Counts every Stroop item not answered this round as a failure: 7 of 10 items
			// answered adds 3 failures and 75 penalty points.
			if(m_strGameIdent == "01_daily_stroop_test") {
				int diff = m_iStroopTotal;
				
				for(int i=diff; i<((StroopTestGameLogic)this).m_iMaxItems; i++) {
					m_ScoreData.iFailedTaskPenalty += m_iScoreValues[0];
					m_ScoreData.iFailedTasks += 1;
					m_iStroopTotal += 1;
				}
				m_fChallengeTime = 0f;
			}
		}
		
		AdjustDifficulty(correct);
		
		return m_fChallengeTime;
	}
	
	/// <summary>
	/// Stroop, counting and word memorization have their own rules; every other game uses the
	/// streak counter m_iGameSuccesses, positive for consecutive correct and negative for
	/// consecutive wrong answers.
	/// </summary>
	private void AdjustDifficulty(bool correct) {
		if(m_strGameIdent == "01_daily_stroop_test") {
			// A round with at most one miss raises difficulty, up to 5; otherwise a hit ratio of
			// 0.65 or less lowers it, down to 1 (6 of 10 gives 0.6 and lowers it). Counters then
			// reset for the next round.
			if(m_iStroopTotal <= (m_iStroopCorrect + 1) && m_iDifficulty < 5) {
				m_iDifficulty += 1;
				
				if(m_iDifficulty > m_iHighestDA) {
					m_iHighestDA = m_iDifficulty;
				}
			}
			else if(m_iDifficulty > 1) {
				float ratio = (float)m_iStroopCorrect / (float)m_iStroopTotal;
				if(ratio <= 0.65f) {
					m_iDifficulty -= 1;
				}
			}
			m_iStroopTotal = 0;
			m_iStroopCorrect = 0;
		} 
		else if(m_strGameIdent == "06_daily_counting_test") {
			// Only m_iHighestDA moves here, by one step within 1..5; m_iDifficulty is left
			// unchanged.
			if(correct) {
				if(m_iHighestDA < 5) {
					m_iHighestDA += 1;
				}
			}
			else {
				if(m_iHighestDA > 1) {
					m_iHighestDA -= 1;
				}
			}
		}
		else if(m_strGameIdent == "05_daily_word_memorization") {
			int answersize = ((WordMemorizationGameLogic)this).GetGridSize();
			// Hit ratio over the grid size: 0.5 or less lowers m_iHighestDA, 0.75 or more raises
			// it, within 1..5.
			float ratio = (float)m_ScoreData.iCorrectTasks / (float)answersize;
			
			if(ratio <= 0.5f && m_iHighestDA > 1){
				m_iHighestDA --;
			}
			else if (ratio >= 0.75f && m_iHighestDA < 5) {
				m_iHighestDA ++;
			}
		}
		else {
			if(correct) {
				int factor = 0;
				// Streak needed to step up: 2 while below the highest level reached, otherwise a
				// quarter of the quantity with a minimum of 3 (20 gives 5, 8 gives 3, and the -1
				// from a missing manager gives 3).
				if(m_iDifficulty < m_iHighestDA) {
					factor = 2;
				}
				else {
				factor = GetQuantity() / 4;
					if(factor < 3) {
						factor = 3;
				}
				}
				m_iGameSuccesses ++;
				if(m_iGameSuccesses >= factor) {
					if(m_iDifficulty < 5) {
						m_iDifficulty += 1;	
					}
					if(m_iDifficulty > m_iHighestDA) {
						m_iHighestDA = m_iDifficulty;
					}
					m_iGameSuccesses = 0;
				}
			}
			else {
				// A miss after a streak restarts the count at -1. At level 4 or 5 a drop needs
				// three misses in a row, at 3 two misses, and at 2 one miss; level 1 never drops.
				if(m_iGameSuccesses > 0) {
					m_iGameSuccesses = -1;
				}
				else {
					m_iGameSuccesses--;
				}
				if(m_iDifficulty >= 4 && m_iGameSuccesses == -3) {
					m_iGameSuccesses = 0;
					m_iDifficulty -= 1;
				}
				else if(m_iDifficulty == 3 && m_iGameSuccesses == -2) {
					m_iGameSuccesses = 0;
					m_iDifficulty -= 1;
				}
				else if(m_iDifficulty == 2) {
					m_iGameSuccesses = 0;
					m_iDifficulty -= 1;
				}
			}
		}
	}
	
	int m_iStroopCorrect;
	int m_iStroopTotal;

	/// <summary>
	/// Adds one answer to the score record. A non-empty "curve_start" parameter for the current
	/// difficulty replaces the point where the time bonus begins to fall.
	/// </summary>
	public void CalculateTaskScore(bool bCorrect){
		Debug.Log("calculate task score");
		string cs = HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "curve_start");
		if(cs != string.Empty) {
			m_fCurveBegin = (float)(System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "curve_start"), m_CultureInfo));
		}
		bool bScoreMulti = false;
		if(m_strGameIdent == "01_daily_stroop_test") {
			
			// Stroop items count toward a round; the round time and time bonus are counted only on
			// its last item.
			if(bCorrect) {
				m_iStroopCorrect += 1;
			}
			m_iStroopTotal += 1;
			if(m_iStroopTotal == ((StroopTestGameLogic)this).m_iMaxItems) {
				m_bTimeBonus = true;
				m_ScoreData.fTimeUsed += m_fChallengeTime;
			}
			else {
				m_bTimeBonus = false;
			}
			bScoreMulti = true;
		}
		
		
		if(!bScoreMulti) {
			m_ScoreData.fTimeUsed += m_fChallengeTime;
		}
		int iGainedPoints = m_iScoreValues[m_iDifficulty];
		int iTimeBonus = 0;
		if(bCorrect || bScoreMulti) {
			if(m_bTimeBonus) {
				if(bScoreMulti) {
					// Stroop bonus is based on the points of every correct item in the round, and
					// it is awarded even when the last item is wrong.
					iGainedPoints = m_iScoreValues[m_iDifficulty] * m_iStroopCorrect;
				}
				// Linear bonus: with 50 points, curve start 1 s and curve duration 10 s, 0.5 s
				// gives (int)48.75 = 48, and 5.5 s gives 47.5 - 47.5/9*4.5 = 23; past the duration
				// it clamps to 0.
				if(m_fChallengeTime <= m_fCurveBegin) {
					float delta = iGainedPoints - iGainedPoints*TRESHOLD_HIGH;
					float m = delta / m_fCurveBegin * m_fChallengeTime;
					iTimeBonus = (int)(iGainedPoints - m);
					m_ScoreData.iTimeBonus += iTimeBonus;
				}
				else {
					float time = m_fChallengeTime - m_fCurveBegin;
					float duration = m_fCurveDuration - m_fCurveBegin;
					float high = iGainedPoints * TRESHOLD_HIGH;
					float timebonus = high - high / duration * time;
					if(timebonus <= 0) {
						timebonus = 0;
					}
					iTimeBonus = (int)timebonus;
					m_ScoreData.iTimeBonus += iTimeBonus;
				}
			}
			if(bCorrect) {
				// Resets to the per-item value, so the Stroop multiplication affects only the
				// bonus, not the correct-task points.
				iGainedPoints = m_iScoreValues[m_iDifficulty];
				m_ScoreData.iCorrectTaskPoints += iGainedPoints;
				m_ScoreData.iCorrectTasks += 1;
			}
		}
		if (!bCorrect) {
			m_ScoreData.iFailedTaskPenalty += m_iScoreValues[0];
			m_ScoreData.iFailedTasks += 1;
		}
		// Word memorization recomputes the totals as absolute values from the grid instead of
		// adding to them.
		if(m_strGameIdent == "05_daily_word_memorization") {
			m_ScoreData.fTimeUsed = m_fChallengeTime;
			m_ScoreData.iFailedTasks = ((WordMemorizationGameLogic)this).GetGridSize() - m_ScoreData.iCorrectTasks;
			m_ScoreData.iFailedTaskPenalty = m_iScoreValues[0] * m_ScoreData.iFailedTasks;

			if(!bCorrect) {
				// Bonus per correct word uses the average time per correct answer. Beyond the
				// curve start it falls along a square-root curve from 95% toward 1% at the curve
				// duration: 50 points, 1 s start, 10 s duration and 5.5 s average give 14 per
				// word. With no correct words and positive time the average is infinite and the
				// bonus clamps to 0.
				float ctp = m_fChallengeTime / m_ScoreData.iCorrectTasks;
				if(ctp <= m_fCurveBegin) {
					float delta = iGainedPoints - iGainedPoints*TRESHOLD_HIGH;
					float m = delta / m_fCurveBegin * ctp;
					iTimeBonus = (int)(iGainedPoints - m);
					
					m_ScoreData.iTimeBonus = iTimeBonus * m_ScoreData.iCorrectTasks;
				}
				else {
					float high = iGainedPoints * TRESHOLD_HIGH;
					float low = iGainedPoints * TRESHOLD_LOW;
					float diff = low - high;
					m_fCurveParam = diff / Mathf.Pow(m_fCurveDuration - m_fCurveBegin, 0.5f);
					float timebonus = m_fCurveParam * Mathf.Pow(ctp - m_fCurveBegin, 0.5f) + high;
					if(timebonus <= 0) {
						timebonus = 0;
					}
					iTimeBonus = (int)timebonus;
					m_ScoreData.iTimeBonus = (int)(timebonus) * m_ScoreData.iCorrectTasks;
				}
				m_GameMgr.UpdateProgressionDisplay(1);
			}
		}
		else if(!bScoreMulti) {
			// Other games reset the challenge time once it has been added to the time used.
			m_fChallengeTime = 0f;
		}
	}
	
	/// <summary>
	/// Scales the stored totals in place to a 14-task basis, then clamps the total at 0; Stroop
	/// uses its total item count instead of the quantity.
	/// </summary>
	public int RetrieveGenericHighscore(ref bg_ScoreData scoreData){
		if(m_strGameIdent == "01_daily_stroop_test") {
			m_fScoreMultiplier = 14f / ((StroopTestGameLogic)this).m_iTotalMaxItems;
		}
		m_ScoreData.iCorrectTaskPoints = (int)(m_ScoreData.iCorrectTaskPoints * m_fScoreMultiplier);
		m_ScoreData.iTimeBonus = (int)(m_ScoreData.iTimeBonus * m_fScoreMultiplier);
		m_ScoreData.iFailedTaskPenalty = (int)(m_ScoreData.iFailedTaskPenalty * m_fScoreMultiplier);
		m_ScoreData.iTotalScore = m_ScoreData.iCorrectTaskPoints + m_ScoreData.iTimeBonus - m_ScoreData.iFailedTaskPenalty;
		if(m_ScoreData.iTotalScore < 0)
			m_ScoreData.iTotalScore = 0;
		scoreData = m_ScoreData;
		return m_ScoreData.iTotalScore;
	}
	
	/// <summary>
	/// Without score display, the exit happens on the next UpdateBase; with it, the score is shown
	/// when a deferred challenge step runs there, and the timer stops.
	/// </summary>
	public void MarkForExit(bool bScoreDisplay) {
		if(!bScoreDisplay)
			m_bExitGame = true;
		else {
			m_bDisplayScore = true;
			if(m_TimerScript!=null)
			{
				m_bTimerDisp = false;
				m_TimerScript.FadeTimerOut();
				m_TimerScript.StopTimer();
			}
		}	
	}
	
	/// <summary>
	/// Timer duration is reset with a null owner before the root object is destroyed, and the
	/// control center swish is enabled again.
	/// </summary>
	public void DestroyGame() {
		if(m_bTimerDisp) {
			m_TimerScript.FadeTimerOut();
			SoundManager.StopSound("bg_sfx_19_ui_ticktack");
		}
		m_SceneRoot = null;
		if(m_TimerScript != null) {
			m_TimerScript.SetTimerDuration(1f,null);
		}
		Object.Destroy(m_RootObj);
		m_RootObj = null;
		
		GameObject CC = HelperFunctions.GetControlCenterObj();
		WS_ControlCenter ws_cc = (WS_ControlCenter)CC.GetComponent("WS_ControlCenter");
		if(ws_cc != null) {
			ws_cc.EnableSwish(true);	
		}
	}
	
	/// <summary>
	/// Order matters: looping sounds stop and the control center is told before the game objects
	/// go. An irregular exit also clears the GameMgr references held by the result screen and game
	/// setup, then unloads unused assets.
	/// </summary>
	public override void Exit(bool bRegular) {
		StopLoopingSounds();
		
		GameObject CC = HelperFunctions.GetControlCenterObj();
		if(CC) {
			CC.SendMessage("LeaveGame", bRegular);
		}
		
		DestroyGame();
		
		if(!bRegular) {
			m_GameMgr.GetResultScreenScript().SetGameMgr(null);
			WS_ControlCenter ws_cc = (WS_ControlCenter)CC.GetComponent("WS_ControlCenter");
			ws_cc.m_GameSetup.SetGameMgr(null);
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Forced exit sends a different control center message and hides the result screen instead of
	/// clearing references.
	/// </summary>
	public void KillExit() {
		StopLoopingSounds();
		
		GameObject CC = HelperFunctions.GetControlCenterObj();
		if(CC) {
			CC.SendMessage("LeaveGameAfterKill");
		}
		m_GameMgr.GetResultScreenScript().HideScreen();
		DestroyGame();
		
	}
	
	public int GetDifficulty() {
		return m_iDifficulty;
	}
	
	/// <summary>
	/// Both values index m_iScoreValues during scoring, so keep them within 0..5.
	/// </summary>
	public void SetDifficulty(int iDifficulty, int iHighestDA) {
		m_iHighestDA = iHighestDA;
		m_iDifficulty = iDifficulty;
	}
	
	/// <summary>
	/// Reads the quantity through m_GameMgr, so SetGameMgr must come first; quantity 7 gives a
	/// multiplier of 2. The curve start is loaded at difficulty 0 here and refined per difficulty
	/// at scoring.
	/// </summary>
	public void SetGameIdent(string strIdent) {
		m_strGameIdent = strIdent;
		GameObject CC = HelperFunctions.GetControlCenterObj();
		if(CC) {
			m_fScoreMultiplier = 14f / m_GameMgr.GetQuantity();
		}
		string cs = HelperFunctions.GetGameplayParam(m_strGameIdent, 0, "curve_start");
		if(cs != string.Empty) {
			m_fCurveBegin = (float)(System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, 0, "curve_start"), m_CultureInfo));
		}
	}
	
	/// <summary>
	/// Returns -1 when no manager is set.
	/// </summary>
	public int GetQuantity() {
		if(m_GameMgr == null) {
			Debug.Log("failed to get Quantity");
			return -1;
		}
		return m_GameMgr.GetQuantity();
	}
	
	public void SetGameMgr(GameMgr gm) {
		m_GameMgr = gm;
	}
	
	public void SetRightAnswer(string strAnswer) {
		m_GameMgr.SetRightAnswer(strAnswer);
	}
	
	public string GetGameIdent() {
		return m_strGameIdent;
	}
	
	/// <summary>
	/// Reads "timer_duration" for the current difficulty; zero or less leaves the timer idle. A
	/// positive duration also becomes the curve duration, so the time bonus reaches zero when the
	/// timer runs out. The fade-in happens only once per game.
	/// </summary>
	public void StartTimer()
    {
        if (m_TimerScript == null)
        {
            return;
        }
        m_fTimerStartValue = (float)(System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"timer_duration"), m_CultureInfo));
		m_fTimerValue = m_fTimerStartValue;
		if(m_fTimerValue > 0) {	
			m_TimerScript.SetTimerDuration(m_fTimerValue, this);
			if(m_bTimerDefaultStartUp && !m_bTimerInitialized) {
				m_bTimerInitialized = true;
				m_TimerScript.FadeTimerIn();
			}
            m_TimerScript.StartTimer();
			m_bTimerDisp = true;
		}
		if(m_fTimerStartValue > 0) {
			m_fCurveDuration = m_fTimerStartValue;
		}
		m_fChallengeTime = 0f;
    }
	/// <summary>
	/// Toggles the timeout clock child of the right/wrong icon, if it exists.
	/// </summary>
	public void ShowRightWrongTimerClock(bool flag) {
		if(m_GameMgr != null && m_GameMgr.m_RightWrongIcon != null) {
			Transform clock = m_GameMgr.m_RightWrongIcon.Find("Icon_TimeOut");
			if(clock != null) {
				clock.renderer.enabled = flag;
			}
		}
	}
	
	public void ShowTimer(bool bShow) {
		if(m_TimerScript != null) {
			m_TimerScript.ShowTimer(bShow);
		}
	}
	
	
	/// <summary>
	/// Unity GUI callback, forwarded to the overridable per-game hook.
	/// </summary>
	public void OnGUI() {
		OnGameGUI();
	}
	
	public virtual void OnGameGUI() {
	}
	
	public virtual void ShowAnswers() {
	}
	
	
	WS_STATE m_CurrentGameState;
	
	/// <summary>
	/// May be assigned in the inspector; otherwise UpdateBase finds it by object name.
	/// </summary>
	public WS_Timer m_TimerScript;

}
