using JalleTra;

namespace JalleTra.UILogic
{
	public class WalkthroughsUIController : ScrollItemUIController		
	{

	}
}
