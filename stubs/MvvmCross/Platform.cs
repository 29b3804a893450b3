// Stands in for MvvmCross 5 (IoC and main-thread dispatch), because the package registry here does not serve it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace MvvmCross.Platform
{
    /// <summary>
    /// The IoC container. A registration maps a type to a factory; open generic registrations map
    /// a generic type definition to an implementation definition, closed on request.
    /// </summary>
    public static class Mvx
    {
        private static readonly object _lock = new object();
        private static Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        private static Dictionary<Type, Type> _openGenerics = new Dictionary<Type, Type>();

        public static void RegisterType<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            RegisterType(typeof(TInterface), typeof(TType));
        }

        public static void RegisterType(Type tInterface, Type tType)
        {
            lock (_lock)
            {
                if (tInterface.IsGenericTypeDefinition)
                {
                    _openGenerics[tInterface] = tType;
                }
                else
                {
                    _factories[tInterface] = () => Construct(tType);
                }
            }
        }

        public static void RegisterSingleton<TInterface>(TInterface service)
            where TInterface : class
        {
            lock (_lock)
            {
                _factories[typeof(TInterface)] = () => service;
            }
        }

        public static void ConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            RegisterSingleton((TInterface)Construct(typeof(TType)));
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            var instance = new Lazy<object>(() => Construct(typeof(TType)));
            lock (_lock)
            {
                _factories[typeof(TInterface)] = () => instance.Value;
            }
        }

        public static TService Resolve<TService>()
            where TService : class
        {
            return (TService)Resolve(typeof(TService));
        }

        public static bool TryResolve<TService>(out TService service)
            where TService : class
        {
            if (!CanResolve(typeof(TService)))
            {
                service = null;
                return false;
            }

            service = (TService)Resolve(typeof(TService));
            return true;
        }

        internal static void Reset()
        {
            lock (_lock)
            {
                _factories = new Dictionary<Type, Func<object>>();
                _openGenerics = new Dictionary<Type, Type>();
            }
        }

        internal static bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _factories.ContainsKey(type)
                    || (type.IsGenericType && _openGenerics.ContainsKey(type.GetGenericTypeDefinition()));
            }
        }

        internal static object Resolve(Type type)
        {
            Func<object> factory;
            Type openImplementation = null;
            lock (_lock)
            {
                if (!_factories.TryGetValue(type, out factory)
                    && !(type.IsGenericType && _openGenerics.TryGetValue(type.GetGenericTypeDefinition(), out openImplementation)))
                {
                    // MvvmCross throws MvxIoCResolveException for a type with no registration, but
                    // this stub throws InvalidOperationException, so a catch for the former does
                    // not see it.
                    throw new InvalidOperationException($"No IoC registration for {type.FullName}");
                }
            }

            return factory != null
                ? factory()
                : Construct(openImplementation.MakeGenericType(type.GetGenericArguments()));
        }

        /// <summary>
        /// Builds a concrete type with the longest public constructor whose parameters all resolve.
        /// </summary>
        internal static object Construct(Type type)
        {
            // MvvmCross takes the constructor with the most parameters and fails if one of them
            // can't be resolved, but this stub falls back to the longest constructor whose
            // parameters all resolve. With only IA registered, a class with (IA, IB) and (IA)
            // constructors is built through (IA).
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (constructor == null)
            {
                throw new InvalidOperationException($"No constructor of {type.FullName} has all its parameters registered");
            }

            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}

namespace MvvmCross.Platform.Core
{
    public abstract class MvxMainThreadDispatchingObject
    {
        /// <summary>
        /// Off-device there is no UI thread to marshal to: the action runs at once.
        /// </summary>
        protected void InvokeOnMainThread(Action action)
        {
            action();
        }
    }
}
