using System;
using System.Linq;
using System.Reflection;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using GameCore.Lobby.Leagues.RankWindow.View;
using UnityEngine;

namespace GameHost
{
    // Scenes and prefabs are not written: the blank placeholders get here the few pieces of content the code can't run without,
    // as a scene file would hold them (Unity's serializer writes private fields too).
    public static class SceneContent
    {
        public static void Add(Component component)
        {
            var spawnPointsParent = component.GetType().GetField("_spawnPointsParent", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(component) as Transform;
            if (spawnPointsParent != null && spawnPointsParent.childCount == 0)
                AddSpawnPoints(spawnPointsParent, component.GetType().Name.Contains("Barrels") ? 60 : 8);

            switch (component)
            {
                case AvatarTransformPoints points when points.TransformInfos.All(info => string.IsNullOrEmpty(info.Key)):
                    points.TransformInfos = Enum.GetNames(typeof(ETransformPointKeys))
                        .Select(key => new TransformInfo { Key = key, Transform = AddChild(points.transform, key) })
                        .ToArray();
                    break;
                case RankWindowView rankWindow:
                    var leagues = Enum.GetValues(typeof(ELeagueType)).Cast<ELeagueType>().Where(type => type != ELeagueType.NoLeagueYet).ToArray();
                    var elements = Get<RankWindowElement[]>(rankWindow, "_leagueElements").Take(leagues.Length).ToArray();
                    for (var i = 0; i < elements.Length; i++)
                        elements[i].LeagueType = leagues[i];
                    Set(rankWindow, "_leagueElements", elements);
                    break;
            }
        }

        // Points on a circle around the scene's origin, on the ground.
        private static void AddSpawnPoints(Transform parent, int count)
        {
            for (var i = 0; i < count; i++)
            {
                var angle = i * 2f * Mathf.PI / count;
                AddChild(parent, "SpawnPoint" + i).position = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * (10f + i % 3 * 10f);
            }
        }

        private static Transform AddChild(Transform parent, string name)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent, false);
            return child;
        }

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
