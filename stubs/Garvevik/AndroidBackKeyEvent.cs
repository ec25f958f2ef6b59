// Stand-in for the maker's framework (Garvevik): the type of a back-key action.
namespace Garvevik
{
	public class AndroidBackKeyEvent
	{
		public delegate void AndroidBackKeyCallback();
	}
}
