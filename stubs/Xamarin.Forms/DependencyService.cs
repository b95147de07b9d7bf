// Stand-in for Xamarin.Forms (not served here): the DependencyService and its Dependency attribute,
// the only parts of Xamarin.Forms the game calls outside FroggyGameActivity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementor)
        {
            Implementor = implementor;
        }

        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        /// <summary>The one instance of the implementation of T registered with [assembly: Dependency(typeof(...))].</summary>
        public static T Get<T>() where T : class
        {
            lock (Instances)
            {
                if (!Instances.TryGetValue(typeof(T), out var instance))
                {
                    var implementor = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(a => a.GetCustomAttributes(typeof(DependencyAttribute), false).Cast<DependencyAttribute>())
                        .Select(d => d.Implementor)
                        .FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                    instance = implementor == null ? null : Activator.CreateInstance(implementor);
                    Instances[typeof(T)] = instance;
                }

                return (T)instance;
            }
        }
    }
}
