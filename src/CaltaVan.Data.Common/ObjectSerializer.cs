using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;


namespace CaltaVan.Data.Common
{
    /// <summary>
    /// Converts n Object to and from a Base64 string.
    /// </summary>
    /// <remarks>http://www.aspalliance.com/archive.aspx?a=357&amp;p=RSS&amp;num=24</remarks>
    public static class ObjectSerializer
    {
        /// <summary>
        /// Serializes an object into a Base 64 string.
        /// </summary>
        /// <remarks>Useful for storing an object within view state which significantly reduces the size of the hidden form field.</remarks>
        /// <param name="o">Object to be serialized.</param>
        /// <returns>Base 64 string representation of the object</returns>
        public static string ToBase64String(object o)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // serialize the items into a memory stream
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, o);

                // return the base 64 string
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Deserializes an object from an Base 64 string.
        /// </summary>
        /// <remarks>Any serializable type is read: a string a client can change takes the typed overloads.</remarks>
        /// <param name="value">Base 64 string representation of the object.</param>
        /// <returns>Deserialized object.</returns>
        public static object FromBase64String(string value)
        {
            return FromBase64String(value, null);
        }

        /// <summary>
        /// Deserializes an object of the given type from a Base 64 string.
        /// </summary>
        /// <remarks>Only the type and the types of its serialized fields are read, so a changed string can't have other types created.</remarks>
        /// <param name="value">Base 64 string representation of the object.</param>
        /// <param name="type">The type.</param>
        /// <returns>Deserialized object.</returns>
        public static object FromBase64String(string value, Type type)
        {
            BinaryFormatter bf = new BinaryFormatter();
            if (type != null)
            {
                bf.Binder = new ExpectedTypeBinder(type);
            }
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(value)))
            {
                return bf.Deserialize(ms);
            }
        }


        /// <summary>
        /// Deserializes an object from a Base 64 string
        /// </summary>
        /// <typeparam name="T">Base Type</typeparam>
        /// <param name="value">Base 64 string representation of the object.</param>
        /// <returns></returns>
        public static T FromBase64String<T>(string value)
        {
            return (T)FromBase64String(value, typeof(T));
        }

        /// <summary>
        /// Serializes the object into an XML string.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public static string ToXml(object o)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(o.GetType());
            StringWriter textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, o);
            return textWriter.ToString();
        }

        /// <summary>
        /// Deserializes an object from an XML string.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">The object's XML string representation.</param>
        /// <returns></returns>
        public static T FromXml<T>(string xml)
        {
            return (T)FromXml(xml, typeof(T));
        }


        /// <summary>
        /// Deserializes an object from an XML string.
        /// </summary>
        /// <param name="xml">The XML string.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static object FromXml(string xml, Type type)
        {
            XmlSerializer ser = new XmlSerializer(type);
            StringReader sr = new StringReader(xml);



            return ser.Deserialize(sr);
        }


        /// <summary>
        /// Deep copy of an object.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static object Clone(object o, Type type)
        {
            return FromXml(ToXml(o), type);
        }


        /// <summary>
        /// Deep copy of an object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public static T Clone<T>(object o)
        {
            return (T)Clone(o, typeof(T));

        }


        /// <summary>
        /// Binds only the expected type and the types that its serialized fields, base types,
        /// element types and generic arguments declare.
        /// </summary>
        private sealed class ExpectedTypeBinder : SerializationBinder
        {
            private readonly HashSet<Type> _types = new HashSet<Type>();

            public ExpectedTypeBinder(Type type)
            {
                Add(type);
            }

            private void Add(Type type)
            {
                if (type == null || !_types.Add(type))
                {
                    return;
                }

                Add(type.BaseType);
                Add(type.GetElementType());
                foreach (Type argument in type.GetGenericArguments())
                {
                    Add(argument);
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsNotSerialized)
                    {
                        Add(field.FieldType);
                    }
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !_types.Contains(type))
                {
                    throw new SerializationException("Unexpected type: " + typeName);
                }

                return type;
            }
        }




    }
}
