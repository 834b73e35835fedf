// Stand-in for Entitas.ReactiveSystem<TEntity>: on Execute it takes the entities its collector gathered
// since the last run, keeps those that pass Filter, and hands them to Execute(List) (retained meanwhile).
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// Entitas gives this class a finalizer that calls Deactivate. This stub has none, so a dropped
    /// system's collector stays subscribed to its groups until Deactivate is called.
    /// </summary>
    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity
    {
        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer;
        string _toStringCache;

        protected ReactiveSystem(IContext<TEntity> context)
        {
            _collector = GetTrigger(context);
            _buffer = new List<TEntity>();
        }

        protected ReactiveSystem(ICollector<TEntity> collector)
        {
            _collector = collector;
            _buffer = new List<TEntity>();
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);

        protected abstract bool Filter(TEntity entity);

        protected abstract void Execute(List<TEntity> entities);

        public void Activate()
        {
            _collector.Activate();
        }

        public void Deactivate()
        {
            _collector.Deactivate();
        }

        public void Clear()
        {
            _collector.ClearCollectedEntities();
        }

        public void Execute()
        {
            if (_collector.count == 0)
            {
                return;
            }

            foreach (var entity in _collector.collectedEntities)
            {
                if (Filter(entity))
                {
                    entity.Retain(this);
                    _buffer.Add(entity);
                }
            }

            _collector.ClearCollectedEntities();

            if (_buffer.Count == 0)
            {
                return;
            }

            try
            {
                Execute(_buffer);
            }
            finally
            {
                for (int i = 0; i < _buffer.Count; i++)
                {
                    _buffer[i].Release(this);
                }

                _buffer.Clear();
            }
        }

        public override string ToString() => _toStringCache ??= "ReactiveSystem(" + GetType().Name + ")";
    }
}
