/*
 * Reads a named query string value from the current request and converts it with
 * TypeGuard.TryCast. Every overload funnels into the non-generic TryCast. The Cast overloads
 * either throw QueryStringGuardException or return a supplied default when conversion fails. The
 * TryCast overloads report success as a bool.
 */
using System;
using System.Web;
using CaltaVan.Extensibility.ComponentModel;

namespace CaltaVan.Extensibility.Web
{
    public static class QueryStringGuard
    {
        public static TType Cast<TType>(string name)
        {
            return (TType)Cast(typeof(TType), name);
        }

        public static object Cast(Type targetType, string name)
        {
            object result;

            // Failure covers both a missing parameter and one whose text does not convert to the
            // target type.
            if (!TryCast(targetType, name, out result))
                throw new QueryStringGuardException(string.Format("Query string parameter '{0}' was expected of type '{1}'.", name, targetType));

            return result;
        }

        public static TType Cast<TType>(string name, TType defaultValue)
        {
            TType result;

            if (TryCast<TType>(name, out result))
                return result;

            return defaultValue;
        }

        public static bool TryCast(Type targetType, string name, out object result)
        {
            HttpRequest request = HttpContext.Current.Request;
            // A missing parameter yields null, which is handed to TypeGuard.TryCast unchanged.
            var value = request.QueryString[name];

            return TypeGuard.TryCast(targetType, value, out result);
        }

        public static bool TryCast<TType>(string name, out TType result)
        {
            object value;
            var converted = TryCast(typeof(TType), name, out value);

            if(converted)
            {
                // The converted object is unboxed or cast back to TType.
                result = (TType)value;
                return true;
            }

            // On failure the out value is default(TType), for example 0 for int.
            result = default(TType);
            return false;
        }
    }
}
