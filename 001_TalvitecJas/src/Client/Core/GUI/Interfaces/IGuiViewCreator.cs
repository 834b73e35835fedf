/*
 * Creates MonoBehaviour views either from a prefab or by id and resource context, and disposes of
 * created views through DisposeItem.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.Interfaces
{
    public interface IGuiViewCreator
    {
        T Create<T>(T prefab) where T : MonoBehaviour;
        T Create<T>(string id, string resourceContext) where T : MonoBehaviour;
        void DisposeItem(MonoBehaviour view);
    }
}
