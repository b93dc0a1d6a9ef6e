using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;

namespace CaltaVan.Web.Common
{
	public class DataBinderGuard
	{
		/// <summary>
		/// 	Gets the typed result from the given expression. If the <paramref name="expression" /> result is
		/// 	null or DBNull, returns <see langword="default" />(T). Otherwise, returns the typed instance of
		/// 	the expression result or the <see langword="default" />(T).
		/// </summary>
		/// <typeparam name="T"> The expected type of the expression result </typeparam>
		/// <param name="container"> The container </param>
		/// <param name="expression"> The expression </param>
		/// <returns> The typed result </returns>
		public static T Eval<T>(object container, string expression)
		{
			return Eval(container, expression, default(T));
		}

		/// <summary>
		/// 	Gets the typed result from the given expression. If the <paramref name="expression" /> result is
		/// 	null or DBNull, returns the <paramref name="defaultValue" />. Otherwise, returns the typed
		/// 	instance of the result or the <paramref name="defaultValue" />.
		/// </summary>
		/// <typeparam name="T"> The expected type of the expression result </typeparam>
		/// <param name="container"> The container </param>
		/// <param name="expression"> The expression </param>
		/// <param name="defaultValue"> The default value </param>
		/// <returns> The typed result </returns>
		public static T Eval<T>(object container, string expression, T defaultValue)
		{
			var value = DataBinder.Eval(container, expression);
			// DBNull is what data rows hold for database nulls, so it is treated the same as null.
			if (value == null || DBNull.Value.Equals(value))
			{
				return defaultValue;
			}

			var type = value.GetType();
			// Exact type match only; a subclass or nullable target falls through to conversion.
			if (type == typeof(T))
			{
				return (T)value;
			}

			try
			{
				// The converter is taken from the source type and asked to convert to T, so it
				// must support that direction.
				var converter = TypeDescriptor.GetConverter(type);
				return (T)converter.ConvertTo(value, typeof(T));
			}
			catch
			{
				try
				{
					var conv = value as IConvertible;
					if (conv != null)
					{
						// Invariant culture keeps parsing of numbers and dates independent of the
						// request thread's culture, e.g. "1.5" stays 1.5. A nullable T takes its
						// underlying type, whose boxed value casts to T.
						return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
					}
					// Last resort is a plain cast, which works for reference types assignable to
					// T.
					return (T)value;
				}
				catch
				{
					// Every failed conversion ends in defaultValue, so bad data is silently
					// replaced, never reported.
					return defaultValue;
				}
			}
		}
	}
}
