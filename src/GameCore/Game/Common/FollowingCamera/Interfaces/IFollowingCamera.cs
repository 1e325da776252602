/*
 * Updatable camera logic over EFollowingCamera that follows a target Transform, with Stop to end
 * the following.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.FollowingCamera.Enums;
using UnityEngine;

namespace GameCore.Game.Common.FollowingCamera.Interfaces
{
	public interface IFollowingCamera : ILogic<EFollowingCamera>, IUpdatable
	{
		void Follow(Transform target);
		void Stop();
	}
}
