using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Typed wrappers over view creation that fail at once when the created view has the wrong
    /// type.
    /// </summary>
    public static class ViewServiceCompanion
    {
        /// <summary>
        /// Создает вьюху и проверяет ее тип на соответствие. 
        /// Полезно, когда созданная вьюха используется в нескольких класса. Т.к. по интерфейсу будет понятно что за
        /// вьюха, а не каждый раз делать касты. 
        /// </summary>
        public static TView CreateView<TView>(this IViewService service, Contexts contexts, ClientEntity entity, GameObject gameObject, string group = null) where TView : IViewController {
            var view = service.CreateView(contexts, entity, gameObject, group);
            if (view is TView rightView) {
                return rightView;
            }
            
            // The view has already been created when this throws. The message names both the
            // created and the required type.
            throw new InvalidOperationException($"Created view is not a required view (created_view={view.GetType().Name},required_view={typeof(TView).Name})");
        }

        /// <summary>
        /// Same check for views created from an asset name instead of a game object.
        /// </summary>
        public static TView CreateView<TView>(this IViewService service, Contexts contexts, ClientEntity entity, string assetName, string group = null) where TView : IViewController {
            var view = service.CreateView(contexts, entity, assetName, group);
            if (view is TView rightView) {
                return rightView;
            }
            
            throw new InvalidOperationException($"Created view is not a required view (created_view={view.GetType().Name},required_view={typeof(TView).Name})");
        }
    }
}
