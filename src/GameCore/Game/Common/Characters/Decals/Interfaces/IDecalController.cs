/*
 * Controls a decal as an updatable, disposable logic over EDecalLogicUnit. It has toggles for
 * overall, nickname and HP visibility, and a maximum draw distance.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Decals.Enums;

namespace GameCore.Game.Common.Characters.Decals.Interfaces
{
	public interface IDecalController : 
		ILogic<EDecalLogicUnit>,
		IUpdatable,
		IDisposable
	{
		void SetVisible(bool state);
		void SetVisibleNickname(bool isVisible);
		void SetVisibleHp(bool isVisible);
		void SetMaxDistanceForDraw(float distance);
	}
}
