/*
 * Accumulates context for a bank-open analytics event: player stats, the opening source and
 * whether the tab was flipped. It hands these out as a parameter dictionary. Callers set the
 * values, read GetParameters, and call Clear between openings.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Interfaces;

namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsBankOpenController : IAnalyticsBankOpenController
    {
        private string _source;
        private bool _swipe;
        private bool _flipTab;
        private int _respect;
        private int _kills;
        private int _deaths;

        public AnalyticsBankOpenController()
        {

        }

        public void SetPlayerData(int respect, int kills, int deaths)
        {
            _respect = respect;
            _kills = kills;
            _deaths = deaths;
        }

        public void SetSource(string source)
        {
            _source = source;
        }

        public void Swipe()
        {
            _swipe = true;
        }

        public void FlipTab()
        {
            _flipTab = true;
        }

        /// <summary>
        /// Builds a new dictionary on each call, so callers can change it without touching the
        /// stored state.
        /// </summary>
        public Dictionary<string, object> GetParameters()
        {
            var parameters = new Dictionary<string, object>
            {
                ["source"] = _source,
                ["flip_tab"] = _flipTab,
                ["respect"] = _respect,
                ["kills"] = _kills,
                ["deaths"] = _deaths
            };

            return parameters;
        }

        /// <summary>
        /// Resets only the source and the flags. Respect, kills and deaths keep their values until
        /// SetPlayerData runs again.
        /// </summary>
        public void Clear()
        {
            _source = null;
            _swipe = false;
            _flipTab = false;
        }
    }
}
