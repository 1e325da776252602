/*
 * Deserialize returns void, so it loads the string's state into the existing object.
 */
namespace General.Interfaces
{
    #region

    #endregion

    public interface ISerializableObject
    {
        string Serialize();

        void Deserialize(string value);
    }
}
