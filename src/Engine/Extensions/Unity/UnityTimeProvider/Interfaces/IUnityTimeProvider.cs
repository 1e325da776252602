/*
 * Source of wall-clock date and time, game time, and a server time sync.
 */
using System;

namespace Engine.Extensions.Unity.UnityTimeProvider.Interfaces
{
	public interface IUnityTimeProvider
	{
		#region Properties

		DateTime DateTime { get; }

		float Time { get; }

		#endregion

		#region Methods

		void SyncDateTimeFromServer();

		#endregion
	}
}
