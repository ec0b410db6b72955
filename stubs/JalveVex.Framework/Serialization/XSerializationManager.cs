// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace JalveVex.Framework.Serialization
{
	/// <summary>
	/// Writes and reads object graphs as XML: the root element is "root"; every object element
	/// has type="full type name"; objects held by properties (and the root) also get id="n".
	/// Simple [XSerializable] properties are attributes (invariant TypeConverter text, omitted when
	/// equal to [DefaultValue]); object properties are child elements named after the property;
	/// IList entries are &lt;Item&gt; children. Read-only properties are filled in place.
	/// </summary>
	public static class XSerializationManager
	{
		static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

		public static void Write(object graph, Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding.Unicode;
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
				Write(graph, writer);
		}

		public static void Write(object graph, TextWriter textWriter)
		{
			using (XmlWriter writer = XmlWriter.Create(textWriter))
				Write(graph, writer);
		}

		static void Write(object graph, XmlWriter writer)
		{
			int id = 0;
			writer.WriteStartDocument(true);
			WriteObject(writer, "root", graph, true, ref id);
			writer.WriteEndDocument();
			writer.Flush();
		}

		public static object Read(string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			return ReadObject(document.DocumentElement, null);
		}

		public static object Read(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			return ReadObject(document.DocumentElement, null);
		}

		public static object Read(TextReader reader)
		{
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			return ReadObject(document.DocumentElement, null);
		}

		static void WriteObject(XmlWriter writer, string elementName, object value, bool withId, ref int id)
		{
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString("type", value.GetType().FullName);
			if (withId)
				writer.WriteAttributeString("id", (++id).ToString(invariant));
			List<PropertyInfo> properties = GetProperties(value.GetType());
			foreach (PropertyInfo property in properties)
				if (IsSimple(property.PropertyType))
				{
					object propertyValue = property.GetValue(value, null);
					if (propertyValue != null && !IsDefault(value, property, propertyValue))
						writer.WriteAttributeString(property.Name, ToText(propertyValue));
				}
			foreach (PropertyInfo property in properties)
				if (!IsSimple(property.PropertyType))
				{
					object propertyValue = property.GetValue(value, null);
					if (propertyValue != null && !IsDefault(value, property, propertyValue))
						WriteObject(writer, property.Name, propertyValue, true, ref id);
				}
			if (value is IList)
				foreach (object item in (IList)value)
					WriteObject(writer, "Item", item, false, ref id);
			writer.WriteEndElement();
		}

		static object ReadObject(XmlElement element, object target)
		{
			if (target == null)
				target = Activator.CreateInstance(ResolveType(element.GetAttribute("type")), true);
			Type type = target.GetType();
			// Set twice: a setter may check another attribute that comes after it (RoundedRectangle.Radius against
			// Size, SliderBase.Value against MinLimit and MaxLimit).
			for (int pass = 0; pass < 2; pass++)
				foreach (XmlAttribute attribute in element.Attributes)
				{
					if (attribute.Name == "type" || attribute.Name == "id")
						continue;
					PropertyInfo property = FindProperty(type, attribute.Name);
					property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value), null);
				}
			IList list = target as IList;
			if (list != null)
				list.Clear();
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				if (child.Name == "Item" && list != null)
				{
					list.Add(ReadObject(child, null));
					continue;
				}
				PropertyInfo property = FindProperty(type, child.Name);
				object current = property.GetValue(target, null);
				if (current is IList || (current != null && property.GetSetMethod() == null))
					ReadObject(child, current);
				else
					property.SetValue(target, ReadObject(child, null), null);
			}
			return target;
		}

		/// <summary>
		/// Public instance [XSerializable] properties, the most derived one per name.
		/// </summary>
		static List<PropertyInfo> GetProperties(Type type)
		{
			List<PropertyInfo> result = new List<PropertyInfo>();
			List<string> names = new List<string>();
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (names.Contains(property.Name) || property.GetIndexParameters().Length > 0)
					continue;
				names.Add(property.Name);
				if (Attribute.IsDefined(property, typeof(XSerializableAttribute), true))
					result.Add(property);
			}
			return result;
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			foreach (PropertyInfo property in GetProperties(type))
				if (property.Name == name)
					return property;
			throw new XmlException("Type " + type.FullName + " has no serializable property " + name);
		}

		static bool IsSimple(Type type)
		{
			if (typeof(IList).IsAssignableFrom(type))
				return false;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				return true;
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			return converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string));
		}

		/// <summary>
		/// A ShouldSerialize method of the property (of any visibility) decides first, then [DefaultValue].
		/// </summary>
		static bool IsDefault(object owner, PropertyInfo property, object value)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo shouldSerialize = type.GetMethod("ShouldSerialize" + property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (shouldSerialize != null)
					return !(bool)shouldSerialize.Invoke(owner, null);
			}
			DefaultValueAttribute attribute = (DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute), true);
			return attribute != null && Equals(attribute.Value, value);
		}

		static string ToText(object value)
		{
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is double)
				return ((double)value).ToString("R", invariant);
			if (value is float)
				return ((float)value).ToString("R", invariant);
			return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
		}

		static Type ResolveType(string name)
		{
			Type type = Type.GetType(name);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (type == null)
					type = assembly.GetType(name);
			if (type == null)
				throw new XmlException("Unknown type " + name);
			return type;
		}
	}
}
