// Stand-in for the maker's framework (Garvevik): its log, written through the engine's log.
namespace Garvevik
{
	public static class Debug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
