/*
 * Runs a rock-paper-scissors reaction challenge on top of GameLogicBase. Each NextChallenge reads
 * weights for nine win conditions from the gameplay parameters of the current difficulty, picks
 * one condition by weighted random choice, shows one or two hand symbols with an instruction text,
 * and animates the scene in. ButtonDown checks the pressed symbol against that condition with
 * CheckResult, which relies on the cyclic CompareItems ordering, and input stays locked until the
 * next challenge. ShowAnswers marks buttons using GetCorrectButtonIndex and the recorded wrong
 * press; a symbol id is always one above its button index.
 */
using UnityEngine;
using System;

public class RockPaperScissorGameLogic : GameLogicBase
{
    /// <summary>
    /// Drawn win condition; its value plus one is its slot in m_iChances.
    /// </summary>
    private int m_iWinCondition;
    /// <summary>
    /// 1 shows only the first hand, 2 shows both; set from the drawn condition.
    /// </summary>
    private int m_iSymbolCount;    
    private int m_iIcon1ID;
    private int m_iIcon2ID;
    /// <summary>
    /// Symbols of the previous challenge, so a slot never repeats its symbol back to back;
    /// StartGame sets them to -2 so the first draw is unrestricted.
    /// </summary>
    private int m_iOldIconID1;
    private int m_iOldIconID2;
    public Texture mat1;
    public Texture mat2;
    public Texture mat3;
    public Texture mat2_jap;    
    
    /// <summary>
    /// Left-hand textures indexed by symbol id minus one; StartGame copies entry 3 over entry 1 for
    /// Japanese, so the array needs at least four entries.
    /// </summary>
    public Texture[] mat_left;
    
    /// <summary>
    /// Right-hand counterpart of mat_left, with the same indexing and Japanese substitution.
    /// </summary>
    public Texture[] mat_right;
    
    public GameObject m_plane2;
    public GameObject m_plane1;
    public GameObject m_plane2_refl;
    public GameObject m_plane1_refl;
    
    public TextMesh m_txtAnnounceWinCondition;
    
    public Font m_DefaultFont;
    
    /// <summary>
    /// Weights for the nine win conditions, one slot per condition at its value plus one.
    /// </summary>
    private int[] m_iChances = new int[9];
    
    public AnimScaling m_ButtonScaleIn;
    public AnimScaling m_ButtonScaleOut;
    public AnimFading m_ButtonFadeIn;
    public AnimFading m_ButtonFadeOut;
    
    public AnimScaling m_TextScaleIn;
    public AnimScaling m_TextScaleOut;
    
    public AnimRotation m_LeftHandRotation;
    public AnimPosition m_HandLeftMoveIn;
    public AnimPosition m_HandLeftMoveInRefl;
    public AnimPosition m_HandLeftMoveOut;
    public AnimPosition m_HandLeftMoveOutRefl;
    
    public AnimRotation m_RightHandRotation;
    public AnimPosition m_HandRightMoveIn;
    public AnimPosition m_HandrightMoveInRefl;
    public AnimPosition m_HandrightMoveOut;
    public AnimPosition m_HandRightMoveOutRefl;

    public ButtonScript [] m_ButtonScripts;
    
    /// <summary>
    /// Button index of a wrong press in the current challenge, or -1; ShowAnswers marks it false.
    /// </summary>
    private int m_iFalseCorrectButtonIndex;
    /// <summary>
    /// True while the current challenge still accepts a press.
    /// </summary>
    private bool isActive;
    
    public static string s_roboarmleft = "7+22";
    public static string s_bird3 = "Fsl28"; 
        
    private void Update()
    {
    }

    public override void PrepareGame()
    {
    }
    
    public override void StartGame()
    {
        // The Japanese locale swaps in alternative textures for the second symbol: mat2, slot 1 of
        // both hand arrays, and the icon of button 1.
        if(HelperFunctions.GetLocalization().GetLocaName() == "jap")
        {
            mat2 = mat2_jap;
            mat_left[1] = mat_left[3];
            mat_right[1] = mat_right[3];
            
            m_ButtonScripts[1].SetButtonIconTex(mat2_jap);
        }
        
        // -2 matches no drawn symbol, so the first SetDisplayIcons draws freely.
        m_iIcon1ID = m_iIcon2ID = 0;
        m_iOldIconID1 = m_iOldIconID2 = -2;
        
        NextChallenge();
        
    }
    
