/*
 * Game-scene view that keeps the lobby offerwall info view's behaviour unchanged.
 */
namespace General.Offerwall.Common.Views
{
    public class OfferwallInfoGameView : OfferwallInfoLobbyView
    {
    }
}
