/*
 * Empty MonoBehaviour component; attaching it adds no state or behavior.
 */
using UnityEngine;

public class WS_ControlCenterStates : MonoBehaviour
{	
}
