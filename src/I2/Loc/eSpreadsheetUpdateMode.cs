/*
 * Spreadsheet update modes numbered 0 to 3, running from None through AddNewTerms.
 */
using UnityEngine;

namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode { None=0, Replace, Merge, AddNewTerms }
}
