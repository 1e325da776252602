// Stand-in for Zenject's ZenjectException (not the real library).
using System;

namespace Zenject
{
	public class ZenjectException : Exception
	{
		#region Public constructors

		public ZenjectException(string message) : base(message)
		{
		}

		public ZenjectException(string message, Exception innerException) : base(message, innerException)
		{
		}

		#endregion
	}
}
