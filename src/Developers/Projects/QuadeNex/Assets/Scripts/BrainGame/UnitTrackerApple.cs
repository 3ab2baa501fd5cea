/*
 * Spawns an animated fruit object from prefabs held in static fields, places it under the root's
 * "AllFruits" child, starts its animation and sound, and applies a texture. SetGameObjects and
 * SetUpdateMgr must run before any instance is constructed, because the constructor reads those
 * statics and registers itself with the update manager. Update then counts elapsed time and
 * destroys the object after two seconds. PauseAnimation and ResumeAnimation switch the clip speed
 * between zero and the speed recorded at spawn.
 */
using UnityEngine;

public class UnitTrackerApple : UpdateReceiver
{
    public enum AppleType
    {
        APPLE_ADDING = 1,
        APPLE_DROPPING,
    }

    public GameObject m_GameObject;
    /// <summary>
    /// These statics are shared by all instances and filled by SetGameObjects.
    /// </summary>
    private static GameObject[] m_AppleFall;
    private static GameObject[] m_AppleDrop;
    private static GameObject m_AppleTarget;
    private static GameObject m_AppleDropTarget;
    private static GameObject m_Root;
    private float m_fMarkerHeight;
    private static UpdateMgr m_UpdateMgr;
    private static int m_iUsedSlots;
    private float aniVelocity;
    private float m_fDestroyTime;

    public UnitTrackerApple(AppleType Type, float fAddDuration, Texture tex, bool leftSide)
    {
        m_UpdateMgr.AddUpdateReceiver(this);
        if (Type == AppleType.APPLE_ADDING)
        {
            // m_iUsedSlots bounds the random pick, so only the leading entries of m_AppleFall are
            // used.
            int i = HelperFunctions.GetRandomNumber(0, m_iUsedSlots);
            m_GameObject = (GameObject)Object.Instantiate(m_AppleFall[i], m_AppleFall[i].transform.position, m_AppleFall[i].transform.rotation);
            m_GameObject.transform.parent = (m_Root.transform.Find("AllFruits")).transform;
            Animation ani = (Animation)m_GameObject.transform.GetComponent( "Animation" );
            string clipName = (string)ani.clip.name;
            ani.Play();
            SoundManager.Play("bg_sfx_32_tg_fruitout");

            if(!ani.isPlaying)
            {
                Object.Destroy (m_GameObject);
            }

            clipName = (string)ani.clip.name;
            // The stored speed is what ResumeAnimation restores after PauseAnimation sets it to
            // zero.
            aniVelocity = ani[clipName].speed;
        }
        else if(Type == AppleType.APPLE_DROPPING)
        {
            // Slot 0 is used for the left side and slot 1 otherwise, so m_AppleDrop needs at least
            // two entries.
            if (leftSide)
            {
                m_GameObject = (GameObject)Object.Instantiate(m_AppleDrop[0], m_AppleDrop[0].transform.position, m_AppleDrop[0].transform.rotation);
            }
            else
            {
                m_GameObject = (GameObject)Object.Instantiate(m_AppleDrop[1], m_AppleDrop[1].transform.position, m_AppleDrop[1].transform.rotation);
            }
            m_GameObject.transform.parent = (m_Root.transform.Find("AllFruits")).transform;
            Animation ani = (Animation)m_GameObject.transform.GetComponent("Animation");


            ani.Play();
            SoundManager.Play("bg_sfx_32_tg_fruitout_v2");

            string clipName = (string)ani.clip.name;
            aniVelocity = ani[clipName].speed;
        }

        // The texture goes on the spawned copy's material, not on the prefab.
        m_GameObject.renderer.material.SetTexture("_MainTex", tex);
    }

    public static void SetGameObjects(  GameObject Root,
                                        GameObject[] AppleFall, 
                                        GameObject[] AppleDrop, 
                                        int iUsedSlots )
    {
        m_Root = Root;
        m_AppleFall = AppleFall;
        m_AppleDrop = AppleDrop;
        m_iUsedSlots = iUsedSlots;
    }

    public static void SetUpdateMgr( UpdateMgr Mgr )
    {
        m_UpdateMgr = Mgr;
    }

    /***********************************************
     * Get the duration of the drop animation, to control the timing!
     * NOTE: Both drop animations have to have the same duration!!!
     ***********************************************/
    public static float GetDropDuration()
    {
        // Reads only the slot 0 prefab and returns its clip length in seconds.
        Animation ani = (Animation)m_AppleDrop[0].transform.GetComponent("Animation");
        ani.Play();

        return ani.clip.length;
    }

    public void PauseAnimation()
    {
        if (m_GameObject != null)
        {
            Animation ani = (Animation)m_GameObject.transform.GetComponent("Animation");
            string clipName = (string)ani.clip.name;
            // A speed of zero freezes the clip on its current frame.
            ani[clipName].speed = 0;
        }
    }

    public void ResumeAnimation()
    {
        if (m_GameObject != null)
        {
            Animation ani = (Animation)m_GameObject.transform.GetComponent("Animation");
            string clipName = (string)ani.clip.name;
            ani[clipName].speed = aniVelocity;
        }
    }

    public void Update(float fDeltaTime)
    {
        // Time accumulates in seconds. At 60 frames per second, the object is destroyed after
        // about 120 calls, and the timer then restarts from zero.
        m_fDestroyTime += Time.deltaTime;
        if(m_fDestroyTime >= 2.0f)
        {
            Object.Destroy(m_GameObject);
            m_fDestroyTime = 0.0f;
        }
    }

    public void DestroyGO()
    {
        // Lets the owner remove the object before the two-second timer would.
        Object.Destroy(m_GameObject);
    }
}
