/*
 * Base for GUI visualisers: it holds a scene reference component, exposes its UI camera, and
 * receives the shared history model in Init before running the subclass's own setup, while Uninit
 * only delegates to the subclass.
 */
using Talvitec.Jas.Client.Core.GUI.System.GUIGameObjectsReferences;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.System.GUIVisualiser
{
public abstract class AbstractGUIVisualiser
    {
        private readonly BaseGUIGameObjectReference _gameObjectReference;

        public Camera UICamera => _gameObjectReference.UiCamera;
        protected GUIHistoryModel HistoryModel { get; private set; }

        public AbstractGUIVisualiser(BaseGUIGameObjectReference gameoObjectReference)
        {
            _gameObjectReference = gameoObjectReference;
        }

        public void Init(GUIHistoryModel historyModel)
        {
            // Assigned before CustomInit runs, so subclasses can already read HistoryModel there.
            HistoryModel = historyModel;
            CustomInit();
        }

        public void Uninit()
        {
            CustomUninit();
        }

        protected T GetGameObjectReference<T>() where T : BaseGUIGameObjectReference
        {
            // Uses an as-cast, so the result is null when the stored reference is not of type T.
            return _gameObjectReference as T;
        }

        protected abstract void CustomInit();
        protected abstract void CustomUninit();
    }
}
