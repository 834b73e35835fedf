/*
 * Central registry and change broadcaster for attention markers. Activate loads the collection
 * asset, injects each resolver from the DI container and keeps it, then subscribes to player-state
 * changes and calendar visits. Both events are re-dispatched unchanged through OnChangeAttentions
 * so views recount. GetAttentionsCount only answers for resolvers registered this way, so Activate
 * must run first.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.WeeklyCalendar;
using Zenject;


namespace Talvitec.Jas.Client.NewActions
{
    public class AttentionMarkerService : IAttentionMarkerService
    {
        [Inject] private readonly DiContainer _container;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        [Inject] private readonly VisitedCalendarsStorage _visitedCalendarsStorage;

        private readonly List<IAttentionMarkerResolver> _attentionMarkerResolvers =
            new List<IAttentionMarkerResolver>();

        public GameEvent<GameEventArgs> OnChangeAttentions { get; } = new GameEvent<GameEventArgs>();

        public void Activate()
        {
            RegistryResolvers();

            _playerManager.OnPlayerStateChanged.AddSubscription(HandleChangePlayerState);

            _visitedCalendarsStorage.OnCalendarVisited.AddSubscription(HandleCalendarVisited);
        }

        private void HandleCalendarVisited(object sender, GameEventArgs args)
        {
            OnChangeAttentions.Dispatch(this, args);
        }

        public int GetAttentionsCount(IAttentionMarkerResolver resolver, string id)
        {
            // Membership check against the registered list: a resolver not loaded from the
            // collection asset, or any call before Activate, throws instead of counting.
            if (!_attentionMarkerResolvers.Contains(resolver))
                throw new Exception($"{this}. {resolver} is not registered");

            return resolver.Get(id);
        }

        private void HandleChangePlayerState(object sender, GameEventArgs args)
        {
            OnChangeAttentions.Dispatch(this, args);
        }

        private void RegistryResolvers()
        {
            // Loads from the commonUiResourceContext context; every resolver in the asset is
            // registered, duplicates included.
            var configAsset =
                _resourceContextManager.GetAsset<AttentionMarkerCollection>(ResourcesPathUtils
                    .MakeAttentionMarkerCollectionPath(), "commonUiResourceContext");

            foreach (var resolver in configAsset.Value.resolvers) Registry(resolver);
        }

        private void Registry(IAttentionMarkerResolver resolver)
        {
            // Inject before adding, so the resolver's [Inject] fields are filled before any count
            // can be asked of it.
            resolver.Inject(_container);

            _attentionMarkerResolvers.Add(resolver);
        }
    }
}
