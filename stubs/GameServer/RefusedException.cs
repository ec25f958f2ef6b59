// Stand-in for the game's server: a request the server refuses, with its result_code and message.
using System;

namespace GameServer
{
	public class RefusedException : Exception
	{
		public string ResultCode { get; private set; }

		public RefusedException(string resultCode, string message) : base(message)
		{
			ResultCode = resultCode;
		}
	}
}
