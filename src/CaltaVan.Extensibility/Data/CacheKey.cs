/*
 * Builds a string cache key from an intercepted method call: return type, declaring type and
 * method name, then each argument as its parameter type and a rendered value. Values are rendered
 * recursively, with null checked first, then types marked with CacheKeyAttribute, then
 * enumerables, then everything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data
{
    public static class CacheKey
    {
        public static String GetKey(Concern concern)
        {
            StringBuilder key = new StringBuilder();

            var methodInfo = concern.ComponentMethod;
            var parameters = methodInfo.GetParameters();

            // Format arguments are reordered so the return type comes first, as in "System.String
            // Ns.Repo.Find(System.Int32='5',System.String=null)".
            key.AppendFormat("{2} {0}.{1}", methodInfo.DeclaringType, methodInfo.Name, methodInfo.ReturnType);
            key.Append("(");
            var values = concern.Arguments().ToArray();
            for (int i = 0; i < values.Count(); i++)
            {
                if (i > 0)
                {
                    key.Append(",");
                }
                key.AppendFormat("{0}={1}", values[i].Parameter.ParameterType, CacheKey.ExtractValue(values[i].Value));
            }
            key.Append(")");

            return key.ToString();
        }

        private static String ExtractValue(Object o)
        {
            if (ReferenceEquals(o, null))
            {
                return "null";
            }

            // The attribute is looked up on the value's runtime type; if its CacheKeyType
            // activates to an ICacheKey, that object alone renders the value, otherwise the value
            // falls through to the rules below.
            var att = (CacheKeyAttribute)Attribute.GetCustomAttribute(o.GetType(), typeof(CacheKeyAttribute));
            if (!ReferenceEquals(att, null))
            {
                var c = TypeActivator.Create(att.CacheKeyType) as ICacheKey;
                if (!ReferenceEquals(c, null))
                {
                    return c.GetKey(o);
                }
            }

            // Strings are enumerable too, so a string renders character by character, e.g. "ab"
            // becomes ['a','b']; an empty enumerable renders as [].
            System.Collections.IEnumerable e = o as System.Collections.IEnumerable;
            if (e != null)
            {
                StringBuilder s = new StringBuilder();
                s.Append("[");
                foreach (Object m in e)
                {
                    // The builder already holds "[", so a comma goes only before the second and
                    // later items, as in "['a','b']".
                    if (s.Length > 1)
                    {
                        s.Append(",");
                    }
                    s.Append(CacheKey.ExtractValue(m));
                }
                s.Append("]");
                return s.ToString();
            }

            // Single quotes inside the text get a backslash so they cannot end the quoted value
            // early, e.g. it's becomes 'it\'s'.
            return String.Format("'{0}'", o.ToString().Replace("'", "\\'"));
        }
    }
}
