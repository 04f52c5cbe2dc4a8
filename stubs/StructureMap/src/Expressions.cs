// Stands in for StructureMap 2.x's registration DSL (ForRequestedType ... TheDefault.Is ...,
// WithCtorArg, CtorDependency); NuGet serves only StructureMap 4.x, which dropped this API.
using System;
using System.Collections.Generic;
using StructureMap.Attributes;

namespace StructureMap.Configuration.DSL
{
    /// <summary>
    /// The registration of one requested type.
    /// </summary>
    public class FamilyExpression<T>
    {
        readonly PluginFamily _family;

        internal FamilyExpression(PluginFamily family)
        {
            _family = family;
        }

        public FamilyExpression<T> CacheBy(InstanceScope scope)
        {
            // Only Singleton exists in this stub's InstanceScope, so a family either keeps the
            // first object it builds or builds a new one on every request. StructureMap 2.x's
            // other scopes, such as PerRequest or ThreadLocal, are not imitated.
            _family.Singleton = scope == InstanceScope.Singleton;
            return this;
        }

        public DefaultExpression<T> TheDefault
        {
            get { return new DefaultExpression<T>(_family); }
        }
    }

    public class DefaultExpression<T>
    {
        readonly PluginFamily _family;

        internal DefaultExpression(PluginFamily family)
        {
            _family = family;
        }

        public InstanceExpression<T> Is
        {
            get { return new InstanceExpression<T>(build => _family.Default = build); }
        }
    }

    /// <summary>
    /// Chooses how an instance of <typeparamref name="T"/> is made: a given object or a concrete
    /// type built by constructor injection.
    /// </summary>
    public class InstanceExpression<T>
    {
        readonly Action<Func<object>> _setBuild;

        internal InstanceExpression(Action<Func<object>> setBuild)
        {
            _setBuild = setBuild;
        }

        public ConfiguredInstance OfConcreteType<TConcrete>() where TConcrete : T
        {
            var instance = new ConfiguredInstance(typeof(TConcrete));
            _setBuild(instance.Build);
            return instance;
        }

        public void Object(T value)
        {
            _setBuild(() => value);
        }
    }

    /// <summary>
    /// A concrete type with the constructor arguments and dependencies given for it.
    /// </summary>
    public class ConfiguredInstance
    {
        readonly Type _type;
        readonly Dictionary<string, object> _ctorArgs = new Dictionary<string, object>();
        readonly Dictionary<Type, Func<object>> _dependencies = new Dictionary<Type, Func<object>>();

        internal ConfiguredInstance(Type type)
        {
            _type = type;
        }

        public CtorArgExpression WithCtorArg(string name)
        {
            return new CtorArgExpression(this, name);
        }

        public CtorDependencyExpression<TDependency> CtorDependency<TDependency>()
        {
            return new CtorDependencyExpression<TDependency>(this);
        }

        internal object Build()
        {
            return ObjectFactory.Build(_type, _ctorArgs, _dependencies);
        }

        public class CtorArgExpression
        {
            readonly ConfiguredInstance _instance;
            readonly string _name;

            internal CtorArgExpression(ConfiguredInstance instance, string name)
            {
                _instance = instance;
                _name = name;
            }

            public ConfiguredInstance EqualTo(object value)
            {
                _instance._ctorArgs[_name] = value;
                return _instance;
            }
        }

        public class CtorDependencyExpression<TDependency>
        {
            readonly ConfiguredInstance _instance;

            internal CtorDependencyExpression(ConfiguredInstance instance)
            {
                _instance = instance;
            }

            public ConfiguredInstance Is(Action<InstanceExpression<TDependency>> choose)
            {
                choose(new InstanceExpression<TDependency>(build => _instance._dependencies[typeof(TDependency)] = build));
                return _instance;
            }
        }
    }
}
