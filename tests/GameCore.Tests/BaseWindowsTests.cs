/*
 * Drives the hub's windows and shops through their views and checks both the labels and the values
 * that get saved. A test boots either through BaseTests.BootToHub or through BootToHubWith.
 * BootToHubWith seeds secure prefs or the profile inside the pre-scene hook and then waits a fixed
 * 400 frames. The helpers read the balance label, a view's CanvasGroup alpha (1 when shown, 0 when
 * hidden in these checks) and integers saved under secure-pref keys. Some tests reboot with
 * Game.Boot, which keeps PlayerPrefs, so edited or tampered stored data is what the hub loads
 * next.
 */
using System;
using System.Linq;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Shared;
using GameHost;
using General.DailyTasks.Lobby.Views;
using General.Enums;
using General.Offerwall.Common.Views;
using General.SettingsWindow.Views;
using General.Shop.Bank.Views;
using General.Shop.Skins.Interfaces;
using General.Shop.Skins.Views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameCore.Tests.BaseTests;
using Object = UnityEngine.Object;

namespace GameCore.Tests
{
    // The common windows as the hub binds them, driven through their views.
    public class BaseWindowsTests
    {
        /// <summary>
        /// Both hooks run inside the hook given to FreshBoot, after PlayerPrefs are wiped and
        /// before the first scene. Seeded values are therefore what the hub loads, and a null hook
        /// is skipped.
        /// </summary>
        private static Infrastructures.EntryPoint BootToHubWith(Action<IPlayerPrefsSecure> savedBefore, Action<SharedData> profile = null)
        {
            var game = Game.FreshBoot("Base", entryPoint =>
            {
                savedBefore?.Invoke(entryPoint.Resolve<IPlayerPrefsSecure>());
                profile?.Invoke(entryPoint.Resolve<SharedData>());
            });
            // Waits a fixed 400 frames instead of waiting for the avatar to move as BootToHub
            // does.
            Host.Run(400);
            return game;
        }

        /// <summary>
        /// Trimmed only. Where a large paid sum is compared, spaces are also removed before the
        /// check.
        /// </summary>
        private static string Balance => Part<Text>(Hub.DrawBalanceView, "_softCurrencyCountText").text.Trim();

        private static float Alpha(Component view) => Part<CanvasGroup>(view, "_canvasGroup").alpha;

        /// <summary>
        /// A key that was never saved reads as 0.
        /// </summary>
        private static int Saved(Infrastructures.EntryPoint game, string key) => game.Resolve<IPlayerPrefsSecure>().GetInt(key, 0);

        [Fact]
        public void GeneralSettingsChangeTheNicknameOnTheBadgeAndTheVolumesOfTheMusic()
        {
            var game = BootToHub();
            var sharedData = game.Resolve<SharedData>();
            var view = Hub.SettingsGeneralView;
            Press(view, "_openButton");
            Host.Run(30);
            Assert.Equal(1f, Alpha(view));

            // A two-character nickname must be refused: an error text appears and the profile
            // keeps its old name.
            Part<InputField>(view, "_nicknameInputField").text = "ab";
            Press(view, "_nicknameChangeButton");
            Assert.NotEqual("", Part<Text>(view, "_nicknameErrorText").text);
            Assert.NotEqual("ab", sharedData.PlayerNickname);

            Part<InputField>(view, "_nicknameInputField").text = "Hunter42";
            Press(view, "_nicknameChangeButton");
            Assert.Equal("Hunter42", sharedData.PlayerNickname);
            Assert.Equal("Hunter42", Part<Text>(Hub.LobbyPlayerInfoView, "_playerNicknameText").text);

            // 0.257 must be stored as 0.26, and the lobby music then plays at half of that, 0.5 ×
            // 0.26 = 0.13, compared to three decimals.
            Part<Slider>(view, "_musicVolumeSlider").value = 0.257f;
            Part<Slider>(view, "_soundsVolumeSlider").value = 0f;
            Assert.Equal(0.26f, sharedData.MusicVolume);
            Assert.Equal(0f, sharedData.SoundVolume);
            // Exactly one AudioSource may carry the LobbyMusic clip, or Single throws.
            var music = Object.FindObjectsOfType<AudioSource>().Single(s => s.clip != null && s.clip.name == "LobbyMusic");
            Assert.Equal(0.5f * 0.26f, music.volume, 3);

            Press(view, "_closeButton");
            Host.Run(30);
            Assert.Equal(0f, Alpha(view));
            // By the time the window is closed, a change_settings event must have been recorded.
            Assert.Contains(AnalyticsSdk.AnalyticsStandIn.SentEvents, e => e.Name == "change_settings");
        }

