/*
 * Moves a camera transform in timed, discrete steps over a plane. A caller picks a move or a
 * 90-degree turn by direction index. FixedUpdate then applies a fixed per-step offset or rotation
 * until the step ends, and sends "PositionReached" to m_CallbackComponent. Step speed comes from
 * the plane mesh's scaled width in Start, and SetVel builds the per-step vectors only once, on
 * first use. While both flags are set, the move branch runs and the rotation waits, and requesting
 * a new direction replaces the current vector and restarts the elapsed time.
 */
using UnityEngine;

public class FollowCamScript : MonoBehaviour {
	
	// Default movement velocity
	private const float ROT_VEL = 40f;
	private const float MOV_VEL = 20f;
	/// <summary>
	/// Speed is chosen so that one move lasting m_fMaxMovementTime covers 1/SCALING_COUNT of the
	/// plane's scaled width.
	/// </summary>
	private const float SCALING_COUNT = 15f;
	private const float HEIGHT_ABOVE_PLANE = 0.5f;
	
	
	public Component m_CallbackComponent;
	public Transform m_CamTransform;
	private float m_fSpeed;
	private float m_fMaxMovementTime;
	private float m_fElapsedTime;
	
	private Vector3 m_vRotate;
	private Vector3 m_vMove;
	// Forward, backward, left, right
	private Vector3 m_vMoveForward, m_vMoveBackward, m_vMoveLeft, m_vMoveRight;
	// Left, right, up, down
	private Vector3 m_vRotateLeft, m_vRotateRight, m_vRotateUp, m_vRotateDown;
	/// <summary>
	/// Remaining angle of the current turn in degrees per axis; each step subtracts m_vRotate from
	/// it.
	/// </summary>
	private Vector3 m_vMaxRotate;
	
	private bool m_bRotate, m_bMove;
	
	public Transform m_Plane;
	/// <summary>
	/// Set once SetVel has built the step vectors; after that, SetSpeed no longer changes them.
	/// </summary>
	private bool m_bInitialize;
	
	// Use this for initialization
	private void Start ()
	{		
		MeshFilter mf = (MeshFilter)m_Plane.GetComponent("MeshFilter");
		Mesh mesh = mf.mesh;
		
		// Max movement time determines the time use needs to move the camera across the field
		m_fMaxMovementTime = 2.0f;
		
		// Determine movement velocity representing m_fMaxMovementTime
		m_fSpeed = (mesh.bounds.size.x / SCALING_COUNT) * m_Plane.localScale.x / m_fMaxMovementTime;
		// Example: mesh width 10 and localScale.x 3 give 10/15*3/2 = 1 unit per second. A negative
		// scale would make this negative, so it is flipped.
		if (m_fSpeed < 0f)
			m_fSpeed *= -1f;
		
		m_fElapsedTime = 0.0f;
		m_bMove = false;
		m_bRotate = false;
		m_bInitialize = false;	
		
		m_vRotate = new Vector3(0f, 0f, 0f);
		m_vMove = new Vector3(0f, 0f, 0f);
	}
	
	private void FixedUpdate ()
	{
		if (m_bRotate == true || m_bMove == true)
		{
			if (m_bInitialize == false)
			{
				SetVel();
				m_bInitialize = true;
			}
			
			if (m_bMove == true)
			{	
				// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so a move runs for
				// about m_fMaxMovementTime divided by that step.
				if (m_fElapsedTime >= m_fMaxMovementTime)
				{
					m_bMove = false;
					m_CallbackComponent.SendMessage("PositionReached");
					m_fElapsedTime = 0.0f;
				}
				else
				{
					if (m_bMove)
					{
						m_CamTransform.Translate(m_vMove);
						// Height correction
						Vector3 pos = m_CamTransform.position;
						// Pins the camera's height to the plane's y plus HEIGHT_ABOVE_PLANE after
						// every move step, whatever the translation did to y.
						pos.y = m_Plane.position.y + HEIGHT_ABOVE_PLANE;
						m_CamTransform.position = pos;
					}
					m_fElapsedTime += Time.deltaTime;
				}
			}
			else if (m_bRotate == true)
			{
				// Only the four preset step vectors are matched. Both branches stop once the
				// remaining angle no longer points along the step, that is, once it has reached or
				// crossed zero.
				if (m_vRotate == m_vRotateRight || m_vRotate == m_vRotateDown )
				{	
					// Dot product to stop rotation when we reached the max point
					if (Vector3.Dot(m_vMaxRotate, m_vRotate) <= 0.0f)
					{
						m_bRotate = false;
						m_CallbackComponent.SendMessage("PositionReached");
						m_fElapsedTime = 0f;
					}
					else
					{
						// Example: with a 0.8 degree step (40 * 0.02 s) and 90 remaining, 113
						// steps run and the last leaves -0.4, so the turn totals about 90.4
						// degrees.
						m_vMaxRotate -= m_vRotate;
						if (m_bRotate)
						{
							m_CamTransform.Rotate(m_vRotate);
						}
					}
				}
				
				else if (m_vRotate == m_vRotateLeft || m_vRotate == m_vRotateUp )
				{
					// Dot product to stop rotation when we reached the max point
					if (Vector3.Dot(m_vMaxRotate, m_vRotate) <= 0.0f)
					{
						m_bRotate = false;
						m_CallbackComponent.SendMessage("PositionReached");
						m_fElapsedTime = 0f;
					}
					else
					{
						m_vMaxRotate -= m_vRotate;
						if (m_bRotate)
						{
							m_CamTransform.Rotate(m_vRotate);
						}
					}
				}	
			}

		}
	}
	
