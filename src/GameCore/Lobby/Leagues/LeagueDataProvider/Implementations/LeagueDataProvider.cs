/*
 * Loads league definitions from a JSON text asset into a dictionary keyed by league type and
 * answers lookups from it. LoadData must run first, because every query throws if no data has been
 * loaded. A value is mapped to a league by scanning the ranges, falling back to NoLeagueYet when
 * no range matches.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using LitJson;
using UnityEngine;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;

namespace GameCore.Lobby.Leagues.LeagueDataProvider.Implementations
{
    //--------------------------------------------------------------------------
    public class LeagueDataProvider : ILeagueDataProvider
    {
        //----------------------------------------------------------------------
        private readonly IUnityResourceProvider _resourceProvider;

        //----------------------------------------------------------------------
        private IDictionary<ELeagueType, LeagueData> _leaguesData;

        //----------------------------------------------------------------------
        public LeagueDataProvider(IUnityResourceProvider resourceProvider)
        {
            //------------------------------------------------------------------
            _resourceProvider = resourceProvider;
        }

        //----------------------------------------------------------------------
        public void LoadData(string leaguesJsonPath)
        {
            //------------------------------------------------------------------
            TextAsset textAsset = _resourceProvider.LoadAsset<TextAsset>(leaguesJsonPath);

            // A null asset means the path named no TextAsset; loading stops here, and any data
            // from an earlier load stays in place.
            if (textAsset == null)
            {
                throw new Exception($"Error. Json: {leaguesJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(textAsset.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // Each JSON key is parsed as an ELeagueType member name. A key that names no member
            // makes Enum.Parse throw before the assignment, so earlier data is kept.
            _leaguesData = JsonMapper.ToObject<Dictionary<string, LeagueData>>(textAsset.text)
                .ToDictionary(kvp => (ELeagueType)Enum.Parse(typeof(ELeagueType), kvp.Key), kvp => kvp.Value);
        }

        //----------------------------------------------------------------------
        public LeagueData GetLeagueData(ELeagueType leagueType)
        {
            if (_leaguesData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Throws rather than returning null for a type missing from the JSON, and this
            // includes NoLeagueYet unless the file defines it.
            if (!_leaguesData.ContainsKey(leagueType))
            {
                throw new Exception($"Error. Not found data for leagueType: {leagueType}");
            }

            return _leaguesData[leagueType];
        }

        //----------------------------------------------------------------------
        public ELeagueType GetLeagueTypeFromValue(int value)
        {
            if (_leaguesData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            foreach (LeagueData leagueData in _leaguesData.Values)
            {
                // Both bounds are inclusive: with ranges 0 to 99 and 100 to 199, the value 100
                // gives the second league. Where ranges overlap, the first match in dictionary
                // enumeration order is returned.
                if (value >= leagueData.LowValue && value <= leagueData.HighValue)
                {
                    return leagueData.LeagueType;
                }
            }

            // Values outside every range, such as values below the lowest LowValue, give
            // NoLeagueYet rather than an exception.
            return ELeagueType.NoLeagueYet;
        }

        //----------------------------------------------------------------------
        public IEnumerable<LeagueData> GetAllLeaguesData()
        {
            if (_leaguesData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Returns the dictionary's value collection rather than a copy; a later LoadData
            // replaces the dictionary, so collections that callers already hold keep the older
            // data.
            return _leaguesData.Values;
        }
    }
}
