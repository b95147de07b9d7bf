/*
 * Supplies string, component-lookup, reflection and enum helpers, plus the attribute that the
 * display-name lookup reads. The Type overload of GetDisplayName reaches the generic one through
 * reflection, so both resolve names the same way.
 */
using System;
using System.Linq;
using System.Reflection;
using Froggy.Android.Managers;
using Microsoft.Xna.Framework;
using Xamarin.Forms;

namespace Froggy.Android
{
    public static class Extensions
    {
        /// <summary>
        /// Removes value only when it is the suffix, cutting at its last ordinal occurrence; for
        /// example "level1.json" with ".json" gives "level1", while "level1.txt" comes back
        /// unchanged.
        /// </summary>
        public static string TrimEnd(this string source, string value)
        {
            if (source.EndsWith(value))
            {
                return source.Remove(source.LastIndexOf(value, System.StringComparison.Ordinal));
            }

            return source;
        }

        public static GameComponent Get<T>(this GameComponentCollection collection) where T : GameComponent
        {
            var enumerable = from item in collection
                             where item is T
                             select item;
            // Yields null when no component is a T; the result is typed as GameComponent, so
            // callers cast it to T themselves.
            return (GameComponent)enumerable.FirstOrDefault();
        }

        public static string GetDisplayName<T>()
        {
            // Inherited attributes count, so a subclass without its own DisplayNameAttribute takes
            // its base class's name; with none at all the bare type name is returned.
            var name = typeof(T).GetTypeInfo().GetCustomAttributes(typeof(DisplayNameAttribute), true)
                .FirstOrDefault() as DisplayNameAttribute;
            return name == null ? typeof(T).Name : name.DisplayName;
        }

        public static string GetDisplayName(Type type)
        {
            var method = typeof(Extensions).GetMethods()
                .Single(m => m.Name == "GetDisplayName" && m.IsGenericMethodDefinition);
            var generic = method.MakeGenericMethod(type);
            var name = generic.Invoke(null, new object[] { }).ToString();
            return name;
        }

        public static int HintsToInt(this Hints hint)
        {
            switch (hint)
            {
                case Hints.NoHelp:
                    return 0;
                case Hints.Single:
                    return 1;
                case Hints.Three:
                    return 3;
                case Hints.Unlimited:
                    // Unlimited becomes int.MaxValue so a hint counter compared against it never
                    // runs out; unlisted values fall to 0 like NoHelp.
                    return int.MaxValue;
                default:
                    return 0;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public class DisplayNameAttribute : System.Attribute
    {
        public DisplayNameAttribute()
        {
        }

        public DisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }

        protected string DisplayNameValue { get; set; }
    }
}
