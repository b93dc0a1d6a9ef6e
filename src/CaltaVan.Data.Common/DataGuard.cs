using System;
using System.Linq;
using System.Globalization;
using System.ComponentModel;

namespace CaltaVan.Data.Common
{
    /// <summary>
    /// Defensive data methods
    /// </summary>
    public static class DataGuard
    {
        /// <summary>
        /// Gets the safe value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static T GetSafeValue<T>(Object value)
        {
            return GetSafeValue<T>(value, default(T));
        }

        /// <summary>
        /// Trys the type converter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        private static bool TryTypeConverter(Type type, ref object value, CultureInfo culture)
        {
            try
            {
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                value = converter.ConvertFrom(null, culture, value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether this instance [can change type] the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        private static bool TryChangeType(Type type, ref object value, CultureInfo culture)
        {
            try
            {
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
        /// Determines whether the value can be converted by Nullable Generics.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        private static bool TryNullableType(Type type, ref object value, CultureInfo culture)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                Type[] genericArgTypes = type.GetGenericArguments();

                if (genericArgTypes != null && genericArgTypes.Length == 1)
                {
                    // Is one type argument, so it should be a generic Nullable<T>
                    Type realType = genericArgTypes[0]; // base, actual type of number, e.g. Int32, Double, Decimal

                    // 1: See if the base type can be type converted
                    if (TryTypeConverter(realType, ref value, culture))
                    {
                        return true;
                    }
                    // 2: See if the base type can be changed to the type
                    else if (TryChangeType(realType, ref value, culture))
                    {
                        return true;
                    }
                    // 3: Check to see if the base is a guid and value is a string guid
                    else if (TryGuid(realType, ref value))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the base type is a guild and the value is a valid guid.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static bool TryGuid(Type type, ref object value)
        {
            if (type == typeof(Guid) && value is String)
            {
                try
                {
                    value = new Guid(value as string);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the safe value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value from the database.</param>
        /// <param name="defaultValue">A default value of the requested type.</param>
        /// <returns></returns>
        public static T GetSafeValue<T>(Object value, T defaultValue)
        {
            return GetSafeValue<T>(value, defaultValue, null);
        }


        /// <summary>
        /// Gets the safe value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public static T GetSafeValue<T>(Object value, T defaultValue, CultureInfo culture)
        {
            if (IsNull(value))
            {
                return defaultValue;
            }

            Type type = value.GetType();
            Type t = typeof(T);

            // Already the requested type, short circuit
            if (type == t)
            {
                return (T)value;
            }

            culture = culture ?? CultureInfo.CurrentCulture;


            if (TryTypeConverter(t, ref value, culture))
            {
                return (T)value;
            }
            else if (TryChangeType(t, ref value, culture))
            {
                return (T)value;
            }
            else if (TryGuid(t, ref value))
            {
                return (T)value;
            }
            else if (TryNullableType(t, ref value, culture))
            {
                return (T)value;
            }

            return defaultValue;


        }

        /// <summary>
        /// Determines whether the specified value is null or a DBNull.Value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static bool IsNull(object value)
        {
            return value == null || DBNull.Value.Equals(value);
        }
    }
}
