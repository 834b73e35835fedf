/*
 * An abstract container that registers objects under string ids and tears them all down on
 * Dispose. Subclasses register through the protected Bind overloads and can hook steps before and
 * after disposal. Disposal calls Dispose on the IDisposable bindings in reverse registration
 * order, then empties both collections.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Exceptions;

namespace Talvitec.Jas.Client.SceneManagement
{
    public abstract class BaseContainer : IContainer
    {
        private readonly List<object> _bindings = new List<object>();
        private readonly Dictionary<string, object> _dictionary = new Dictionary<string, object>();

        public void Dispose()
        {
            BeforeContainerDispose();
            DisposeBoundThings();
            AfterContainerDispose();
        }

        public virtual void Initialize()
        {
        }

        protected T Bind<T>(T entity) where T : class
        {
            if (entity == null)
            {
                throw new JasException($"{GetType()}.{nameof(Bind)} entity can't be null");
            }
            // The id comes from the runtime type, not from T. So a derived instance bound through
            // a base-typed variable is registered under the derived type's full name, and a second
            // object of the same runtime type throws.
            var id = GetId(entity.GetType());
            Bind(id, entity);
            return entity;
        }

        private void DisposeBoundThings()
        {
            // Walking backwards disposes the most recently bound object first.
            for (var i = _bindings.Count - 1; i >= 0; i--)
            {
                if (_bindings[i] is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            _dictionary.Clear();
            _bindings.Clear();
        }

        protected virtual void BeforeContainerDispose()
        {
        }

        protected virtual void AfterContainerDispose()
        {
        }

        private string GetId(Type type)
        {
            return type.FullName;
        }

        protected void Bind(string id, object entity)
        {
            // A duplicate id throws before either collection is touched, so _dictionary and
            // _bindings stay in step.
            if (_dictionary.ContainsKey(id))
                throw new JasException($"{GetType()}.{nameof(Bind)} In container already exist id: '{id}'");

            _dictionary.Add(id, entity);
            _bindings.Add(entity);
        }
    }
}
