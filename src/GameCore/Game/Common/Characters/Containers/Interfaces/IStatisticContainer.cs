/*
 * Holds a character's kills, deaths, assists and two danger values, each with its own setter. It
 * also accepts network player properties, exposes a change event and is disposable.
 */
using System;
using Network.Interfaces;

namespace GameCore.Game.Common.Characters.Containers.Interfaces
{
	public interface IStatisticContainer : IDisposable
	{
		int Kills { get; }
		int Deaths { get; }
		int Assists { get; }
		int InternalDanger { get; }
		int PublicDanger { get; }

		void SetKills(int kills);
		void SetDeaths(int deaths);
		void SetAssists(int assists);
		void SetInternalDanger(int internalDanger);
		void SetPublicDanger(int publicDanger);
		void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties);

		event Action OnChange;
	}
}
