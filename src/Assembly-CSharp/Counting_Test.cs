/*
 * Runs a timed counting challenge in which the player presses a button once they think a set
 * number has been reached, and the result depends on the elapsed time. SetupChallenge resets the
 * state, shows the announcement and starts the clock. ButtonDown compares the elapsed time with a
 * difficulty threshold and sets a success or failure flag. Update acts on that flag on its next
 * frame, recolours the timer and reports the result through ChallengeCompleted.
 */
using UnityEngine;

public class Counting_Test : GameLogicBase {
	
	/// <summary>
	/// Gates ButtonDown; cleared once a result is handled, so later presses are ignored until the
	/// next setup.
	/// </summary>
	bool m_bContinue;
	
	bool m_bSuccess;
	bool m_bFailure;
	bool m_bRunning;
	/// <summary>
	/// Keeps the ten-second pulse from restarting on every frame of the same whole second.
	/// </summary>
	bool m_bPulsate;
	const float TEXT_DISPLAY_TIME = 1.5f;
	const float BUTTON_HIDE_TIME = 2.0f;
	
	int m_iCount;
	
	/// <summary>
	/// Minimum elapsed seconds for success; it also scales the message bands in ButtonDown.
	/// </summary>
	float m_fTreshold;
	
	public TextMesh m_TextAnnounce;
	
	public ButtonScript m_DoneButton;
	public TextMesh m_Timer;
	private float m_fTimer;
	public AnimScaling m_CounterPulsating;
	public AnimScaling m_ButtonScaleIn;
	public AnimScaling m_ButtonScaleOut;
	public AnimScaling m_CounterScaleIn;
	public AnimScaling m_CounterScaleOut;
	public AnimFading m_ButtonFadingIn;
	public AnimFading m_ButtonFadingOut;
	
	public Font m_FontBlack;
	public Font m_FontRed;
	public Font m_FontGreen;
	
	public Transform m_ResultBox;
	public TextMesh m_ResultText;
	public Transform m_InAncor;
	public Transform m_OutAncor;
	public Transform m_RightWrongIconTransform;
	

	/// <summary>
	/// Handles at most one of success or failure per frame. Both branches clear the flags, so
	/// ChallengeCompleted fires only once per result.
	/// </summary>
	void Update () {
		if ( m_bSuccess ) {
			m_bSuccess = false;
			m_bContinue = false;
			m_Timer.font = m_FontGreen;
            m_Timer.renderer.material = m_FontGreen.material;
            m_Timer.renderer.material.color = Color.green;
			m_bRunning = false;
			ChallengeCompleted(true,true);
			
		}
		else if ( m_bFailure ) {
			m_bFailure = false;
			m_bContinue = false;
			m_bRunning = false;
			m_Timer.font = m_FontRed;
            m_Timer.renderer.material = m_FontRed.material;
            m_Timer.renderer.material.color = Color.red;
			ChallengeCompleted(false,true);
			m_RightWrongIconTransform.position = m_InAncor.position;
		}
		if(m_bRunning) {
			// Formats the time as mm:ss with zero padding, e.g. 75.4 seconds gives mins 1, secs
			// 15, shown as "01:15".
			int mins = (int)(m_fChallengeTime / 60);
			int secs = (int)(m_fChallengeTime) % 60;
			m_Timer.text = string.Empty;
			if (mins < 10) {
                m_Timer.text = "0";
            }
			m_Timer.text = m_Timer.text + mins + ":";
			if (secs < 10) {
                m_Timer.text += "0";
            }
			m_Timer.text += secs;
			
			// Fires when the whole-second time is a multiple of ten, including 0. The flag resets
			// only after that second has passed.
			if ( ((int)m_fChallengeTime) % 10 == 0 && !m_bPulsate) {
				m_CounterPulsating.StartAnimation();
				m_bPulsate = true;
			}
			else if( ((int)m_fChallengeTime) % 10 != 0 ) {
				m_bPulsate = false;
			}
			// Five minutes without a press counts as a failure, handled on the next frame.
			if (m_fChallengeTime >= 300) {
				m_bFailure = true;
			}
		}
	}
	
