/*
 * Language data flags with the values 1, 2 and 4, each a distinct bit.
 */
using UnityEngine;

namespace I2.Loc
{
	public enum eLanguageDataFlags { DISABLED=1, KEEP_LOADED = 2, NOT_LOADED = 4 }
}
