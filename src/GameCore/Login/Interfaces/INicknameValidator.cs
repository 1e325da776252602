/*
 * Validate returns a bool, and as an out parameter, error must be assigned on every return path of
 * an implementation.
 */
namespace GameCore.Login.Interfaces
{
    public interface INicknameValidator
    {
        bool Validate(string nickname, out string error);
    }
}
