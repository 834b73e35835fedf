/*
 * Defines projectile hit reactions as components that take the contexts and a hit. One reaction
 * forwards a hit to a list of other reactions in list order. Another feeds each configured camera
 * influence with the client context and the hit position.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.HitActions ;

public abstract class BaseProjectileHitActions : MonoBehaviour, IProjectileHitAction
{
    public abstract void Hit(Contexts contexts, HitComponent hit);
}

public class ProjectileMultiplyHitActions : BaseProjectileHitActions
{
    [SerializeField]
    private List<BaseProjectileHitActions> hitActions;
    
    public override void Hit(Contexts contexts, HitComponent hit)
    {
        foreach (var hitAction in hitActions)
        {
            hitAction.Hit(contexts, hit);
        }
    }
}

public class HitProjectileCameraInfluenceMaker : BaseProjectileHitActions
{
    [SerializeField]
    private List<CameraInfluenceDescriptionBase> influences;
    /// <summary>
    /// One parameter object is reused for every hit and is reset before it is filled.
    /// </summary>
    private readonly InfluenceParams _influenceParams = new InfluenceParams();
    
    public override void Hit(Contexts contexts, HitComponent hit)
    {
        _influenceParams.Reset();
        // The two keys given to every influence: the contexts under "clientContext" and the hit
        // position under "position3".
        _influenceParams.Add("clientContext", contexts);
        _influenceParams.Add("position3", hit.position);
        // The parameters are disposed once all influences have been added.
        using (_influenceParams)
        {
            foreach (var desc in influences)
            {
                contexts.client.camera.Camera.AddInfluence(desc, _influenceParams);
            }
        }
    }
}
