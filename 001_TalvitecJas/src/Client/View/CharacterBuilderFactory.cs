/*
 * Pools character model builders. CreateCharacterBuilder pops a returned builder from the stack,
 * or builds a new one bound to this factory, and then sets the description on it. Return takes
 * back only the concrete builder type, stacks it and resets it.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Shared.Exceptions;
using Zenject;

namespace Talvitec.Jas.Client.View
{
	public sealed class CharacterBuilderFactory : ICharacterBuilderFactory
	{
		[Inject]
		private readonly IResourceContextManager _resourceContextManager;

		[Inject]
		private readonly IPlayerManagerHighLevel _playerManager;

		/// <summary>
		/// Returned builders are reused last-in first-out. The stack grows with each Return and
		/// nothing here removes builders except CreateCharacterBuilder.
		/// </summary>
		private readonly Stack<MetaCharacterModelBuilder> _pool = new Stack<MetaCharacterModelBuilder>();

		public IMetaCharacterModelBuilder CreateCharacterBuilder(CharacterDescription description)
		{
			var builder = _pool.Count > 0	
				? _pool.Pop() 
				: new MetaCharacterModelBuilder(this, _resourceContextManager, _playerManager);
			
			builder.SetDescription(description);
			return builder;
		}

		public void Return(IMetaCharacterModelBuilder builder)
		{
			// Builders of any other type can't be reused from the pool, so they raise JasException
			// instead of being dropped silently.
			if (builder is not MetaCharacterModelBuilder meta)
			{
				throw new JasException($"Got unsupported character builder type: {builder.GetType().Name}");
			}
			
			_pool.Push(meta);
			meta.Reset();
		}
	}
}
