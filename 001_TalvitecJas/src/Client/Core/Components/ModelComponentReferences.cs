/*
 * Model holding an observable dictionary that maps string keys to RectTransform references.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentReferences : ModelComponentBase
    {
        public NotifierDictionary<string, RectTransform> References { get; } =
            new NotifierDictionary<string, RectTransform>();
    }
}
