/*
 * Common MonoBehaviour base that lets ResourceBehaviour keep resource components in a serialized
 * list.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public abstract class BaseResourceComponent : MonoBehaviour, IResourceComponent
    {
    }
}
