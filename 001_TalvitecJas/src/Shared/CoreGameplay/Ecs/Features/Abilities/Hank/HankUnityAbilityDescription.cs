/*
 * Unity asset describing the Hank ability. It supplies the ability id, the shared behaviour
 * instance and inspector-tuned values. It also acts as a view controller that only records its
 * entity, contexts and locator. EnrichMetaData writes the tuned values onto a meta data holder as
 * a Hank component and reports that component's type.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Maybe = Talvitec.Meta.Engine.Core.Commons.Maybe;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public class HankUnityAbilityDescription : UnityAbilityBase, IViewController, IAbilitySerializationV2 {
		/// <summary>
		/// Inspector defaults, which reach gameplay only through EnrichMetaData.
		/// </summary>
		[SerializeField] float duration = 10f;
		[SerializeField] float cooldown = 15f;
		[SerializeField] float stopTime = 3f;
		[SerializeField] int temporaryHp = 10000;
		[SerializeField] float speedFactor = 1.5f;

		public override AbilityId AbilityId => Abilities.Hank;

		public override IAbilityBehaviour Behaviour => HankAbilityBehavior.Instance;
		
		public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;

		public override IAbilitySettings AbilitySettings => DummyAbilitySettings;

		public Transform Transform => transform;
		public ClientEntity Entity { get; private set; }
		public Contexts Contexts { get; private set; }
		public HierarchyLocator HierarchyLocator { get; private set; }
		public bool IsActive { get; private set; }

		public void InitializeView(HierarchyLocator locator, Contexts contexts, ClientEntity entity) {
			Entity = entity;
			Contexts = contexts;
			HierarchyLocator = locator;
			IsActive = false;
		}

		public void DestroyView() {
			// Destroys the whole game object, not just this component.
			Object.Destroy(gameObject);
		}

		/// <summary>
		/// Only records the flag; nothing shown here reacts to it.
		/// </summary>
		public void SetActive(bool state) {
			if (IsActive == state)
				return;
			IsActive = state;
		}
		
		public override Maybe<System.Type> EnrichMetaData(ClientEntity metaDataHolder) {
			metaDataHolder.AddHankAbility(duration, cooldown, stopTime, temporaryHp, speedFactor);
			return Maybe.Some<System.Type>(typeof(HankAbilityComponent));
		}
	}
}
