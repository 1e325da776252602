/*
 * Plain data bag that DailyTaskSkipMessageController fills in Show and DailyTaskSkipMessageView
 * reads in SetWindowData. The setters are internal, so only code in the same assembly can assign
 * them.
 */
using UnityEngine;

namespace General.DailyTasks.Lobby.Data
{
    public class DailyTaskSkipMessageWindowData
    {
        public bool ButtonApplyEnable { get; internal set; }
        public bool IsShowSkipPrice { get; internal set; }
        public int PriceComplited { get; internal set; }
        public int PriceSkip { get; internal set; }
        public Sprite SpriteComplitedIcon { get; internal set; }
        public Sprite SpriteSkipIcon { get; internal set; }
        public string Message { get; internal set; }
        public string MessageComplited { get; internal set; }
        public string MessageSkip { get; internal set; }
    }
}
