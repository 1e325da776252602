/*
 * Holds named Transform references set in the inspector so other code can look up avatar points by
 * a string key.
 */
using System;
using System.Linq;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    [Serializable]
    public class TransformInfo
    {
        public string Key;
        public Transform Transform;
    }

    public class AvatarTransformPoints : MonoBehaviour
    {
        public TransformInfo[] TransformInfos;

        /// <summary>
        /// Returns the first entry whose Key matches exactly, or null when none matches; with
        /// duplicate keys the earlier entry wins.
        /// </summary>
        public Transform GetTransformByKey(string key) => TransformInfos.FirstOrDefault(t => t.Key == key)?.Transform;
    }
}
