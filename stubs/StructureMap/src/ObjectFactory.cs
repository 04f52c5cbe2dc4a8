// Stands in for StructureMap 2.x's static container API (ObjectFactory, IInitializationExpression);
// NuGet serves only StructureMap 4.x, which dropped this API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using StructureMap.Configuration.DSL;

namespace StructureMap
{
    /// <summary>
    /// Registrations made through <see cref="ForRequestedType{T}"/>.
    /// </summary>
    public interface IInitializationExpression
    {
        FamilyExpression<T> ForRequestedType<T>();
    }

    /// <summary>
    /// The static, shared container: Initialize replaces every registration (and so every cached
    /// singleton); GetInstance builds by constructor injection.
    /// </summary>
    public static class ObjectFactory
    {
        static readonly object _lock = new object();
        static Dictionary<Type, PluginFamily> _families = new Dictionary<Type, PluginFamily>();

        public static void Initialize(Action<IInitializationExpression> action)
        {
            var expression = new InitializationExpression();
            action(expression);
            lock (_lock)
            {
                _families = expression.Families;
            }
        }

        public static T GetInstance<T>()
        {
            lock (_lock)
            {
                return (T)Resolve(typeof(T));
            }
        }

        /// <summary>
        /// A registered type gives its default; an unregistered concrete class is built directly.
        /// </summary>
        internal static object Resolve(Type type)
        {
            PluginFamily family;
            if (_families.TryGetValue(type, out family))
            {
                return family.GetInstance();
            }
            return Build(type, new Dictionary<string, object>(), new Dictionary<Type, Func<object>>());
        }

        /// <summary>
        /// Calls the public constructor with the most parameters; each parameter is taken from the
        /// named arguments, then the dependencies given for its type, then the container.
        /// </summary>
        internal static object Build(Type type, Dictionary<string, object> ctorArgs, Dictionary<Type, Func<object>> dependencies)
        {
            var constructor = type.IsAbstract || type == typeof(string) ? null
                : type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException("No default instance is registered for " + type.FullName + ", and it cannot be built.");
            }
            var args = constructor.GetParameters().Select(p =>
            {
                object value;
                Func<object> dependency;
                if (ctorArgs.TryGetValue(p.Name, out value)) return value;
                if (dependencies.TryGetValue(p.ParameterType, out dependency)) return dependency();
                return Resolve(p.ParameterType);
            }).ToArray();
            try
            {
                return constructor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        class InitializationExpression : IInitializationExpression
        {
            internal readonly Dictionary<Type, PluginFamily> Families = new Dictionary<Type, PluginFamily>();

            public FamilyExpression<T> ForRequestedType<T>()
            {
                var family = new PluginFamily();
                Families[typeof(T)] = family;
                return new FamilyExpression<T>(family);
            }
        }
    }

    /// <summary>
    /// One requested type: how its default is made and whether the first one made is kept.
    /// </summary>
    internal class PluginFamily
    {
        internal bool Singleton;
        internal Func<object> Default;
        object _cached;

        internal object GetInstance()
        {
            if (!Singleton) return Default();
            return _cached ?? (_cached = Default());
        }
    }
}
