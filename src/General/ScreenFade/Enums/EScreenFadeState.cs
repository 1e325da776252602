/*
 * Fade phases: each in-progress state comes before Faded or Unfaded.
 */
namespace General.ScreenFade.Enums
{
    public enum EScreenFadeState
    {
        FadeInProgres,

        Faded,

        UnfadeInProgress,

        Unfaded
    }
}
