// Stand-in for the maker's framework (Garvevik): follows the phone's rotation setting; nothing to show here.
namespace Garvevik
{
	public static class AndroidScreenAutoRotation
	{
		public static void SetScreenOrientationUsingDeviceSetting()
		{
		}
	}
}
