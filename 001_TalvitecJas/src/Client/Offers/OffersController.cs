/*
 * Decides which offer, if any, the player currently has, and keeps that decision current over
 * time. Initialize builds the description table from the offers asset, loads the stored history,
 * then calls UpdateOffers. UpdateOffers picks an unfinished history entry or grants a new offer,
 * announces the change, and schedules itself to run again when the active offer expires. History
 * is JSON under one PlayerPrefs key and is saved whenever it changes. Once the player is seen with
 * a subscription the flag sticks and no offer is active any more.
 */
namespace Talvitec.Jas.Client.Offers;

using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Aggregators;
using Core.Components;
using Core.CoroutineSystem;
using Core.EventsSystem;
using Core.EventsSystem.Args;
using Talvitec.Meta.Engine.Core.Commons;
using Meta;
using Models;
using Newtonsoft.Json;
using Shared.Extensions;
using Shared.Logging;
using UnityEngine;
using Zenject;

public sealed class OffersController : IDisposable
{
    private const string HistoryPrefsKey = "Offers.History";

    private static readonly ILog Log = LogManager.CreateLog<OffersController>();

    [Inject] private readonly IPlayerManagerHighLevel _playerManager;
    [Inject] private readonly IDateTimeProvider _dateTimeProvider;
    [Inject] private readonly IResourcesAggregator _resourcesAggregator;
    [Inject] private readonly IProcessAggregator _processAggregator;

    private Dictionary<string, PlayerOfferDescription> _descriptions;
    private OffersHistory _history;
    private ICoroutineProcessor _updateProcess;
    private DateTime Now => _dateTimeProvider.Now;
    public static TimeSpan Offset = TimeSpan.Zero;
    public GameEvent<GameEventArgs> OffersUpdated { get; } = new();
    public Maybe<PlayerActiveOffer> ActiveOffer { get; private set; }
    public bool HasActiveOffer => ActiveOffer.HasValue;

    public void Initialize()
    {
        var assetRequest = _resourcesAggregator.GetAsset<OffersConfig>(OffersConfig.Location, "lobbyResourcesContext");
        var config = assetRequest.Value;
        var playerConfig = _playerManager.Config();

        // Ids match case-insensitively, so two config offers differing only by case make Add
        // throw.
        _descriptions = new Dictionary<string, PlayerOfferDescription>(StringComparer.OrdinalIgnoreCase);
        foreach (var offer in config.Offers)
        {
            if (playerConfig.Offers.FindOffer(offer.id).TryGet(out var playerVersionOfOffer))
                offer.durationOverride = playerVersionOfOffer.Duration;

            _descriptions.Add(offer.id, offer);
        }

        _resourcesAggregator.ReleaseAllAssetHolders();

        // History must load after _descriptions is built, because UpdateOffers checks entries
        // against the descriptions.
        Load();
        UpdateOffers();
    }

    public void Dispose()
    {
        _resourcesAggregator.ReleaseAllAssetHolders();
        _processAggregator.UnInit();
    }

    public void UpdateOffers()
    {
        ActiveOffer = Maybe<PlayerActiveOffer>.None;

        // This return skips the OffersUpdated dispatch and the reschedule, so no timer is set
        // again.
        if (_history.wasSubscriptionBought) return;

        if (_playerManager.HasActiveSubscription())
        {
            _history.wasSubscriptionBought = true;
            Save();

            return;
        }

        var history = _history.entries;
        // The first unfinished history entry becomes active. A history id missing from the config
        // counts as finished.
        foreach (var (id, historyEntry) in history)
        {
            if (IsOfferFinished(historyEntry)) continue;

            var description = _descriptions[id];
            ActiveOffer = Maybe.Some(PlayerActiveOffer.FromHistory(description, historyEntry));
            break;
        }

        // Runs only when no history entry is still active.
        TryGrantNewOffer(history);

        OffersUpdated?.Dispatch(this, GameEventArgs.Empty);
        RescheduleUpdate();
    }

    private void TryGrantNewOffer(Dictionary<string, OfferHistoryEntry> history)
    {
        if (HasActiveOffer) return;

        foreach (var (id, description) in _descriptions)
        {
            // Offers whose history entry has expired are never granted again.
            if (history.TryGetValue(id, out var historyEntry) && IsOfferFinished(historyEntry)) continue;

            if (IsOfferCanBeGranted(description))
            {
                GrantOffer(description);
                return;
            }
        }
    }

    private void GrantOffer(PlayerOfferDescription description)
    {
        var offerId = description.id;

        var historyEntry = new OfferHistoryEntry
        {
            id = offerId,
            grantDateTicks = Now.Ticks
        };

        _history.entries.Add(offerId, historyEntry);
        ActiveOffer = Maybe.Some(PlayerActiveOffer.FromHistory(description, historyEntry));
        Save();

        Log.Info($"New offer `{offerId}` has been granted");
    }

    private bool IsOfferCanBeGranted(PlayerOfferDescription description)
    {
        var param = description.grantTriggerParam;
        switch (description.grantTrigger)
        {
            case OfferGrantTrigger.PlayerReachedAccountLevel:
                if (!int.TryParse(param, out var level))
                {
                    Log.Error($"Can't parse grant trigger param for offer `{description.id}`. Got value: `{param}`. Value should be an integer.");
                    return false;
                }

                // For example, param "5" grants the offer once the account level is 5 or higher.
                return _playerManager.PlayerState.AccountProgression.Level >= level;

            case OfferGrantTrigger.OfferFinished:
                // Here param is another offer's id, so that offer's grant must have expired first.
                return _history.entries.TryGetValue(param, out var historyEntry) && IsOfferFinished(historyEntry);

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private bool IsOfferFinished(OfferHistoryEntry historyEntry)
    {
        // The comparison is strict: granted 10:00 for 2h, the offer is still running at exactly
        // 12:00.
        if (!_descriptions.TryGetValue(historyEntry.id, out var description)) return true;
        return historyEntry.GrantDate + description.Duration < Now;
    }

    private void RescheduleUpdate()
    {
        // Removing the old timer keeps at most one pending expiry update.
        if (_updateProcess is not null)
            _processAggregator.UnregisterIEnumerateProcessor(_updateProcess);

        if (ActiveOffer.TryGet(out var activeOffer))
            _updateProcess = _processAggregator.RegisterIEnumerateProcessor(UpdateOffersAfterExpirationProcess(activeOffer));
    }

    private IEnumerator UpdateOffersAfterExpirationProcess(PlayerActiveOffer offer)
    {
        // Uses the same expiry as IsOfferFinished, so the wait ends as the offer runs out.
        var secondsUntilExpiration = (offer.GrantDate + offer.Description.Duration - Now).TotalSeconds;
        yield return new CoroutineSystemWaitForSeconds(secondsUntilExpiration);
        UpdateOffers();
    }

    private void Load()
    {
        var serializedData = PlayerPrefs.GetString(HistoryPrefsKey);

        // A missing key starts an empty history.
        if (serializedData.IsNullOrEmpty())
        {
            _history = new OffersHistory();
            return;
        }

        try
        {
            _history = JsonConvert.DeserializeObject<OffersHistory>(serializedData);
        }
        catch (Exception exception)
        {
            Log.Error(exception, $"Can't deserialize offers history");
            // Unreadable data is logged and replaced by an empty history, which the next Save
            // writes over.
            _history = new OffersHistory();
        }
    }

    private void Save()
    {
        var serializedData = JsonConvert.SerializeObject(_history);
        PlayerPrefs.SetString(HistoryPrefsKey, serializedData);
    }
}
