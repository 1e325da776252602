/*
 * Plural categories, plus byte-sized translation flags where Normal and AutoTranslated occupy
 * separate bits.
 */
using UnityEngine;

namespace I2.Loc
{
	public enum ePluralType { Zero, One, Two, Few, Many, Plural }

 	public enum TranslationFlag : byte
	{
		Normal					= 0x01,
		AutoTranslated			= 0x02
	};
 }
