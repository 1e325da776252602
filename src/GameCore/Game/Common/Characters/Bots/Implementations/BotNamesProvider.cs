/*
 * Loads a text asset of bot names, one per line, and maps a bot id to one of them; LoadData must
 * run before any lookup.
 */
using System;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    class BotNamesProvider : IBotNamesProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private string[] _botNames;

        public BotNamesProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string path)
        {
            var namesData = _resourceProvider.LoadAsset<UnityEngine.TextAsset>(path);
            // Splitting on both CR and LF with empty entries removed handles either line ending
            // and skips blank lines.
            _botNames = namesData.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetRandomBotNameById(int id)
        {
            // The id over 10000 is taken as a fraction of the list length: with 50 names, id 5000
            // gives round(0.5 × 50) − 1 = 24.
            var index = (int) Math.Round((id / 10000f) * _botNames.Length) - 1;
            return _botNames[index];
        }
    }
}
