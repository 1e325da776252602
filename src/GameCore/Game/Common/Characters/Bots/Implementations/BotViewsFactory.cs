/*
 * Builds a bot's visual object and its controllers. CreateBotView instantiates the skin prefab,
 * and each Create method then adds its own view component to that same object. Each controller is
 * bound to its view before being returned, so a controller comes back already attached to the
 * bot's GameObject.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Controllers;
using GameCore.Game.Common.Characters.Avatars.Controllers;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Bots.Avatars.Controllers;
using GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Bots.Avatars.Views;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotViewsFactory : IBotViewsFactory
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IAudioController _audioController;

        public BotViewsFactory(IUnityResourceProvider resourceProvider, IAudioController audioController)
        {
            _resourceProvider = resourceProvider;
            _audioController = audioController;
        }
        
        public GameObject CreateBotView(string skinName)
        {
            // The skin name selects the prefab under the Characters/Bots resource path; each call
            // instantiates a new copy.
            GameObject gameObject = _resourceProvider.LoadAsset<GameObject>($"Characters/Bots/{skinName}");
            GameObject botView = Object.Instantiate(gameObject);
            
            return botView;
        }
        
        public IBotAvatarController CreateAvatarController(IBot bot, GameObject botView)
        {
            // IsLocal is passed as a function, so the controller reads the bot's current value
            // each time instead of a snapshot.
            var controller = new BotAvatarController(bot.Model, _audioController, () => bot.IsLocal);
            var view = botView.AddComponent<BotAvatarControllerView>();
            
            controller.Bind(view);

            return controller;
        }

        public IAvatarHittingController CreateHittingController(IBot bot, GameObject botView)
        {
            // Built from the whole bot, unlike the other two controllers, which receive only its
            // model.
            var controller = new AvatarHittingController(bot);
            var view = botView.AddComponent<HittingControllerView>();

            controller.Bind(view);

            return controller;
        }

        public IAvatarAnimationController CreateAvatarAnimController(IBot bot, GameObject botView)
        {
            var controller = new AvatarAnimationController(bot.Model);
            var view = botView.AddComponent<AvatarAnimationView>();

            controller.Bind(view);

            return controller;
        }
    }
}
