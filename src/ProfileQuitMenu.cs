/*
 * Defines a Unity component with no fields, methods or behavior of its own.
 */
using UnityEngine;

public class ProfileQuitMenu : MonoBehaviour
{
}
