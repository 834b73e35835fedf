/*
 * Base for the meta-tutorial behaviour-tree actions. OnStart reads the tutorial controller and the
 * service locator from the owning tree's "controller" and "serviceLocator" variables, so
 * subclasses must call base.OnStart before they use either field.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Client.BehaviourTreeUtils;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    public abstract class BaseMetaTutorialAction : Action
    {
        protected IMetaTutorialController controller;
        protected MetaTutorialActionsServiceLocator locator;

        public override void OnStart()
        {
            base.OnStart();

            controller = Get<IMetaTutorialController>("controller");
            locator = Get<MetaTutorialActionsServiceLocator>("serviceLocator");
        }

        private T Get<T>(string name) where T : class
        {
            // The `as T` cast gives null when the stored object is not a T.
            return ((SharedSysObject)(object)Owner.GetVariable(name)).Value as T;
        }
    }
}
