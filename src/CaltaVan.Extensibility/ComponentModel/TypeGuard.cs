/*
 * Converts arbitrary values to a requested type and returns a default value or false instead of
 * throwing. Every typed Cast and TryCast overload funnels into TryCast(Type, object, CultureInfo,
 * out object). That method tries, in turn, an exact type match, the type's TypeConverter,
 * Convert.ChangeType, Guid parsing from a string, and finally the underlying type of a Nullable.
 * Culture defaults to the invariant culture. Each helper catches its own exceptions and replaces
 * the value only on success, so a failed attempt leaves the original value for the next one.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CaltaVan.Extensibility.ComponentModel
{
    public static class TypeGuard
    {
        public static TType Cast<TType>(object value)
        {
            return Cast<TType>(value, default(TType));
        }

        public static TType Cast<TType>(object value, TType defaultValue)
        {
            return Cast(value, defaultValue, null);
        }

        /// <summary>
        /// Example: Cast&lt;int&gt;("42") returns 42 through the int converter.
        /// Cast&lt;int&gt;("abc", -1) fails at every step and returns -1.
        /// </summary>
        public static TType Cast<TType>(object value, TType defaultValue, CultureInfo culture)
        {
            // Null and DBNull both yield defaultValue here. The core TryCast treats only null
            // specially, so DBNull reaches the converters.
            if (IsNull(value))
            {
                return defaultValue;
            }

            TType result;
            if (TryCast(value, culture, out result))
            {
                return result;
            }

            return defaultValue;
        }

        public static bool TryCast<TType>(object value, out TType result)
        {
            return TryCast(value, null, out result);
        }

        public static bool TryCast(Type resultType, object value, out object result)
        {
            return TryCast(resultType, value, null, out result);
        }

        /// <summary>
        /// Null input always fails with a null result, whatever the target type is.
        /// </summary>
        public static bool TryCast(Type resultType, object value, CultureInfo culture, out object result)
        {
            if (object.ReferenceEquals(value, null))
            {
                result = null;
                return false;
            }

            // An exact type match returns the value untouched. A derived type does not match here
            // and goes on through the converters.
            if (resultType == value.GetType())
            {
                result = value;
                return true;
            }

            culture = culture ?? CultureInfo.InvariantCulture;

            if (TryTypeConverter(resultType, ref value, culture))
            {
                result = value;
                return true;
            }

            if (TryChangeType(resultType, ref value, culture))
            {
                result = value;
                return true;
            }

            // Reached when neither the converter nor ChangeType accepted the value.
            if (TryGuid(resultType, ref value))
            {
                result = value;
                return true;
            }

            // For a Nullable target, this retries the same three steps against the underlying
            // type.
            if (TryNullableType(resultType, ref value, culture))
            {
                result = value;
                return true;
            }

            result = null;
            return false;
        }

        public static bool TryCast<TType>(object value, CultureInfo culture, out TType result)
        {
            // value is reused as the out slot, so the converted result replaces the input before
            // the cast to TType.
            if (TryCast(typeof(TType), value, culture, out value))
            {
                result = (TType) value;
                return true;
            }
            else
            {
                result = default(TType);
                return false;
            }
        }

        /// <summary>
        /// DBNull counts as null alongside a real null reference.
        /// </summary>
        public static bool IsNull(object value)
        {
            return value == null || DBNull.Value.Equals(value);
        }

        static bool TryTypeConverter(Type type, ref object value, CultureInfo culture)
        {
            try
            {
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                // ConvertFrom throws when the converter cannot handle the source type or text, and
                // the catch turns that into false.
                value = converter.ConvertFrom(null, culture, value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        static bool TryChangeType(Type type, ref object value, CultureInfo culture)
        {
            try
            {
                // A value that is not IConvertible is left unchanged, and succeeds only when it
                // already is of the type.
                IConvertible convertible = value as IConvertible;
                if (convertible != null)
                {
                    value = Convert.ChangeType(value, type, culture);
                    return true;
                }
                return type.IsInstanceOfType(value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false for any type that is not Nullable of exactly one type argument.
        /// </summary>
        static bool TryNullableType(Type type, ref object value, CultureInfo culture)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                Type[] types = type.GetGenericArguments();
                if (types != null && types.Length == 1)
                {
                    Type underlyingType = types[0];

                    if (TryTypeConverter(underlyingType, ref value, culture))
                    {
                        return true;
                    }

                    if (TryChangeType(underlyingType, ref value, culture))
                    {
                        return true;
                    }

                    if (TryGuid(underlyingType, ref value))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies only when the target is Guid and the value is a string. A malformed string is
        /// swallowed and reported as false.
        /// </summary>
        static bool TryGuid(Type type, ref object value)
        {
            if (type == typeof(Guid) && value is string)
            {
                try
                {
                    value = new Guid((string) value);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }
    }
}
