/*
 * Names the logic units of the hitting controller: hits, bullet action, entering and leaving drop
 * item and death areas, free place search, ground touch, hit collider state and id.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EHittingLogicUnit
    {
        Hit,
        SetBulletAction,
        OnEnterDropItemArea,
        OnLeaveDropItemArea,
        OnLeaveDeathArea,
        OnEnterDeathArea,
        GetFreePlaceAround,
        SetFreePlaceFromView,
        OnTouchGroundFromView,
        SetHitColliderState,
        SetId,
    }
}
