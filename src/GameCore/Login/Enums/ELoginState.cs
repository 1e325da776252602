/*
 * Login state flag, Normal or Blocked, with Normal as value zero and the default.
 */
namespace GameCore.Login.Enums
{
    public enum ELoginState
    {
        Normal,
        Blocked
    }
}
