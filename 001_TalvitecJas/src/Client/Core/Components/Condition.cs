/*
 * Abstract MonoBehaviour predicate on an int, overridden by concrete conditions.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    [System.Serializable]
    public abstract class Condition : MonoBehaviour
    {
        public abstract bool Check(int value);
    }
}
