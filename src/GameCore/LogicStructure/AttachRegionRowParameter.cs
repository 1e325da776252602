/*
 * Parameter class that declares no members.
 */
namespace GameCore.LogicStructure
{
	public class AttachRegionRowParameter
	{
	}
}
