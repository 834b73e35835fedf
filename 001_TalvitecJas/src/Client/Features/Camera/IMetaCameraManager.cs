/*
 * The meta camera wraps a Unity Camera and activates a Cinemachine virtual camera, syncing
 * position immediately unless told otherwise; the disposable manager exposes that camera.
 */
using System;
using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public interface IMetaCamera
    {
        UnityEngine.Camera Camera { get; }

        void ActivateCineMachineCamera(CinemachineVirtualCamera vCam,
            bool immediatelySyncPosition = true);
    }

    public interface IMetaCameraManager : IDisposable
    {
        IMetaCamera Camera { get; }
    }
}
