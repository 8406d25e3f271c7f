/*
 * Typed reads from a string-keyed argument dictionary; GetArg and TryGetArg behave the same.
 */
using System.Collections.Generic;

namespace ObnoZo.Sts
{
    // kwargs extensions
    public static class ArgsExtensions
    {
        /// <summary>
        /// Returns true only when the key exists and its value is a T; a stored null or a value of
        /// another type gives false and default, e.g. a boxed int 3 read as long.
        /// </summary>
        public static bool GetArg<T>(this IReadOnlyDictionary<string, object> args, string key, out T value)
        {
            if (args.TryGetValue(key, out var arg))
            {
                if (arg is T)
                {
                    value = (T)arg;
                    return true;
                }

                value = default;
                return false;
            }
            else
            {
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Makes the same checks as GetArg, with the same results.
        /// </summary>
        public static bool TryGetArg<T>(this IReadOnlyDictionary<string, object> args, string key, out T value)
        {
            if (args.TryGetValue(key, out var arg))
            {
                if (arg is T)
                {
                    value = (T)arg;
                    return true;
                }

                value = default;
                return false;
            }
            else
            {
                value = default;
                return false;
            }
        }
    }
}
