/*
 * Attribute for enum fields that describes a logic unit: who may access it (All unless set), the
 * type it takes and the type it returns.
 */
using System;
using Engine.LBV.Enums;

namespace GameCore.LogicStructure
{
	[AttributeUsage(AttributeTargets.Field)]
	public class LogicUnitDataAttribute : Attribute
	{
		#region Properties

		public ELogicUnitAccessType AccessType { get; set; } = ELogicUnitAccessType.All;

		public Type Parameter { get; set; }

		public Type ReturnType { get; set; }

		#endregion
	}
}