        [Fact]
        public void ControlsLanguageAndViewFilterSettingsAreSaved()
        {
            var game = BootToHub();
            var sharedData = game.Resolve<SharedData>();

            Press(Hub.SettingsControlsView, "_openButton");
            // Each of the three windows is opened, used and closed in turn, and Press runs two
            // frames after every click.
            Press(Hub.SettingsControlsView, "_alternateLayoutButton");
            Assert.Equal(GameCore.Game.Common.Enums.EGameUiLayoutMode.UiLayoutAlternate, sharedData.GameUiLayoutMode);
            Press(Hub.SettingsControlsView, "_closeButton");

            Press(Hub.SettingsLanguageView, "_openButton");
            Press(Hub.SettingsLanguageView, "_russianButton");
            // Switching to Russian and then back must each change the translator's current
            // language.
            Assert.Equal(SystemLanguage.Russian, game.Resolve<ITranslator>().CurrentLanguage);
            Press(Hub.SettingsLanguageView, "_englishButton");
            Assert.Equal(SystemLanguage.English, game.Resolve<ITranslator>().CurrentLanguage);
            Press(Hub.SettingsLanguageView, "_closeButton");

            Press(Hub.SettingsViewFilterView, "_openButton");
            var presets = Object.FindObjectsOfType<ViewFilterElementView>();
            // The language was last set to English, so the VIEW_FILTER_WARM preset's label must
            // read Warm.
            Assert.Equal("Warm", Part<Text>(presets.Single(e => e.NameKey == "VIEW_FILTER_WARM"), "_name").text);
            // Picks a preset other than the saved one, so the press must change ViewFilterPreset.
            var preset = presets.First(e => e.Index != sharedData.ViewFilterPreset);
            Press(preset, "_button");
            Assert.Equal(preset.Index, sharedData.ViewFilterPreset);
        }

        [Fact]
        public void ChoosingAServerRegionAsksFirstThenSavesItAndReconnects()
        {
            var game = BootToHub();
            var sharedData = game.Resolve<SharedData>();
            var before = sharedData.PreferredRegion;
            Press(Hub.SettingsServerView, "_openButton");
            // Takes a region other than the preferred one, so confirming it is a real change.
            var row = Object.FindObjectsOfType<SelectRegionRowView>().First(r => r.Region != before);
            var box = Hub.MessageBoxControllerView;

            // The first select only raises the message box. Cancelling must hide it again and keep
            // the old region.
            Press(row, "_selectButton");
            Host.Run(30);
            Assert.Equal(1f, Alpha(box));
            Press(box, "_cancelButton");
            Host.Run(30);
            Assert.Equal(0f, Alpha(box));
            Assert.Equal(before, sharedData.PreferredRegion);

            // The second time, the box's action button confirms: the region is saved and the game
            // goes back to the Login scene.
            Press(row, "_selectButton");
            Press(box, "_actionButton");
            Assert.Equal(row.Region, sharedData.PreferredRegion);
            Assert.True(Game.RunUntilScene("Login"));
        }

