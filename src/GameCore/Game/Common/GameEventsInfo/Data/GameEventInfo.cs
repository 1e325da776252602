/*
 * Carries one feed entry: the event type, the nicknames involved and an icon. The target stays
 * null for one-player events such as joins and leaves. The icon stays unset until
 * GameEventsInfoController.DrawEvent calls SetIcon.
 */
using EGameEventType = GameCore.Enums.EGameEvent;
using UnityEngine;

namespace GameCore.Game.Common.GameEventsInfo.Data
{
    public class GameEventInfo
    {
        public EGameEventType EventType { get; }
        
        public string PlayerSender { get; }

        public string PlayerTarget { get; }

        public Sprite Icon { get; private set; }
        
        public GameEventInfo(EGameEventType gameEvent, string playerSender, string playerTarget = null)
        {
            EventType = gameEvent;
            PlayerSender = playerSender;
            PlayerTarget = playerTarget;
        }

        public void SetIcon(Sprite sprite)
        {
            Icon = sprite;
        }
    }
}
