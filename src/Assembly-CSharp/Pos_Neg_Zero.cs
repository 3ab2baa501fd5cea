/*
 * Poses a random sum of signed whole numbers and asks whether it is positive, negative or zero.
 * NextChallenge builds sums until one matches a drawn answer and stores that answer's index in
 * m_iAnswer, which ButtonDown and ShowAnswers then read.
 */
using UnityEngine;

public class Pos_Neg_Zero : GameLogicBase {
	
	// positive, negative, zero: the buttons' callback params are their indices
	public ButtonScript[] m_AnswerButtons;
	public TextMesh m_SumText;
	
	/// <summary>
	/// Index order here is the answer index: it must match the buttons' callback params and the
	/// mapping where m_iAnswer is set.
	/// </summary>
	string[] m_strAnswerKeys = {"positive", "negative", "zero"};
	int m_iAnswer;
	
	public override void PrepareGame() {
		for(int i=0; i<m_AnswerButtons.Length; i++) {
			m_AnswerButtons[i].SetButtonText(HelperFunctions.GetLocalization().GetLocalized(m_strAnswerKeys[i], m_strGameIdent));
		}
	}
	
	public override void StartGame() {
		NextChallenge();
	}
	
	public override void Pause() {
	}
	public override void Resume() {
	}
	
	public override void NextChallenge() {
		int iTerms = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "terms"));
		int iMaxNumber = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "max_number"));
		// each answer as often: sums are made until one gives the drawn answer
		int iWanted = HelperFunctions.GetRandomNumber(0, 3);
		string strSum;
		do {
			int iResult = 0;
			strSum = string.Empty;
			for(int i=0; i<iTerms; i++) {
				// Max is exclusive, so each term runs from 1 to max_number: 5 gives 1 to 5.
				int iNumber = HelperFunctions.GetRandomNumber(1, iMaxNumber + 1);
				if(HelperFunctions.GetRandomNumber(0, 2) == 0) {
					iResult += iNumber;
					// A leading term has no sign when added and a bare minus when subtracted: +3,
					// -5, +2 reads "3 - 5 + 2".
					strSum += (i == 0 ? "" : " + ") + iNumber;
				}
				else {
					iResult -= iNumber;
					strSum += (i == 0 ? "-" : " - ") + iNumber;
				}
			}
			// The sum 3 - 5 + 2 is 0, giving index 2 (zero).
			m_iAnswer = iResult > 0 ? 0 : (iResult < 0 ? 1 : 2);
		} while(m_iAnswer != iWanted);
		
		m_SumText.text = strSum;
		for(int i=0; i<m_AnswerButtons.Length; i++) {
			// Clears the right or wrong marks left by the last answer.
			m_AnswerButtons[i].SetNormalTex();
		}
	}
	
	public override void ButtonDown(string strIdent, string strParam) {
		int iPressed = System.Convert.ToInt32(strParam);
		m_AnswerButtons[iPressed].SetTrueFalseTex(iPressed == m_iAnswer);
		ChallengeCompleted(iPressed == m_iAnswer, true);
	}
	
	public override void ButtonRelease(string strIdent, string strParam) {
	}
	
	public override void ShowAnswers() {
		m_AnswerButtons[m_iAnswer].SetTrueFalseTex(true);
	}
	
	public override void CleanupChallenge(float fTime) {
		m_SumText.text = string.Empty;
	}
}
