using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galrovel.Common
{
    /// <summary>
    /// Small helpers used across the libraries and programs.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// True for null, empty, or white-space-only text.
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value) || value.Trim().Length == 0;
        }

        /// <summary>
        /// string.Format with this string as the format.
        /// </summary>
        public static string F(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        /// <summary>
        /// Fixed-point combinator, so a lambda can call itself: Y(f => x => ... f(x2) ...).
        /// </summary>
        public static Func<A, R> Y<A, R>(Func<Func<A, R>, Func<A, R>> f)
        {
            Func<A, R> g = null;
            g = a => f(g)(a);
            return g;
        }

        /// <summary>
        /// True when type is a constructed form of the open generic type, or derives from one. For
        /// example UniqueValidator&lt;IList&lt;Radio&gt;&gt; against typeof(UniqueValidator&lt;&gt;).
        /// </summary>
        public static bool IsAClosedTypeOf(this Type type, Type openGenericType)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == openGenericType)
                    return true;
            }
            return type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == openGenericType);
        }

        /// <summary>
        /// The parts of the text before each occurrence of the separator; the text after the last
        /// one is left out. "a.val.config".SubstringBefore(".val") gives "a".
        /// </summary>
        public static IEnumerable<string> SubstringBefore(this string value, string separator)
        {
            var parts = value.Split(new[] { separator }, StringSplitOptions.None);
            return parts.Take(parts.Length - 1);
        }

        /// <summary>
        /// The text after the first occurrence of the character, or the whole text when it does
        /// not occur. "set_Name".SubstringAfter('_') gives "Name".
        /// </summary>
        public static string SubstringAfter(this string value, char separator)
        {
            var index = value.IndexOf(separator);
            return index < 0 ? value : value.Substring(index + 1);
        }

        /// <summary>
        /// Copies the rest of the source stream to the destination through the given buffer.
        /// </summary>
        public static void CopyTo(this Stream source, Stream destination, byte[] buffer)
        {
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                destination.Write(buffer, 0, read);
        }

        public static void RaiseEvent(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
                handler(sender, e);
        }

        public static void RaiseEvent<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Adds the item unless the list already contains it.
        /// </summary>
        public static void AddUnique<T>(this IList<T> list, T item)
        {
            if (!list.Contains(item))
                list.Add(item);
        }

        /// <summary>
        /// Distinct with the equality given as a lambda; the first of each set of equal items is kept.
        /// </summary>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, Func<T, T, bool> comparer)
        {
            var kept = new List<T>();
            foreach (var item in source)
            {
                if (!kept.Any(k => comparer(k, item)))
                {
                    kept.Add(item);
                    yield return item;
                }
            }
        }
    }
}
