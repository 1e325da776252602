/*
 * Logic side of a binding, which receives the binder it wires its events to.
 */
namespace Engine.LBV.Interfaces
{
	public interface ILogic<TLogicUnit>
		where TLogicUnit : struct
	{
		#region Methods

		void BinderInitialize(IBinder<TLogicUnit> binder);

		#endregion
	}
}