	/// <summary>
	/// Scales m_fSpeed and ROT_VEL by Time.smoothDeltaTime at the time of this call. Forward is +z,
	/// left is +x and right is -x; right yaw is +y and up pitch is -x.
	/// </summary>
	public void SetVel ()
	{
		m_vMoveForward = new Vector3(0f, 0f, m_fSpeed * Time.smoothDeltaTime);
		m_vMoveBackward = new Vector3(0f, 0f, -1.0f * m_fSpeed * Time.smoothDeltaTime);
		m_vMoveLeft = new Vector3(m_fSpeed * Time.smoothDeltaTime, 0f, 0f);
		m_vMoveRight = new Vector3(-1.0f * m_fSpeed * Time.smoothDeltaTime, 0f, 0f);
		
		m_vRotateLeft = new Vector3(0f, -1 * ROT_VEL * Time.smoothDeltaTime, 0f);
		m_vRotateRight = new Vector3(0f, ROT_VEL * Time.smoothDeltaTime, 0f);
		m_vRotateUp = new Vector3(-1 * ROT_VEL * Time.smoothDeltaTime, 0f, 0f);
		m_vRotateDown = new Vector3( ROT_VEL * Time.smoothDeltaTime, 0f, 0f);
		
	}
	
	/// <summary>
	/// 0 forward, 1 backward, 2 right, 3 left; any other value is logged and leaves the current
	/// move untouched.
	/// </summary>
	public void SetMoveDirection (int iDirection)
	{
		if (m_bInitialize == false)
		{
			SetVel();
			m_bInitialize = true;
		}
		
		switch (iDirection)
		{
			// Forward
			case 0:
				m_vMove = m_vMoveForward;
			break;
			
			// Backward
			case 1:
				m_vMove = m_vMoveBackward;
			break;
			
			// Right
			case 2:
				m_vMove = m_vMoveRight;
			break;
			
			// Left
			case 3:
				m_vMove = m_vMoveLeft;
			break;
			
			default:
				Debug.Log("setMoveDirection error: iDirection");
				return;
		}
		
		m_bMove = true;
		m_fElapsedTime = 0f;
	}
	
	/// <summary>
	/// 0 right, 1 left, 2 up, 3 down, each with a signed 90-degree limit; other values are logged
	/// and ignored.
	/// </summary>
	public void SetRotateDirection (int iDirection)
	{
		if (m_bInitialize == false)
		{
			SetVel();
			m_bInitialize = true;
		}
		
		// Set direction vectors and max rotations
		switch (iDirection)
		{
			case 0:
				m_vRotate = m_vRotateRight;
				m_vMaxRotate = new Vector3(0f, 90f, 0f);
				break;
			
			case 1:
				m_vRotate = m_vRotateLeft;
				m_vMaxRotate = new Vector3(0f, -90f, 0f);
				break;
				
			case 2:
				m_vRotate = m_vRotateUp;
				m_vMaxRotate = new Vector3(-90f, 0f, 0f);
				break;
				
			case 3:
				m_vRotate = m_vRotateDown;
				m_vMaxRotate = new Vector3(90f, 0f, 0f);
				break;
			
			default:	
				Debug.Log("setMoveDirection error: iDirection");
				return;
		}
		
		m_bRotate = true;
		m_fElapsedTime = 0f;
	}
	
	// Get
	public float GetSpeed()
	{
		return m_fSpeed;
	}
	
	public Vector3 GetCameraPosition ()
	{
		return m_CamTransform.position;
	}
	
	public Vector3 GetMovementVector ()
	{
		return m_vMove;
	}
	
	public Vector3 GetRotationVector ()
	{
		return m_vRotate;
	}
	
	// Set	
	public void SetSpeed (float fNewSpeed)
	{
		// Reaches the step vectors only if called before SetVel first runs.
		m_fSpeed = fNewSpeed;
	}

	public void SetCameraPosition (Vector3 v)
	{
		m_CamTransform.position = v;
	}	
	
	public void SetMovementVector (Vector3 v)
	{
		m_vMove = v;
	}
	
	public void SetRotationVector (Vector3 v)
	{
		m_vRotate = v;
	}
	
	
	
}
