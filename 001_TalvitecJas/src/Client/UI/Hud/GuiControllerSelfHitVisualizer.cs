/*
 * Thin controller that passes the camera and each received-damage event (id, dealer position,
 * target position) straight to its ModelComponentAttackVisualizer model.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Shared.CoreGameplay;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerSelfHitVisualizer : GuiControllerComponentBase<ModelComponentAttackVisualizer>
    {
        public void SetCamera(Camera camera)
        {
            Model.camera = camera;
        }

        public void ReceiveDamage(int id, Vector3 dealerPosition, Vector3 targetPosition)
        {
            Model.ReceiveDamage(id, dealerPosition, targetPosition);
        }
    }
}
