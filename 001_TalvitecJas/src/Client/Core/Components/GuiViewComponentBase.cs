/*
 * Abstract base for every view component MonoBehaviour. Init stores the process aggregator, casts
 * the model to the expected type, and then runs the subclass's CustomInit. Uninit runs
 * CustomUninit and then clears both references. Any exception from CustomInit is rethrown as an
 * ArgumentException naming the component id and GameObject, with the original as the inner
 * exception.
 */
using System;
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentBase<TModelComponent> : MonoBehaviour, IGuiViewComponent
        where TModelComponent : ModelComponentBase, new()
    {
        [FormerlySerializedAs("_id")]
        [SerializeField] private string id;

        public TModelComponent Model { get; private set; }
        protected IProcessAggregator ProcessAggregator { get; private set; }
        public string ID => id;

        public void Init(ModelComponentBase model, IProcessAggregator processAggregator)
        {
            ProcessAggregator = processAggregator;
            // "as" yields null for a model of another type, so the mismatch only surfaces when
            // CustomInit uses Model.
            Model = model as TModelComponent;
            
            try
            {
                CustomInit();
            }
            catch (Exception e)
            {
                throw new ArgumentException("can't init component:" + id + "/" + gameObject.name, e);
            }
        }

        public void Uninit()
        {
            CustomUninit();
            Model = null;
            ProcessAggregator = null;
        }

        public void SetId(string newId)
        {
            id = newId;
        }
        
        protected virtual void CustomInit()
        {
        }

        protected virtual void CustomUninit()
        {
        }
    }
}
