/*
 * Builds local and remote players from a nickname and a view GameObject, and has a separate
 * parameterless Initialize.
 */
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Player.Interfaces.Builders
{
	public interface IPlayerBuilder
	{
		void Initialize();
		
		IPlayer BuildLocalPlayer
		(
			string nickname,
			GameObject playerView
		);

		IPlayer BuildRemotePlayer
		(
			string nickname,
			GameObject playerView
		);
	}
}
