/*
 * Loads daily task definitions from a JSON text asset and answers queries by id and by rank.
 * LoadData must run first; before that the table is null and every query fails with a
 * NullReferenceException. A missing or empty asset throws instead of leaving an empty table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Interfaces;
using UnityEngine;

namespace General.DailyTasks.General.Controllers
{
    internal class DailyTasksDataProvider : IDailyTasksDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        /// <summary>
        /// Task definitions keyed by numeric id, filled by LoadData.
        /// </summary>
        private IDictionary<int, DailyTaskData> _dailyTasks;

        public DailyTasksDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string jsonPath)
        {
            var jsonAsset = _resourceProvider.LoadAsset<TextAsset>(jsonPath);

            if (jsonAsset == null)
            {
                throw new Exception($"Error. Json: {jsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // JSON object keys are strings, so they are parsed to ints here; a non-numeric key
            // throws FormatException.
            _dailyTasks = JsonMapper.ToObject<Dictionary<string, DailyTaskData>>(jsonAsset.text)
                .ToDictionary(k => int.Parse(k.Key), v => v.Value);
        }

        public IEnumerable<DailyTaskData> GetAllDailyTasks()
        {
            return _dailyTasks.Values;
        }

        /// <summary>
        /// Throws for an unknown id instead of returning null.
        /// </summary>
        public DailyTaskData GetDailyTaskById(int id)
        {
            if (_dailyTasks.ContainsKey(id))
            {
                return _dailyTasks[id];
            }
            
            throw new Exception($"Error. Not found daily task data, by id: {id}");
        }

        public IEnumerable<DailyTaskData> GetDailyTasksByRank(int rank)
        {
            // Lazily filtered, so it reflects the table as it is when enumerated.
            return _dailyTasks.Values.Where(d => d.Rank == rank);
        }

        public DailyTaskData GetRandomDailyTaskByRank(int rank)
        {
            // Shuffles all tasks by a random key, then takes the first task with the requested
            // rank. Returns null when no task has that rank.
            return _dailyTasks.Values.OrderBy(r => UnityEngine.Random.value).Where(r => r.Rank == rank).FirstOrDefault();
        }
    }
}
