/// <summary>
/// Holds an animation flag constant whose single set bit marks looping.
/// </summary>
internal struct ANIM_FLAG
{
	public static int ANIMFLAG_LOOP			= 0x01;
}
