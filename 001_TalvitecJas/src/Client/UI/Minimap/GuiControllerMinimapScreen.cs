/*
 * Keeps a minimap screen's view model in step with the game: CustomInit registers named model
 * components and child GUI controllers, and the public methods then push world data into them.
 * Each Vector2 world position that a caller passes in goes through the IMinimapManager's
 * ConvertPosition before it is stored. Units and blocked areas are tracked by small per-entity
 * controllers keyed by entity id, while bosses sit straight in their container. Every beacon is
 * mirrored into two dashboards, one placed on the map and one pointer, and a per-frame coroutine
 * clamps each pointer to the edge of the minimap rectangle. Show and Hide switch the input and
 * animation flags, and Hide raises HideComplete after a one-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class GuiControllerMinimapScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        /// <summary>
        /// Raised again from the view model's "button" clicked component, so listeners get view
        /// clicks through this controller.
        /// </summary>
        public GameEvent<GameEventArgs> OnClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> HideComplete { get; } = new GameEvent<GameEventArgs>();
        /// <summary>
        /// CreateUnit fills this with Dictionary.Add, so creating the same id twice throws
        /// ArgumentException, and UpdatePosition or RemoveUnit with an unknown id throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<CcgEntityId, ComponentUnitController> _unitsControllers = new Dictionary<CcgEntityId, ComponentUnitController>();
        /// <summary>
        /// Same keying rules as the unit map: a duplicate create throws, and removing an unknown id
        /// throws.
        /// </summary>
        private readonly Dictionary<CcgEntityId, ComponentBlockedAreaController> _blockedAreasControllers = new Dictionary<CcgEntityId, ComponentBlockedAreaController>();
        public GuiControllerComponentBeaconsDashboard BeaconsController { get; private set; }
        private GuiControllerComponentBeaconsDashboard _beaconsPointerController;
        /// <summary>
        /// Both beacon-create handlers index this map directly, so a beacon's entry must exist
        /// before its dashboard raises OnCreateBeacon. TryCreateAndSetOwnerBeacon writes it before
        /// it calls SetOwnerBeacon.
        /// </summary>
        private readonly Dictionary<uint, Vector2> _beaconsPosition = new Dictionary<uint, Vector2>();
        
        private ModelComponentDictionaryComponentsContainer _bossContainer;
        private ModelComponentDictionaryComponentsContainer _enemyUnits;
        private GuiControllerComponentMinimapContestZone _contestZoneController;
        private ModelComponentDictionaryComponentsContainer _blockedAreas;
        private ModelComponentDictionaryComponentsContainer _map;
        private ModelComponentMinimap _minimapComponent;
        private ModelComponentDictionaryComponentsContainer _unionUnits;
        private ModelComponentVector3 _visibleRotationComponent;
        private ModelComponentBool _showAnimationComponent;
        /// <summary>
        /// Key under which the view registers the RectTransform that marks the minimap's bounds;
        /// Process waits until it appears.
        /// </summary>
        private const string MinimapSizeWatcherKey = "minimapSizeWatcher";
        private const string References = "references";
        private const string Root = "root";
        private const string Position = "position";
        private const string Visible = "visible";
        private ModelComponentReferences _references;
        private IMinimapManager _minimapManager;
        private ModelComponentBool _activeMyCharacter;
        private const string ActiveMyCharacter = "activeMyCharacter";
        private ModelComponentBool _inputIsActive;
        private ModelComponentVector2 _myCharacterPosition;
        private const string InputIsActive = "inputIsActive";
        private ICoroutineProcessor _animationProcess;
        
        /// <summary>
        /// On construction, adds one model under the entity id's string, holding a position and a
        /// view description path built from areaId; for example, areaId "3" gives
        /// "UI/Battle/Minimap/BlockedArea_3". Remove deletes that same key.
        /// </summary>
        public class ComponentBlockedAreaController
        {
            private readonly CcgEntityId _entityId;
            private readonly ModelComponentDictionaryComponentsContainer _container;
            private readonly ModelComponentVector2 _positionComponent;

            public ComponentBlockedAreaController(CcgEntityId entityId, Vector2 position, string areaId, ModelComponentDictionaryComponentsContainer container)
            {
                _entityId = entityId;
                _container = container;
                var model = new ModelsComponentContainer();
                _positionComponent = model.RegistryComponent(Position, new ModelComponentVector2());
                _positionComponent.Value.Value = position;
                model.RegistryComponent("viewDescription", new ModelComponentText()).Text.Value = $"UI/Battle/Minimap/BlockedArea_{areaId}";
                container.Model.Add(entityId.ToString(), model);
            }

            public void Remove()
            {
                var id = _entityId.ToString();
                _container.Model.Remove(id);
            }
        }

        /// <summary>
        /// Puts a unit's model into the union or the enemy container under the entity id's string
        /// and keeps its position component so later moves update it in place. Remove calls Remove
        /// on both containers instead of recording which one was used.
        /// </summary>
        private class ComponentUnitController
        {
            private readonly CcgEntityId _entityId;
            private readonly ModelComponentDictionaryComponentsContainer _unionContainer;
            private readonly ModelComponentDictionaryComponentsContainer _enemyContainer;
            private readonly ModelComponentVector2 _positionComponent;

            public ComponentUnitController(
                CcgEntityId entityId,
                Union union,
                Vector2 position,
                ModelComponentDictionaryComponentsContainer unionContainer,
                ModelComponentDictionaryComponentsContainer enemyContainer)
            {
                _entityId = entityId;
                _unionContainer = unionContainer;
                _enemyContainer = enemyContainer;
                
                var model = new ModelsComponentContainer();
                _positionComponent = model.RegistryComponent("position", new ModelComponentVector2());
                _positionComponent.Value.Value = position;

                // Only Union and Enemy are accepted; any other value throws before the model is
                // added anywhere.
                switch (union)
                {
                    case Union.Union:
                        unionContainer.Model.Add(entityId.ToString(), model);
                        break;
                    case Union.Enemy:
                        enemyContainer.Model.Add(entityId.ToString(), model);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException(nameof(union), union, null);
                }
            }

            /// <summary>
            /// Writes into the position component the stored model already holds, so the bound view
            /// sees the move without the model being re-added.
            /// </summary>
            public void SetPosition(Vector2 position)
            {
                _positionComponent.Value.Value = position;
            }
            
            public void Remove()
            {
                var id = _entityId.ToString();
                _unionContainer.Model.Remove(id);
                _enemyContainer.Model.Remove(id);
            }
        }

        /// <summary>
        /// SetMinimapManager has to run first, because the contest zone controller receives
        /// _minimapManager in its constructor. The string keys are the names the view binds to.
        /// </summary>
        protected override void CustomInit()
        {
            base.CustomInit();
            SetMinimapManager();
            // Child GUI controllers (the two beacon dashboards and the contest zone) go into this
            // inner container, while plain model components go straight into ViewModel.
            var guis = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _minimapComponent = ViewModel.RegistryComponent("minimap", new ModelComponentMinimap());
            _visibleRotationComponent = ViewModel.RegistryComponent("visibleDirection", new ModelComponentVector3());
            _unionUnits = ViewModel.RegistryComponent("unionUnits", new ModelComponentDictionaryComponentsContainer());
            _enemyUnits = ViewModel.RegistryComponent("enemyUnits", new ModelComponentDictionaryComponentsContainer());
            _bossContainer = ViewModel.RegistryComponent("bossUnits", new ModelComponentDictionaryComponentsContainer());
            BeaconsController = guis.RegistryComponent("beacons", new GuiControllerComponentBeaconsDashboard());
            _beaconsPointerController = guis.RegistryComponent("beaconsPointer", new GuiControllerComponentBeaconsDashboard());
            _showAnimationComponent = ViewModel.RegistryComponent("showAnimation", new ModelComponentBool());
            _activeMyCharacter = ViewModel.RegistryComponent(ActiveMyCharacter, new ModelComponentBool());
            // The player's own converted position is registered under the shared "position" key.
            _myCharacterPosition = ViewModel.RegistryComponent(Position, new ModelComponentVector2());
            _inputIsActive = ViewModel.RegistryComponent(InputIsActive, new ModelComponentBool());
            _contestZoneController = guis.RegistryComponent("contestZone", new GuiControllerComponentMinimapContestZone(_minimapManager));
            _blockedAreas = ViewModel.RegistryComponent("blockedAreas", new ModelComponentDictionaryComponentsContainer());
            _map = ViewModel.RegistryComponent("mapLoader", new ModelComponentDictionaryComponentsContainer());

            var button = ViewModel.RegistryComponent("button", new ModelComponentClicked());
            SubscribeAggregator.Redispatch(button.OnEvent, OnClick);
            _references = ViewModel.RegistryComponent(References, new ModelComponentReferences());
            
            // Each new on-map or pointer beacon model gets its position from these handlers as
            // soon as the dashboard creates it.
            SubscribeAggregator.ListenEvent(BeaconsController.OnCreateBeacon, HandleCreateBeacon);
            SubscribeAggregator.ListenEvent(_beaconsPointerController.OnCreateBeacon, HandleCreateBeaconPointer);

            // Registered last, after _references exists, because Process reads it on its first
            // step.
            aib.RegisterIEnumerateProcessor(Process());
        }

        /// <summary>
        /// Adds a Vector3 position and a visible flag to the pointer model; Process later casts
        /// these to exactly those types. The stored position is then overwritten with the point on
        /// the minimap rectangle nearest to the on-map beacon's root transform. This needs the
        /// minimap size watcher reference and an on-map beacon with the same key and a root
        /// reference.
        /// </summary>
        private void HandleCreateBeaconPointer(object sender, GameEventPairtArgs<uint, ModelsComponentContainer> args)
        {
            var positionModel = args.Value.RegistryComponent(Position, new ModelComponentVector3());
            args.Value.RegistryComponent(Visible, new ModelComponentBool());
            positionModel.Value.Value = _beaconsPosition[args.Key];
            var minimapRect = _references.References[MinimapSizeWatcherKey];
            var rect = new Rect(minimapRect.position, minimapRect.rect.size);
            var beacon = BeaconsController.Beacons[args.Key];
            var root = ((ModelComponentReferences) beacon.ComponentsModels[References]).References[Root];
            positionModel.Value.Value = GuiSystem.Utils.GetNearPositionOnRect(rect, root.position);
        }

        /// <summary>
        /// First yields one frame at a time until the view has registered the minimap size watcher.
        /// After that, each frame it moves every pointer beacon to the rectangle edge point nearest
        /// its on-map beacon.
        /// </summary>
        private IEnumerator Process()
        {
            RectTransform minimapSizeWatcher;
            while (!_references.References.TryGetValue(MinimapSizeWatcherKey, out minimapSizeWatcher))
            {
                yield return null;
            }

            while (true)
            {
                // The watcher's local size is scaled by the root's x lossy scale so that the
                // rectangle matches the world positions of the beacon roots. For example, a
                // 200×200 watcher under a root scaled 0.5 gives a 100×100 rectangle with its
                // minimum corner at the watcher's position.
                var rect = new Rect(minimapSizeWatcher.position, minimapSizeWatcher.rect.size * minimapSizeWatcher.root.lossyScale.x);
                foreach (var beacon in BeaconsController.Beacons)
                {
                    var position = ((ModelComponentReferences)beacon.Value.ComponentsModels[References]).References[Root].position;
                    var point = GuiSystem.Utils.GetNearPositionOnRect(rect, position);
                    // Looks up the pointer beacon by the same key, so both dashboards must hold
                    // matching keys. The pointer is made visible only when the beacon's position
                    // lies outside the rectangle.
                    var model = _beaconsPointerController.Beacons[beacon.Key];
                    ((ModelComponentVector3) model.ComponentsModels[Position]).Value.Value = point;
                    ((ModelComponentBool) model.ComponentsModels[Visible]).Value.Value = !rect.Contains(position);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Runs on any add or change in the map's marker references. It does nothing until both
        /// MarkerA and MarkerB exist, and after that it sends the manager their anchored positions
        /// each time.
        /// </summary>
        private void HandleChangeSyncMarkerPosition(ModelComponentReferences model)
        {
            if (!model.References.TryGetValue("MarkerA", out var markerA)
                || !model.References.TryGetValue("MarkerB", out var markerB))
            {
                return;
            }
            this._minimapManager.SetMinimapUIMarkerPosition(markerA.anchoredPosition, markerB.anchoredPosition);
        }

        /// <summary>
        /// Clears the show flag so that a later init starts with the screen in its hidden animation
        /// state.
        /// </summary>
        protected override void CustomUninit()
        {
            base.CustomUninit();
            _showAnimationComponent.Value.Value = false;
        }
        
        /// <summary>
        /// Turns input and the show animation off at once, then waits one second before raising
        /// HideComplete.
        /// </summary>
        private IEnumerator HideAnimation()
        {
            _inputIsActive.Value.Value = false;
            _showAnimationComponent.Value.Value = false;
            yield return new CoroutineSystemWaitForSeconds(1);
            HideComplete.Dispatch(this, GameEventArgs.Empty);
        }
        
        private void HandleCreateBeacon(object sender, GameEventPairtArgs<uint, ModelsComponentContainer> args)
        {
            // The on-map beacon stores its position as a Vector2, while the pointer copy uses a
            // Vector3.
            var positionModel = args.Value.RegistryComponent("position", new ModelComponentVector2());
            positionModel.Value.Value = _beaconsPosition[args.Key];
        } 
        
        /// <summary>
        /// Reads the manager from the initial params data, keyed by the interface's full type name;
        /// the "as" cast leaves it null if the stored object is not an IMinimapManager.
        /// </summary>
        private void SetMinimapManager()
        {
            var initialParams = GetInitialParams<GuiControllerSimpleParams>();
            this._minimapManager = initialParams.Data[typeof(IMinimapManager).ToString()] as IMinimapManager;
        }
        
        /// <summary>
        /// Stops any pending hide coroutine so that HideComplete does not fire after the screen has
        /// been shown again.
        /// </summary>
        public void Show()
        {
            _inputIsActive.Value.Value = true;
            _showAnimationComponent.Value.Value = true;
            
            if (_animationProcess != null)
            {
                _animationProcess.Stop();
                _animationProcess = null;
            }
        }

        /// <summary>
        /// Ignored while _animationProcess is set. Only Show clears that field, so after one Hide,
        /// later Hide calls do nothing until Show is called.
        /// </summary>
        public void Hide()
        {
            if (_animationProcess == null)
            {
                _animationProcess = aib.RegisterIEnumerateProcessor(HideAnimation());
            }
        }

        public void SetMinimapCenter(Vector2 position)
        {
            // Stores the negated converted point, so the map content is offset the opposite way;
            // for example, a converted (30, -10) gives (-30, 10).
            _minimapComponent.Position.Value = -_minimapManager.ConvertPosition(position);
        }

        public void UpdateMyCharacter(Vector2 position, float angle)
        {
            // Scales the forward axis, giving a rotation about z only; for example, an angle of 90
            // gives (0, 0, 90).
            _visibleRotationComponent.Value.Value = angle * Vector3.forward;
            _myCharacterPosition.Value.Value = _minimapManager.ConvertPosition(position);
        }

        /// <summary>
        /// Converts to minimap space first; the nested controller then adds the model to the
        /// container for its union.
        /// </summary>
        public void CreateUnit(CcgEntityId entityId, Union union, Vector2 position)
        {
            position = _minimapManager.ConvertPosition(position);
            var controller = new ComponentUnitController(entityId, union, position, _unionUnits, _enemyUnits);
            this._unitsControllers.Add(entityId, controller);
        }

        public void CreateBlockedArea(CcgEntityId entityId, Vector2 position, string areaId)
        {
            position = _minimapManager.ConvertPosition(position);
            var controller = new ComponentBlockedAreaController(entityId, position, areaId, _blockedAreas);
            this._blockedAreasControllers.Add(entityId, controller);
        }

        /// <summary>
        /// Builds the map view path from the folder plus the name, then listens to the three change
        /// events of the markers collection so that the marker positions reach the manager whenever
        /// MarkerA or MarkerB appears or changes. The model is always added under the fixed key
        /// "map".
        /// </summary>
        public void LoadMap(string name)
        {
            const string folder = "UI/Battle/Minimap/";
            var path = $"{folder}{name}";
            var model = new ModelsComponentContainer();
            model.RegistryComponent("viewDescription", new ModelComponentText()).Text.Value = path;
            var markersModel = model.RegistryComponent("markers", new ModelComponentReferences());
            SubscribeAggregator.ListenEvent(markersModel.References.OnAddItem, (_, _) => HandleChangeSyncMarkerPosition(markersModel));
            SubscribeAggregator.ListenEvent(markersModel.References.OnAddRange, (_, _) => HandleChangeSyncMarkerPosition(markersModel));
            SubscribeAggregator.ListenEvent(markersModel.References.OnElementChange, (_, _) => HandleChangeSyncMarkerPosition(markersModel));
            
            _map.Model.Add("map", model);
        }

        public void ChangeActiveMyCharacter(bool isActive)
        {
            _activeMyCharacter.Value.Value = isActive;
        }

        /// <summary>
        /// Bosses have no tracking controller; the model is keyed only by the id's string, which
        /// RemoveBoss uses to delete it.
        /// </summary>
        public void CreateBoss(CcgEntityId entityId, Vector2 position)
        {
            var model = new ModelsComponentContainer();
            model.RegistryComponent(Position, new ModelComponentVector2()).Value.Value = _minimapManager.ConvertPosition(position);
            this._bossContainer.Model.Add(entityId.ToString(), model);
        }

        /// <summary>
        /// The position is written with the indexer, so a repeated call for the same id overwrites
        /// it. The same beacon is then set on both dashboards so the on-map and pointer copies
        /// match.
        /// </summary>
        public void TryCreateAndSetOwnerBeacon(string beaconName, uint entityId, Union union, Vector2 position)
        {
            _beaconsPosition[entityId] = _minimapManager.ConvertPosition(position);
            BeaconsController.SetOwnerBeacon(beaconName, entityId, union);
            _beaconsPointerController.SetOwnerBeacon(beaconName, entityId, union);
        }

        /// <summary>
        /// Sent to both dashboards so that the pointer shows the same capture progress as the
        /// on-map beacon.
        /// </summary>
        public void SetCaptureProgress(uint id, float progress, Union captureUnion)
        {
            BeaconsController.SetCaptureProgress(id, progress, captureUnion);
            _beaconsPointerController.SetCaptureProgress(id, progress, captureUnion);
        }

        public void ChangeActiveCaptureProgress(uint id, bool active, Union captureUnion)
        {
            BeaconsController.ChangeActiveCaptureProcess(id, active, captureUnion);
            _beaconsPointerController.ChangeActiveCaptureProcess(id, active, captureUnion);
        }

        public void RemoveBeacon(uint entityId)
        {
            BeaconsController.RemoveBeacon(entityId);
            _beaconsPointerController.RemoveBeacon(entityId);
        }

        public void RemoveBoss(CcgEntityId entityId)
        {
            this._bossContainer.Model.Remove(entityId.ToString());
        }
        
        /// <summary>
        /// The unit must have been created first, or the lookup throws; only the stored position
        /// component changes.
        /// </summary>
        public void UpdatePosition(CcgEntityId entityId, Vector2 position)
        {
            position = _minimapManager.ConvertPosition(position);
            _unitsControllers[entityId].SetPosition(position);
        }

        /// <summary>
        /// Removes the view model entry first, then the tracking entry; an unknown id throws before
        /// either changes.
        /// </summary>
        public void RemoveUnit(CcgEntityId entityId)
        {
            _unitsControllers[entityId].Remove();
            _unitsControllers.Remove(entityId);
        }

        public void RemoveBlockedArea(CcgEntityId entityId)
        {
            _blockedAreasControllers[entityId].Remove();
            _blockedAreasControllers.Remove(entityId);
        }

        /// <summary>
        /// Passes straight through to the contest zone controller, which was built with the same
        /// minimap manager.
        /// </summary>
        public void UpdateContestZone(ServerEntity serverContestZoneStateEntity, IHierarchyNode contestZoneTriggerNode, Team playerTeam)
        {
            _contestZoneController.Update(serverContestZoneStateEntity, contestZoneTriggerNode, playerTeam);
        }

        public void SetContestZoneMarkerState(bool isEnabled)
        {
            _contestZoneController.SetContestZoneMarkerState(isEnabled);
        }
    }
}
