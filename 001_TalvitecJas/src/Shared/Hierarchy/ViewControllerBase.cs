/*
 * Base for entity view components. It is a hierarchy node with no tags by default, keeps the
 * locator, contexts and entity passed to InitializeView, and raises node removal when destroyed.
 * Because it is an IViewController, HierarchyLocator.CreateFrom does not descend into it from a
 * parent.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.Hierarchy
{
	public abstract class ViewControllerBase : MonoBehaviour, IViewController, IHierarchyNode
	{
		public Transform Transform => transform;
		
		/// <summary>
		/// With no tags and no id the locator ignores this node; a subclass that adds tags also
		/// needs an id provider, or registration throws.
		/// </summary>
		public virtual IReadOnlyCollection<HierarchyNodeTag> NodeTags =>
			Array.Empty<HierarchyNodeTag>();

		public event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;

		public ClientEntity Entity { get; private set; }

		public Contexts Contexts { get; private set; }
		
		public HierarchyLocator HierarchyLocator { get; private set; }

		public virtual bool IsActive => gameObject.activeSelf;
		
		public virtual void DestroyView()
		{
			Destroy(gameObject);
		}

		public virtual void SetActive(bool state)
		{
			gameObject.SetActive(state);
		}

		/// <summary>
		/// The three properties stay null until this runs.
		/// </summary>
		public virtual void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
		{
			HierarchyLocator = hierarchyLocator;
			Contexts = contexts;
			Entity = entity;
		}

		private void OnDestroy()
		{
			OnHierarchyNodeRemoved?.Invoke();
		}
	}
}
