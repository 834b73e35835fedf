/*
 * Backs the minimap contest zone marker. It registers enabled, position, size and animator
 * sub-models under the "contestZone" key. World positions and the trigger's extent are converted
 * to minimap space through IMinimapManager. Update pushes the zone state to the animator as the
 * int "state", and pushes who has more players and who has more score as floats. The player-count
 * value goes through a notifier property whose change handler also fires a trigger. Remove must be
 * called to drop that subscription.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class ModelComponentMinimapContestZone : ModelComponentDictionaryComponentsContainer
    {
        /// <summary>
        /// Name of the animator int parameter that receives the State value.
        /// </summary>
        private const string AnimatorStateVariableName = "state";

        public ModelComponentBool IsEnabled { get; private set; }
        
        /// <summary>
        /// Holds -1, 0 or 1 for which side has more players in the zone. Changes reach the animator
        /// only through OnDominatingTeamChanged.
        /// </summary>
        private readonly NotifierProperty<float> _dominatingTeam = new NotifierProperty<float>();
        
        private readonly ModelComponentVector2 _positionComponent;
        private readonly ModelComponentVector2 _sizeComponent;
        private readonly GuiModelComponentAnimator _animator;
        
        private bool _isSizeSet;
        
        /// <summary>
        /// One shared AnimateArgs with speed 1 is sent with every animator dispatch.
        /// </summary>
        private readonly AnimateArgs _animateArgs = new AnimateArgs(new SpeedProvider(1f));

        public ModelComponentMinimapContestZone()
        {
            var container = new ModelsComponentContainer();
            
            IsEnabled = container.Bool("isEnabled");
            _positionComponent = container.RegistryComponent("position", new ModelComponentVector2());
            _sizeComponent = container.RegistryComponent("size", new ModelComponentVector2());
            _animator = container.RegistryComponent("animator", new GuiModelComponentAnimator());

            Model.Add("contestZone", container);

            _dominatingTeam.OnValueChanged.AddSubscription(OnDominatingTeamChanged);
        }


        /// <summary>
        /// Undoes the subscription made in the constructor.
        /// </summary>
        public void Remove()
        {
            _dominatingTeam.OnValueChanged.RemoveSubscription(OnDominatingTeamChanged);
        }
        
        public void SetPosition(Vector3 position, IMinimapManager minimapManager)
        {
            var pos = new Vector2(position.x, position.z);
            pos = minimapManager.ConvertPosition(pos);
            _positionComponent.Value.Value = pos;
        }

        /// <summary>
        /// The size is taken as the difference of two converted corners, not as a scaled size. For
        /// example, a trigger at (10,0,20) with size (4,2,6) gives corners (8,17) and (12,23) on
        /// the x/z plane, and their converted difference becomes the size.
        /// </summary>
        public void UpdateSize(IHierarchyNode contestZoneTriggerNode, IMinimapManager minimapManager)
        {
            var contestZonePos = contestZoneTriggerNode.Transform.position;
            var size = contestZoneTriggerNode.Transform.GetComponent<ContestZoneTriggerView>().GetSize();
            var minContestZonePos = contestZonePos - 0.5f * size;
            var maxContestZonePos = contestZonePos + 0.5f * size;
            var minPos = new Vector2(minContestZonePos.x, minContestZonePos.z);
            var maxPos = new Vector2(maxContestZonePos.x, maxContestZonePos.z);
            
            minPos = minimapManager.ConvertPosition(minPos);
            maxPos = minimapManager.ConvertPosition(maxPos);
            SetSize(maxPos - minPos);
        }
        
        /// <summary>
        /// State is set first, then the player-count float, then the score float.
        /// </summary>
        public void Update(ServerEntity serverContestZoneStateEntity, Team playerTeam)
        {
            SetState(serverContestZoneStateEntity, playerTeam);
            UpdateDominatingTeam(serverContestZoneStateEntity, playerTeam);
            UpdateWinningTeam(serverContestZoneStateEntity, playerTeam);
        }

        /// <summary>
        /// A zone won by the player's team is BlueWon. Any other team is RedWon, and Team.None is
        /// Draw.
        /// </summary>
        private State GetWinState(Team winningTeam, Team playerTeam)
        {
            if (winningTeam == playerTeam)
                return State.BlueWon;
            return winningTeam != Team.None ? State.RedWon : State.Draw;
        }

        /// <summary>
        /// The sign is negative when the local side leads. For example, 3 local against 1 enemy
        /// gives -1, fewer local gives 1, and a tie gives 0.
        /// </summary>
        private void UpdateDominatingTeam(ServerEntity serverContestZoneStateEntity, Team playerTeam)
        {
            var teamScore = serverContestZoneStateEntity.contestZoneScore;
            var localTeamCount = teamScore.playerCount[playerTeam];
            var enemyTeamCount = teamScore.playerCount[playerTeam.GetEnemyTeam()];
            var isDominatingTeam = 0;
            if (localTeamCount > enemyTeamCount)
                isDominatingTeam = -1;
            else if (localTeamCount < enemyTeamCount)
                isDominatingTeam = 1;
            _dominatingTeam.Value = isDominatingTeam;
        }

        /// <summary>
        /// The float is always forwarded. The "DominatingTeamChanged" trigger fires only when one
        /// side leads, not on a return to a tie.
        /// </summary>
        private void OnDominatingTeamChanged(object sender, GenericEventArg<float> args)
        {
            SetFloat("DominatingTeam", args.Value);
            if (args.Value != 0)
                SetTrigger("DominatingTeamChanged");
        }
        
        /// <summary>
        /// Same sign rule as the player counts: a higher local score gives -1, a lower one gives 1,
        /// and equal scores give 0.
        /// </summary>
        private void UpdateWinningTeam(ServerEntity serverContestZoneStateEntity, Team playerTeam)
        {
            var scores = serverContestZoneStateEntity.contestZoneScore;
            var localTeamScore = scores.score[playerTeam];
            var enemyTeamScore = scores.score[playerTeam.GetEnemyTeam()];
            var isWin = 0;
            if (localTeamScore > enemyTeamScore)
                isWin = -1;
            else if (localTeamScore < enemyTeamScore)
                isWin = 1;
            SetFloat("WinningTeam", isWin);
        }

        private void SetTrigger(string triggerName)
        {
            _animator.SetTrigger.Dispatch(this, new GenericPairEventArgs<AnimateArgs, AnimatorArgs>(_animateArgs, new AnimatorArgs(triggerName)));
        }
        
        private void SetFloat(string floatName, float value)
        {
            _animator.SetFloat.Dispatch(this, new GenericPairEventArgs<AnimateArgs, AnimatorArgs<float>>(_animateArgs, new AnimatorArgs<float>(floatName, value)));
        }

        private void SetInt(string name, int value)
        {
            _animator.SetInt.Dispatch(this, new GenericPairEventArgs<AnimateArgs, AnimatorArgs<int>>(_animateArgs, new AnimatorArgs<int>(name, value)));
        }

        private void SetSize(Vector2 size)
        {
            _sizeComponent.Value.Value = size;
        }
        
        /// <summary>
        /// Only the Ending state depends on the score. Any server state outside the four mapped
        /// ones throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetState(ServerEntity serverContestZoneStateEntity, Team playerTeam)
        {
            var state = serverContestZoneStateEntity.contestZoneState.State;

            var newState = state switch
            {
                ContestZoneStateComponent.ZoneState.Disabled => State.Init,
                ContestZoneStateComponent.ZoneState.Activating => State.Activating,
                ContestZoneStateComponent.ZoneState.Contest => State.Contest,
                ContestZoneStateComponent.ZoneState.Ending => GetWinState(serverContestZoneStateEntity.contestZoneScore.GetWinningTeam(), playerTeam),

                _ => throw new ArgumentOutOfRangeException()
            };

            SetInt(AnimatorStateVariableName, (int)newState);
        }

        /// <summary>
        /// Values are sent to the animator as ints, from Init = 0 to Draw = 5. Reordering the
        /// members changes what the animator receives.
        /// </summary>
        private enum State
        {
            Init,
            Activating,
            Contest,
            BlueWon,
            RedWon,
            Draw,
        }
    }
}
