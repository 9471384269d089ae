/// <summary>
/// This class exists only for the purpose of Ink Engine. 
/// </summary>
public class InkController  
{
	/// <summary>
	/// Holds no state and does nothing; instances carry no behaviour.
	/// </summary>
	public InkController()  {  }

}
