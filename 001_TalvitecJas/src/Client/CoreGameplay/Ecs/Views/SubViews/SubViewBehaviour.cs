/*
 * Base for view sub-components, running in edit mode too. Subclasses can cancel effects owned by
 * other listed sub-views through StopOthers.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews ;

[ExecuteInEditMode]
public abstract class SubViewBehaviour : MonoBehaviour
{
    /// <summary>
    /// Extra lifetime subclasses add to their helper entities.
    /// </summary>
    protected const float DestroyDelay = 0.1f;
    
    public enum ActivationTypes
    {
        OnActivate,
        OnDeactivate
    }

    public SubViewBehaviour[] stopOthers;

    protected virtual void OnValidate()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected void StopOthers()
    {
        foreach (var subview in stopOthers)
        {
            // Entries not implementing the stop interface are skipped.
            if (subview is ISubViewOnStop onStop)
            {
                onStop.OnStop();
            }
        }
    }
}
