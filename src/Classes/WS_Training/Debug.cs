/// <summary>
/// Forwards log messages to UnityEngine.Debug only while isDebugBuild is true; each overload passes
/// its message, plus the context object when given, to the matching Unity call, and does nothing
/// otherwise.
/// </summary>
public static class Debug
{
	/// <summary>
	/// Starts false, so every call is silent until some code sets it.
	/// </summary>
	public static bool isDebugBuild = false;
	public static void Log(object message)
	{
		if(isDebugBuild){
			UnityEngine.Debug.Log(message);
		}
	}


   public static void Log(object message, UnityEngine.Object context)
    {
		if(isDebugBuild){
       		UnityEngine.Debug.Log(message, context);
		}
    }

    public static void LogError(object message)
    {
		if(isDebugBuild){
       		UnityEngine.Debug.LogError(message);
		}
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
		if(isDebugBuild){
        	UnityEngine.Debug.LogError(message, context);
		}
    }

    public static void LogWarning(object message)
    {
		if(isDebugBuild){
        	UnityEngine.Debug.LogWarning(message.ToString());
		}
    }
    
    public static void LogWarning(object message, UnityEngine.Object context)
    {
		if(isDebugBuild){
    	    UnityEngine.Debug.LogWarning(message.ToString(), context);
		}
    }
}
