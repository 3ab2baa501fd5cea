/// <summary>
/// Declares a single Update method that takes an elapsed time as a float.
/// </summary>
public interface UpdateReceiver
{	
	void Update( float fDeltaTime );
};
