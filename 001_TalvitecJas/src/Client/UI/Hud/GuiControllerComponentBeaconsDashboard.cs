/*
 * Keeps one component container per beacon id and adds it to the dashboard's dictionary model
 * under the id's decimal string, so a view can bind each beacon's owner flags, capture progress,
 * invader flags, wave events, selection and button state. SetOwnerBeacon creates a beacon the
 * first time it sees an id and raises OnCreateBeacon. The other per-id methods index _beacons
 * directly, so SetOwnerBeacon must have run for that id first. Listeners wired in CreateBeacon
 * turn owner and invader flags into big-wave and small-wave events, and owner changes tracked in
 * _beaconsStates fire the capture animations. Button clicks leave through OnClickBeacon carrying
 * the beacon id, and CustomUninit drops every listener.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerComponentBeaconsDashboard : GuiControllerComponentBase<ModelComponentDictionaryComponentsContainer>
    {
        /// <summary>
        /// Read-only view over the same dictionary, so it changes as beacons are added and removed.
        /// </summary>
        public IReadOnlyDictionary<uint, ModelsComponentContainer> Beacons => _beacons;

        /// <summary>
        /// One instance is reused for every OnCreateBeacon dispatch, with Key and Value overwritten
        /// each time, so handlers should copy the values rather than keep the args object.
        /// </summary>
        private readonly GameEventPairtArgs<uint, ModelsComponentContainer> _args = new GameEventPairtArgs<uint, ModelsComponentContainer>(0, null);

        private readonly Dictionary<uint, ModelsComponentContainer> _beacons = new Dictionary<uint, ModelsComponentContainer>();
        /// <summary>
        /// Last union passed to SetOwnerBeacon for each id; it is compared with the new union to
        /// play a capture animation only on a change of owner.
        /// </summary>
        private readonly Dictionary<uint, Union> _beaconsStates = new Dictionary<uint, Union>();

        // Model Names
        private const string Name = "name";

        private const string EnemyOwner = "enemyOwner";
        private const string UnionOwner = "unionOwner";
        private const string NeutralOwner = "neutralOwner";
        private const string UnionCaptureProgress = "unionCaptureProgress";
        private const string EnemyCaptureProgress = "enemyCaptureProgress";

        private const string InvaderEnemyState = "invaderEnemyState";
        private const string InvaderUnionState = "invaderUnionState";

        private const string BigWaveUnionEvent  = "unionBigWaveEvent";
        private const string BigWaveEnemyEvent  = "enemyBigWaveEvent";
        private const string SmallWaveUnionEvent  = "unionSmallWaveEvent";
        private const string SmallWaveEnemyEvent  = "enemySmallWaveEvent";

        private const string AlliesCaptureAnimation = "alliesCaptureAnimation";
        private const string EnemyCaptureAnimation = "enemyCaptureAnimation";

        private const string References = "references";

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private const string Available = "available";
        private const string Selected = "selected";
        private const string Disabled = "disabled";
        
        private const string Button = "button";

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an id with no beacon.
        /// </summary>
        public bool IsSelected(uint id) => _beacons[id].Get<ModelComponentBool>(Selected).Value.Value;

        /// <summary>
        /// Returns the first beacon, in dictionary enumeration order, whose Selected flag is true;
        /// after Select at most one flag is true.
        /// </summary>
        public bool TryGetSelected(out uint id)
        {
            foreach (var (beaconId, component) in _beacons)
            {
                if (!component.Get<ModelComponentBool>(Selected).Value.Value)
                {
                    continue;
                }

                id = beaconId;

                return true;
            }

            // With no beacons, or none selected, id is 0 and the result is false.
            id = default;

            return false;
        }

        public void SetOwnerBeacon(string beaconName, uint id, Union union)
        {
            // Create if not exists
            if (!_beacons.TryGetValue(id, out var model))
            {
                // The name is applied only here, so later calls with another name do not rename an
                // existing beacon.
                model = CreateBeacon(beaconName, id);
                _beacons.Add(id, model);
                _args.Key = id;
                _args.Value = model;
                // The state is stored with the incoming union before the checks below, so a new
                // beacon never plays a capture animation for its first owner.
                _beaconsStates.Add(id, union);
                // CreateBeacon has already added the container to the model, so handlers can find
                // it there under the id string.
                OnCreateBeacon.Dispatch(this, _args);
            }

            model = _beacons[id];
            // Exactly one of the three owner flags ends up true for Enemy, Union or Neutral, and
            // each flag write drives the wave listeners set up in CreateBeacon.
            model.Get<ModelComponentBool>(EnemyOwner).Value.Value = union == Union.Enemy;
            model.Get<ModelComponentBool>(UnionOwner).Value.Value = union == Union.Union;
            model.Get<ModelComponentBool>(NeutralOwner).Value.Value = union == Union.Neutral;
            // Fires only on a transition. For example, Neutral to Enemy plays the enemy animation,
            // while Enemy to Enemy on a later call plays nothing.
            if (_beaconsStates[id] != Union.Enemy && union == Union.Enemy)
            {
                model.Get<ModelComponentEvent<GameEventArgs>>(EnemyCaptureAnimation).OnEvent.Dispatch(this, null);
            }

            if (_beaconsStates[id] != Union.Union && union == Union.Union)
            {
                model.Get<ModelComponentEvent<GameEventArgs>>(AlliesCaptureAnimation).OnEvent.Dispatch(this, null);
            }

            _beaconsStates[id] = union;
        }

        public GameEvent<GameEventPairtArgs<uint, ModelsComponentContainer>> OnCreateBeacon { get; } = new GameEvent<GameEventPairtArgs<uint, ModelsComponentContainer>>();

        public GameEvent<GameEventSimpleArg<uint>> OnClickBeacon { get; } = new GameEvent<GameEventSimpleArg<uint>>();
        /// <summary>
        /// Shared by the click handlers of every beacon; Value is rewritten with the clicked id
        /// just before each dispatch.
        /// </summary>
        private readonly GameEventSimpleArg<uint> _uintSimpleArgs = new GameEventSimpleArg<uint>(0);

        /// <summary>
        /// Registers every named component the view binds to, wires the flag-to-event listeners
        /// through _subscribeAggregator, and publishes the container in the model under
        /// id.ToString().
        /// </summary>
        private ModelsComponentContainer CreateBeacon(string beaconName, uint id)
        {
            var model = new ModelsComponentContainer();


            var nameModel = model.RegistryComponent<ModelComponentText>(Name, new ModelComponentText());
            var enemyOwnerModel = model.RegistryComponent<ModelComponentBool>(EnemyOwner, new ModelComponentBool());
            var unionOwnerModel = model.RegistryComponent<ModelComponentBool>(UnionOwner, new ModelComponentBool());
            model.RegistryComponent<ModelComponentBool>(NeutralOwner, new ModelComponentBool());
            model.RegistryComponent<ModelComponentFloat>(UnionCaptureProgress, new ModelComponentFloat());
            model.RegistryComponent<ModelComponentFloat>(EnemyCaptureProgress, new ModelComponentFloat());
            var invaderUnionStateModel = model.RegistryComponent<ModelComponentBool>(InvaderUnionState, new ModelComponentBool());
            var invaderEnemyStateModel = model.RegistryComponent<ModelComponentBool>(InvaderEnemyState, new ModelComponentBool());
            var bigWaveUnionEventModel = model.RegistryComponent<ModelComponentEvent<GameEventArgs>>(BigWaveUnionEvent, new ModelComponentEvent<GameEventArgs>());
            var bigWaveEnemyEventModel = model.RegistryComponent<ModelComponentEvent<GameEventArgs>>(BigWaveEnemyEvent, new ModelComponentEvent<GameEventArgs>());
            model.RegistryComponent<ModelComponentReferences>(References, new ModelComponentReferences());

            model.Registry<ModelComponentEvent<GameEventArgs>>(AlliesCaptureAnimation);
            model.Registry<ModelComponentEvent<GameEventArgs>>(EnemyCaptureAnimation);

            nameModel.Text.Value = beaconName;

            // When the enemy owner flag reports true, the big enemy wave event is raised; a false
            // value raises nothing.
            _subscribeAggregator.ListenEvent(enemyOwnerModel.Value, (_, args) =>
            {
                if (args.Value)
                {
                    bigWaveEnemyEventModel.OnEvent.Dispatch(this, GameEventArgs.Empty);
                }
            });

            _subscribeAggregator.ListenEvent(unionOwnerModel.Value, (_, args) =>
            {
                if (args.Value)
                {
                    bigWaveUnionEventModel.OnEvent.Dispatch(this, GameEventArgs.Empty);
                }
            });
            
            
            var smallWaveUnionEventModel = model.RegistryComponent<ModelComponentEvent<GameEventArgs>>(SmallWaveUnionEvent, new ModelComponentEvent<GameEventArgs>());
            var smallWaveEnemyEventModel = model.RegistryComponent<ModelComponentEvent<GameEventArgs>>(SmallWaveEnemyEvent, new ModelComponentEvent<GameEventArgs>());

            // Invader flags map to the small-wave events the same way owner flags map to the
            // big-wave events.
            _subscribeAggregator.ListenEvent(invaderEnemyStateModel.Value, (_, args) =>
            {
                if (args.Value)
                {
                    smallWaveEnemyEventModel.OnEvent.Dispatch(this, GameEventArgs.Empty);
                }
            });

            _subscribeAggregator.ListenEvent(invaderUnionStateModel.Value, (_, args) =>
            {
                if (args.Value)
                {
                    smallWaveUnionEventModel.OnEvent.Dispatch(this, GameEventArgs.Empty);
                }
            });


            model.RegistryComponent<ModelComponentBool>(Selected, new ModelComponentBool());
            var buttonModel = model.RegistryComponent<ModelComponentClicked>(Button, new ModelComponentClicked());

            // Available starts true, while Selected and Disabled keep the default of a new
            // ModelComponentBool.
            model.RegistryComponent<ModelComponentBool>(Available, new ModelComponentBool()).Value.Value = true;
            // The lambda captures this beacon's id, so each button reports its own beacon through
            // the shared click args.
            _subscribeAggregator.ListenEvent(buttonModel.OnEvent, (_, _) =>
            {
                _uintSimpleArgs.Value = id;
                OnClickBeacon.Dispatch(this, _uintSimpleArgs);
            });
            model.RegistryComponent<ModelComponentBool>(Disabled, new ModelComponentBool());


            // The key format must match RemoveBeacon; for example, id 42 is stored under "42".
            Model.Model.Add(id.ToString(), model);

            return model;
        }

        /// <summary>
        /// Only the capturing side shows progress and the other side is zeroed. For example, (id,
        /// 0.6, Enemy) leaves union progress at 0 and enemy progress at 0.6, and Neutral zeroes
        /// both.
        /// </summary>
        public void SetCaptureProgress(uint id, float progress, Union captureUnion)
        {
            ModelsComponentContainer beacon = _beacons[id];
            switch (captureUnion)
            {
                case Union.Union:
                    beacon.Get<ModelComponentFloat>(UnionCaptureProgress).Value.Value = progress;
                    beacon.Get<ModelComponentFloat>(EnemyCaptureProgress).Value.Value = 0;
                    break;
                case Union.Enemy:
                    beacon.Get<ModelComponentFloat>(UnionCaptureProgress).Value.Value = 0;
                    beacon.Get<ModelComponentFloat>(EnemyCaptureProgress).Value.Value = progress;
                    break;
                case Union.Neutral:
                    beacon.Get<ModelComponentFloat>(UnionCaptureProgress).Value.Value = 0;
                    beacon.Get<ModelComponentFloat>(EnemyCaptureProgress).Value.Value = 0;
                    break;
                default:
                    // Any Union value outside the three handled cases throws instead of leaving
                    // the bars unchanged.
                    throw new ArgumentOutOfRangeException(nameof(captureUnion), captureUnion, null);
            }
        }

        public void SetAvailable(uint id, bool available)
        {
            _beacons[id].Get<ModelComponentBool>(Available).Value.Value = available;
        }

        public void SetDisabled(uint id, bool isDisabled)
        {
            _beacons[id].Get<ModelComponentBool>(Disabled).Value.Value = isDisabled;
        }

        /// <summary>
        /// Clears Selected on every beacon except the matching one, so an id with no beacon clears
        /// the selection entirely.
        /// </summary>
        public void Select(uint id)
        {
            foreach (var (beaconId, beacon) in _beacons)
            {
                beacon.Get<ModelComponentBool>(Selected).Value.Value = id == beaconId;
            }
        }

        /// <summary>
        /// While active, only the invader's flag is set, which raises that side's small-wave event
        /// through the listener; when inactive, both flags are cleared.
        /// </summary>
        public void ChangeActiveCaptureProcess(uint id, bool active, Union invader)
        {
            ModelsComponentContainer beacon = _beacons[id];

            if (active)
            {
                beacon.Get<ModelComponentBool>(InvaderEnemyState).Value.Value = invader == Union.Enemy;
                beacon.Get<ModelComponentBool>(InvaderUnionState).Value.Value = invader == Union.Union;
            }
            else
            {
                beacon.Get<ModelComponentBool>(InvaderEnemyState).Value.Value = false;
                beacon.Get<ModelComponentBool>(InvaderUnionState).Value.Value = false;
            }
        }

        /// <summary>
        /// Removes the beacon from both maps and from the model under the same key CreateBeacon
        /// used, so a later SetOwnerBeacon for this id builds a new beacon and raises
        /// OnCreateBeacon again.
        /// </summary>
        public void RemoveBeacon(uint id)
        {
            string key = id.ToString();

            _beacons.Remove(id);
            _beaconsStates.Remove(id);
            Model.Model.Remove(key);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Removes every listener added by CreateBeacon across all beacons.
            _subscribeAggregator.Unsubscribe();
        }
    }
}
