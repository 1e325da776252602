/*
 * Window contract for a purchase in progress: it joins the window interface with logic units keyed
 * by its own enum.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Enums;

namespace GameCore.Lobby.PurchaseInProgress.Interfaces
{
    public interface IPurchaseInProgressController : IWindow, ILogic<EPurchaseInProgressLogicUnit>
    {
    }
}
