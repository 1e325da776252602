/*
 * Fills in the serialized content that blank placeholder objects lack, for each component
 * EngineLoop reports as added. Add looks at the component's type, its private field names and the
 * active scene. It then adds children, colliders, tags and ground, or rewrites fields through Get
 * and Set, which reach fields by name with reflection. Only the first matching switch case
 * applies. Many cases first check that the content is still empty, so an object already filled is
 * left alone.
 */
using System;
using System.Linq;
using System.Reflection;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Base.TriggersControllers.Enums;
using GameCore.Base.TriggersControllers.Views;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Inventory.Weapons.Components;
using Infrastructures.MonoBehaviorStorages;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using GameCore.Lobby.Leagues.RankWindow.View;
using UnityEngine;

namespace GameHost
{
    // Scenes and prefabs are not written: the blank placeholders get here the few pieces of content the code can't run without,
    // as a scene file would hold them (Unity's serializer writes private fields too).
    public static class SceneContent
    {
        /// <summary>
        /// Names of root Transforms that the Transform case turns into bullets.
        /// </summary>
        private static readonly string[] BulletPrefabs = { "0.45mm", "0.50BMG", "12mm", "40mm", "5.56mm", "7.62mm", "9mm" };

        public static void Add(Component component)
        {
            // Any component with a non-public Transform field named _spawnPointsParent gets
            // points, but only while that parent has no children.
            var spawnPointsParent = component.GetType().GetField("_spawnPointsParent", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(component) as Transform;
            if (spawnPointsParent != null && spawnPointsParent.childCount == 0)
            {
                // Barrels and DropItem types get 60 points, all other types 8.
                AddSpawnPoints(spawnPointsParent, component.GetType().Name.Contains("Barrels") || component.GetType().Name.Contains("DropItem") ? 60 : 8);
                // Airplane points are pushed out to 200 units from the origin along their
                // direction and raised by 60: a point at (10, 0, 0) ends at (200, 60, 0).
                if (component.GetType().Name.Contains("Airplane"))
                    foreach (Transform point in spawnPointsParent)
                        point.position = point.position.normalized * 200f + Vector3.up * 60f;
                if (component.GetType().Name.Contains("LandingArea")) // the waiting area stands apart from the map and its loot
                    foreach (Transform point in spawnPointsParent)
                        point.position += new Vector3(0f, 0f, 400f);
            }

            // Hides a Lobby window through its CanvasGroup, so it is invisible, not interactable
            // and not catching raycasts; components without that field are left as they are.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby" && IsLobbyWindow(component)
                && component.GetType().GetField("_canvasGroup", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(component) is CanvasGroup window)
            {
                window.alpha = 0f;
                window.interactable = window.blocksRaycasts = false;
            }

            // A single 1000-wide ground for game scenes, skipped when an object named Ground
            // already exists.
            if (component is GameMonoBehaviorStorage && GameObject.Find("Ground") == null)
                AddGround(1000f);

            // A component takes only the first case that matches, so the order of cases matters.
            switch (component)
            {
                // All is true on an empty array, so an empty TransformInfos is filled too: one
                // entry per ETransformPointKeys name, each with a new child Transform named after
                // the key.
                case AvatarTransformPoints points when points.TransformInfos.All(info => string.IsNullOrEmpty(info.Key)):
                    points.TransformInfos = Enum.GetNames(typeof(ETransformPointKeys))
                        .Select(key => new TransformInfo { Key = key, Transform = AddChild(points.transform, key) })
                        .ToArray();
                    break;
                case RankWindowView rankWindow:
                    // Every league type except NoLeagueYet gets one element; OneElementEach drops
                    // the surplus elements.
                    var leagues = Enum.GetValues(typeof(ELeagueType)).Cast<ELeagueType>().Where(type => type != ELeagueType.NoLeagueYet).ToArray();
                    OneElementEach<RankWindowElement, ELeagueType>(rankWindow, "_leagueElements", leagues, (element, league) => element.LeagueType = league);
                    break;
                case GameCore.Lobby.LobbyWindows.Views.LobbyWindowsView tabBar:
                    var tabs = new[] { GameCore.Lobby.Enums.ELobbyWindowType.MainMenu, GameCore.Lobby.Enums.ELobbyWindowType.ShopSkins, GameCore.Lobby.Enums.ELobbyWindowType.RoomSelectorWindow };
                    OneElementEach<GameCore.Lobby.LobbyWindows.Views.LobbyWindowButton, GameCore.Lobby.Enums.ELobbyWindowType>(tabBar, "_windowButtons", tabs, (button, tab) => button.LobbyWindowType = tab);
                    break;
                case GameCore.Game.Common.TabMenu.Views.TabMenuControllerView tabMenu:
                    var gameTabs = (GameCore.Game.Common.Enums.EGameTabType[])Enum.GetValues(typeof(GameCore.Game.Common.Enums.EGameTabType));
                    OneElementEach<GameCore.Game.Common.TabMenu.Views.TabInfo, GameCore.Game.Common.Enums.EGameTabType>(tabMenu, "tabInfos", gameTabs, (tab, type) => tab.WindowType = type);
                    break;
                case GameCore.Lobby.LobbyAvatarInputController.Views.LobbyAvatarInputView avatarInput:
                    // Fixed input areas: 1920 by 1080 for shooting and 400 by 800 for rotating and
                    // jumping.
                    Get<RectTransform>(avatarInput, "_areaForShot").sizeDelta = new Vector2(1920f, 1080f);
                    Get<RectTransform>(avatarInput, "_areaForRotationAndJump").sizeDelta = new Vector2(400f, 800f);
                    break;
                // Base scenes get a 400-wide ground.
                case BaseMonoBehaviorStorage _:
                    AddGround(400f);
                    break;
                // The polygon is built only while its stand parent is empty. The player spawns at
                // (0, 0, -30). There is one drop point per weapon type, four area points shifted
                // 100 along x and four stand points. One bot way runs from (-20, 0, 40) to (20, 0,
                // 40).
                case GameCore.Game.Polygon.SpawnPoints.Views.SpawnPointProviderPolygonView polygon when Get<GameObject>(polygon, "_spawnPointsStandParent").transform.childCount == 0:
                    Get<GameObject>(polygon, "_spawnPointForPlayer").transform.position = new Vector3(0f, 0f, -30f);
                    AddSpawnPoints(Get<GameObject>(polygon, "_spawnPointsDropItemsParent").transform, Enum.GetValues(typeof(GameCore.Game.Common.Inventory.Weapons.Enums.EWeaponType)).Length);
                    AddSpawnPoints(Get<GameObject>(polygon, "_spawnPointsAreaParent").transform, 4);
                    foreach (Transform point in Get<GameObject>(polygon, "_spawnPointsAreaParent").transform)
                        point.position += new Vector3(100f, 0f, 0f);
                    AddSpawnPoints(Get<GameObject>(polygon, "_spawnPointsStandParent").transform, 4);
                    var way = new GameCore.Game.Polygon.SpawnPoints.Views.SpawnPointsForWayPair { StartPoint = new GameObject("WayStart"), FinishPoint = new GameObject("WayFinish") };
                    way.StartPoint.transform.position = new Vector3(-20f, 0f, 40f);
                    way.FinishPoint.transform.position = new Vector3(20f, 0f, 40f);
                    Set(polygon, "_spawnPointsGroupsForWay", new[] { new GameCore.Game.Polygon.SpawnPoints.Views.BotsGroupWayPoints { SpawnPointsPairs = new[] { way } } });
                    break;
                // Three parachute colours, only when the array is empty.
                case GameCore.Game.Survival.Landing.Parachute.Views.ParachuteControllerView parachute when Get<Color[]>(parachute, "_colors").Length == 0:
                    Set(parachute, "_colors", new[] { Color.red, Color.yellow, Color.blue });
                    break;
                case GameCore.Game.Survival.DeathArea.Views.DeathAreaView deathArea:
                    var area = Get<GameObject>(deathArea, "_areaObject");
                    area.tag = "DeathArea";
                    // Unity scales a sphere collider's radius by the largest axis of the object's
                    // scale, so the trigger's real size follows the area object's scale.
                    var areaTrigger = area.AddComponent<SphereCollider>();
                    areaTrigger.isTrigger = true;
                    areaTrigger.radius = 0.5f;
                    break;
                case GameCore.Game.Common.Inventory.InventoryWindow.Views.InventoryWindowView inventory:
                    Get<GameObject>(inventory, "_inventoryObject").SetActive(false);
                    break;
                // Drop items without any collider get the DropItem tag and a 2-unit trigger box.
                case GameCore.Game.Common.DropItems.Items.Views.DropItemView dropItem when dropItem.GetComponents<Collider>().Length == 0:
                    dropItem.gameObject.tag = "DropItem";
                    var dropTrigger = dropItem.gameObject.AddComponent<BoxCollider>();
                    dropTrigger.isTrigger = true;
                    dropTrigger.size = new Vector3(2f, 2f, 2f);
                    break;
                case AvatarControllerLocalView avatar:
                    avatar.gameObject.tag = "Player";
                    break;
                case BasePlaceTriggerView placeTriggers:
                    var places = (EBasePlaceTrigger[])Enum.GetValues(typeof(EBasePlaceTrigger));
                    // One item per EBasePlaceTrigger value, in enum order. Extra items are
                    // dropped, and with too few items the last values get none.
                    var items = Get<BasePlaceTriggerItem[]>(placeTriggers, "_placeTriggers").Take(places.Length).ToArray();
                    for (var i = 0; i < items.Length; i++)
                    {
                        Set(items[i], "_placeType", places[i]);
                        // Items stand in a row 20 apart, starting at x = -40, at height 1 and z =
                        // 80: the third item sits at (0, 1, 80).
                        items[i].transform.position = new Vector3(-40f + i * 20f, 1f, 80f);
                        var trigger = items[i].gameObject.AddComponent<BoxCollider>();
                        trigger.isTrigger = true;
                        trigger.size = new Vector3(6f, 4f, 6f);
                    }
                    Set(placeTriggers, "_placeTriggers", items);
                    break;
                // Only weapons directly under an object named WeaponObjectParent get the tag, a
                // lift of 1 and a solid box.
                case WeaponPoints weapon when weapon.transform.parent != null && weapon.transform.parent.name == "WeaponObjectParent":
                    weapon.gameObject.tag = "Weapon";
                    weapon.transform.position += Vector3.up;
                    weapon.gameObject.AddComponent<BoxCollider>();
                    break;
                case GameCore.Game.Common.Barrels.Views.BarrelView barrel when barrel.GetComponents<Collider>().Length == 0:
                    barrel.gameObject.AddComponent<CapsuleCollider>();
                    break;
                // Reached when either a HitCollider or a CapsuleCollider is added. Whichever comes
                // second finds the other and makes the first capsule the Normal hit area.
                case HitCollider _:
                case CapsuleCollider _:
                    var hitCollider = component.GetComponents<HitCollider>().FirstOrDefault();
                    var body = component.GetComponents<CapsuleCollider>().FirstOrDefault();
                    if (hitCollider != null && body != null)
                        Set(hitCollider, "_hitColliderInfos", new[] { new HitColliderInfo { Collider = body, HitType = GameCore.Game.Common.Characters.Avatars.Enums.EHitType.Normal } });
                    break;
                // Only root objects named in BulletPrefabs qualify. Each gets a gravity-free body,
                // a small sphere, a despawn timer and a bullet moving at 300 for 2 seconds.
                case Transform prefab when prefab.parent == null && BulletPrefabs.Contains(prefab.name):
                    prefab.gameObject.tag = "Bullet";
                    prefab.gameObject.AddComponent<Rigidbody>().useGravity = false;
                    prefab.gameObject.AddComponent<SphereCollider>().radius = 0.05f;
                    prefab.gameObject.AddComponent<GameCore.Game.Common.Inventory.Bullets.Implementations.DespawnByTimeComponent>();
                    var bullet = prefab.gameObject.AddComponent<GameCore.Game.Common.Inventory.Bullets.Implementations.StandartBullet>();
                    Set(bullet, "_moveSpeed", 300f);
                    Set(bullet, "_despawnTime", 2f);
                    Set(bullet, "_spawnFxDistance", 50f);
                    break;
                // Builds Canvas/HUD with four named children, each given a RectTransform, unless
                // an object named HUD exists.
                case Infrastructures.MonoBehaviorStorages.GameMonoBehaviorStorage _ when GameObject.Find("HUD") == null:
                    var hud = AddChild(new GameObject("Canvas").transform, "HUD");
                    foreach (var element in new[] { "Joystick", "ShotButton", "JumpButton", "Radar" })
                        AddChild(hud, element).gameObject.AddComponent<RectTransform>();
                    break;
            }
        }

        // The Lobby's windows start hidden; its window FSM shows the first ones.
        private static bool IsLobbyWindow(Component component)
        {
            // Matches SerachGameView or the exact type of any public field of
            // LobbyMonoBehaviourStorage; subclasses of those field types do not match.
            return component is GameCore.Lobby.SearchGame.Views.SerachGameView
                || typeof(LobbyMonoBehaviourStorage).GetFields().Any(field => field.FieldType == component.GetType());
        }

        /// <summary>
        /// The box is one unit tall and centred half a unit down, so its top face lies at y = 0.
        /// </summary>
        private static void AddGround(float size)
        {
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.size = new Vector3(size, 1f, size);
            ground.center = new Vector3(0f, -0.5f, 0f);
        }

        // Points on a circle around the scene's origin, on the ground.
        // A serialized array keeps one of its blank elements for each value, as a scene would hold them.
        private static void OneElementEach<TElement, TValue>(Component view, string field, TValue[] values, Action<TElement, TValue> assign)
        {
            // Keeps the first values.Length elements and pairs them with the values by index. With
            // 3 values and 5 elements, 3 are kept; with 2 elements, only the first 2 values are
            // used. The shorter array is then written back.
            var elements = Get<TElement[]>(view, field).Take(values.Length).ToArray();
            for (var i = 0; i < elements.Length; i++)
                assign(elements[i], values[i]);
            Set(view, field, elements);
        }

        /// <summary>
        /// Evenly spaced angles with radii cycling 10, 20, 30: for count 8, point 4 has angle π and
        /// radius 20, at (-20, 0, 0). A count of 0 adds nothing.
        /// </summary>
        private static void AddSpawnPoints(Transform parent, int count)
        {
            for (var i = 0; i < count; i++)
            {
                var angle = i * 2f * Mathf.PI / count;
                // Sets the world position after parenting, so the points sit around the scene
                // origin whatever the parent's placement.
                AddChild(parent, "SpawnPoint" + i).position = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * (10f + i % 3 * 10f);
            }
        }

        private static Transform AddChild(Transform parent, string name)
        {
            var child = new GameObject(name).transform;
            // Passing false keeps the child's local values, so it starts at the parent's position.
            child.SetParent(parent, false);
            return child;
        }

        private static T Get<T>(object target, string field)
        {
            // Searches the runtime type only, so a private field declared in a base class is not
            // found. A missing name gives a NullReferenceException, and a wrong T an
            // InvalidCastException.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static void Set(object target, string field, object value)
        {
            // The value must fit the field's type, or SetValue throws; a missing name throws as in
            // Get.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
