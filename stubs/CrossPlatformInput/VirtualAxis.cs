// Stand-in for Standard Assets' CrossPlatformInputManager.VirtualAxis (not the real library).
namespace UnityStandardAssets.CrossPlatformInput
{
	public static partial class CrossPlatformInputManager
	{
		public class VirtualAxis
		{
			#region Private fields

			private float _value;

			#endregion

			#region Public constructors

			/// <summary>
			/// Unlike Standard Assets, this stub lacks the matchWithInputManager constructor.
			/// </summary>
			public VirtualAxis(string name)
			{
				this.name = name;
			}

			#endregion

			#region Properties

			public string name { get; private set; }
			public float GetValue => _value;
			public float GetValueRaw => _value;

			#endregion

			#region Public methods

			public void Update(float value)
			{
				_value = value;
			}

			public void Remove()
			{
				UnRegisterVirtualAxis(name);
			}

			#endregion
		}
	}
}
