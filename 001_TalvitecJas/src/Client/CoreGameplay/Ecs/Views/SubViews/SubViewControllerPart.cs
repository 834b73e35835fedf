/*
 * Ties a list of sub-view behaviours to a client entity's life and to the process loop. Embedding
 * initializes the sub-views on the first call and activates them unless that is turned off.
 * Detaching tears down the helper entity and deactivates them. Per-frame work goes through a
 * separate client entity carrying process, process-before and process-after components that point
 * back here. The process system then calls the handle methods, which pass deltaTime to each
 * sub-view of the matching kind. Unity enable and disable callbacks can optionally repeat
 * activation and deactivation once initialized.
 */
using Entitas;
using System.Collections.Generic;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews ;

public sealed class SubViewControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler, IProcessAfterHandler, IProcessBeforeHandler, IHierarchyMountCallback
{
    public bool useOnEnable;
    public bool useOnDisable;
    public bool disableEmbedActivation;
    public List<SubViewBehaviour> subViewBehaviours;

    /// <summary>
    /// Helper entity for process calls; null when no sub-view needs per-frame calls or after a
    /// detach.
    /// </summary>
    private ClientEntity _executeEntity;
    private bool _init;
    private Contexts _contexts;
    private ClientEntity _entity;
    private List<ISubViewOnExecute> _executes;
    private List<ISubViewOnBeforeExecute> _beforeExecutes;
    private List<ISubViewOnAfterExecute> _afterExecutes;
    
    private new static readonly Symbol ProcessName = Symbol.ValueOf("Process.SubViewControllerPart");
    private new static readonly Symbol ProcessBeforeName = Symbol.ValueOf("Process.Before.SubViewControllerPart");
    private new static readonly Symbol ProcessAfterName = Symbol.ValueOf("Process.After.SubViewControllerPart");

    public void EmbedToEntity(Contexts contexts, ClientEntity entity)
    {
        _contexts = contexts;

        // Init runs only on the first embed; the execute lists and the helper entity are built
        // again on a later embed when a detach has removed the helper entity.
        if (!_init)
        {
            FillExecuteLists();
            OnInit(contexts, entity);
        }
        else
        {
            // Sub-views are not re-initialized on a later embed, only the target entity changes.
            _entity = entity;
            if (_executeEntity == null)
            {
                FillExecuteLists();
            }
        }

        if (disableEmbedActivation)
        {
            // With embed activation disabled, activation comes only from OnEnable when useOnEnable
            // is set.
            return;
        }
        OnActivate(entity);
    }

    private void FillExecuteLists()
    {
        _executes = new List<ISubViewOnExecute>();
        _beforeExecutes = new List<ISubViewOnBeforeExecute>();
        _afterExecutes = new List<ISubViewOnAfterExecute>();
        // A sub-view implementing several execute interfaces joins every matching list, so it is
        // called in each phase.
        foreach (var subview in subViewBehaviours)
        {
            if (subview is ISubViewOnExecute execute)
            {
                _executes.Add(execute);
            }
            if (subview is ISubViewOnBeforeExecute beforeExecute)
            {
                _beforeExecutes.Add(beforeExecute);
            }
            if (subview is ISubViewOnAfterExecute afterExecute)
            {
                _afterExecutes.Add(afterExecute);
            }
        }

        var executeCount = _executes.Count;
        var beforeExecutesCount = _beforeExecutes.Count;
        var afterExecutesCount = _afterExecutes.Count;

        // When no sub-view needs per-frame calls, no helper entity is created and the handlers are
        // never reached.
        if (executeCount + beforeExecutesCount + afterExecutesCount == 0)
        {
            return;
        }
        // Relies on _contexts, which EmbedToEntity sets before calling here.
        _executeEntity = _contexts.client.CreateEntity();
        if (executeCount > 0)
        {
            _executeEntity.AddProcess(ProcessName, this);
        }

        if (beforeExecutesCount > 0)
        {
            _executeEntity.AddProcessBefore(ProcessBeforeName, this);
        }

        if (afterExecutesCount > 0)
        {
            _executeEntity.AddProcessAfter(ProcessAfterName, this);
        }
    }

    public void DetachFromEntity(ClientEntity entity)
    {
        // Process components are removed before deactivation, so no per-frame call reaches
        // sub-views during or after it.
        Reset();
        OnDeactivate(entity);
    }

    public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
    {
        OnExecute(deltaTime);
        // Always continues; the process stops only when Reset removes the component.
        return ProcessState.Continue;
    }
    
    public ProcessState AfterHandle(Contexts contexts, IEntity process, float deltaTime)
    {
        OnAfterExecute(deltaTime);
        return ProcessState.Continue;
    }
    
    public ProcessState BeforeHandle(Contexts contexts, IEntity process, float deltaTime)
    {
        OnBeforeExecute(deltaTime);
        return ProcessState.Continue;
    }

    private void OnInit(Contexts contexts, ClientEntity entity)
    {
        foreach (var subview in subViewBehaviours)
        {
            if (subview is ISubViewOnInit init)
            {
                init.OnInit(contexts, entity);
            }
        }

        _entity = entity;
        _init = true;
    }

    private void OnActivate(ClientEntity entity)
    {
        foreach (var subview in subViewBehaviours)
        {
            if (subview is ISubViewOnActivate activate)
            {
                activate.OnActivate(entity);
            }
        }
    }

    private void OnDeactivate(ClientEntity entity)
    {
        foreach (var subview in subViewBehaviours)
        {
            if (subview is ISubViewOnDeactivate deactivate)
            {
                deactivate.OnDeactivate(entity);
            }
        }
    }

    private void OnExecute(float deltaTime)
    {
        foreach (var subview in _executes)
        {
            subview.OnExecute(deltaTime);
        }
    }
    
    private void OnBeforeExecute(float deltaTime)
    {
        foreach (var subview in _beforeExecutes)
        {
            subview.OnBeforeExecute(deltaTime);
        }
    }
    
    private void OnAfterExecute(float deltaTime)
    {
        foreach (var subview in _afterExecutes)
        {
            subview.OnAfterExecute(deltaTime);
        }
    }

    private void Reset()
    {
        // Returns early when there is no helper entity or it is already destroyed; _entity is
        // cleared only past this point.
        if (!(_executeEntity?.isEnabled ?? false))
        {
            return;
        }

        if (_executeEntity.hasProcess)
        {
            _executeEntity.RemoveProcess();
        }

        if (_executeEntity.hasProcessAfter)
        {
            _executeEntity.RemoveProcessAfter();
        }

        if (_executeEntity.hasProcessBefore)
        {
            _executeEntity.RemoveProcessBefore();
        }
        
        _executeEntity.Destroy();
        _executeEntity = null;
        _entity = null;
    }

    public void OnMounted(IHierarchyNode mountNode)
    {
        foreach (var subview in subViewBehaviours)
        {
            (subview as ISubViewOnMount)?.OnMount(_contexts, mountNode);
        }
    }

    /// <summary>
    /// Unity callback; ignored until the first embed has run init.
    /// </summary>
    private void OnEnable()
    {
        if (!useOnEnable || !_init)
        {
            return;
        }
        OnActivate(_entity);
    }

    private void OnDisable()
    {
        if (!useOnDisable || !_init)
        {
            return;
        }
        OnDeactivate(_entity);

    }
}
