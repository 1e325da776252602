/*
 * Kinds of JSON-style values and the two floating-point widths.
 */
namespace DalroNix
{
	public enum JObjectKind
	{
		Object,
		Array,
		String,
		Number,
		Boolean,
		Null
	}

	public enum FloatSize
	{
		Double,
		Single
	}
}
