// Stand-in for Zenject's DiContainer: bindings by contract type, resolution through parent
// containers, constructor injection and [Inject] fields, properties and methods, lists and
// arrays of every match, singletons per container and sub-containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags MemberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly DiContainer _parent;
        private readonly Dictionary<Type, List<BindInfo>> _bindings = new Dictionary<Type, List<BindInfo>>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Type> _underConstruction = new HashSet<Type>();

        public DiContainer()
        {
        }

        private DiContainer(DiContainer parent)
        {
            _parent = parent;
        }

        public DiContainer CreateSubContainer()
        {
            return new DiContainer(this);
        }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(AddBinding(new List<Type> { typeof(TContract) }, typeof(TContract)));
        }

        public IdScopeConcreteIdArgConditionCopyNonLazyBinder BindInstance<TContract>(TContract instance)
        {
            var bindInfo = AddBinding(new List<Type> { typeof(TContract) }, typeof(TContract));
            bindInfo.SetInstance(instance);
            return new IdScopeConcreteIdArgConditionCopyNonLazyBinder(bindInfo);
        }

        public FromBinderNonGeneric BindInterfacesTo<T>()
        {
            return new FromBinderNonGeneric(AddBinding(typeof(T).GetInterfaces().ToList(), typeof(T)));
        }

        public FromBinderNonGeneric BindInterfacesAndSelfTo<T>()
        {
            var contracts = typeof(T).GetInterfaces().ToList();
            contracts.Insert(0, typeof(T));
            return new FromBinderNonGeneric(AddBinding(contracts, typeof(T)));
        }

        public bool HasBinding<TContract>()
        {
            return FindBindings(typeof(TContract)) != null;
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract), false, null);
        }

        public List<TContract> ResolveAllLocal<TContract>()
        {
            return GetLocalBindings(typeof(TContract)).Select(b => (TContract)b.Provide()).ToList();
        }

        public T Instantiate<T>()
        {
            return (T)Instantiate(typeof(T));
        }

        public object Instantiate(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException($"Cannot instantiate abstract type {type}");
            }

            if (!_underConstruction.Add(type))
            {
                throw new ZenjectException($"Circular constructor dependency on {type}");
            }

            object instance;
            try
            {
                var constructor = ChooseConstructor(type);
                var args = constructor == null
                    ? Array.Empty<object>()
                    : constructor.GetParameters().Select(p => ResolveParameter(p, type)).ToArray();
                instance = constructor == null ? Activator.CreateInstance(type) : Invoke(() => constructor.Invoke(args));
            }
            finally
            {
                _underConstruction.Remove(type);
            }

            Inject(instance);
            return instance;
        }

        public void Inject(object injectable)
        {
            if (injectable == null)
            {
                throw new ZenjectException("Cannot inject into null");
            }

            var hierarchy = new List<Type>();
            for (var t = injectable.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }

            foreach (var type in hierarchy)
            {
                foreach (var field in type.GetFields(MemberFlags))
                {
                    var attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        field.SetValue(injectable, Resolve(field.FieldType, attribute.Optional, type));
                    }
                }

                foreach (var property in type.GetProperties(MemberFlags))
                {
                    var attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        SetProperty(injectable, type, property, Resolve(property.PropertyType, attribute.Optional, type));
                    }
                }
            }

            foreach (var type in hierarchy)
            {
                foreach (var method in type.GetMethods(MemberFlags))
                {
                    if (method.GetCustomAttribute<InjectAttribute>() != null)
                    {
                        var args = method.GetParameters().Select(p => ResolveParameter(p, type)).ToArray();
                        Invoke(() => method.Invoke(injectable, args));
                    }
                }
            }
        }

        internal object GetOrCreateSingle(Type concreteType)
        {
            if (!_singletons.TryGetValue(concreteType, out var instance))
            {
                instance = Instantiate(concreteType);
                _singletons[concreteType] = instance;
            }

            return instance;
        }

        private BindInfo AddBinding(List<Type> contractTypes, Type concreteType)
        {
            var bindInfo = new BindInfo(this, concreteType);
            foreach (var contract in contractTypes)
            {
                if (!_bindings.TryGetValue(contract, out var list))
                {
                    list = new List<BindInfo>();
                    _bindings[contract] = list;
                }

                list.Add(bindInfo);
            }

            return bindInfo;
        }

        private List<BindInfo> GetLocalBindings(Type contract)
        {
            return _bindings.TryGetValue(contract, out var list) ? list : new List<BindInfo>();
        }

        private List<BindInfo> FindBindings(Type contract)
        {
            for (var container = this; container != null; container = container._parent)
            {
                var list = container.GetLocalBindings(contract);
                if (list.Count > 0)
                {
                    return list;
                }
            }

            return null;
        }

        private object ResolveParameter(ParameterInfo parameter, Type injectedInto)
        {
            var attribute = parameter.GetCustomAttribute<InjectAttribute>();
            var optional = (attribute != null && attribute.Optional) || parameter.HasDefaultValue;
            var value = Resolve(parameter.ParameterType, optional, injectedInto);
            if (value == null && parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }

            return value;
        }

        private object Resolve(Type type, bool optional, Type injectedInto)
        {
            if (type == typeof(DiContainer))
            {
                return this;
            }

            var elementType = GetCollectionElementType(type);
            if (elementType != null && FindBindings(type) == null)
            {
                return ResolveAll(type, elementType);
            }

            var bindings = FindBindings(type);
            if (bindings == null)
            {
                if (optional)
                {
                    return type.IsValueType ? Activator.CreateInstance(type) : null;
                }

                throw new ZenjectException($"Unable to resolve {type}" +
                                           (injectedInto != null ? $" while injecting into {injectedInto}" : string.Empty));
            }

            if (bindings.Count > 1)
            {
                throw new ZenjectException($"Found multiple matches for {type} when only one was expected" +
                                           (injectedInto != null ? $" while injecting into {injectedInto}" : string.Empty));
            }

            return bindings[0].Provide();
        }

        private object ResolveAll(Type collectionType, Type elementType)
        {
            var items = new List<object>();
            for (var container = this; container != null; container = container._parent)
            {
                items.AddRange(container.GetLocalBindings(elementType).Select(b => b.Provide()));
            }

            if (collectionType.IsArray)
            {
                var array = Array.CreateInstance(elementType, items.Count);
                for (var i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }

                return array;
            }

            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (var item in items)
            {
                list.Add(item);
            }

            return list;
        }

        private static Type GetCollectionElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }

            if (!type.IsGenericType)
            {
                return null;
            }

            var definition = type.GetGenericTypeDefinition();
            if (definition == typeof(List<>) || definition == typeof(IEnumerable<>) || definition == typeof(IList<>)
                || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>))
            {
                return type.GetGenericArguments()[0];
            }

            return null;
        }

        private static ConstructorInfo ChooseConstructor(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (constructors.Length == 0)
            {
                return null;
            }

            var marked = constructors.FirstOrDefault(c => c.GetCustomAttribute<InjectAttribute>() != null);
            if (marked != null)
            {
                return marked;
            }

            if (constructors.Length == 1)
            {
                return constructors[0];
            }

            return constructors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault()
                   ?? constructors.OrderBy(c => c.GetParameters().Length).First();
        }

        private static void SetProperty(object target, Type declaringType, PropertyInfo property, object value)
        {
            var setter = property.GetSetMethod(true);
            if (setter != null)
            {
                Invoke(() => setter.Invoke(target, new[] { value }));
                return;
            }

            var backingField = declaringType.GetField($"<{property.Name}>k__BackingField", MemberFlags);
            if (backingField == null)
            {
                throw new ZenjectException($"Cannot inject read-only property {declaringType}.{property.Name}");
            }

            backingField.SetValue(target, value);
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // A constructor's exception is rethrown unchanged, with its own type and stack
                // trace. Zenject's real container wraps it in a ZenjectException that names the
                // type being instantiated.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
