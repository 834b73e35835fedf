/*
 * String keys and one numeric threshold shared by camera code. Most attribute keys come in pairs
 * of a Base key and a current key, and the influence keys name data handed to influences.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public static class CameraConstants {
        /// <summary>
        /// Threshold value of 0.01 for camera code.
        /// </summary>
        public const float Threshold = 0.01f;

        /// <summary>
        /// Attribute ids are matched as exact strings, so renaming a value breaks any lookup by
        /// that id. Fov and Shake have no Base counterpart.
        /// </summary>
        public static class Attributes {
            public const string BaseVerticalHeight = "baseVerticalHeight";
            public const string VerticalHeight = "verticalHeight";
            
            public const string BaseVerticalOffset = "baseVerticalOffset";
            public const string VerticalOffset = "verticalOffset";

            public const string BaseLookAtAdditionalDistance = "baseLookAtAdditionalDistance";
            public const string LookAtAdditionalDistance = "lookAtAdditionalDistance";

            public const string BaseLookAtAdditionalYHigh = "baseLookAtAdditionalYHigh";
            public const string LookAtAdditionalYHigh = "lookAtAdditionalYHigh";
            
            public const string BaseCameraDistance = "baseCameraDistance";
            public const string CameraDistance = "cameraDistance";
            
            public const string BaseLookAtHighScrolling = "baseLookAtHighScrolling";
            public const string LookAtHighScrolling = "lookAtHighScrolling";

            public const string Fov = "fov";
            public const string Shake = "shake";
        }
        /// <summary>
        /// Influence data keys; note that Contexts maps to the string clientContext.
        /// </summary>
        public static class Influences {
            public const string Contexts = "clientContext";
            public const string Position3 = "position3";
        }
    }
}