        [Fact]
        public void TheBankGrantsNothingForAnUnpaidPurchaseAndSoftCurrencyForAPaidOne()
        {
            var game = BootToHub();
            MoveAvatarTo(Part<Transform>(Hub.BasePlaceTriggerView, "_placeTriggers2").position);
            Host.Run(30);
            var lot = Object.FindObjectsOfType<ShopIAPView>().First();

            // Game.Boot reset BillingStandIn, so this first purchase is not approved and must
            // grant nothing, neither on the label nor in secure prefs.
            Press(lot, "_buyButton");
            Host.Run(30);
            Assert.Equal("0", Balance);
            Assert.Equal(0, Saved(game, "currency.Soft"));

            // From here BillingStandIn approves purchases. The second buy must add soft currency,
            // count one IAP purchase, show the award window and match the saved sum on the label.
            BillingSdk.BillingStandIn.ApprovePurchasesForTests = true;
            Press(lot, "_buyButton");
            Host.Run(30);
            Assert.True(Saved(game, "currency.Soft") > 0);
            Assert.Equal(1, Saved(game, "GameStatistic.PurchaseIAP"));
            Assert.Equal(1f, Alpha(Hub.ItemAwardWindowView));
            Assert.Equal(Saved(game, "currency.Soft").ToString(), Balance.Replace(" ", ""));
        }

        [Fact]
        public void ASkinIsBoughtWithSoftCurrencyAndAnAdSkinCountsWatchedAds()
        {
            // Seeds 2000 soft currency before the hub loads. Buying Ranger must leave 500, so its
            // price here works out as 1500.
            var game = BootToHubWith(prefs => prefs.SetInt("currency.Soft", 2000));
            MoveAvatarTo(Part<Transform>(Hub.BasePlaceTriggerView, "_placeTriggers3").position);
            Host.Run(30);
            var skins = Object.FindObjectsOfType<ShopSkinView>();

            Press(skins.Single(v => v.SkinName == "Ranger"), "_buyButton");
            Assert.True(game.Resolve<IShopSkinsStorage>().SkinThereIs("Ranger"));
            Assert.Equal("500", Balance);
            Assert.Equal(1f, Alpha(Hub.ItemAwardWindowView));
            // Choosing the skin in the award window must make it the profile's current skin.
            Press(Hub.ItemAwardWindowView, "_buttonSelect");
            Assert.Equal("Ranger", game.Resolve<SharedData>().SkinName);

            var adSkin = skins.Single(v => v.SkinName == "Commando");
            // Commando is paid for with ads. One press must watch one ad, raise its progress to 1
            // without unlocking it and save AdsWatch as 1.
            Press(adSkin, "_buyButton");
            Host.Run(30);
            Assert.Equal(1, game.Resolve<IShopSkinsStorage>().GetGetProgress("Commando"));
            Assert.False(game.Resolve<IShopSkinsStorage>().SkinThereIs("Commando"));
            Assert.Equal(1, Saved(game, "GameStatistic.AdsWatch"));
        }

