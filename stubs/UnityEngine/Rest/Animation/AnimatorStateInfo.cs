// Stand-in for Unity's UnityEngine.AnimatorStateInfo (not the real engine).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly string _name;

		internal AnimatorStateInfo(string name)
		{
			_name = name;
		}

		public int shortNameHash => Animator.StringToHash(_name);

		public bool IsName(string name) => _name == name;
	}
}
