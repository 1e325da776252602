/*
 * Loads death-area step settings from a JSON text asset and serves them by integer step key.
 * LoadData reads the asset through the resource provider, parses it with LitJson into a
 * string-keyed dictionary of DeathAreaStepData, and rebuilds that dictionary with integer keys.
 * GetStepData and GetStepDataByKey then look steps up, returning null for a key that is not
 * present. Before LoadData runs, lookups see the empty dictionary made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using General.Enums;
using Engine.Extensions.ConfigsProvider.Interfaces;
using GameCore.Game.Survival.DeathArea.Data;
using GameCore.Game.Survival.DeathArea.Enums;
using GameCore.Game.Survival.DeathArea.Interfaces;
using LitJson;
using UnityEngine;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;

namespace GameCore.Game.Survival.DeathArea.Controllers
{
	public class DeathAreaDataProvider : IDeathAreaDataProvider
	{
		private readonly IUnityResourceProvider _resourceProvider;

		private IDictionary<int, DeathAreaStepData> _stepDatas;
				
		public DeathAreaDataProvider(IUnityResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;

			_stepDatas = new Dictionary<int, DeathAreaStepData>();
		}

		public void LoadData(string jsonPath)
		{
			var json = _resourceProvider.LoadAsset<TextAsset>(jsonPath);
			if (json == null)
			{
				throw new Exception($"Error. Json: {jsonPath} - not found in resources.");
			}

			if (string.IsNullOrEmpty(json.text))
			{
				throw new Exception($"Error. Json file is empty.");
			}

			var stepDatas = JsonMapper.ToObject<Dictionary<string, DeathAreaStepData>>(json.text);

			// Each JSON key goes through int.Parse, so "3" becomes key 3. A non-numeric key throws
			// FormatException. Two keys that parse to the same number, such as "1" and "01", make
			// ToDictionary throw.
			_stepDatas = stepDatas.ToDictionary(k => int.Parse(k.Key), v => v.Value);
		}

		public DeathAreaStepData GetStepData(int index)
		{
			if (_stepDatas == null)
			{
				throw new Exception("Error. Data not loaded.");
			}

			return GetStepDataByKey(index);
		}

		public DeathAreaStepData GetStepDataByKey(int indexKey)
		{
			if (!_stepDatas.ContainsKey(indexKey))
			{
				return null;
			}
			return _stepDatas[indexKey];
		}
	}
	
	
}
