/*
 * Empty MonoBehaviour component; it declares no fields, methods or behavior.
 */
using UnityEngine;

public class WS_ControlCenterNavi : MonoBehaviour
{
}
