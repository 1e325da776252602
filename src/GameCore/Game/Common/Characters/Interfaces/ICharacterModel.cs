/*
 * Holds a character's mutable state: nickname, HP and armor with their maximums, liveness,
 * visibility, move direction, position, view position, velocity, rotation, look point, and move
 * speed with a speed factor. Each settable value has its own setter. Damage enters through
 * TakeDamage, and death is announced through RaiseDieEvent. Both carry hit, damage and weapon
 * types, a weapon id and the damage owner's id, and RaiseDieEvent also carries an int array of
 * assists.
 */
using System;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Interfaces
{
	public interface ICharacterModel : IDisposable
	{
		string Nickname { get; }
		
		int Hp { get; }
		int MaxHp { get; }
		int Armor { get; }
		int MaxArmor { get; }
		bool IsLive { get; }
		bool IsVisible { get; }
		
		Vector2 MoveDirection { get; }
		
		Vector3 Position { get; }
		Vector3 ViewPosition { get; }
		Vector3 Velocity { get; }
		Vector3 Rotation { get; }
		Vector3 LookPoint { get; }
		float MoveSpeed { get; }
		float MoveSpeedFactor { get; }


		void SetHp(int hp);
		void SetMaxHp(int hp);
		void SetArmor(int armor);
		void SetMaxArmor(int armor);
        void SetMoveDirection(Vector2 direction);
		void SetRotation(Vector3 rotation);
		/// <summary>
		/// invokeOnChange defaults to true, so callers that omit it get the default behaviour with
		/// respect to OnChangePosition.
		/// </summary>
		void SetPosition(Vector3 position, bool invokeOnChange = true);
		void SetViewPosition(Vector3 position);
		void SetVelocity(Vector3 velocity);
		void SetVisible(bool visible);
		void SetLookPoint(Vector3 lookdirection);
		void SetMoveSpeed(float moveSpeed);
		void SetMoveSpeedFactor(float factor);

		event OnDieDelegate OnDie;

		event OnHitDelegate OnTakeDamage;
		event Action<Vector3> OnChangePosition;

		/// <summary>
		/// The parameter order differs from OnHitDelegate: damage comes first here and last in the
		/// delegate, and weaponId and damageOwnerId are swapped relative to it. Arguments must
		/// therefore be mapped by name, not by position.
		/// </summary>
		void TakeDamage(int damage, EHitType hitType, EDamageType damageType, EWeaponType weaponType, int weaponId, int damageOwnerId);
		/// <summary>
		/// weaponType comes before damageType here, whereas OnDieDelegate takes damageType first,
		/// so forwarding these arguments by position would swap the two types.
		/// </summary>
		void RaiseDieEvent(EHitType hitType, EWeaponType weaponType, EDamageType damageType, int damageOwnerId, int weaponId, int[] assists);
    }


    public delegate void OnDieDelegate(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists);
    public delegate void OnHitDelegate(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int damage);
}
