using UnityEngine;

// Component on each scale of Logic_Scales. Object slots 0-2 lie on the left pan, 3-5 on the right pan:
// the middle slot (1, 4) holds a single object, the outer ones (0 and 2, 3 and 5) a pair.
// The intro moves the objects into the pans; when they arrive (AnimPosition callbacks set by Logic_Scales)
// the beam tilts to the heavier side or stays balanced.
public class Scale_Object : MonoBehaviour
{
	private const string ANIM_LEFT_DOWN = "scale_left_down";
	private const string ANIM_RIGHT_DOWN = "scale_right_down";
	private const string ANIM_BALANCED = "scale_balanced";
	private const string ANIM_OUTRO = "scale_outro";
	
	public Transform[] m_Objects = new Transform[6];
	public AnimPosition m_AnimTransInFruitLeft;
	public AnimPosition m_AnimTransInFruitRight;
	
	// the pans start empty, SetObjectTexture fills the used slots
	public void PlayIntroAnimation()
	{
		foreach(Transform obj in m_Objects)
		{
			obj.renderer.enabled = false;
		}
		m_AnimTransInFruitLeft.StartAnimation();
		m_AnimTransInFruitRight.StartAnimation();
	}
	
	public void PlayOutroAnimation()
	{
		animation.Play(ANIM_OUTRO);
	}
	
	public void SetObjectTexture(int iSlot, Texture tex)
	{
		m_Objects[iSlot].renderer.material.mainTexture = tex;
		m_Objects[iSlot].renderer.enabled = true;
	}
	
	// a pair lies on the left pan: no single object in its middle
	public void RemoveObjLeft()
	{
		m_Objects[1].renderer.enabled = false;
	}
	
	public void RemoveObjRight()
	{
		m_Objects[4].renderer.enabled = false;
	}
	
	void PlayLeftAnimation()
	{
		animation.Play(ANIM_LEFT_DOWN);
	}
	
	void PlayRightAnimation()
	{
		animation.Play(ANIM_RIGHT_DOWN);
	}
	
	void PlayMiddleAnimation()
	{
		animation.Play(ANIM_BALANCED);
	}
}
