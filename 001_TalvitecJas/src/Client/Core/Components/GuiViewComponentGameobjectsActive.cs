/*
 * Sets each listed GameObject active or inactive to match the bool value passed to SetValue, and
 * AddObject lets code add objects at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentGameobjectsActive : GuiViewComponentBoolBase
    {
        [FormerlySerializedAs("_gameObjects")] [SerializeField]
        private List<GameObject> gameObjects;

        protected override void SetValue(bool value)
        {
            foreach (var obj in gameObjects)
            {
                obj.SetActive(value);
            }
        }

        /// <summary>
        /// Creates the list on first use if none was serialized. An added object follows the value
        /// only from the next SetValue call.
        /// </summary>
        public void AddObject(GameObject newElement)
        {
            if (gameObjects == null)
            {
                gameObjects = new List<GameObject>();
            }

            gameObjects.Add(newElement);
        }
    }
}