	public override void PrepareGame () {
		m_fTreshold = (float)(System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty ,"treshold")));
		// The curve duration is five times the threshold, e.g. a threshold of 4 gives 20.
		m_fCurveDuration = m_fTreshold * 5;
		m_bContinue = false;
		m_bTimerDefaultStartUp = false;
	}
      
	public override void StartGame() {
		SetupChallenge();
	}
	
	public override void Pause() {
		HelperFunctions.ActivateRecursively(m_RootObj,false);
	}
	public override void Resume() {
		HelperFunctions.ActivateRecursively(m_RootObj,true);
	}
	
	public override void NextChallenge() {
		SetupChallenge();
	}
	
	void SetupChallenge() {
		TextMesh timerLabel = (TextMesh)m_Timer.GetComponent("TextMesh");
		timerLabel.text = "00:00";
		m_Timer.font = m_FontBlack;
		m_Timer.renderer.material = m_FontBlack.material;
        m_Timer.renderer.material.color = new Color(45f/255f,57f/255f,83f/255f);
		DisplayChallenge();
		m_bSuccess = false;
		m_bFailure = false;
		m_bContinue = true;
		m_bRunning = true;
		m_ResultBox.renderer.enabled = false;
        m_TextAnnounce.renderer.enabled = true;
		m_RightWrongIconTransform.position = m_OutAncor.position;
		
		m_CounterScaleIn.StartAnimation();
		m_ButtonScaleIn.StartAnimation();
		m_ButtonFadingIn.StartAnimation();
		
		m_DoneButton.SetNormalTex();
	}
	
	
	void DisplayChallenge() {
		
		// The target number and the threshold both come from the gameplay params for the current
		// difficulty.
		m_iCount = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "number"));
		string announce = HelperFunctions.GetLocalization().GetLocalized("announcement", m_strGameIdent);
		announce = announce.Replace("[game_desc_counting_number]", ""+m_iCount);
		m_TextAnnounce.text = announce;
	}
	
	public override void ButtonDown(string strIdent, string strParam) {
		if(!m_bContinue) {
			return;
		}
		
		// If the clock is stopped while input is allowed, the first press restarts timing from
		// zero and is not scored.
		if(!m_bRunning) {
			m_bRunning = true;
			m_fChallengeTime = 0f;
			return;
		}
        m_TextAnnounce.renderer.enabled = false;
		
		// A press at or before the threshold counts as too fast. Equality is a failure.
		if(m_fChallengeTime <= m_fTreshold) {
			m_bFailure = true;			
			m_DoneButton.SetTrueFalseTex(false);
			HelperFunctions.LogNote("Failure with " + m_fChallengeTime + " seconds. Treshold = " + m_fTreshold);
			m_ResultBox.renderer.enabled = true;
			m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("too_fast_message", m_strGameIdent);
		}
		else {
			m_ResultBox.renderer.enabled = true;
            m_bSuccess = true;
			// Message bands are multiples of the threshold. With a threshold of 10, 14 s gives
			// final_msg_0 (below 15), 25 s gives final_msg_2 (below 30), and 40 s or more gives
			// final_msg_4.
			if(m_fChallengeTime < m_fTreshold * TEXT_DISPLAY_TIME) {
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_0", m_strGameIdent);
			}
			else if(m_fChallengeTime < m_fTreshold * 2.0f) {
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_1", m_strGameIdent);
			}
			else if(m_fChallengeTime < m_fTreshold * 3.0f) {
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_2", m_strGameIdent);
			}
			else if(m_fChallengeTime < m_fTreshold * 4.0f) {
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_3", m_strGameIdent);
			}
			else {
				m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_4", m_strGameIdent);
			}
			
			m_DoneButton.SetTrueFalseTex(true);
		}
	}
	
	public override void ButtonRelease(string strIdent, string strParam) {
	}
	
	
	/// <summary>
	/// Runs the outgoing scale and fade animations over the given time.
	/// </summary>
	public override void CleanupChallenge(float fTime) {
	
		m_ButtonScaleOut.m_fDuration = fTime;
		m_ButtonFadingOut.m_fDuration = fTime;
		m_CounterScaleOut.m_fDuration = fTime;
		m_CounterScaleOut.StartAnimation();
		m_ButtonScaleOut.StartAnimation();
		m_ButtonFadingOut.StartAnimation();
	}
	
}
