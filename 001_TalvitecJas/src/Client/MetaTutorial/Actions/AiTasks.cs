/*
 * Defines Behavior Designer actions for the meta tutorial tree. Four wait tasks share one pattern:
 * OnStart clears a flag and subscribes a handler to an EventsAggregator event, OnUpdate returns
 * Running until the handler sets the flag and then Success, and OnEnd unsubscribes. The
 * weapon-equip wait also filters events by optional character and weapon ids. ShowSelectionGuiRect
 * opens a selection dialog on the tutorial layer around a referenced RectTransform and succeeds at
 * once.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.RectSelectionScreen;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
	[Serializable]
	[UsedImplicitly]
	[TaskCategory("MetaTutorial")]
	[TaskName("WaitForRewardsScreenShowed")]
	public sealed class MetaTutorWaitForRewardsScreenShowed : BaseMetaTutorialAction {
		private bool _receivedEvent;

		public override void OnStart() {
			base.OnStart();
			// Reset before subscribing so a flag set during an earlier run of this task instance
			// cannot end the new run on its first update.
			_receivedEvent = false;
			locator.EventsAggregator.OnRewardsScreensShowed += OnRewardsScreenShowed;
		}

		public override void OnEnd() {
			base.OnEnd();
			// Each OnStart adds one handler, so removing it here keeps a restarted task from
			// holding several and keeps later events from reaching a finished task.
			locator.EventsAggregator.OnRewardsScreensShowed -= OnRewardsScreenShowed;
		}

		public override TaskStatus OnUpdate() {
			return _receivedEvent ? TaskStatus.Success : TaskStatus.Running;
		}

		private void OnRewardsScreenShowed() {
			_receivedEvent = true;
		}
	}

	[Serializable]
	[UsedImplicitly]
	[TaskCategory("MetaTutorial")]
	[TaskName("WaitForUpgradePerkSelection")]
	public sealed class MetaTutorWaitForUpgradePerkSelection : BaseMetaTutorialAction {
		private bool _receivedEvent;

		public override void OnStart() {
			base.OnStart();
			_receivedEvent = false;
			locator.EventsAggregator.OnUpgradePerkSelected += OnEvent;
		}

		public override void OnEnd() {
			base.OnEnd();
			locator.EventsAggregator.OnUpgradePerkSelected -= OnEvent;
		}

		public override TaskStatus OnUpdate() {
			return _receivedEvent ? TaskStatus.Success : TaskStatus.Running;
		}

		private void OnEvent() {
			_receivedEvent = true;
		}
	}

	[Serializable]
	[UsedImplicitly]
	[TaskCategory("MetaTutorial")]
	[TaskName("WaitForUpgradeScreen")]
	public sealed class MetaTutorWaitForUpgradeScreen : BaseMetaTutorialAction {
		private bool _receivedEvent;

		public override void OnStart() {
			base.OnStart();
			_receivedEvent = false;
			locator.EventsAggregator.OnUpgradeWindowOpen += OnEvent;
		}

		public override void OnEnd() {
			base.OnEnd();
			locator.EventsAggregator.OnUpgradeWindowOpen -= OnEvent;
		}

		public override TaskStatus OnUpdate() {
			return _receivedEvent ? TaskStatus.Success : TaskStatus.Running;
		}

		private void OnEvent() {
			_receivedEvent = true;
		}
	}

	[Serializable]
	[UsedImplicitly]
	[TaskCategory("MetaTutorial")]
	[TaskName("WaitForWeaponEquip")]
	public sealed class MetaTutorWaitForWeaponEquip : BaseMetaTutorialAction {
		[SerializeField] private SharedString characterId;
		[SerializeField] private SharedString weaponId;
		private bool _receivedEvent;

		public override void OnStart() {
			base.OnStart();
			_receivedEvent = false;
			locator.EventsAggregator.OnWeaponEquip += OnWeaponEquip;
		}

		public override void OnEnd() {
			base.OnEnd();
			locator.EventsAggregator.OnWeaponEquip -= OnWeaponEquip;
		}

		public override TaskStatus OnUpdate() {
			return _receivedEvent ? TaskStatus.Success : TaskStatus.Running;
		}

		/// <summary>
		/// An empty or null filter matches anything; otherwise ids are compared case-insensitively,
		/// e.g. an empty weaponId and a characterId of "hero" succeed on any weapon equipped to
		/// "HERO".
		/// </summary>
		private void OnWeaponEquip(WeaponEquipArgs args) {
			bool anyWeaponEquip = weaponId.Value.IsNullOrEmpty() ||
			                      args.WeaponId.Value.Equals(weaponId.Value, StringComparison.InvariantCultureIgnoreCase);
			bool anyCharacterEquip = characterId.Value.IsNullOrEmpty() ||
			                         args.CharacterId.Value.Equals(characterId.Value, StringComparison.InvariantCultureIgnoreCase);

			// Events that fail either filter are ignored and the task keeps running.
			if (anyWeaponEquip && anyCharacterEquip) {
				_receivedEvent = true;
			}
		}
	}

	[Serializable]
	[UsedImplicitly]
	[TaskCategory("MetaTutorial")]
	[TaskName("ShowSelectionGuiRect")]
	public class ShowSelectionGuiRect : BaseMetaTutorialAction {
		[SerializeField] private string rectReferenceId;

		public override void OnStart() {
			base.OnStart();

			ShowDialogOptions options = new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Tutorial, false, false,
				false);
			GuiControllerElementSelectionScreen screen = locator.GUIManager
			  .CreateDialog<GuiControllerElementSelectionScreen, GuiComponentedView, ModelsComponentContainer>(
					GuiMap.SelectionElementScreen, options, "commonUiResourceContext");
			// The target is looked up by rectReferenceId in locator.References after the dialog is
			// created, then passed to the screen to select.
			RectTransform rect = locator.References.Get<RectTransform>(rectReferenceId);
			screen.Select(rect);
		}

		/// <summary>
		/// Succeeds on the first update; nothing in this task closes the dialog it opened.
		/// </summary>
		public override TaskStatus OnUpdate() {
			return TaskStatus.Success;
		}
	}
}
