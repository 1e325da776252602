/*
 * Enum-keyed config source: load a file by path, then read entries as int, float or bool.
 */
namespace Engine.Extensions.ConfigsProvider.Interfaces
{
	public interface IConfigsProvider<T>
		where T : struct
	{
		#region Methods

		void LoadData(string path);

		int GetIntegerValue(T property);

		float GetFloatValue(T property);

		bool GetBooleanValue(T property);

		#endregion
	}
}
