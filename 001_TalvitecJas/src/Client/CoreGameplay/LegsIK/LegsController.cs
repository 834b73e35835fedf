/*
 * Coordinates a set of LegMotor legs for one entity as a per-frame process. EmbedToEntity
 * registers this as a process handler, adds every leg to the entity's physics root and then runs
 * Init; after that, Handle calls Execute each tick. Execute updates the legs from the body's
 * horizontal motion, raises or lowers the body from the average foot height, bobs the pelvis, and
 * records the position for the next frame. When updateGroundOrientation is set, the first four
 * feet also tilt the whole transform toward the ground they stand on.
 */
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using Entitas;
using RootMotion.FinalIK;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class LegsController : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        /// <summary>
        /// Multiplied by dt, this is the lerp rate for body height.
        /// </summary>
        private const float BodyLerpSpeed = 5;

        public float speed = 5;
        public float upgradeGroundOrientationSpeed = 2;
        public Transform body;
        public LegMotor[] legMotors;
        
        public float clampAngleX = 20;
        public float clampAngleZ = 20;
        
        public bool updateGroundOrientation;
        public bool excludeMovingLegs;

        [Header("Body height")]
        public float minimumBodyY = -5;
        public float legHighFactor = 0.25f;

        [Header("Body swaying")]
        public float pelvisAmplitude = 0.08f;
        public float pelvisSpeed = 3;
        public Transform pelvis;
        
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.LegsController");
        
        private float _localPelvisY;
        private Vector3 _lastPosition;
        private Transform _myTransform;
        /// <summary>
        /// Has four entries and is allocated only when updateGroundOrientation is set. It is filled
        /// from the first four legs, in order.
        /// </summary>
        private Vector3[] _legGroundHitPositions;
        private ClientEntity _entity;
        private ClientEntity _processEntity;
        /// <summary>
        /// Accumulated time that drives the pelvis sine wave.
        /// </summary>
        private float _time;


        /// Important method for update legMotors
        [ContextMenu("Update Leg Motor List")]
        private void UpdateLegMotorList()
        {
            // Refills the list from the children, including inactive ones.
            legMotors = GetComponentsInChildren<LegMotor>(true);
        }

        /// <summary>
        /// Requires pelvis to be assigned. It copies speed into every leg.
        /// </summary>
        private void Init()
        {
            _myTransform = transform;
            _lastPosition = _myTransform.position;
            _localPelvisY = pelvis.localPosition.y;
            
            if (updateGroundOrientation)
            {
                _legGroundHitPositions = new Vector3[4];
            }

            foreach (LegMotor legMotor in legMotors)
            {
                legMotor.speed = speed;
            }
        }

        private void Execute(float dt)
        {
            _time += dt;

            UpdateLegs(dt);
            UpdateBodyHeight(dt);
            UpdatePelvis();

            // Recorded after the updates, so the next tick's displacement covers exactly one tick.
            _lastPosition = _myTransform.position;
        }

        /// <summary>
        /// Averages each counted foot's height relative to this transform, scales it and floors it
        /// at minimumBodyY.
        /// </summary>
        private void UpdateBodyHeight(float dt)
        {
            float sum = 0;
            int num = 0;

            foreach (LegMotor legMotor in legMotors)
            {
                if (excludeMovingLegs && legMotor.movingToTarget)
                {
                    continue;
                }

                num++;
                sum += legMotor.legSnapTarget.position.y - transform.position.y;
            }

            // If every leg was skipped as mid-step, the body keeps its current height.
            if (num == 0)
            {
                return;
            }

            // Example: feet at -0.4 and -0.8 relative heights give a sum of -1.2 and an average of
            // -0.6; times 0.25 that is -0.15, which is above -5. The X and Z of the local position
            // are reset to 0.
            float newY = Mathf.Max(legHighFactor * sum / num, minimumBodyY);
            body.transform.localPosition = new Vector3(0,
                Mathf.Lerp(body.transform.localPosition.y, newY, dt * BodyLerpSpeed), 0);
        }

        private void UpdatePelvis()
        {
            // The bob has a period of 2π / pelvisSpeed, which is about 2.09 s with the default of
            // 3.
            float newY = _localPelvisY + Mathf.Sin(_time * pelvisSpeed) * pelvisAmplitude;
            Vector3 position = pelvis.localPosition;
            position = new Vector3(position.x, newY, position.z);
            pelvis.localPosition = position;
        }

        private void UpdateLegs(float dt)
        {
            // Horizontal displacement since the last tick. currSpeed is distance per tick, not per
            // second. A zero vector is left unnormalized.
            Vector3 direction = _myTransform.position - _lastPosition;
            direction.y = 0;
            float currSpeed = direction.magnitude;
            if (direction != Vector3.zero)
            {
                direction.Normalize();
            }

            // The legs switch to fly mode whenever the entity lacks the grounded component.
            bool fly = !_entity.hasGrounded;

            int groundIndex = 0;

            foreach (var legMotor in legMotors)
            {
                Vector3 pos = legMotor.UpdateLeg(dt, direction, fly, currSpeed);
                if (updateGroundOrientation && groundIndex < _legGroundHitPositions.Length)
                {
                    _legGroundHitPositions[groundIndex] = pos;
                    groundIndex++;
                }
            }

            if (updateGroundOrientation)
            {
                // In the air this uses world up; on the ground it uses the ground hit normal.
                UpdateOnGroundOrientation(fly ? Vector3.up : _entity.grounded.hit.normal, dt);
            }

            PhysicsUtils.SaveRootInternalStates(_entity);
        }

        /// <summary>
        /// Uses two triangle normals, from legs 0,1,2 and from legs 2,0,3. They are left
        /// unnormalized, so larger triangles weigh more, and they are added to the base up.
        /// Building forward from cross(-up, right) keeps the current heading. The result is clamped
        /// to clampAngleX/Z and lerped in.
        /// </summary>
        private void UpdateOnGroundOrientation(Vector3 up, float dt)
        {
            Vector3 first = _legGroundHitPositions[1] - _legGroundHitPositions[0];
            Vector3 second = _legGroundHitPositions[2] - _legGroundHitPositions[0];
            Vector3 firstNormal = Vector3.Cross(first, second);
            Vector3 third = _legGroundHitPositions[0] - _legGroundHitPositions[2];
            Vector3 fourth = _legGroundHitPositions[3] - _legGroundHitPositions[2];
            Vector3 secondNormal = Vector3.Cross(third, fourth);

            up = (up + firstNormal + secondNormal).normalized;
            Quaternion rotation = Quaternion.LookRotation(Vector3.Cross(-up, transform.right), up);
            rotation = MathExt.ClampRotation(rotation, new Vector3(clampAngleX, 0, clampAngleZ), true, false, true);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, dt * upgradeGroundOrientationSpeed);
        }
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _entity = entity;

            _processEntity = contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
            PhysicsRootComponent physicsRoot = _entity.GetOrAdd<PhysicsRootComponent>(static a => a.Reset());
            foreach (LegMotor legMotor in legMotors)
            {
                physicsRoot.Add(legMotor);
            }
            // Init runs after _entity is set and the legs are registered, because Execute reads
            // both.
            Init();
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // Only the process is removed; nothing is taken out of the physics root here.
            _processEntity.RemoveProcess();
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            Execute(deltaTime);
            // Always returns Continue, so the process runs until it is removed.
            return ProcessState.Continue;
        }
    }
}
