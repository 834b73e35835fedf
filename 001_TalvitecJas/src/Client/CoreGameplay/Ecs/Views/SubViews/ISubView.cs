/*
 * Optional sub-view lifecycle hooks, each a separate single-method interface, so a sub-view
 * implements only the stages it needs: virtual init, init with contexts and an entity, before,
 * main and after execute with a delta time, activate and deactivate with an entity, stop, and
 * mount onto a hierarchy node.
 */
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews
{
    public interface IVirtualSubView
    {
        /// <summary>
        /// Unlike OnInit, InitVirtual returns a bool result.
        /// </summary>
        bool InitVirtual(Contexts contexts, ClientEntity entity);
    }

    public interface ISubViewOnInit
    {
        void OnInit(Contexts contexts, ClientEntity entity);
    }

    public interface ISubViewOnExecute
    {
        void OnExecute(float deltaTime);
    }

    public interface ISubViewOnBeforeExecute
    {
        void OnBeforeExecute(float deltaTime);
    }
    
    public interface ISubViewOnAfterExecute
    {
        void OnAfterExecute(float deltaTime);
    }
    
    public interface ISubViewOnActivate
    {
        void OnActivate(ClientEntity entity);
    }
    
    public interface ISubViewOnDeactivate
    {
        void OnDeactivate(ClientEntity entity);
    }
    
    public interface ISubViewOnStop
    {
        void OnStop();
    }

    public interface ISubViewOnMount
    {
        void OnMount(Contexts contexts, IHierarchyNode node);
    }
}
