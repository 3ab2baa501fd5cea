/*
 * Drives one on-screen character and its mirrored reflection, and draws speech, thought and chat
 * bubbles around it. Each play, stop, queue and speed change is applied to both the main and the
 * reflection Animation, and click and hover input is passed on only while the character is idle.
 * The Add*Bubble methods wrap a spawned Transform in a helper object and append it to a list.
 * Update then ages every helper by Time.deltaTime and destroys its GameObject once the helper sets
 * m_bDestroy. Movement is a callback chain through AnimPosition and AnimRotation scripts, started
 * by MoveCharacter and continued by StopMovement, CharacterRotationEnd and CharacterRotateToCam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclasses must implement ChangeCharacterTexture; everything else here is shared by all
/// characters.
/// </summary>
public abstract class CharacterControl : LANBEVIAInterface
{
	/// <summary>
	/// CS_OCCUPIED makes the four mouse handlers return at once; only CS_IDLE lets clicks and hover
	/// through.
	/// </summary>
	public enum CHARACTERSTATE
	{
		CS_IDLE,
		CS_OCCUPIED
	}
	
	public Animation m_Animations;
	public Animation m_AnimationsReflection;
	public Transform m_CharacterTransform;
	public Transform m_CharacterReflection;
	/// <summary>
	/// Lower-cased name last passed to PlayAnimation, used to skip restarting the running clip and
	/// as the key for the parameterless Stop, Resume and IsAnimPlaying; it is null until the first
	/// PlayAnimation.
	/// </summary>
	private string m_strCurrentAnimation;
	
	public string m_strCharacterIdent;
	public Collider m_CharacterCollider = null;
	
	public CHARACTERSTATE m_eCharacterState;
	
#region Highlight Material
	public Material m_HeadMaterial;
	public Material m_SkinMaterial;
#endregion
	
#region Animation Scripts
	public AnimPosition m_CharacterMovementScript;
	public AnimPosition m_CharacterMovementScriptAccelerated;
	/// <summary>
	/// Slot moves for thought bubbles: entries 0 and 3 shift a bubble by one slot, with 6 added to
	/// the index in portrait game, screen or sequence states, and entries 12 and 13 are the extra
	/// moves used when the ident is Robo.
	/// </summary>
	public AnimPosition[] m_TBubbleMovementScript;
	public AnimRotation m_CharacterRotationScript;
#endregion
	
#region Highlight Material
	public Material[] m_HighlightMaterial;
#endregion
	
	public WS_ControlCenter m_ControlCenter;
	/// <summary>
	/// Private, so it is not filled from the scene; it is fetched from the control center in Update
	/// or on the first bubble add.
	/// </summary>
	private WS_CharacterManager m_CharacterMgr;
	
	/// <summary>
	/// Keyed by the name exactly as given to AddAnimation; the reflection table holds the mirrored
	/// model's state under the same key.
	/// </summary>
	private Hashtable m_CharacterAnimations = new Hashtable();
	private Hashtable m_CharacterAnimationsReflection = new Hashtable();
	
#region Movement and Rotation variables
	/// <summary>
	/// Negated rotation angle saved by MoveCharacter so that CharacterRotateToCam can turn back
	/// after the move.
	/// </summary>
	private float m_fEndRotationAngle;
	/// <summary>
	/// 0 or 1, choosing which movement script CharacterRotationEnd starts.
	/// </summary>
	private int m_iRotationMoveScript;
#endregion
	
#region Bubbles for Chatting
	private List<SpeechBubble> m_SpeechBubbleList = new List<SpeechBubble>();
	private List<ThoughtBubble> m_ThoughtBubbleList = new List<ThoughtBubble>();
	private List<ChatBubble> m_ChatBubbleList = new List<ChatBubble>();
	
	// Duel and Rating dialog bubble
	ThoughtBubble m_DuelBubble;
	/// <summary>
	/// Set by AddThoughtBubble for the DUELL and RATING idents so these bubbles can be dismissed on
	/// their own.
	/// </summary>
	ThoughtBubble m_RatingBubble;
	
	/// <summary>
	/// Fade and scale length in seconds for an instant dismissal. BUBBLE_DESTROY_SLOW is the length
	/// of a timed fade, and a bubble is removed once its timer drops below minus that length.
	/// </summary>
	public const float BUBBLE_DESTROY_FAST = 0.4f;
	public const float BUBBLE_DESTROY_SLOW = 4f;
	
	/// <summary>
	/// Indices into m_TBubbleMovementScript, named for the slot move each entry performs.
	/// </summary>
	private const int TBUBBLE_ANIM_1TO2 = 0;
	private const int TBUBBLE_ANIM_1TO3 = 1;
	private const int TBUBBLE_ANIM_2TO1 = 2;
	private const int TBUBBLE_ANIM_2TO3 = 3;
	private const int TBUBBLE_ANIM_3TO1 = 4;
	private const int TBUBBLE_ANIM_3TO2 = 5;
	private const int TBUBBLE_ANIM_3TO4 = 12;
	private const int TBUBBLE_ANIM_4TO5 = 13;
#endregion
	
	public abstract void ChangeCharacterTexture( string strArea, Texture tTex );
	
#region Bubble helper class
#region ThoughtBubble
	/// <summary>
	/// Clickable bubble stacked in numbered slots. It starts permanent, so its timer only runs
	/// after m_bPermanent is cleared, and inside this class only DecreaseLifeTime sets m_bDestroy.
	/// </summary>
	private class ThoughtBubble
	{
		public Transform m_Root;
		
		private TextMesh m_BubbleText1;
		private TextMesh m_BubbleText2;
		
		/// <summary>
		/// Seconds left before the fade-out starts; it goes negative during the fade, and the
		/// bubble is finished at minus the fade length.
		/// </summary>
		private float m_fTextTimer;
		public bool m_bDestroy;
		private bool m_bFadeOut;
		public bool m_bPermanent = true;
		private int m_iLineCnt;
		/// <summary>
		/// Slot number, 0 for the newest bubble; AddThoughtBubble raises it each time another
		/// bubble is added.
		/// </summary>
		private int m_iBubbleIndex;
		
		/// <summary>
		/// Set by a fast dismissal so that CleanUpBubbles can flag the bubble for removal without
		/// starting a second fade.
		/// </summary>
		public bool m_bSetDestroyed;
		
		// Animation scripts
		private AnimScaling m_ScaleIn;
		private AnimScaling m_ScaleOut;
		private AnimFading m_FadeIn;
		private AnimFading m_FadeOut;
		
		/// <summary>
		/// Looks up four named animation children and two text lines under tRoot, and a missing
		/// child makes the chained GetComponent throw. tIcon is not kept.
		/// </summary>
		public ThoughtBubble( Transform tRoot, int iLines,
							  Texture tIcon, int iBubbleCnt )
		{
			m_Root = tRoot;
			
			// Five seconds, but the count only starts once the bubble is no longer permanent.
			m_fTextTimer = 5f;
			
			// Get components of bubble
			m_ScaleIn = (AnimScaling)m_Root.Find( "AnimScaleIn_TBubble" ).GetComponent( "AnimScaling" );
			m_FadeIn = (AnimFading)m_Root.Find( "AnimFadeIn_TBubble" ).GetComponent( "AnimFading" );
			m_ScaleOut = (AnimScaling)m_Root.Find( "AnimScaleOut_TBubble" ).GetComponent( "AnimScaling" );
			m_FadeOut = (AnimFading)m_Root.Find( "AnimFadeOut_TBubble" ).GetComponent( "AnimFading" );
			
			// Get bubble text
			m_BubbleText1 = (TextMesh)m_Root.Find( "TextLine1" ).GetComponent( "TextMesh" );
			m_BubbleText2 = (TextMesh)m_Root.Find( "TextLine2" ).GetComponent( "TextMesh" );
			
			// Play scaling animation
			m_ScaleIn.StartAnimation();
			
			// Play fading animation
			m_FadeIn.StartAnimation();
			
			m_iLineCnt = iLines;
			
			m_iBubbleIndex = iBubbleCnt;
			
		}
		
		public int GetLineCnt()
		{
			return m_iLineCnt;	
		}
		
		/// <summary>
		/// Root and both text lines are switched together; AddThoughtBubble hides a new bubble and
		/// Update shows it again on the next frame.
		/// </summary>
		public void SetVisible( bool bVisible )
		{
			m_Root.renderer.enabled = bVisible;
			m_BubbleText1.renderer.enabled = bVisible;
			m_BubbleText2.renderer.enabled = bVisible;
		}
		
		/// <summary>
		/// Instant call: the timer is set to 0, the fade-out is marked and a fast 0.4 s dismissal
		/// starts. The checks below then do nothing, so later Update ticks must take the timer
		/// under -0.4 before m_bDestroy is set. Timed case: a non-permanent bubble starting at 5 s
		/// begins the slow 4 s fade at 0 and is flagged at -4, about 9 s in all.
		/// </summary>
		public void DecreaseLifeTime( float fTime, bool bInstant )
		{
			if( bInstant ) { m_fTextTimer = 0; m_bFadeOut = true; m_bPermanent = false; DestroyBubble( true ); }
			
			// Check if this is a permanent bubble
			if( !m_bPermanent )	{ m_fTextTimer -= fTime; }
			
			// If timer is up, play fading animations once and mark as fading
			if( 0 >= m_fTextTimer && !m_bFadeOut )
			{
				DestroyBubble( false );
				
				m_ScaleOut.StartAnimation();
				m_FadeOut.StartAnimation();
				m_bFadeOut = true;
			}
			// If timer is down after effect finish, mark this bubble for destruction
			if( -m_ScaleOut.m_fDuration >= m_fTextTimer ) { m_bDestroy = true; }
		}
		
		/// <summary>
		/// Only vPosX is read, and the bubble root is placed exactly at that point.
		/// </summary>
		public void SetBubblePosition( Vector3 vPosX, Vector3 vPosY )
		{
			Vector3 vFinalPosition= new Vector3();
			vFinalPosition.x = vPosX.x;
			vFinalPosition.y = vPosX.y;
			vFinalPosition.z = vPosX.z;
			m_Root.position = vFinalPosition;
		}
		
		public int GetBubbleIndex()
		{
			return m_iBubbleIndex;
		}
		
		public void IncreaseIndex()
		{
			m_iBubbleIndex++;
		}
		
		/// <summary>
		/// The fast path sets both lengths to 0.4 s, starts the scale-out itself and marks
		/// m_bSetDestroyed. The slow path only sets 4 s lengths and leaves the scale-out to the
		/// caller, as DecreaseLifeTime does. The fade-out starts in both cases.
		/// </summary>
		public void DestroyBubble( bool bFast )
		{
			if( bFast )
			{
				m_ScaleOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_FAST;
				m_FadeOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_FAST;
				m_ScaleOut.StartAnimation();
				m_bSetDestroyed = true;
			}
			else
			{
				m_ScaleOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_SLOW;
				m_FadeOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_SLOW;
			}
			m_FadeOut.StartAnimation();
		}
		
	}
#endregion
	
#region ChatBubble
	/// <summary>
	/// Chat bubble showing a buddy name and a smiley. It has no fade-out, so it is flagged for
	/// removal as soon as its lifetime reaches zero or it is killed.
	/// </summary>
	private class ChatBubble
	{
		private const float LIFETIME = 4f;
		public Transform m_Root;
		public bool m_bDestroy;
		private bool m_bFadeOut;

		private string m_strBuddyName;
		private TextMesh m_BuddyNameTextMesh;
		private Transform m_SmileyAncor;
		private Transform m_Smiley;
		
		// Animation scripts
		private AnimScaling m_ScaleIn;
		private AnimFading m_FadeIn;
		
		private float m_fLifeTime = LIFETIME;
		
		/// <summary>
		/// The smiley is moved to the Anchor_Smiley child. The name is written only if a PlayerName
		/// child with a TextMesh exists.
		/// </summary>
		public ChatBubble( string strBuddyname, Transform Root, Transform Smiley )
		{
			m_Root = Root;
			m_Smiley = Smiley;
			m_SmileyAncor = m_Root.Find( "Anchor_Smiley" );
			m_Smiley.position = m_SmileyAncor.position;
			Transform t = m_Root.Find( "PlayerName" );
			if ( t != null )
			{
				m_BuddyNameTextMesh = (TextMesh)t.GetComponent( "TextMesh" );
				if ( m_BuddyNameTextMesh != null )
				{
					m_BuddyNameTextMesh.text = strBuddyname;
				}
				
			}
			
			// Get components of bubble
			m_ScaleIn = (AnimScaling)m_Root.Find( "AnimScaleIn_SBubble" ).GetComponent( "AnimScaling" );
			m_FadeIn = (AnimFading)m_Root.Find( "AnimFadeIn_SBubble" ).GetComponent( "AnimFading" );
			
			// Play scaling animation
			m_ScaleIn.StartAnimation();
			
			// Play fading animation
			m_FadeIn.StartAnimation();
		}
		
		public void SetDuration( float fDur )
		{
			m_fLifeTime = fDur;
			
		}
		
		/// <summary>
		/// Whether the call is instant or the lifetime has run out, KillBubble sets m_bDestroy and
		/// Update destroys the GameObject in the same pass. Example: the default 4 s at 1/60 s
		/// frames ends after about 240 ticks.
		/// </summary>
		public void DecreaseLifeTime( float fTime, bool bInstant )
		{
			if( bInstant )
			{
				m_fLifeTime = 0;
				KillBubble();
				m_bFadeOut = true;
				m_bDestroy = true;
			}
			
			
			m_fLifeTime -= fTime;
			
			if( 0 >= m_fLifeTime && !m_bFadeOut )
			{
				KillBubble();
				m_bFadeOut = true;
			}
		}
		
		/// <summary>
		/// Used by AddChatBubble to drop older chats; it only sets the flag and zero life, and the
		/// actual removal happens in Update.
		/// </summary>
		public void KillBubble()
		{
			m_bDestroy = true;
			m_fLifeTime = 0;
		}
	}
#endregion
	
#region SpeechBubble
	/// <summary>
	/// Dialogue bubble that follows an anchor Transform. A persistent bubble ignores its timer and
	/// leaves only through an instant call.
	/// </summary>
	private class SpeechBubble
	{
		private const float SBUBBLE_DEFAULT_DURATION = 5f;
		
		public Transform m_Root;
		private float m_fTextTimer;
		public bool m_bDestroy;
		private bool m_bFadeOut;
		private bool m_bPersistent;
		private Transform m_Ancor;
		
		// Animation scripts
		private AnimScaling m_ScaleIn;
		private AnimScaling m_ScaleOut;
		private AnimFading m_FadeIn;
		private AnimFading m_FadeOut;
		
		/// <summary>
		/// A zero fDuration falls back to 5 s. All child TextMeshes start fully transparent and the
		/// root at zero scale, so the bubble appears only through the scale-in, the fade-in and the
		/// move from the anchor to the EndPos child.
		/// </summary>
		public SpeechBubble( Transform tRoot, float fDuration, Transform tPos )
		{
			m_Root = tRoot;
			m_Ancor = tPos;
			m_Root.position = m_Ancor.position;
			
			if( fDuration == 0f ) { fDuration = SBUBBLE_DEFAULT_DURATION; }
			
			m_fTextTimer = fDuration;
			
			// Get components of bubble
			if( null != m_Root.Find( "AnimScaleIn_SBubble" ) )
				m_ScaleIn = (AnimScaling)m_Root.Find( "AnimScaleIn_SBubble" ).GetComponent( "AnimScaling" );
			
			if( null != m_Root.Find( "AnimFadeIn_SBubble" ) )
				m_FadeIn = (AnimFading)m_Root.Find( "AnimFadeIn_SBubble" ).GetComponent( "AnimFading" );
			
			if( null != m_Root.Find( "AnimScaleOut_SBubble" ) )
				m_ScaleOut = (AnimScaling)m_Root.Find( "AnimScaleOut_SBubble" ).GetComponent( "AnimScaling" );
			
			if( null != m_Root.Find( "AnimFadeOut_SBubble" ) )
				m_FadeOut = (AnimFading)m_Root.Find( "AnimFadeOut_SBubble" ).GetComponent( "AnimFading" );
			
			Object[] TextMeshes = m_Root.GetComponentsInChildren( typeof( TextMesh ) );
			
			foreach( TextMesh tM in TextMeshes )
			{
				Color tmpColor = tM.renderer.material.color;
				tmpColor.a = 0;
				tM.renderer.material.color = tmpColor;
			}
			
			m_Root.localScale = new Vector3( 0, 0, 0 );
			
			// Get position script and change start position to ancor
			AnimPosition AnimationInstance = ( AnimPosition )m_Root.Find( "AnimTransform_SBubble" ).GetComponent( "AnimPosition" );
			AnimationInstance.m_StartPos = m_Ancor;
			AnimationInstance.m_EndPos = m_Root.Find( "EndPos" );
			AnimationInstance.StartAnimation();
			
			// Play scaling animation
			m_ScaleIn.StartAnimation();
			
			// Play fading animation
			m_FadeIn.StartAnimation();
		}
		
		public void SetDuration( float fDur )
		{
			m_fTextTimer = fDur;
		}
		
		public void SetPersistent( bool bPers )
		{
			m_bPersistent = bPers;
		}
		
		public bool IsPersistent()
		{
			return m_bPersistent;
		}
		
		/// <summary>
		/// An instant call sets m_bDestroy at once, even for a persistent bubble, because that
		/// happens before the persistence return. Timed case: a 5 s bubble starts the 4 s slow fade
		/// at 0 and is flagged at -4, about 9 s after creation.
		/// </summary>
		public void DecreaseLifeTime( float fTime, bool bInstant )
		{
			if( bInstant )
			{
				m_fTextTimer = 0; DestroyBubble( true ); m_bFadeOut = true; m_bDestroy = true;
			}
			
			if( m_bPersistent )
			{
				return;
			}
			
			m_fTextTimer -= fTime;
			
			if( 0 >= m_fTextTimer && !m_bFadeOut )
			{
				DestroyBubble( false ); m_bFadeOut = true;
			}
			if( -m_ScaleOut.m_fDuration >= m_fTextTimer )
			{
				m_bDestroy = true;
			}
			
		}

		/// <summary>
		/// Both position methods ignore their arguments and snap the root to the anchor; Update
		/// calls UpdatePosition every frame so the bubble moves with the anchor.
		/// </summary>
		public void SetBubblePosition( Vector3 vPosX, Vector3 vPosY )
		{
			m_Root.position = m_Ancor.position;
		}
		
		public void UpdatePosition( Transform vCharPos )
		{
			m_Root.position = m_Ancor.position;
		}

		/// <summary>
		/// Works like ThoughtBubble.DestroyBubble but does not set any destroyed marker.
		/// </summary>
		public void DestroyBubble( bool bFast )
		{
			if( bFast )
			{
				m_ScaleOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_FAST;
				m_FadeOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_FAST;
				m_ScaleOut.StartAnimation();
			}
			else
			{
				m_ScaleOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_SLOW;
				m_FadeOut.m_fDuration = CharacterControl.BUBBLE_DESTROY_SLOW;
			}
			m_FadeOut.StartAnimation();
		}
	}
#endregion
	
#endregion
	
	public void SetCharacterToIdle()
	{
		m_eCharacterState = CHARACTERSTATE.CS_IDLE;	
	}
	
	public void SetCharacterToOccupied()
	{
		m_eCharacterState = CHARACTERSTATE.CS_OCCUPIED;	
	}
	
	public int GetSBubbleCnt()
	{
		return m_SpeechBubbleList.Count;
	}
	
	public int GetTBubbleCnt()
	{
		return m_ThoughtBubbleList.Count;
	}
	
	public void InitShaders()
	{
		Highlight( false );
	}

	private void Highlight( bool bOn )
	{
	}
	
	public void ActivateCollider( bool state )
	{
		m_CharacterCollider.enabled = state;
	}
	
	/// <summary>
	/// Unity's implicit bool conversion of the Collider is true while the reference is assigned and
	/// not destroyed; the enabled flag is not read.
	/// </summary>
	public bool ColliderActive()
	{
		return (bool)m_CharacterCollider ;
	}

	/// <summary>
	/// Passes the click to ButtonDown with the character ident as the button ident and an empty
	/// parameter.
	/// </summary>
	public void OnMouseDown()
	{
		if( m_eCharacterState != CHARACTERSTATE.CS_IDLE ) { return; }
		ButtonDown( m_strCharacterIdent, string.Empty );
	}
	
	/// <summary>
	/// The tooltip is shown only while idle and outside game and sequence states. OnMouseLeave
	/// repeats the same checks, so a tooltip is removed under the same conditions it was shown.
	/// </summary>
	public void OnMouseEnter()
	{
		if( m_eCharacterState != CHARACTERSTATE.CS_IDLE ) { return; }
		if( m_ControlCenter.IsGameState() || m_ControlCenter.IsSequenceState() ) { return; }
		m_ControlCenter.ShowToolTip( m_strCharacterIdent, m_strCharacterIdent );
		Highlight( true );
	}
	
	public void OnMouseLeave()
	{
		if( m_eCharacterState != CHARACTERSTATE.CS_IDLE ) { return; }
		if( m_ControlCenter.IsGameState() || m_ControlCenter.IsSequenceState() ) { return; }
		m_ControlCenter.DestroyToolTip( m_strCharacterIdent, m_strCharacterIdent );
		Highlight( false );
	}
	
	public void OnMouseRelease()
	{
		if( m_eCharacterState != CHARACTERSTATE.CS_IDLE ) { return; }
		ButtonRelease( m_strCharacterIdent, string.Empty );
	}
	
	
	/// <summary>
	/// Runs each frame: it finds the control center by object name while the field is unset, ages
	/// and removes bubbles, and then restarts idle01 when nothing plays on the main Animation.
	/// </summary>
	public void Update()
	{
		// Get Character Manager
		if( m_ControlCenter == null )
		{
			GameObject gCC = GameObject.Find( "WS_ControlCenter" );
			if( gCC != null )
			{
				m_ControlCenter = (WS_ControlCenter)gCC.GetComponent( "WS_ControlCenter" );
				m_CharacterMgr = m_ControlCenter.m_CharacterManager;
			}
		}

		if( m_SpeechBubbleList.Count > 0 )
		{
			// Removal happens inside this forward loop, so the element that RemoveAt shifts into
			// slot i is next visited on the following frame.
			for( int i = 0; i < m_SpeechBubbleList.Count; i++ )
			{
				m_SpeechBubbleList[i].UpdatePosition( m_CharacterTransform );
				m_SpeechBubbleList[i].DecreaseLifeTime( Time.deltaTime, false );
				
				if( m_SpeechBubbleList[i].m_bDestroy )
				{
					Destroy( m_SpeechBubbleList[i].m_Root.gameObject ); 
					m_SpeechBubbleList.RemoveAt( i );
				}
			}
		}
		
		if( m_ThoughtBubbleList.Count > 0 )
		{
			for( int i = 0; i < m_ThoughtBubbleList.Count; i++ )
			{
				m_ThoughtBubbleList[i].DecreaseLifeTime( Time.deltaTime, false );
				
				if( m_ThoughtBubbleList[i].m_bDestroy )
				{
					Destroy( m_ThoughtBubbleList[i].m_Root.gameObject );
					m_ThoughtBubbleList.RemoveAt( i );
				}
				else
				{
					// Surviving thought bubbles are made visible here, which reverses the
					// SetVisible(false) from AddThoughtBubble one frame later.
					m_ThoughtBubbleList[i].SetVisible( true );
				}
			}
		}
		
		if( m_ChatBubbleList.Count > 0 )
		{
			for( int i = 0; i < m_ChatBubbleList.Count; i++ )
			{
				m_ChatBubbleList[i].DecreaseLifeTime( Time.deltaTime, false );
				
				if( m_ChatBubbleList[i].m_bDestroy )
				{
					Destroy( m_ChatBubbleList[i].m_Root.gameObject );
					m_ChatBubbleList.RemoveAt(  i );
				}
			}
		}
		
		// PlayAnimation returns early if idle01 is already the current clip, so this does not
		// restart it every frame.
		if( !m_Animations.isPlaying ) {
			PlayAnimation( "idle01", ANIM_FLAG.ANIMFLAG_LOOP );
		}
	}
	
	/// <summary>
	/// Registers each name with no event and priority 0; a name listed twice makes Hashtable.Add
	/// throw.
	/// </summary>
	public void InitCharacterControl( string[] AnimationNames )
	{
		for( int i = 0; i < AnimationNames.Length; ++i )
		{
			AddAnimation( AnimationNames[i], string.Empty, 0 );
		}
	}
	
	/// <summary>
	/// Wraps the AnimationState of the same name from both Animation components. The key is
	/// strAnimName unchanged, while PlayAnimation lower-cases, so names must be registered in lower
	/// case for the parameterless Stop and IsAnimPlaying to find the current clip.
	/// </summary>
	public void AddAnimation( string strAnimName, string strEventName, int iPriority )
	{
		CharacterAnimation ca = new CharacterAnimation( strEventName, m_Animations[strAnimName], iPriority );
		CharacterAnimation car = new CharacterAnimation( strEventName, m_AnimationsReflection[strAnimName], iPriority );
		m_CharacterAnimations.Add( strAnimName, ca );
		m_CharacterAnimationsReflection.Add( strAnimName, car );
	}
	
	/// <summary>
	/// Example: PlayAnimation("Walk", ANIMFLAG_LOOP) looks up "walk", sets Loop mode, and rewinds
	/// and cross-fades it over 0.5 s on both models. Flags without the loop bit give WrapMode.Once.
	/// </summary>
	public void PlayAnimation( string strAnimName, int iFlags )
	{
		string strAnim = strAnimName.ToLower();
		// Asking again for the current name does nothing, even after a Once clip has ended;
		// Update's switch to idle01 clears this.
		if( strAnim == m_strCurrentAnimation ) { return; }
		if( m_Animations[strAnim] == null )	{ return; }
		
		if( (iFlags & ANIM_FLAG.ANIMFLAG_LOOP) == ANIM_FLAG.ANIMFLAG_LOOP )
		{
			m_Animations[strAnim].wrapMode = WrapMode.Loop;
		}
		else
		{
			m_Animations[strAnim].wrapMode = WrapMode.Once;
		}
		
		m_Animations.Rewind( strAnim );
		m_Animations.CrossFade( strAnim, 0.5f );
		m_AnimationsReflection.Rewind( strAnim );
		m_AnimationsReflection.CrossFade( strAnim, 0.5f );
		m_strCurrentAnimation = strAnim;
	}
	
	/// <summary>
	/// Disables the state and zeroes its weight on both models; the name must be a registered key,
	/// or the Hashtable returns null and the call throws.
	/// </summary>
	public void StopAnimation( string strAnimName )
	{
		((CharacterAnimation)m_CharacterAnimations[strAnimName]).AnimStop();
		((CharacterAnimation)m_CharacterAnimationsReflection[strAnimName]).AnimStop();
	}

	/// <summary>
	/// Uses the lower-cased name stored by PlayAnimation as the key.
	/// </summary>
	public void StopAnimation()
	{
		((CharacterAnimation)m_CharacterAnimations[m_strCurrentAnimation]).AnimStop();
		((CharacterAnimation)m_CharacterAnimationsReflection[m_strCurrentAnimation]).AnimStop();
	}

	public void SetAnimVel( string strAnimName, float fVelocity )
	{
		((CharacterAnimation)m_CharacterAnimations[strAnimName]).SetVelocity( fVelocity );
		((CharacterAnimation)m_CharacterAnimationsReflection[strAnimName]).SetVelocity( fVelocity );
	}

	/// <summary>
	/// Reads only the main model; SetAnimVel keeps both models at the same speed.
	/// </summary>
	public float GetAnimVel( string strAnimName )
	{
		return ((CharacterAnimation)m_CharacterAnimations[strAnimName]).GetVelocity( );
	}
	
	/// <summary>
	/// Plays the clip again without a rewind or a cross-fade.
	/// </summary>
	public void ResumeAnimation()
	{
		m_Animations.Play( m_strCurrentAnimation );
		m_AnimationsReflection.Play( m_strCurrentAnimation );
	}
	
	public void ResumeAnimation( string strAnimName )
	{
		m_Animations.Play( strAnimName );
		m_AnimationsReflection.Play( strAnimName );
	}
	
	public bool IsAnimPlaying( string strAnimName )
	{
		return ((CharacterAnimation)m_CharacterAnimations[strAnimName]).IsAnimPlaying();
	}
	
	public bool IsAnimPlaying( )
	{
		return ((CharacterAnimation)m_CharacterAnimations[m_strCurrentAnimation]).IsAnimPlaying();
	}
	
	/// <summary>
	/// PlayNow starts the cross-fade at once; otherwise the clip is queued behind the running ones.
	/// m_strCurrentAnimation is not updated here.
	/// </summary>
	public void QueueAnimation( string strAnimName, float fFadeLength, bool bInstantly )
	{
		if( bInstantly )
		{
			m_Animations.CrossFadeQueued( strAnimName, fFadeLength, QueueMode.PlayNow );
			m_AnimationsReflection.CrossFadeQueued( strAnimName, fFadeLength, QueueMode.PlayNow );
		}
		else
		{
			m_Animations.CrossFadeQueued( strAnimName, fFadeLength );	
			m_AnimationsReflection.CrossFadeQueued( strAnimName, fFadeLength );	
		}
	}
	
	/// <summary>
	/// Every existing speech bubble is dismissed instantly, which flags it for removal, so after
	/// the next Update only the new one remains.
	/// </summary>
	public void AddSpeechBubble( Transform newSpeechBubble, bool bPersistent,
					 			 float fDuration, EventSpeechBubble.Pos Ancor )
	{
		// First tell all bubbles, that they only have 0 seconds left
		if( m_SpeechBubbleList.Count > 0 )
		{
			for( int i = 0; i < m_SpeechBubbleList.Count; i++ )
			{
				m_SpeechBubbleList[i].DecreaseLifeTime( 0, true );
			}
		}
		
		if(!m_CharacterMgr)
		{
			m_CharacterMgr = m_ControlCenter.m_CharacterManager;
		}

		// Only anchor values below 4 index m_SBubbleAncor.
		int iPos = (int)Ancor;
		Transform vAncorPosition = null;
		if( iPos < 4 )
		{
			vAncorPosition = m_CharacterMgr.m_SBubbleAncor[iPos];
		}
		
		// Create new bubble and add to list
		SpeechBubble NewBubble =
			new SpeechBubble( newSpeechBubble, fDuration, vAncorPosition );
		NewBubble.SetPersistent( bPersistent );
		m_SpeechBubbleList.Add( NewBubble );
	}
	
	/// <summary>
	/// Connects the bubble's ButtonScript so that clicks call back into this character with
	/// strIdent and strParam. The new bubble takes slot 0 and each older bubble moves one slot on;
	/// bubbles leaving the last slot are dismissed fast.
	/// </summary>
	public void AddThoughtBubble( Transform newSpeechBubble, string strIdent,
					 			 string strParam, int iLineCnt, Texture tIcon )
	{
		// Check if higher bubble is needed, when not in landscape mode
		int iOffset = 0;
		if( !m_ControlCenter.LandscapeMode() )
		{
			if( m_ControlCenter.IsGameState() || m_ControlCenter.IsScreenState() || m_ControlCenter.IsSequenceState() )
			{
				iOffset = 6;
			}
		}
		
		ButtonScript bScript = (ButtonScript)newSpeechBubble.GetComponent( "ButtonScript" );
		bScript.m_CallbackComponent = this;
		bScript.m_strIdent = strIdent;
		bScript.m_strCallbackParam = strParam;
		
		bScript.SetButtonIconTex( tIcon );
		
		if(!m_CharacterMgr)
		{
			m_CharacterMgr = m_ControlCenter.m_CharacterManager;
		}
		
		// Create new bubble and add to list
		ThoughtBubble NewBubble =
			new ThoughtBubble( newSpeechBubble, iLineCnt, tIcon, 0 );
		// Hidden on the frame it is added; Update makes it visible.
		NewBubble.SetVisible( false );
		
		Debug.Log( NewBubble );
		Debug.Log( m_TBubbleMovementScript[0+iOffset] );
		Debug.Log( m_CharacterTransform );
		
		NewBubble.SetBubblePosition( m_TBubbleMovementScript[0+iOffset].m_StartPos.position,
									 m_CharacterTransform.position );
		// The suffix is the list count before the add, so the third bubble gets 2.
		newSpeechBubble.gameObject.name = "TBubble(Clone) " + m_ThoughtBubbleList.Count;
		
		// Cleanup of transforms in thought bubble list
		for( int i = 0; i < m_ThoughtBubbleList.Count; i++ )
		{
			if( m_strCharacterIdent == "Robo" )
			{
				switch( m_ThoughtBubbleList[i].GetBubbleIndex() )
				{
				case 0: // Old pos 1 to pos 2
					m_TBubbleMovementScript[0+iOffset].SetAnimObject( m_ThoughtBubbleList[i].m_Root );
					m_TBubbleMovementScript[0+iOffset].StartAnimation();
					break;
				case 1: // Old pos 2 to pos 3
					m_TBubbleMovementScript[3+iOffset].SetAnimObject( m_ThoughtBubbleList[i].m_Root );
					m_TBubbleMovementScript[3+iOffset].StartAnimation();
					break;
				case 2: // Old pos 3 to pos 4
					m_TBubbleMovementScript[TBUBBLE_ANIM_3TO4].SetAnimObject( m_ThoughtBubbleList[i].m_Root );
					m_TBubbleMovementScript[TBUBBLE_ANIM_3TO4].StartAnimation();
					break;
				case 3: // Old pos 4 to pos 5
					m_TBubbleMovementScript[TBUBBLE_ANIM_4TO5].SetAnimObject( m_ThoughtBubbleList[i].m_Root );
					m_TBubbleMovementScript[TBUBBLE_ANIM_4TO5].StartAnimation();
					break;
				case 4: // Old pos 5, destroy
					m_ThoughtBubbleList[i].DestroyBubble( true );
					break;
				default: break;
				}
			}
			else
			{
				switch( m_ThoughtBubbleList[i].GetBubbleIndex() )
				{
				case 0: // Old pos 1 to pos 2
					m_TBubbleMovementScript[0+iOffset].SetAnimObject( m_ThoughtBubbleList[i].m_Root );
					m_TBubbleMovementScript[0+iOffset].StartAnimation();
					break;
				case 1: // Old pos 2 to pos 3
					m_TBubbleMovementScript[3+iOffset].SetAnimObject( m_ThoughtBubbleList[i].m_Root );
					m_TBubbleMovementScript[3+iOffset].StartAnimation();
					break;
				case 2: // Old pos 3, destroy
					m_ThoughtBubbleList[i].DestroyBubble( true );
					break;
				default: break;
				}
			}
			
			// Increase bubble index
			m_ThoughtBubbleList[i].IncreaseIndex();
		}
		
		// Permanent bubbles
		if( strIdent == "DUELL" ) { m_DuelBubble = NewBubble; }
		// DUELL and RATING bubbles are remembered so that DestroyDuelBubble and
		// DestroyRatingBubble can dismiss them separately.
		if( strIdent == "RATING" ) { m_RatingBubble = NewBubble; }
		
		// Added after the loop, so it is not shifted and keeps index 0.
		m_ThoughtBubbleList.Add( NewBubble );
	}
	
	public int GetThoughtBubbleCount()
	{
		return m_ThoughtBubbleList.Count;
	}
	
	public int GetSpeechBubbleCount()
	{
		return m_SpeechBubbleList.Count;	
	}
	
	/// <summary>
	/// Older chats are killed rather than faded and disappear on the next Update; the new bubble
	/// starts with the 4 s lifetime.
	/// </summary>
	public void AddChatBubble( string strBuddyname, Transform ChatBubble, Transform Smiley )
	{
		for( int i = 0; i < m_ChatBubbleList.Count; i++ )
		{
			m_ChatBubbleList[i].KillBubble();
		}
		
		ChatBubble NewBubble =
			new ChatBubble( strBuddyname, ChatBubble, Smiley );
		
		m_ChatBubbleList.Add(NewBubble);
	}
	
	/// <summary>
	/// The field is not cleared, so this returns true for any recorded bubble, including one
	/// already removed.
	/// </summary>
	public bool DestroyDuelBubble()
	{
		if( m_DuelBubble != null )
		{
			m_DuelBubble.DestroyBubble( true );
			return true;
		}
		return false;
	}
	
	public bool DestroyRatingBubble()
	{
		if( m_RatingBubble != null )
		{
			m_RatingBubble.DestroyBubble( true );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Speech bubbles are flagged for removal at once. Thought bubbles are handled by their state
	/// in the loop below.
	/// </summary>
	public void CleanUpBubbles()
	{
		if( m_SpeechBubbleList.Count > 0 )
		{
			for( int i = 0; i < m_SpeechBubbleList.Count; i++ )
			{
				m_SpeechBubbleList[i].DecreaseLifeTime( 0, true );
			}
		}
		
		if( m_ThoughtBubbleList.Count > 0 )
		{
			for( int i = 0; i < m_ThoughtBubbleList.Count; i++ )
			{
				// Bubbles already dismissed fast are flagged directly. The rest lose permanence
				// and get an instant 0.4 s fade, after which Update removes them.
				if( m_ThoughtBubbleList[i].m_bSetDestroyed )
				{
					m_ThoughtBubbleList[i].m_bDestroy = true;
				}
				else
				{
					m_ThoughtBubbleList[i].m_bPermanent = false;
					m_ThoughtBubbleList[i].DecreaseLifeTime( 0, true );	
				}
			}
		}
	}
	
	/// <summary>
	/// Only persistent speech bubbles are dismissed; timed ones keep running.
	/// </summary>
	public void CleanUpOnlyPersistentBubbles()
	{
		if( m_SpeechBubbleList.Count > 0 )
		{
			for( int i = 0; i < m_SpeechBubbleList.Count; i++ )
			{
				if( m_SpeechBubbleList[i].IsPersistent() )
				{
					m_SpeechBubbleList[i].SetPersistent( false );
					m_SpeechBubbleList[i].DecreaseLifeTime( 0, true );
				}	
			}
		}
	}
	
	public void PlaySound( string strSoundName, bool bLoop )
	{
		SoundManager.Play( strSoundName, bLoop );
	}
	
	public string GetJacketColor( )
	{
		return string.Empty;
	}
	
	/// <summary>
	/// Clears all bubbles first. With angle 0, only the chosen movement script runs, ending in
	/// StopMovement. Otherwise the rotation runs first, CharacterRotationEnd starts the move, and
	/// CharacterRotateToCam turns back by the negated angle. An iUsedScript other than 0 or 1
	/// starts nothing, and bSlide is not read.
	/// </summary>
	public void MoveCharacter( Transform startPosition, Transform endPosition,
							   float fDuration, bool bSlide, float fEndRotationAngle, int iUsedScript )
	{
		// Clean up bubbles
		CleanUpBubbles();
		
		if( fEndRotationAngle == 0 )
		{
			if( iUsedScript == 0 )
			{
				m_CharacterMovementScript.m_StartPos = startPosition;
				m_CharacterMovementScript.m_EndPos = endPosition;
				m_CharacterMovementScript.m_fDuration = fDuration;
				// Set callback
				m_CharacterMovementScript.m_CallbackScript = this;
				m_CharacterMovementScript.m_strCallbackIdent = "StopMovement";
				m_CharacterMovementScript.m_strCallbackParam = string.Empty;
				
				m_CharacterMovementScript.StartAnimation();
			}
			else if( iUsedScript == 1 )
			{
				m_CharacterMovementScriptAccelerated.m_StartPos = startPosition;
				m_CharacterMovementScriptAccelerated.m_EndPos = endPosition;
				// Set callback
				m_CharacterMovementScriptAccelerated.m_CallbackScript = this;
				m_CharacterMovementScriptAccelerated.m_strCallbackIdent = "StopMovement";
				m_CharacterMovementScriptAccelerated.m_strCallbackParam = string.Empty;
				
				m_CharacterMovementScriptAccelerated.StartAnimation();
			}
		}
		else
		{
			if( iUsedScript == 0 )
			{
				m_CharacterRotationScript.m_CallbackScript = this;
				m_CharacterRotationScript.m_strCallbackIdent = "CharacterRotationEnd";
				m_CharacterRotationScript.m_strCallbackParam = string.Empty;
				m_CharacterRotationScript.m_Axis = AnimRotation.Axis.Y;
				m_CharacterRotationScript.m_fStartAngle = 0;
				m_CharacterRotationScript.m_fEndAngle = fEndRotationAngle;
				m_fEndRotationAngle = fEndRotationAngle * -1f;
				m_iRotationMoveScript = 0;
				// Start movement script
				m_CharacterMovementScript.m_StartPos = startPosition;
				m_CharacterMovementScript.m_EndPos = endPosition;
				m_CharacterMovementScript.m_fDuration = fDuration;
				
				// The duration works out to (y - angle)/360 seconds: with localEulerAngles.y 0 and
				// angle -90 it is 90/360 = 0.25 s. If y equals the angle, 360/0 gives infinity and
				// the duration becomes 0.
				m_CharacterRotationScript.m_fDuration =
					1 / ( 360f / ( m_CharacterTransform.localEulerAngles.y - fEndRotationAngle ) );
				m_CharacterRotationScript.StartAnimation();
			}
			else if( iUsedScript == 1 )
			{
				m_CharacterRotationScript.m_CallbackScript = this;
				m_CharacterRotationScript.m_strCallbackIdent = "CharacterRotationEnd";
				m_CharacterRotationScript.m_strCallbackParam = string.Empty;
				m_CharacterRotationScript.m_Axis = AnimRotation.Axis.Y;
				m_CharacterRotationScript.m_fStartAngle = 0;
				m_CharacterRotationScript.m_fEndAngle = fEndRotationAngle;
				m_fEndRotationAngle = fEndRotationAngle * -1;
				m_iRotationMoveScript = 1;
				// Start movement script
				m_CharacterMovementScriptAccelerated.m_StartPos = startPosition;
				m_CharacterMovementScriptAccelerated.m_EndPos = endPosition;
				m_CharacterMovementScriptAccelerated.m_fDuration = fDuration;
				
				m_CharacterRotationScript.m_fDuration =
					1 / ( 360f / ( m_CharacterTransform.localEulerAngles.y - fEndRotationAngle ) );
				m_CharacterRotationScript.StartAnimation();
			}
		}
	}
	
	/// <summary>
	/// Rotation end callback: starts the movement script chosen in MoveCharacter with the positions
	/// set there, and chains CharacterRotateToCam as its end callback.
	/// </summary>
	public void CharacterRotationEnd()
	{
		AnimPosition moveScript = ( m_iRotationMoveScript == 1 ) ? m_CharacterMovementScriptAccelerated : m_CharacterMovementScript;
		moveScript.m_CallbackScript = this;
		moveScript.m_strCallbackIdent = "CharacterRotateToCam";
		moveScript.m_strCallbackParam = string.Empty;
		
		moveScript.StartAnimation();
	}
	
	/// <summary>
	/// Turns back by the stored negated angle. Here (y + stored) equals (y - original angle), so y
	/// 180 with an original angle of 90 gives 90/360 = 0.25 s.
	/// </summary>
	public void CharacterRotateToCam()
	{
		m_CharacterRotationScript.m_Axis = AnimRotation.Axis.Y;
		m_CharacterRotationScript.m_fStartAngle = 0;
		m_CharacterRotationScript.m_fEndAngle = m_fEndRotationAngle;
		m_CharacterRotationScript.m_fDuration =
			1 / ( 360f / ( m_CharacterTransform.localEulerAngles.y + m_fEndRotationAngle ) );
		m_CharacterRotationScript.StartAnimation();
	}
	
	/// <summary>
	/// Starts from the character's own Transform instead of a given start point; the rotation angle
	/// and bSlide are not read.
	/// </summary>
	public void MoveCharacter( Transform endPosition, float fDuration, bool bSlide,
						       float fEndRotationAngle, int iUsedScript )
	{
		// Clean up bubbles
		CleanUpBubbles();
		
		// Set positions
		if( iUsedScript == 0 )
		{
			m_CharacterMovementScript.m_StartPos = m_CharacterTransform;
			m_CharacterMovementScript.m_EndPos = endPosition;
			m_CharacterMovementScript.m_fDuration = fDuration;
			// Set callback
			m_CharacterMovementScript.m_CallbackScript = this;
			m_CharacterMovementScript.m_strCallbackIdent = "StopMovement";
			m_CharacterMovementScript.m_strCallbackParam = string.Empty;
			
			m_CharacterMovementScript.StartAnimation();
		}
		else if( iUsedScript == 1 )
		{
			m_CharacterMovementScriptAccelerated.m_StartPos = m_CharacterTransform;
			m_CharacterMovementScriptAccelerated.m_EndPos = endPosition;
			m_CharacterMovementScriptAccelerated.m_fDuration = fDuration;
			// Set callback
			m_CharacterMovementScriptAccelerated.m_CallbackScript = this;
			m_CharacterMovementScriptAccelerated.m_strCallbackIdent = "StopMovement";
			m_CharacterMovementScriptAccelerated.m_strCallbackParam = string.Empty;
			
			m_CharacterMovementScriptAccelerated.StartAnimation();
		}
	}
	
	/// <summary>
	/// Movement end callback: keeps a sitting pose if sit_idle plays, and otherwise returns to a
	/// looping idle01.
	/// </summary>
	private void StopMovement()
	{
		if( !m_Animations.IsPlaying( "sit_idle" ) ) {
			PlayAnimation( "idle01", ANIM_FLAG.ANIMFLAG_LOOP );
		}
	}
	
	/// <summary>
	/// Thin wrapper over one AnimationState; the event name and priority passed in are not stored.
	/// </summary>
	private class CharacterAnimation
	{
		private AnimationState m_CharacterAnim;
		
		public CharacterAnimation( string strEventName, AnimationState EventAnimation, int iPrio )
		{
			m_CharacterAnim = EventAnimation;
		}
		
		public void AnimStop()
		{
			m_CharacterAnim.enabled = false;
			m_CharacterAnim.weight = 0;
		}
		
		public void SetVelocity( float fVel )
		{
			m_CharacterAnim.speed = fVel;
		}
		
		public float GetVelocity()
		{
			return m_CharacterAnim.speed;
		}

		/// <summary>
		/// Reports the state's enabled flag, which AnimStop clears.
		/// </summary>
		public bool IsAnimPlaying()
		{
			return m_CharacterAnim.enabled;
		}
	}
}
