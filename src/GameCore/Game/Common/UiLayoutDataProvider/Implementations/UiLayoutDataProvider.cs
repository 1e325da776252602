/*
 * Loads one layout JSON per EGameUiLayoutMode and applies it to the direct children of the scene
 * object named HUD. LoadData reads a text asset at the folder path plus the enum name and maps
 * element names to RectTransformInfoData. It then finds HUD and keeps a query for its top-level
 * children. SelectMode must follow LoadData. It sets four RectTransform properties on each child
 * from the chosen mode and throws when the mode or a child's name has no data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.UiLayoutDataProvider.Data;
using GameCore.Game.Common.UiLayoutDataProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Common.UiLayoutDataProvider.Implementations
{
	public class UiLayoutDataProvider : IUiLayoutDataProvider
	{
		private const string HudObjectName = "HUD";
		
		private readonly IUnityResourceProvider _resourceProvider;

		private IDictionary<EGameUiLayoutMode, IDictionary<string, RectTransformInfoData>> _transformInfoAllModesDictionary;
		private IEnumerable<Transform> _hudComponentsFirstLevel;

		public UiLayoutDataProvider(IUnityResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;

			_transformInfoAllModesDictionary = new Dictionary<EGameUiLayoutMode, IDictionary<string, RectTransformInfoData>>();
		}
		
		public void LoadData(string jsonsUiLayoutFolderPath)
		{
			// Every enum value needs its own asset, or loading throws. The folder path is joined
			// to the name with no separator, so it must end with one.
			var layouts = (EGameUiLayoutMode[]) Enum.GetValues(typeof(EGameUiLayoutMode));
			foreach (var layoutMode in layouts)
			{
				var textAsset = _resourceProvider.LoadAsset<TextAsset>(jsonsUiLayoutFolderPath + layoutMode);
				if (textAsset == null)
				{
					throw new Exception(string.Format("Error. Text asset {0} has not found",jsonsUiLayoutFolderPath + layoutMode));
				}
				
				var transformInfoDictionary =
					JsonMapper.ToObject<Dictionary<string, RectTransformInfoData>>(textAsset.text);
				
				// Dictionary.Add throws on a key already present, so a second LoadData call fails
				// on the first mode.
				_transformInfoAllModesDictionary.Add(layoutMode, transformInfoDictionary);

			}

			var hudGameObject = GameObject.Find(HudObjectName);
			if (hudGameObject == null)
			{
				throw new Exception(string.Format("Error. object {0} doesn't exist in scene", HudObjectName));
			}

			var hudTransforms = hudGameObject.GetComponentsInChildren<Transform>(true);
			// Where is lazy, so the filter runs again each time SelectMode enumerates it. Matching
			// on parent name also picks up deeper objects whose parent happens to be named HUD.
			_hudComponentsFirstLevel = hudTransforms.Where(c => c.parent.name == hudGameObject.name);
		}

		public void SelectMode(EGameUiLayoutMode layoutMode)
		{
			if (_transformInfoAllModesDictionary.ContainsKey(layoutMode))
			{
				foreach (var hudTransform in _hudComponentsFirstLevel)
				{
					// The explicit cast requires each top-level child to carry a RectTransform.
					var rectTransform = (RectTransform) hudTransform;

					var nameGameObject = rectTransform.gameObject.name;
					// Every top-level child needs an entry; extra JSON entries with no matching
					// child are ignored.
					if (_transformInfoAllModesDictionary[layoutMode].ContainsKey(nameGameObject))
					{
						var transformInfoData = _transformInfoAllModesDictionary[layoutMode][nameGameObject];
						
						rectTransform.anchoredPosition = Vector2Parse(transformInfoData.AnchoredPosition);
						rectTransform.sizeDelta = Vector2Parse(transformInfoData.SizeDelta);
						rectTransform.anchorMin = Vector2Parse(transformInfoData.AnchorMin);
						rectTransform.anchorMax = Vector2Parse(transformInfoData.AnchorMax);
					}
					else
					{
						throw new Exception(string.Format("Error. No such value {0} in transformInfoDictionary. Update data or jsons.", nameGameObject));
					}
				}
			}
			else
			{
				throw new Exception(string.Format("Error. Nu data for layout mode {0}. Update data or jsons.", layoutMode));
			}
		}

		private static Vector2 Vector2Parse(string value)
		{
			// float.Parse below uses the current culture, so both separators are rewritten to that
			// culture's decimal mark.
			var separatorDecimal = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
			
			value = value.Replace(".", separatorDecimal);
			value = value.Replace(",", separatorDecimal);
			
			// Components are split on '!', so "12.5!-3" becomes (12.5, -3) whichever separator the
			// culture uses.
			var strings = value.Split('!');

			return new Vector2(float.Parse(strings[0]), float.Parse(strings[1]));
		}
	}
}
