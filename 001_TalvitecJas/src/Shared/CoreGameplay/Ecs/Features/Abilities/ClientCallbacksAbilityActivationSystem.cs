/*
 * Each frame, runs the client USE callback for abilities that have one and were activated this
 * frame, then the STOP callback for abilities that have one and were deactivated this frame. The
 * owning character is found through the ability's parent identity. Abilities whose character is
 * missing or dead get no callback. Activation callbacks always run before deactivation callbacks
 * within one Execute.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  /// <summary>
  /// Does callbacks for activated or deactivated on client abilities.
  /// </summary>
  public class ClientCallbacksAbilityActivationSystem : IExecuteSystem
    {
    private static readonly ILog Log = LogManager.CreateLog<ClientCallbacksAbilityActivationSystem>();

    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _activatedAbilities;
    private readonly IGroup<ClientEntity> _deactivatedAbilities;

    public ClientCallbacksAbilityActivationSystem(Contexts contexts)
      {
      _contexts = contexts;
      _activatedAbilities = contexts.client.GetGroup(ClientMatcher.AllOf(
          ClientMatcher.AbilityUseOnClientCallback,
          ClientMatcher.ActivatedInThisFrame
      ));
      _deactivatedAbilities = contexts.client.GetGroup(ClientMatcher.AllOf(
          ClientMatcher.AbilityStopOnClientCallback,
          ClientMatcher.DeactivatedInThisFrame
      ));
      }

    public void Execute()
      {
      var clientContext = _contexts.client;

      // Group membership already guarantees both the callback component and the
      // ActivatedInThisFrame marker, so no further check is needed before Use.
      foreach (var ability in _activatedAbilities)
        {
        var character = clientContext.GetEntityWithEntityIdentity(ability.parent.Value);
        if (character == null || character.hasDead)
          {
          continue;
          }

        if (Log.IsDebugEnabled())
          {
          Log.Debug("Call ability USE callback " + clientContext.DumpSignificantEntity(character) + clientContext.DumpSignificantEntity(ability));
          }
        ability.abilityUseOnClientCallback.callback.Use(_contexts, character, ability);
        }

      // This loop runs after all USE callbacks, so an ability that is both activated and
      // deactivated in one frame gets USE first, then StopUse.
      foreach (var ability in _deactivatedAbilities)
        {
        var character = _contexts.client.GetEntityWithEntityIdentity(ability.parent.Value);
        if (character == null || character.hasDead)
          {
          continue;
          }

        if (Log.IsDebugEnabled())
          {
          Log.Debug("Call ability DEACTIVATE callback " + clientContext.DumpSignificantEntity(character) + clientContext.DumpSignificantEntity(ability));
          }
        ability.abilityStopOnClientCallback.callback.StopUse(_contexts, character, ability);
        }
      }
    }
  }
