/// <summary>
/// Singleton base giving services empty Init, Deinit, ReInit and ReDeinit hooks to override.
/// </summary>
public class ServiceBase : MonoSingleton<ServiceBase>
{
	public ServiceBase()
	{
	}
	
	public virtual void Init()
	{
	  
	}
	
	public virtual void Deinit()
	{
	   
	}
	
	public virtual void ReInit()
	{
	}
	
	public virtual void ReDeinit()
	{
	}
}
