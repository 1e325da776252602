/*
 * Checks the app-wide services of a booted game, each resolved from the entry point that
 * Game.FreshBoot or Game.Boot returns. A test boots fresh, changes or reads a service, then boots
 * again over the same PlayerPrefs to see what was kept: the profile, owned skins, A/B groups and
 * the launch count. Other checks compare config values with MainConfig.json, the translator with
 * known terms, and the purchase path with its answer.
 */
using System.IO;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Shared;
using General.ABTests.Enums;
using General.ABTests.Interfaces;
using General.Enums;
using General.Offerwall.AppRuntime.Interfaces;
using General.Shop.Skins.Interfaces;
using UnityEngine;
using Xunit;

namespace GameCore.Tests
{
    public class SharedServicesTests
    {
        [Fact]
        public void ProfileSurvivesARestartAndATamperedProfileIsRefused()
        {
            var sharedData = Game.FreshBoot().Resolve<SharedData>();
            sharedData.PlayerNickname = "Hunter42";
            sharedData.Kills = 7;
            sharedData.Save();

            var reloaded = Game.Boot().Resolve<SharedData>();
            Assert.Equal("Hunter42", reloaded.PlayerNickname);
            Assert.Equal(7, reloaded.Kills);

            // Edits the saved JSON text in place, and the next boot refuses the whole profile:
            // even the nickname falls back and Kills reads 0.
            PlayerPrefs.SetString("SharedData", PlayerPrefs.GetString("SharedData").Replace("\"Kills\":7", "\"Kills\":9000"));
            var tampered = Game.Boot().Resolve<SharedData>();
            Assert.NotEqual("Hunter42", tampered.PlayerNickname);
            Assert.Equal(0, tampered.Kills);
        }

        [Fact]
        public void ConfigValuesAreReadFromMainConfig()
        {
            var config = Game.FreshBoot().Resolve<IConfigsProvider<EConfigProperty>>();
            // Expected values are read from the JSON file beside the test binaries, so the test
            // follows any edit to that config.
            var json = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources/Jsons/MainConfig.json"));
            var document = System.Text.Json.JsonDocument.Parse(json).RootElement;

            // One check each covers the integer, float and boolean getters.
            Assert.Equal(document.GetProperty("MaxCharactersCountInDeathmatch").GetInt32(), config.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch));
            Assert.Equal(document.GetProperty("RoomRoundDurationDeathmatch").GetSingle(), config.GetFloatValue(EConfigProperty.RoomRoundDurationDeathmatch));
            Assert.Equal(document.GetProperty("IsDebugBuild").GetBoolean(), config.GetBooleanValue(EConfigProperty.IsDebugBuild));
        }

        [Fact]
        public void AnABGroupIsAssignedOnceAndKept()
        {
            var group = Game.FreshBoot().Resolve<IABTestsGroupsStorage>().GetGroupOrCreateNew(EABTestType.LobbyShopFirstTabTest);
            // Creating the group sends ab_test_start exactly once.
            Assert.Single(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "ab_test_start");

            var storage = Game.Boot().Resolve<IABTestsGroupsStorage>();
            // Twenty calls after a reboot all return the stored group, and no new start event is
            // sent.
            for (var i = 0; i < 20; i++)
                Assert.Equal(group, storage.GetGroupOrCreateNew(EABTestType.LobbyShopFirstTabTest));
            Assert.DoesNotContain(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "ab_test_start");
        }

        [Fact]
        public void APurchaseAnswersUnpaidAndGrantsNothing()
        {
            var game = Game.FreshBoot();
            bool? paid = null;

            game.Resolve<IIAPController>().Purchase("skin.cyborg", result => paid = result);
            // RunUntil's own result is ignored here: if no answer comes, paid stays null, and
            // Assert.False fails for null as well.
            GameHost.Host.RunUntil(() => paid.HasValue, 30);

            Assert.False(paid);
            // Nothing is granted for an unpaid purchase.
            Assert.False(game.Resolve<IShopSkinsStorage>().SkinThereIs("Cyborg"));
        }

        [Fact]
        public void ATermTranslatesAndALanguageChangeIsAnnounced()
        {
            var translator = Game.FreshBoot().Resolve<ITranslator>();
            var announced = 0;
            // Counts OnLanguageChange raises across both SetLanguage calls.
            translator.OnLanguageChange += () => announced++;

            translator.SetLanguage(SystemLanguage.English);
            var english = translator.Get("CANCEL");
            translator.SetLanguage(SystemLanguage.Russian);

            Assert.Equal("Cancel", english);
            Assert.Equal("Отмена", translator.Get("CANCEL"));
            // Two SetLanguage calls raise one announcement, so setting English raised none here.
            Assert.Equal(1, announced);
            // An unknown term comes back as its own key.
            Assert.Equal("NO_SUCH_TERM", translator.Get("NO_SUCH_TERM"));
        }

        [Fact]
        public void LaunchesAreCountedAcrossStarts()
        {
            var first = Game.FreshBoot().Resolve<IAppRuntime>().NumberLaunch;
            // Each boot over saved data adds one launch.
            Assert.Equal(first + 1, Game.Boot().Resolve<IAppRuntime>().NumberLaunch);
        }

        [Fact]
        public void TheDefaultSkinComesFromTheCatalogueAndOwnedSkinsAreKept()
        {
            var game = Game.FreshBoot();
            // A fresh profile's skin name is Soldier.
            Assert.Equal("Soldier", game.Resolve<SharedData>().SkinName);
            game.Resolve<IShopSkinsStorage>().AddSkin("Ninja");
            // Save is called before the reboot, and the reboot then finds Ninja but still no
            // Cyborg.
            game.Resolve<IShopSkinsStorage>().Save();

            var skins = Game.Boot().Resolve<IShopSkinsStorage>();
            Assert.True(skins.SkinThereIs("Ninja"));
            Assert.False(skins.SkinThereIs("Cyborg"));
        }
    }
}
