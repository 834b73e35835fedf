/*
 * Gives ClientEntity typed access to a set of its components, each addressed by a fixed slot index
 * from ClientComponentsLookup. Most data components follow one pattern: a getter that casts the
 * stored component, a has-check, Add, Replace and Remove. Add and Replace obtain an instance
 * through CreateComponent, assign every field from the arguments, then hand it to AddComponent or
 * ReplaceComponent. LocalControl and ManualTargetLock carry no arguments and are exposed as
 * boolean properties instead. An entity holds at most one component per index, so callers choose
 * Add for a slot known to be empty and Replace when it may already be filled.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Material = UnityEngine.Material;
using Time = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Control;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Transform = UnityEngine.Transform;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy;
using Talvitec.Jas.Shared.Hierarchy;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;

public partial class ClientEntity
{
    /// <summary>
    /// Works whether or not LifeTime is already present, because ReplaceComponent adds the
    /// component when the slot is empty and swaps it when it is filled. With 2.5f, the entity ends
    /// up holding a LifeTimeComponent whose value is 2.5.
    /// </summary>
    public void ReplaceLifeTime(float newValue) {
        var index = ClientComponentsLookup.LifeTime;
        // CreateComponent takes an instance from this index's pool when one is available, so the
        // object may carry values from an earlier use; that is why value is assigned before the
        // component is attached.
        var component = (Time.LifeTimeComponent) CreateComponent(index, typeof(Time.LifeTimeComponent));
        component.value = newValue;
        // Once the slot holds the new component, the previous instance goes back to the pool for
        // this index. Nothing outside may keep a reference to that old instance after this call.
        ReplaceComponent(index, component);        
    }

    /// <summary>
    /// Entitas throws when asked to remove a component the entity does not have, so callers should
    /// test for LifeTime first unless they know it is present.
    /// </summary>
    public void RemoveLifeTime() {
         RemoveComponent(ClientComponentsLookup.LifeTime);
    }
    /// <summary>
    /// The cast relies on the ListOfFloat slot holding a ListOfFloat. Entitas throws when the slot
    /// is empty, so check hasListOfFloat first if presence is uncertain.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat listOfFloat { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat)GetComponent(ClientComponentsLookup.ListOfFloat); } }
    /// <summary>
    /// Only reports whether the slot is filled. It says nothing about whether the stored list is
    /// null or empty.
    /// </summary>
    public bool hasListOfFloat { get { return HasComponent(ClientComponentsLookup.ListOfFloat); } }

    /// <summary>
    /// Entitas throws if ListOfFloat is already on the entity; use ReplaceListOfFloat when it may
    /// be there.
    /// </summary>
    public void AddListOfFloat(System.Collections.Generic.List<float> newList) {
        var index = ClientComponentsLookup.ListOfFloat;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat));
        // The component stores the caller's List reference itself. Editing that list in place
        // later changes what the component sees, but it makes no ReplaceComponent call, so no
        // replace event fires for that edit.
        component.list = newList;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this instead of Add when the slot may already be filled. Passing the same list object
    /// that is already stored still goes through ReplaceComponent.
    /// </summary>
    public void ReplaceListOfFloat(System.Collections.Generic.List<float> newList) {
        var index = ClientComponentsLookup.ListOfFloat;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat));
        component.list = newList;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas if ListOfFloat is absent, so guard with hasListOfFloat when unsure.
    /// </summary>
    public void RemoveListOfFloat() {
        RemoveComponent(ClientComponentsLookup.ListOfFloat);
    }
    /// <summary>
    /// Same contract as listOfFloat: an unchecked read of an empty slot throws, so test
    /// hasListOfInt first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt listOfInt { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt)GetComponent(ClientComponentsLookup.ListOfInt); } }
    public bool hasListOfInt { get { return HasComponent(ClientComponentsLookup.ListOfInt); } }

    /// <summary>
    /// Fails if the entity already has ListOfInt. The List&lt;int&gt; is stored by reference, not
    /// as a copy.
    /// </summary>
    public void AddListOfInt(System.Collections.Generic.List<int> newList) {
        var index = ClientComponentsLookup.ListOfInt;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt));
        component.list = newList;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds ListOfInt when missing, otherwise installs a freshly filled instance and returns the
    /// old one to the pool.
    /// </summary>
    public void ReplaceListOfInt(System.Collections.Generic.List<int> newList) {
        var index = ClientComponentsLookup.ListOfInt;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt));
        component.list = newList;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Requires ListOfInt to be present.
    /// </summary>
    public void RemoveListOfInt() {
        RemoveComponent(ClientComponentsLookup.ListOfInt);
    }
    /// <summary>
    /// Returns the stored component. Its list field is whatever reference the last Add or Replace
    /// call assigned, and may be null.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings listOfStrings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings)GetComponent(ClientComponentsLookup.ListOfStrings); } }
    public bool hasListOfStrings { get { return HasComponent(ClientComponentsLookup.ListOfStrings); } }

    /// <summary>
    /// Throws in Entitas if ListOfStrings already exists. The given list is shared with the
    /// component, not copied.
    /// </summary>
    public void AddListOfStrings(System.Collections.Generic.List<string> newList) {
        var index = ClientComponentsLookup.ListOfStrings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings));
        component.list = newList;
        AddComponent(index, component);
    }

    /// <summary>
    /// Safe to call repeatedly. Each call goes through ReplaceComponent, even when the list
    /// contents are unchanged.
    /// </summary>
    public void ReplaceListOfStrings(System.Collections.Generic.List<string> newList) {
        var index = ClientComponentsLookup.ListOfStrings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings));
        component.list = newList;
        ReplaceComponent(index, component);
    }

    public void RemoveListOfStrings() {
        RemoveComponent(ClientComponentsLookup.ListOfStrings);
    }
    /// <summary>
    /// Casts to ListOfUint; reading it without checking hasListOfUint throws when the slot is
    /// empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint listOfUint { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint)GetComponent(ClientComponentsLookup.ListOfUint); } }
    public bool hasListOfUint { get { return HasComponent(ClientComponentsLookup.ListOfUint); } }

    /// <summary>
    /// Same add-only contract as the other list components: it fails on a second Add, and the
    /// List&lt;uint&gt; reference is kept as passed.
    /// </summary>
    public void AddListOfUint(System.Collections.Generic.List<uint> newList) {
        var index = ClientComponentsLookup.ListOfUint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint));
        component.list = newList;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this to overwrite the uint list whether or not one is already attached.
    /// </summary>
    public void ReplaceListOfUint(System.Collections.Generic.List<uint> newList) {
        var index = ClientComponentsLookup.ListOfUint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint));
        component.list = newList;
        ReplaceComponent(index, component);
    }

    public void RemoveListOfUint() {
        RemoveComponent(ClientComponentsLookup.ListOfUint);
    }

    /// <summary>
    /// A flag component exposed as a bool: true means the LocalControl slot is filled, false means
    /// it is empty.
    /// </summary>
    public bool isLocalControl {
        get { return HasComponent(ClientComponentsLookup.LocalControl); }
        set {
            // This guard makes the setter idempotent. Setting true when the flag is already set,
            // or false when it is already clear, does nothing, which avoids the exceptions
            // AddComponent and RemoveComponent would raise.
            if (value != isLocalControl) {
                var index = ClientComponentsLookup.LocalControl;
                if (value) {
                    // Reads the pool for this index directly instead of calling CreateComponent,
                    // because there are no fields to initialise.
                    var componentPool = GetComponentPool(index);
                    // Pop is used only when the pool holds at least one instance. With a count of
                    // 0 it falls back to the localControlComponent member rather than building a
                    // new object.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : localControlComponent;

                    // The membership check above guarantees the slot is empty here.
                    AddComponent(index, component);
                } else {
                    // Reached only when the flag is currently set, so the slot is known to be
                    // filled.
                    RemoveComponent(index);
                }
            }
        }
    }
    /// <summary>
    /// Reading this without checking hasLocalPlayer throws when the entity has no LocalPlayer
    /// component.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent localPlayer { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent)GetComponent(ClientComponentsLookup.LocalPlayer); } }
    public bool hasLocalPlayer { get { return HasComponent(ClientComponentsLookup.LocalPlayer); } }

    /// <summary>
    /// Stores the given CcgActorId in the component's Id field. Fails if LocalPlayer is already
    /// attached.
    /// </summary>
    public void AddLocalPlayer(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newId) {
        var index = ClientComponentsLookup.LocalPlayer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent));
        component.Id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Assigns Id before ReplaceComponent so that a pooled instance never goes into the slot
    /// holding a stale actor id.
    /// </summary>
    public void ReplaceLocalPlayer(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newId) {
        var index = ClientComponentsLookup.LocalPlayer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent));
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    public void RemoveLocalPlayer() {
        RemoveComponent(ClientComponentsLookup.LocalPlayer);
    }

    /// <summary>
    /// Works exactly like isLocalControl: reading tests the slot, and writing adds or removes the
    /// flag only when the state actually changes.
    /// </summary>
    public bool isManualTargetLock {
        get { return HasComponent(ClientComponentsLookup.ManualTargetLock); }
        set {
            // Setting false on an entity without the flag returns immediately instead of calling
            // RemoveComponent, which would throw.
            if (value != isManualTargetLock) {
                var index = ClientComponentsLookup.ManualTargetLock;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : manualTargetLockComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
    /// <summary>
    /// Returns the MaterialFloat component. Its seven fields are those last assigned by
    /// AddMaterialFloat or ReplaceMaterialFloat.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent materialFloat { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent)GetComponent(ClientComponentsLookup.MaterialFloat); } }
    public bool hasMaterialFloat { get { return HasComponent(ClientComponentsLookup.MaterialFloat); } }

    /// <summary>
    /// Every one of the seven fields, including the func delegate, is assigned before attaching, so
    /// a pooled instance cannot keep a value from its earlier use. Fails if MaterialFloat is
    /// already present.
    /// </summary>
    public void AddMaterialFloat(UnityEngine.Material newMaterial, int newIdProperty, float newFrom, float newTo, float newTime, float newCurrentTime, System.Func<float,float> newFunc) {
        var index = ClientComponentsLookup.MaterialFloat;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent));
        component.material = newMaterial;
        component.idProperty = newIdProperty;
        component.from = newFrom;
        component.to = newTo;
        component.time = newTime;
        component.currentTime = newCurrentTime;
        component.func = newFunc;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same field assignments as AddMaterialFloat, but it tolerates an existing component. A call
    /// with from 0, to 1, time 0.5 and currentTime 0 replaces all seven stored values at once.
    /// </summary>
    public void ReplaceMaterialFloat(UnityEngine.Material newMaterial, int newIdProperty, float newFrom, float newTo, float newTime, float newCurrentTime, System.Func<float,float> newFunc) {
        var index = ClientComponentsLookup.MaterialFloat;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent));
        component.material = newMaterial;
        component.idProperty = newIdProperty;
        component.from = newFrom;
        component.to = newTo;
        component.time = newTime;
        component.currentTime = newCurrentTime;
        component.func = newFunc;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Requires MaterialFloat to be present.
    /// </summary>
    public void RemoveMaterialFloat() {
        RemoveComponent(ClientComponentsLookup.MaterialFloat);
    }
    /// <summary>
    /// Casts the MaxHealth slot; the getter throws if the slot is empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent maxHealth { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent)GetComponent(ClientComponentsLookup.MaxHealth); } }
    public bool hasMaxHealth { get { return HasComponent(ClientComponentsLookup.MaxHealth); } }

    /// <summary>
    /// Takes a uint, so a negative value cannot be passed. Fails if MaxHealth already exists.
    /// </summary>
    public void AddMaxHealth(uint newValue) {
        var index = ClientComponentsLookup.MaxHealth;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceMaxHealth(100) on an entity without MaxHealth adds it with value 100. On an entity
    /// that already has it, a new instance holding 100 takes the old one's place.
    /// </summary>
    public void ReplaceMaxHealth(uint newValue) {
        var index = ClientComponentsLookup.MaxHealth;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMaxHealth() {
        RemoveComponent(ClientComponentsLookup.MaxHealth);
    }
    /// <summary>
    /// The component stores its number in a field named Value, with a capital V, unlike most
    /// components here that use value.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent maxLateralSpeed { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent)GetComponent(ClientComponentsLookup.MaxLateralSpeed); } }
    public bool hasMaxLateralSpeed { get { return HasComponent(ClientComponentsLookup.MaxLateralSpeed); } }

    /// <summary>
    /// Throws if MaxLateralSpeed is already attached.
    /// </summary>
    public void AddMaxLateralSpeed(float newValue) {
        var index = ClientComponentsLookup.MaxLateralSpeed;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites MaxLateralSpeed, writing newValue into Value first.
    /// </summary>
    public void ReplaceMaxLateralSpeed(float newValue) {
        var index = ClientComponentsLookup.MaxLateralSpeed;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMaxLateralSpeed() {
        RemoveComponent(ClientComponentsLookup.MaxLateralSpeed);
    }
    /// <summary>
    /// Reading this with an empty slot throws, so check hasMaxPredictionTime first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent maxPredictionTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent)GetComponent(ClientComponentsLookup.MaxPredictionTime); } }
    public bool hasMaxPredictionTime { get { return HasComponent(ClientComponentsLookup.MaxPredictionTime); } }

    /// <summary>
    /// Throws if MaxPredictionTime is already attached.
    /// </summary>
    public void AddMaxPredictionTime(float newValue) {
        var index = ClientComponentsLookup.MaxPredictionTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites MaxPredictionTime with the given float.
    /// </summary>
    public void ReplaceMaxPredictionTime(float newValue) {
        var index = ClientComponentsLookup.MaxPredictionTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveMaxPredictionTime() {
        RemoveComponent(ClientComponentsLookup.MaxPredictionTime);
    }
    /// <summary>
    /// Exposes the parentMetaId string held by the MetaPartOf component.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent metaPartOf { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)GetComponent(ClientComponentsLookup.MetaPartOf); } }
    public bool hasMetaPartOf { get { return HasComponent(ClientComponentsLookup.MetaPartOf); } }

    /// <summary>
    /// Stores the string as given; this method applies no check to it. Fails if MetaPartOf is
    /// already present.
    /// </summary>
    public void AddMetaPartOf(string newParentMetaId) {
        var index = ClientComponentsLookup.MetaPartOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites MetaPartOf with the given parentMetaId.
    /// </summary>
    public void ReplaceMetaPartOf(string newParentMetaId) {
        var index = ClientComponentsLookup.MetaPartOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaPartOf() {
        RemoveComponent(ClientComponentsLookup.MetaPartOf);
    }
    /// <summary>
    /// Returns the component wrapping a MetaSourceLink value in its link field.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent metaSourceLink { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)GetComponent(ClientComponentsLookup.MetaSourceLink); } }
    public bool hasMetaSourceLink { get { return HasComponent(ClientComponentsLookup.MetaSourceLink); } }

    /// <summary>
    /// Throws if MetaSourceLink is already present.
    /// </summary>
    public void AddMetaSourceLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink newLink) {
        var index = ClientComponentsLookup.MetaSourceLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent));
        component.link = newLink;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites MetaSourceLink, assigning link before the swap.
    /// </summary>
    public void ReplaceMetaSourceLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink newLink) {
        var index = ClientComponentsLookup.MetaSourceLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent));
        component.link = newLink;
        ReplaceComponent(index, component);
    }

    public void RemoveMetaSourceLink() {
        RemoveComponent(ClientComponentsLookup.MetaSourceLink);
    }
    /// <summary>
    /// Gives the Unity Transform stored as this entity's pivot.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent mountPoint { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent)GetComponent(ClientComponentsLookup.MountPoint); } }
    public bool hasMountPoint { get { return HasComponent(ClientComponentsLookup.MountPoint); } }

    /// <summary>
    /// Keeps a reference to the given Transform. Fails if MountPoint already exists.
    /// </summary>
    public void AddMountPoint(UnityEngine.Transform newPivot) {
        var index = ClientComponentsLookup.MountPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent));
        component.pivot = newPivot;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites MountPoint, pointing pivot at the given Transform.
    /// </summary>
    public void ReplaceMountPoint(UnityEngine.Transform newPivot) {
        var index = ClientComponentsLookup.MountPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent));
        component.pivot = newPivot;
        ReplaceComponent(index, component);
    }

    public void RemoveMountPoint() {
        RemoveComponent(ClientComponentsLookup.MountPoint);
    }
    /// <summary>
    /// Returns the request's three fields: rootEntityId, nodeId and nodeTag.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent mountRequest { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent)GetComponent(ClientComponentsLookup.MountRequest); } }
    public bool hasMountRequest { get { return HasComponent(ClientComponentsLookup.MountRequest); } }

    /// <summary>
    /// All three fields are set together before the component is attached, so the request is never
    /// visible half-filled. Fails if MountRequest is already present.
    /// </summary>
    public void AddMountRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newRootEntityId, Talvitec.Jas.Shared.Hierarchy.HierarchyId newNodeId, Talvitec.Jas.Shared.Hierarchy.HierarchyNodeTag newNodeTag) {
        var index = ClientComponentsLookup.MountRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent));
        component.rootEntityId = newRootEntityId;
        component.nodeId = newNodeId;
        component.nodeTag = newNodeTag;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites all three fields at once, or adds the request when none exists.
    /// </summary>
    public void ReplaceMountRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newRootEntityId, Talvitec.Jas.Shared.Hierarchy.HierarchyId newNodeId, Talvitec.Jas.Shared.Hierarchy.HierarchyNodeTag newNodeTag) {
        var index = ClientComponentsLookup.MountRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent));
        component.rootEntityId = newRootEntityId;
        component.nodeId = newNodeId;
        component.nodeTag = newNodeTag;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Requires MountRequest to be present.
    /// </summary>
    public void RemoveMountRequest() {
        RemoveComponent(ClientComponentsLookup.MountRequest);
    }
    /// <summary>
    /// Holds a list of timeToExpire floats together with one delay value.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent multipleCooldown { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent)GetComponent(ClientComponentsLookup.MultipleCooldown); } }
    public bool hasMultipleCooldown { get { return HasComponent(ClientComponentsLookup.MultipleCooldown); } }

    /// <summary>
    /// The timeToExpire list is stored by reference together with the delay. Fails if
    /// MultipleCooldown already exists.
    /// </summary>
    public void AddMultipleCooldown(System.Collections.Generic.List<float> newTimeToExpire, float newDelay) {
        var index = ClientComponentsLookup.MultipleCooldown;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent));
        component.timeToExpire = newTimeToExpire;
        component.delay = newDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites MultipleCooldown. Passing the same list object again still raises a
    /// replacement, since a new component instance goes into the slot.
    /// </summary>
    public void ReplaceMultipleCooldown(System.Collections.Generic.List<float> newTimeToExpire, float newDelay) {
        var index = ClientComponentsLookup.MultipleCooldown;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent));
        component.timeToExpire = newTimeToExpire;
        component.delay = newDelay;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Requires MultipleCooldown to be present.
    /// </summary>
    public void RemoveMultipleCooldown() {
        RemoveComponent(ClientComponentsLookup.MultipleCooldown);
    }
    /// <summary>
    /// Returns the component with cooldownTime, stackSize, delay and isSequential, held as
    /// FloatField, IntField, FloatField and BoolField values.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent multipleCooldownDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent)GetComponent(ClientComponentsLookup.MultipleCooldownDescription); } }
    public bool hasMultipleCooldownDescription { get { return HasComponent(ClientComponentsLookup.MultipleCooldownDescription); } }

    /// <summary>
    /// The four field wrappers are stored as passed, in parameter order: cooldown time, stack size,
    /// delay, then the sequential flag. Fails if MultipleCooldownDescription is already present.
    /// </summary>
    public void AddMultipleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStackSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newIsSequential) {
        var index = ClientComponentsLookup.MultipleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        // All four fields are filled before this call, so a pooled instance carries no leftover
        // values into the slot.
        AddComponent(index, component);
    }
}
