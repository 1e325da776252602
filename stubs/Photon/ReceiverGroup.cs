// Stand-in for Photon PUN classic's ReceiverGroup (not the real library).
public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2
}
