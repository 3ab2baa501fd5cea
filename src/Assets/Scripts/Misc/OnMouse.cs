/*
 * MonoBehaviour with a callback field and empty Start, Update and OnMouseOver.
 */
using UnityEngine;

public class OnMouse : MonoBehaviour {

	string strCallbackButton;

	void Start () 
	{	
	}
	
	void Update () 
	{	
	}
	
	void OnMouseOver() 
	{	
	}	
}