        [Fact]
        public void ADoneDailyTaskPaysItsRewardOnceAndASkipNeedsTheSkipPrice()
        {
            BootToHub();
            // Game.Boot with no scene goes to Login without wiping prefs, so the daily tasks saved
            // by the hub boot can be read and edited.
            var prefs = Game.Boot().Resolve<IPlayerPrefsSecure>();
            var saved = System.Text.Json.Nodes.JsonNode.Parse(prefs.GetString("dailyTaskProgress", ""));
            // Marks task "1" done by setting its Progress to its TargetProgress and clears task
            // "2"'s CreateTaskTime. The JSON is written back before the next boot reads it.
            var target = (int)saved["1"]["TargetProgress"];
            saved["1"]["Progress"] = target;
            saved["2"]["CreateTaskTime"] = null;
            prefs.SetString("dailyTaskProgress", saved.ToJsonString());
            // Boots Base again, again without wiping, and waits 400 frames so the hub builds its
            // views from the edited tasks.
            var game = Game.Boot("Base");
            Host.Run(400);
            var tasks = Object.FindObjectsOfType<DailyTaskView>();
            // The finished task is the one whose label reads target/target, for example 5/5 for a
            // target of 5.
            var done = tasks.Single(t => Part<Text>(t, "_progressText").text == $"{target}/{target}");

            Press(done, "_actionButton");
            // The balance started at 0 after the fresh boot, so the whole saved sum is the reward.
            var reward = Saved(game, "currency.Soft");
            Assert.True(reward > 0);
            Assert.Equal(reward.ToString(), Balance);
            Assert.Equal(1f, Alpha(Hub.ItemAwardWindowView));
            Assert.False(Part<Transform>(done, "_contentArea").gameObject.activeSelf);
            // Once paid, task "1" must be saved back with Progress 0 and a StartTimerTime set.
            var locked = System.Text.Json.Nodes.JsonNode.Parse(prefs.GetString("dailyTaskProgress", ""))["1"];
            Assert.Equal(0, (int)locked["Progress"]);
            Assert.NotNull(locked["StartTimerTime"]);

            // Exactly one other task must have an interactable action button. Pressing it shows
            // the skip message, whose apply button stays disabled because the balance does not
            // cover the skip price.
            var skippable = tasks.Where(t => t != done).Single(t => Part<Button>(t, "_actionButton").interactable);
            Press(skippable, "_actionButton");
            Assert.Equal(1f, Alpha(Hub.DailyTaskSkipMessageView));
            Assert.False(Part<Button>(Hub.DailyTaskSkipMessageView, "_buttonApply").interactable);
        }

        [Fact]
        public void TheRankWindowOpensAndPaysForNewlyReachedLeaguesOnce()
        {
            // Public and internal danger are both set to 250 in the profile before the hub loads.
            BootToHubWith(null, profile => { profile.PlayerDangerPublic = 250; profile.PlayerDangerInternal = 250; });
            var view = Hub.RankWindowView;

            Press(view, "_openButton");
            Host.Run(30);
            Assert.Equal(1f, Alpha(view));
            Assert.Equal("250", Part<Text>(view, "_dangerValueText").text);

            // The first reward press pays 350 from a 0 balance. The second press must leave the
            // balance at 350, since leagues already paid for are not paid again.
            Press(view, "_rewardButton");
            Assert.Equal("350", Balance);
            Assert.Equal(1f, Alpha(Hub.ItemAwardWindowView));
            Press(view, "_rewardButton");
            Assert.Equal("350", Balance);

            Press(view, "_closeButton");
            Host.Run(30);
            Assert.Equal(0f, Alpha(view));
        }

        [Fact]
        public void TheOfferwallShowsAnOfferAndSelectingItPaysAndRetiresIt()
        {
            BootToHub();
            var info = Hub.OfferwallInfoView;
            // A fresh hub shows the offerwall info at full alpha.
            Assert.Equal(1f, Alpha(info));

            Press(info, "_offerButton");
            Host.Run(30);
            Assert.Equal(1f, Alpha(Hub.OfferwallWindowView));
            Assert.Equal("Complete the offer and get 500 coins", Part<Text>(Hub.OfferwallWindowView, "_messageText").text);
            // Selecting the offer must pay 500 from a 0 balance and fade the info view out.
            Press(Hub.OfferwallWindowView, "_selectButton");
            Host.Run(30);

            Assert.Equal("500", Balance);
            Assert.Equal(0f, Alpha(info));
        }

        [Fact]
        public void ATamperedBalanceIsReadAsEmpty()
        {
            BootToHubWith(prefs => prefs.SetInt("currency.Soft", 100));
            Assert.Equal("100", Balance);

            // Rewrites the raw stored string under currency.Soft straight through PlayerPrefs,
            // outside the secure wrapper, by replacing 100 with 999. After a reboot without a
            // wipe, the balance must then read as 0.
            PlayerPrefs.SetString("currency.Soft", PlayerPrefs.GetString("currency.Soft").Replace("100", "999"));
            Game.Boot("Base");
            Host.Run(400);
            Assert.Equal("0", Balance);
        }
    }
}
