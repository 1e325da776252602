/*
 * Subclass of the lobby offerwall info controller that starts with the show flag set to false, so
 * the info stays hidden until enabled.
 */
using Engine.PluginWrappers.Localization.Interfaces;

namespace General.Offerwall.Common.Controllers
{
    public class OfferwallInfoControllerGame : OfferwallInfoControllerLobby
    {
        public OfferwallInfoControllerGame(ITranslator translator) : base(translator, false)
        {
        }
    }
}