    public override void Pause()
    {
    }
    
    public override void Resume()
    {
    }
    
    public override void NextChallenge()
    {  
        // Resets all three buttons to their normal texture before input reopens for the new
        // challenge.
        for (int i = 0; i < 3; i++)
        {
            m_ButtonScripts[i].SetNormalTex();
        }

        isActive = true;
        
        //Calculate the weightage aadded for all probabilities   
        m_iChances[(int)WinCondition.LOSE + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"lose"));
        m_iChances[(int)WinCondition.DRAW + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"draw"));
        m_iChances[(int)WinCondition.WIN + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"win"));
        
        m_iChances[(int)WinCondition.WIN_W + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"win_winner"));
        m_iChances[(int)WinCondition.WIN_L + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"win_loser"));
        m_iChances[(int)WinCondition.LOSE_W + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"lose_winner"));
        m_iChances[(int)WinCondition.LOSE_L + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"lose_loser"));
        m_iChances[(int)WinCondition.LOSE_ALL + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"lose_all"));
        m_iChances[(int)WinCondition.WIN_ALL + 1] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,"win_all"));
        
        // Sums the nine weights just read.
        int weightsTotal = 0;
        for (int i = 0; i < m_iChances.Length; i++)
        {
            weightsTotal += m_iChances[i];
        }
        
        //Get the random number
       
        int winIndex = HelperFunctions.GetRandomNumber(0, weightsTotal) + 1;
            
        // Walks the running sum until it reaches the drawn index and takes that slot minus one as
        // the condition; e.g. with slot weights 1, 1, 2 and the rest 0, a draw of 3 passes sums 1
        // and 2, stops at 4 in slot 2, and gives condition 1.
        weightsTotal = 0;
            
        for(int i = 0; i < m_iChances.Length ; i++)
        {
            weightsTotal += m_iChances[i];
            if(weightsTotal >= winIndex)
            {
                m_iWinCondition = i - 1;
                break;
            }
        }        
        
        // Conditions above 1 use both hands; the rest use only the first.
        m_iSymbolCount = 1;
        
        if(m_iWinCondition > 1 ) //Win condition is set to win, lose , win_(w/l), lose_(w/l)
        {
            m_iSymbolCount = 2;
        }
        
        // Clears the last wrong press before the new symbols and text are set and the scene
        // animates in.
        m_iFalseCorrectButtonIndex = -1;
        SetDisplayIcons();        
        SetWinConditionText();
        FadeInScene();
    }
    
    public override void ButtonDown(string ident, string strArg)
    {
        // Presses after the first are ignored, because CheckResult clears isActive; the bool
        // result of CheckResult is passed on to the base ChallengeCompleted.
        if(isActive)
        {
            if(strArg.Equals("rock"))
            {
                ChallengeCompleted(CheckResult((int)ButtonState.ROCK),true);
            }
            else if(strArg.Equals("paper"))
            {
                ChallengeCompleted(CheckResult((int)ButtonState.PAPER),true);
            }
            else if(strArg.Equals("scissors"))
            {
                ChallengeCompleted(CheckResult((int)ButtonState.SCISORRS),true);
            }
        }
    }
    
    public override void ButtonRelease(string strIdent, string strCallback)
    {
    }
    
    /// <summary>
    /// Decides whether the pressed symbol meets the drawn condition; a wrong press is stored as the
    /// button index one below the symbol id.
    /// </summary>
    private bool CheckResult(int buttonState)
    {
        int result;
        bool retVal = false;
        
            int smallerIconID;
            int largerIconID;
        result = CompareItems(m_iIcon1ID,m_iIcon2ID);
        
        //The comparison works only in one direction (larger if smaller is the input)
        //So if we are always passing it the larger value of the two we solve it in a more
        //generic manner
        
        if(result>0)//Icon1 is larger
        {
            smallerIconID = m_iIcon2ID;
            largerIconID = m_iIcon1ID;
        }
        else
        {            
            smallerIconID = m_iIcon1ID;
            largerIconID = m_iIcon2ID;
        }
        
        // The _W cases test against the stronger of the two shown symbols and the _L cases against
        // the weaker; e.g. icons 1 and 3 give CompareItems 1, so 1 counts as larger. LOSE_ALL
        // accepts a symbol beating neither icon, WIN_ALL one losing to neither, and the default
        // case needs the comparison against the first icon to equal the condition value itself.
        switch(m_iWinCondition)
        {
            case (int)WinCondition.WIN_W: 
                if(CompareItems(buttonState,largerIconID)==(int)WinState.WIN)
                {
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
            case (int)WinCondition.WIN_L: 
                if(CompareItems(buttonState,smallerIconID)==(int)WinState.WIN)
                {                    
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
            case (int)WinCondition.LOSE_W:
                if(CompareItems(buttonState,largerIconID)==(int)LoseState.LOSE)
                {
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
            case (int)WinCondition.LOSE_L: 
                if(CompareItems(buttonState,smallerIconID)==(int)LoseState.LOSE)
                {
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
            case (int)WinCondition.LOSE_ALL: 
                if(
                    (CompareItems(buttonState,m_iIcon1ID)!=(int)WinState.WIN)
                    &&(CompareItems(buttonState,m_iIcon2ID)!=(int)WinState.WIN)
                   )
                {
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
            case (int)WinCondition.WIN_ALL: 
                if(
                    (CompareItems(buttonState,m_iIcon1ID)!=(int)LoseState.LOSE)&&
                    (CompareItems(buttonState,m_iIcon2ID)!=(int)LoseState.LOSE)
                   )
                {
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
            default: 
                if(CompareItems(buttonState,m_iIcon1ID)==m_iWinCondition)
                {
                    MyChallengeCompleted(true);
                    retVal = true;
                }
                else
                {
                    m_iFalseCorrectButtonIndex = buttonState-1;
                    MyChallengeCompleted(false);
                    retVal = false;
                }
                break;
        };
        
        return retVal;
    }
    
    /// <summary>
    /// Mirrors CheckResult by trying each symbol id from 1 to SCISORRS and returning id minus one;
    /// the single-target cases stop at the first hit, while LOSE_ALL and WIN_ALL keep looping and
    /// return the last match. Returns 0 when nothing matches.
    /// </summary>
    private int GetCorrectButtonIndex()
    {
        int result;
        int retVal = 0;
        int smallerIconID;
        int largerIconID;
        
        result = CompareItems(m_iIcon1ID,m_iIcon2ID);
        
        //The comparison works only in one direction (larger if smaller is the input)
        //So if we are always passing it the larger value of the two we solve it in a more
        //generic manner
        
        if(result>0)//Icon1 is larger
        {
            smallerIconID = m_iIcon2ID;
            largerIconID = m_iIcon1ID;
        }
        else
        {            
            smallerIconID = m_iIcon1ID;
            largerIconID = m_iIcon2ID;
        }
        
        switch(m_iWinCondition)
        {
            case (int)WinCondition.WIN_W: 
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if(CompareItems(i,largerIconID)== (int)WinState.WIN)
                    {
                        retVal = i-1;
                        break;
                    }
                }
                break;
            case (int)WinCondition.WIN_L: 
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if(CompareItems(i,smallerIconID)== (int)WinState.WIN)
                    {
                        retVal = i-1;
                        break;
                    }
                }
                break;
            case (int)WinCondition.LOSE_W:
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if(CompareItems(i,largerIconID)== (int)LoseState.LOSE)
                    {
                        retVal = i-1;
                        break;
                    }
                }
                break;
            case (int)WinCondition.LOSE_L: 
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if(CompareItems(i,smallerIconID)== (int)LoseState.LOSE)
                    {
                        retVal = i-1;
                        break;
                    }
                }
                break;
            case (int)WinCondition.LOSE_ALL: 
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if((CompareItems(i,m_iIcon1ID)!=(int)WinState.WIN)&&
                            (CompareItems(i,m_iIcon2ID)!=(int)WinState.WIN))
                    {
                        retVal = i-1;    
                    }
                }
                break;
            case (int)WinCondition.WIN_ALL: 
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if((CompareItems(i,m_iIcon1ID)!=(int)LoseState.LOSE)&&
                            (CompareItems(i,m_iIcon2ID)!=(int)LoseState.LOSE))
                    {
                        retVal = i-1;    
                    }
                }
                break;
            default: 
                for(int i=1; i<=(int)ButtonState.SCISORRS; i++)
                {
                    if(CompareItems(i,m_iIcon1ID)==m_iWinCondition)
                    {
                        retVal = i-1;
                        break;
                    }
                }
                break;
        };
        
        return retVal;
    }
    
    /// <summary>
    /// Only closes input until NextChallenge reopens it.
    /// </summary>
    private void MyChallengeCompleted(bool flag)
    {
        isActive = false;
    }
    
    // +1 is lhs is bigger , -1 if rhs is bigger else 0
    private int CompareItems(int LHS, int RHS)
    {
        // Plain difference of the ids, with the wrap-around gap of 2 flipped so the order is
        // cyclic: 2 beats 1, 3 beats 2 and 1 beats 3 (1 - 3 = -2 becomes +1).
        int result = LHS-RHS;
        
        if(result == -2)
        {
            result = 1;
        }
        else if(result == 2)
        {
            result = -1;
        }
        
        return result;
    }
    
    
    
    /// <summary>
    /// Picks the localized instruction for the drawn condition; a value outside the nine cases
    /// leaves the previous text.
    /// </summary>
    private void SetWinConditionText()
    {
        switch(m_iWinCondition)
        {
            case (int)WinCondition.LOSE: 
                //Set text to "Lose"
                m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("lose", m_strGameIdent);
                break;
            case (int)WinCondition.DRAW: 
                //Set Text  to "Draw"
                m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("draw", m_strGameIdent);
                break;
            case (int)WinCondition.WIN: 
                //Set Text to "wIN"
                 m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("win", m_strGameIdent);
                break;
            case (int)WinCondition.WIN_W: 
                //Set Text to "win_win"
                 m_txtAnnounceWinCondition.text =HelperFunctions.GetLocalization().GetLocalized("win_win", m_strGameIdent);
                break;
            case (int)WinCondition.WIN_L: 
                //Set Text to "win_lose"
                 m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized  ("win_lose", m_strGameIdent);
                break;
            case (int)WinCondition.LOSE_W: 
                //Set Text to "lose_win"
                 m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("lose_win", m_strGameIdent);
                break;
            case (int)WinCondition.LOSE_L: 
                //Set Text to "lose_lose"
                 m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("lose_lose", m_strGameIdent);
                break;
            case (int)WinCondition.LOSE_ALL:
                //Set Text to "no_win"
                m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("no_win", m_strGameIdent);                
                break;
            case (int)WinCondition.WIN_ALL: 
                //Set Text to  "no_lose"
                m_txtAnnounceWinCondition.text = HelperFunctions.GetLocalization().GetLocalized("no_lose", m_strGameIdent);                
                break;
        }
    }
    
    /// <summary>
    /// The first symbol is redrawn until it differs from the previous first symbol and always uses
    /// the left planes; in two-hand rounds the second must differ from both the first and the
    /// previous second and uses right-hand textures. In one-hand rounds the second planes are
    /// hidden and m_iIcon2ID keeps its old value, which is stored again as the old second symbol.
    /// </summary>
    private void SetDisplayIcons()
    {
        do
        {
            m_iIcon1ID = HelperFunctions.GetRandomNumber(0,3)+1;
        }while (m_iIcon1ID == m_iOldIconID1);

        AssignIcon(m_iIcon1ID, m_plane1, -1);
        AssignIcon(m_iIcon1ID, m_plane1_refl, -1);

        if(m_iSymbolCount == 2)
        {
            do
            {
                m_iIcon2ID = HelperFunctions.GetRandomNumber(0,3)+1;
            }while(m_iIcon1ID == m_iIcon2ID || m_iIcon2ID == m_iOldIconID2);

            AssignIcon(m_iIcon2ID,m_plane2, 1);
            AssignIcon(m_iIcon2ID,m_plane2_refl, 1);

            m_plane2.renderer.enabled = true;
            m_plane2_refl.renderer.enabled = true;
        }
        else
        {
            m_plane2.renderer.enabled=false;
            m_plane2_refl.renderer.enabled=false;
        }

        m_iOldIconID1 = m_iIcon1ID;
        m_iOldIconID2 = m_iIcon2ID;
    }
    
    /// <summary>
    /// Starts the entry animations for the buttons, both hands with their reflections and the text;
    /// FadeOutScene plays the matching exits without the hand rotations.
    /// </summary>
    public void FadeInScene()
    {
        m_ButtonScaleIn.StartAnimation();
        m_ButtonFadeIn.StartAnimation();
        m_LeftHandRotation.StartAnimation();
        m_HandLeftMoveIn.StartAnimation();
        m_HandLeftMoveInRefl.StartAnimation();
        m_RightHandRotation.StartAnimation();
        m_HandRightMoveIn.StartAnimation();
        m_HandrightMoveInRefl.StartAnimation();
        m_TextScaleIn.StartAnimation();
    }

    public void FadeOutScene()
    {
        m_ButtonScaleOut.StartAnimation();
        m_ButtonFadeOut.StartAnimation();
        m_HandrightMoveOut.StartAnimation();
        m_HandRightMoveOutRefl.StartAnimation();
        m_HandLeftMoveOut.StartAnimation();
        m_HandLeftMoveOutRefl.StartAnimation();
        m_TextScaleOut.StartAnimation();
    }
    

    /// <summary>
    /// Animates the scene out at the end of each challenge.
    /// </summary>
    public override void CleanupChallenge(float fTime)
    {
        FadeOutScene();
    }

    /// <summary>
    /// hand -1 and 1 pick the left or right array by symbol id minus one, and 0 the single textures
    /// mat1 to mat3; this class passes only -1 and 1. Ids outside 1 to 3 or other hand values leave
    /// the material unchanged.
    /// </summary>
    private void AssignIcon(int iconID, GameObject obj, int hand)
    {
        switch(iconID)
        {
        case 1:
            switch(hand)
            {
            case -1:
                obj.transform.renderer.material.mainTexture = mat_left[iconID-1];
                break;
            case 0:
                obj.transform.renderer.material.mainTexture = mat1;
                break;
            case 1:
                obj.transform.renderer.material.mainTexture = mat_right[iconID-1];
                break;
            }
            break;
        case 2:
            switch(hand)
            {
            case -1:
                obj.transform.renderer.material.mainTexture = mat_left[iconID-1];
                break;
            case 0:
                obj.transform.renderer.material.mainTexture = mat2;
                break;
            case 1:
                obj.transform.renderer.material.mainTexture = mat_right[iconID-1];
                break;
            }
            break;
        case 3:
            switch(hand)
            {
            case -1:
                obj.transform.renderer.material.mainTexture = mat_left[iconID-1];
                break;
            case 0:
                obj.transform.renderer.material.mainTexture = mat3;
                break;
            case 1:
                obj.transform.renderer.material.mainTexture = mat_right[iconID-1];
                break;
            }
            break;
        }
    }

    /// <summary>
    /// Marks the expected button as correct and, when a wrong press was recorded, that button as
    /// false.
    /// </summary>
    public override void ShowAnswers()
    {
        m_ButtonScripts[GetCorrectButtonIndex()].SetTrueFalseTex(true);
        
        if(m_iFalseCorrectButtonIndex >= 0)
        {
            m_ButtonScripts[m_iFalseCorrectButtonIndex].SetTrueFalseTex(false);
        }
    }
}
