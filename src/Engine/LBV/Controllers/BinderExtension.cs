/*
 * Bind wires a logic object and a view together by constructing a BinderCreator for them.
 */
using Engine.LBV.Interfaces;

namespace Engine.LBV.Controllers
{
	public static class BinderExtension
	{
		public static void Bind<TLogicUnit>(this ILogic<TLogicUnit> logic, IView<TLogicUnit> view)
			where TLogicUnit : struct
		{
			var binderCreator = new BinderCreator<TLogicUnit>(logic, view);
		}
	}
}
