/*
 * Drives the skip confirmation dialog for one daily task. Show builds a
 * DailyTaskSkipMessageWindowData from translations, currency icons and affordability checks, and
 * sends it to the view through the binder. It then waits for the view's apply or cancel event and
 * reports true or false to the caller's callback. BinderInitialize must run before Show or Close,
 * since both call into _binder. The callback is single-use: the first button event consumes it,
 * and Close only hides the dialog without clearing it.
 */
using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using General.DailyTasks.Lobby.Data;
using General.DailyTasks.Lobby.Enums;
using General.DailyTasks.Lobby.Interfaces;
using General.Enums;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;

namespace General.DailyTasks.Lobby.Controllers
{
    public class DailyTaskSkipMessageController : IDailyTaskSkipMessage
    {
        private readonly IIconsDataProvider _iconsProvider;
        private readonly ITranslator _translator;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IAds _adsController;
        /// <summary>
        /// Pending result callback from Show. It is null once a button has answered or after
        /// Dispose, which turns any later press into a no-op.
        /// </summary>
        private Action<bool> _onClosed;
        private IBinder<EDailyTaskSkipMessageLogicUnit> _binder;

        public DailyTaskSkipMessageController(IIconsDataProvider iconsProvider, 
            ICurrencyStorage<ECurrencyType> currencyStorage, ITranslator translator, IAds adsController)
        {
            _iconsProvider = iconsProvider;
            _adsController = adsController;
            _translator = translator;
            _currencyStorage = currencyStorage;
        }

        public void BinderInitialize(IBinder<EDailyTaskSkipMessageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.ButtonApplyPress, ButtonApplyPress);
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.ButtonCancelPress, ButtonCancelPress);
        }

        /// <summary>
        /// Calling Show again before a button press replaces the stored callback, so only the
        /// latest caller gets an answer.
        /// </summary>
        public void Show(ECurrencyType skipCurrency, int skipPrice, ECurrencyType complitedCurrency, int complitedPrice, Action<bool> onClosed)
        {
            _onClosed = onClosed;
            var skipMessage = new DailyTaskSkipMessageWindowData()
            {
                Message = _translator.Get("DAILY_TASK_MSG"),
                MessageSkip = GetMessageSkipTask(skipCurrency),
                MessageComplited = _translator.Get("DAILY_TASK_MSG_COMPLITED"),
                PriceSkip = skipPrice,
                PriceComplited = complitedPrice,
                SpriteSkipIcon = _iconsProvider.GetCurrencySprite(skipCurrency),
                SpriteComplitedIcon = _iconsProvider.GetCurrencySprite(complitedCurrency),
                ButtonApplyEnable = GetButtonApplyEnableState(skipCurrency, skipPrice),
                IsShowSkipPrice = GetShowSkipPriceState(skipCurrency, skipPrice)
            };
            _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.Show, skipMessage);
        }

        private string GetMessageSkipTask(ECurrencyType currency)
        {
            // Ad skips use their own text key, separate from currency skips.
            if (currency == ECurrencyType.Ad)
                return _translator.Get("DAILY_TASK_MSG_SKIP_AD");
            return _translator.Get("DAILY_TASK_MSG_SKIP");
        }

        public void Close()
        {
            _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.Close);
        }

        private void ButtonCancelPress(object someObject)
        {
            // Ignores a press when no Show is pending, or a repeated press after the callback was
            // already consumed.
            if (_onClosed == null)
                return;
            _onClosed.Invoke(false);
            _onClosed = null;
        }

        private void ButtonApplyPress(object someObject)
        {
            if (_onClosed == null)
                return;
            _onClosed.Invoke(true);
            // Clearing after the call makes the answer single-use for this Show.
            _onClosed = null;
        }

        /// <summary>
        /// Ad skips hide the price block and every other currency shows it; the result depends only
        /// on the currency.
        /// </summary>
        private bool GetShowSkipPriceState(ECurrencyType currency, int price)
        {
            if (currency == ECurrencyType.Ad)
                return false;
            return true;
        }

        /// <summary>
        /// Ad skips are enabled only when a rewarded ad is ready. Soft skips are enabled only when
        /// the storage reports enough of that currency for price. Any other currency leaves the
        /// button enabled without a check.
        /// </summary>
        private bool GetButtonApplyEnableState(ECurrencyType currency, int price)
        {
            if (currency == ECurrencyType.Ad)
            {
                return _adsController.IsReadyRewarded;
            }
            else if (currency == ECurrencyType.Soft)
            {
                return _currencyStorage.HaveCurrencyForCost(currency, price);
            }
            return true;
        }

        /// <summary>
        /// Drops the pending callback, so a button event arriving later has nothing to call.
        /// </summary>
        public void Dispose()
        {
            _onClosed = null;
        }
    }
}
