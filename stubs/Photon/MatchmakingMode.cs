// Stand-in for Photon PUN classic's MatchmakingMode (not the real library).
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}
