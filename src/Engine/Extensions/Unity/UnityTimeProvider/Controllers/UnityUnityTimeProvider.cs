/*
 * Gives local wall-clock time plus an offset, and Unity's scaled time since startup. The offset
 * starts at zero and syncing sets it to zero again, so DateTime equals DateTime.Now.
 */
using System;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;

namespace Engine.Extensions.Unity.UnityTimeProvider.Controllers
{
	public class UnityUnityTimeProvider : IUnityTimeProvider
	{
		#region Private fields

		private TimeSpan _serverOffset = TimeSpan.Zero;

		#endregion

		#region IUnityTimeProvider impl

		public DateTime DateTime => System.DateTime.Now + _serverOffset;

		public float Time => UnityEngine.Time.time;

		public void SyncDateTimeFromServer()
		{
			// No time server: the device clock is the reference.
			_serverOffset = TimeSpan.Zero;
		}

		#endregion
	}
}
