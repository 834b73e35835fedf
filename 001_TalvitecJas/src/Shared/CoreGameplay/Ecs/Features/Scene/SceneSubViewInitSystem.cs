/*
 * On construction, finds every ISceneSubView under the roots of all loaded scenes, including
 * inactive objects, and embeds each into the ECS contexts. On teardown it detaches that same
 * cached list, so views that appear after construction are never embedded or detached here.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scene
{
	public class SceneSubViewInitSystem : ITearDownSystem
	{
		private List<ISceneSubView> _components;

		public SceneSubViewInitSystem(Contexts contexts)
		{
			Init(contexts);
		}

		public void TearDown()
		{
			Term();
		}

		private void Init(Contexts contexts)
		{
			// ToList snapshots the lazy query, so TearDown detaches exactly the views embedded
			// here.
			_components = GetAllComponentsInScene().ToList();
			foreach (var component in _components)
			{
				component.Embed(contexts);
			}
		}

		private static IEnumerable<ISceneSubView> GetAllComponentsInScene()
		{
			return SceneUtils.GetAllLoadedSceneRoots().SelectMany(it => it.GetComponentsInChildren<ISceneSubView>(true));
		}

		private void Term()
		{
			foreach (var component in _components)
			{
				component.Detach();
			}
		}
	}
}
