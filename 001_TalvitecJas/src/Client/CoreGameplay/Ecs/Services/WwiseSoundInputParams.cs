/*
 * Mutable carrier for a Wwise event or parameter name, its emitter game object, and whether that
 * object's position is refreshed first.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services {
    public class WwiseSoundInputParams : ISoundInputParams {
        public string eventName;
        public GameObject go;
        public bool isUpdatePosition;
    }
}
