using System;
using System.ComponentModel;
using System.Web;

namespace CaltaVan.Web.Common
{
	[Serializable]
	public class QueryStringGuardException : Exception
	{
		/// <summary>
		/// Carries only a message; the name of the missing parameter is formatted into it by the
		/// caller.
		/// </summary>
		public QueryStringGuardException(string message)
			: base(message)
		{
		}
	}

	public sealed class QueryStringGuard
	{
		/// <summary>
		/// 	Determines whether the specified query string exists.
		/// </summary>
		/// <typeparam name="T"> Data type of the query string value <typeparamref name="T" />. </typeparam>
		/// <param name="name"> The name. </param>
		/// <returns> Returns true if the specified query string exists. </returns>
		public static bool Exists<T>(string name)
		{
			// HttpContext.Current is null outside a request, so calling this off a request thread
			// throws here.
			HttpRequest request = HttpContext.Current.Request;
			var requestSegment = request.QueryString[name];

			// A parameter present with an empty value counts as absent.
			if (string.IsNullOrEmpty(requestSegment))
			{
				return false;
			}

			try
			{
				// confirm the requestSegment is the correct data type
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

				// The converted value is discarded; conversion only tests that the text parses as
				// T, and any failure means false.
				T value = (T)converter.ConvertFromString(requestSegment);

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 	Gets the safe value of the given query string.
		/// </summary>
		/// <typeparam name="T"> Data type of the query string value <typeparamref name="T" />. </typeparam>
		/// <param name="name"> The name. </param>
		/// <returns> returns data from built in <see cref="System.ComponentModel.TypeConverter" />. </returns>
		public static T GetSafeValue<T>(string name)
		{
			HttpRequest request = HttpContext.Current.Request;
			var requestSegment = request.QueryString[name];

			if (string.IsNullOrEmpty(requestSegment))
			{
				// Missing or empty values throw here rather than returning default(T), so callers
				// can tell "absent" from "zero".
				throw new QueryStringGuardException(
					string.Format("Query string parameter '{0}' was expected.", name));
			}

			// confirm the requestSegment is the correct data type
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

			// Unlike Exists, conversion errors are not caught and reach the caller as the
			// converter's own exception.
			return (T)converter.ConvertFromString(requestSegment);
		}
	}
}
