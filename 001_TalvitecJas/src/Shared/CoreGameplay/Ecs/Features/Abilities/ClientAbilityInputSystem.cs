/*
 * Each frame, turns a pressed ability input on a live character into an activation request on that
 * character's client ability entity. A request is made only if the ability exists, has no request
 * pending, has a matching server entity not held back by cooldown, and its behaviour allows use.
 * The request carries an increasing per-ability number and a timeout. If the behaviour supplies
 * activation parameters, they are queued for public replication and their component index is
 * stored in the request. Only the Ability1Pressed input is mapped to an ability, as index 1.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
  {
  /// <summary>
  /// Creates abilities activation requests (see <see cref="ActivationRequestComponent"/>), and requests replication of these abilities to server.
  /// </summary>
  /// <seealso cref="ClientAbilityActivationSystem"/>
  public class ClientAbilityInputSystem : IExecuteSystem
    {
    private static readonly ILog Log = LogManager.CreateLog<ClientAbilityInputSystem>();

    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _inputGroup;
    private readonly float _abilityActivationRequestTimeout;

    public ClientAbilityInputSystem(Contexts contexts, float abilityActivationRequestTimeout)
      {
      _contexts = contexts;
      _abilityActivationRequestTimeout = abilityActivationRequestTimeout;
      // Only client entities that have both Input and EntityIdentity are visited, so a character
      // without an identity never produces requests.
      _inputGroup = contexts.client.GetGroup(ClientMatcher.AllOf(
          ClientMatcher.Input,
          ClientMatcher.EntityIdentity
      ));
      }

    public void Execute()
      {
      var clientContext = _contexts.client;
      var serverContext = _contexts.server;

      foreach (var character in _inputGroup)
        {
        if (character.hasDead)
          {
          continue;
          }
        var input = character.input;

        if (GetAbilityIndex(input, out var abilityIndex))
          {
          var ability = character.GetAbility(clientContext, abilityIndex);

          // A pending ActivationRequest blocks another one, so holding the input does not stack
          // requests until the pending one is removed elsewhere.
          if (ability == null || ability.hasActivationRequest)
            {
            continue;
            }

          // Cooldown is checked on the server-context entity with the same identity, not on the
          // client entity, so an ability with no server counterpart is skipped.
          var serverAbility = serverContext.GetEntityWithEntityIdentity(ability.entityIdentity.value);

          if (serverAbility == null || serverAbility.IsRestrictedWithCooldown(ability))
            {
            continue;
            }

          var behaviour = ability.abilityDescription.Value.Behaviour;
          if (!behaviour.IsAbilityCanBeUsed(_contexts, character, ability))
            {
            continue;
            }

          // The number is taken only after every check has passed, so rejected inputs never
          // advance the request history.
          var requestNumber = GetNextActivationRequestNumber(ability);

          ability.AddActivationRequestTimeout(_abilityActivationRequestTimeout);

          // When parameters exist, the request records their client component index so the
          // receiver can tell which replicated component goes with it; the branch without
          // parameters passes 0 instead.
          if (behaviour.EnrichActivationParameters(_contexts, character, ability).TryGet(out var activationParameters))
            {
            var serverComponentIndex = (uint) ClientComponentsIndex.GetIndexOf(activationParameters);
            ability.AddActivationRequest(requestNumber, serverComponentIndex);
            ability.AddReplication(activationParameters, ReplicationKind.Public);

            if (Log.IsDebugEnabled())
              {
              Log.Debug("Create ability activation request " + clientContext.DumpSignificantEntity(ability,
                        $"request_number={requestNumber}",
                        $"request_timeout={_abilityActivationRequestTimeout}",
                        "request_activation_parameters=" + activationParameters.Name)
              );
              }
            }
          else
            {
            ability.AddActivationRequest(requestNumber, 0u);
            if (Log.IsDebugEnabled())
              {
              Log.Debug("Create ability activation request " + clientContext.DumpSignificantEntity(ability,
                        $"request_number={requestNumber}",
                        $"request_timeout={_abilityActivationRequestTimeout}")
              );
              }
            }
          }
        }
      }

    /// <summary>
    /// Numbers start at 1 when there is no history and otherwise grow by one, e.g. a last number of
    /// 3 gives 4, which is stored back before returning.
    /// </summary>
    private static uint GetNextActivationRequestNumber(ClientEntity ability)
      {
      var requestNumber = ability.hasActivationRequestsHistory ? (ability.activationRequestsHistory.lastRequestNumber + 1) : 1;
      ability.ReplaceActivationRequestsHistory(requestNumber);
      return requestNumber;
      }

    /// <summary>
    /// Returns false with index -1 whenever Ability1Pressed is not set; no other input maps to an
    /// ability.
    /// </summary>
    private static bool GetAbilityIndex(InputComponent input, out int index)
      {
      if (input.Ability1Pressed)
        {
        index = 1;
        return true;
        }
      index = -1;
      return false;
      }
    }
  }
