/*
 * Supplies a view binder and a logic binder for one logic-unit type.
 */
namespace Engine.LBV.Interfaces
{
	public interface IBinderCreator<TLogicUnit>
		where TLogicUnit : struct
	{
		#region Properties

		IBinder<TLogicUnit> ViewBinder { get; }

		IBinder<TLogicUnit> LogicBinder { get; }

		#endregion
	}
}
