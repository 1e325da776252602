// Stand-in for Photon PUN classic's RaiseEventOptions (not the real library).
public class RaiseEventOptions
{
    public static readonly RaiseEventOptions Default = new RaiseEventOptions();

    public ReceiverGroup Receivers;
    public int[] TargetActors;
    public byte InterestGroup;
}
