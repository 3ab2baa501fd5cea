/// <summary>
/// Declares a pair of methods that add and remove an UpdateReceiver registration.
/// </summary>
public interface UpdateMgr
{
	void	AddUpdateReceiver( UpdateReceiver Recv );	
	void	RemoveUpdateReceiver( UpdateReceiver Recv );
}
