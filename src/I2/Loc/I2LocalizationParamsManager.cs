/*
 * Hooks that resolve a named parameter's value and load an asset of a given type from a bundle
 * path.
 */
using System;

namespace I2.Loc
{ 
	public interface ILocalizationParamsManager
	{
		string GetParameterValue(string Param);
	}

	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle( string path, Type assetType );
	}

}
