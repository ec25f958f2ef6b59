// Stand-in for the maker's framework (Garvevik): a failed server request, as the error callbacks receive it.
namespace Garvevik
{
	public class GarvevikWWWERROR
	{
		public string message;
		// Empty when the server never answered (a network error).
		public string result_code;
		// True when the dialog should offer to open url.
		public bool url_flg;
		public string url;
		public string url_button;
		public string cancel_button;
	}
}
