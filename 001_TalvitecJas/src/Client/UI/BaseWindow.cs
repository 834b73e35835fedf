/*
 * Base class for MonoBehaviour windows: Show moves the object to the front of its siblings,
 * activates it if needed and runs the show and activate hooks, while Close deactivates it and runs
 * the close hook.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    public class BaseWindow : MonoBehaviour
    {
        public bool ignoreAutoClose = false;

        public virtual void Close()
        {
            // Closing an already inactive window does nothing, so OnWindowClose fires once per
            // actual close.
            if (!gameObject.activeSelf) return;

            gameObject.SetActive(false);

            OnWindowClose();
        }

        protected virtual void OnWindowClose()
        {
        }

        public void Show(object showParams = null)
        {
            gameObject.transform.SetAsLastSibling();
            // An active window whose parent is inactive is treated as hidden, so OnWindowShow runs
            // again.
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);

                OnWindowShow(showParams);
                OnWindowActivate(showParams);
            }
            else
            {
                OnWindowActivate(showParams);
            }
        }

        protected virtual void OnWindowShow(object showParams)
        {
        }

        public virtual void OnWindowActivate(object showParams)
        {
        }
    }
}
