// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling
{
	public enum SerializationMessageKind { Info, Warning, Error }

	public class SerializationMessage
	{
		public SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
		{
			Kind = kind;
			Message = message;
			Location = location;
			Line = line;
			Column = column;
		}

		public SerializationMessageKind Kind { get; private set; }
		public string Message { get; private set; }
		public string Location { get; private set; }
		public int Line { get; private set; }
		public int Column { get; private set; }
		public override string ToString() { return string.Format("{0}({1},{2}): {3}: {4}", Location, Line, Column, Kind, Message); }
	}

	// The messages of a load or save; an error makes it Failed.
	public class SerializationResult : IEnumerable<SerializationMessage>
	{
		private readonly List<SerializationMessage> messages = new List<SerializationMessage>();

		public bool Failed { get; private set; }

		public void AddMessage(SerializationMessage message)
		{
			messages.Add(message);
			if (message.Kind == SerializationMessageKind.Error) Failed = true;
		}

		public IEnumerator<SerializationMessage> GetEnumerator() { return messages.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class SerializationException : Exception
	{
		public SerializationException(SerializationResult serializationResult)
			: base(string.Join(Environment.NewLine, serializationResult.Select(m => m.ToString())))
		{
		}
	}

	public class SerializationContext
	{
		public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
		{
			Directory = directory;
			Location = location;
			Result = result;
		}

		public DomainXmlSerializerDirectory Directory { get; private set; }
		public string Location { get; private set; }
		public SerializationResult Result { get; private set; }
	}

	public class RootElementSettings
	{
		public string SchemaTargetNamespace { get; set; }
		public Version Version { get; set; }
	}

	public interface ISchemaResolver
	{
		IList<string> ResolveSchema(string targetNamespace);
	}

	public class DomainXmlSerializerDirectoryEntry
	{
		public DomainXmlSerializerDirectoryEntry(Guid domainClassId, Type serializerType)
		{
			DomainClassId = domainClassId;
			SerializerType = serializerType;
		}

		public Guid DomainClassId { get; private set; }
		public Type SerializerType { get; private set; }
	}

	public abstract class DomainXmlSerializationBehavior
	{
		public abstract ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers { get; }
	}

	// The serializers of the loaded behaviors, one instance per domain class.
	public class DomainXmlSerializerDirectory
	{
		private readonly Dictionary<Guid, Type> types = new Dictionary<Guid, Type>();
		private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();

		public void AddBehavior(DomainXmlSerializationBehavior behavior)
		{
			foreach (DomainXmlSerializerDirectoryEntry entry in behavior.AllSerializers) types[entry.DomainClassId] = entry.SerializerType;
		}

		public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
		{
			DomainClassXmlSerializer serializer;
			Type type;
			if (!serializers.TryGetValue(domainClassId, out serializer) && types.TryGetValue(domainClassId, out type))
			{
				serializers[domainClassId] = serializer = (DomainClassXmlSerializer)Activator.CreateInstance(type);
			}
			return serializer;
		}

		// The domain class whose serializer writes tagName as its XML tag (or moniker tag); Guid.Empty if none.
		internal Guid FindDomainClassId(string tagName, bool moniker)
		{
			return types.Keys.FirstOrDefault(id => (moniker ? GetSerializer(id).MonikerTagName : GetSerializer(id).XmlTagName) == tagName);
		}
	}

	public abstract class DomainClassXmlSerializer
	{
		public abstract string XmlTagName { get; }
		public abstract string MonikerTagName { get; }
		public abstract string MonikerAttributeName { get; }

		public abstract void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader);
		public abstract ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);
		protected abstract ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);
		public abstract Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition);
		protected abstract Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition);
		public abstract void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer);
		public abstract void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings);
		public abstract string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element);
		public abstract string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element);

		public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Write(serializationContext, element, writer, null);
		}

		public virtual void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
		{
			Read(serializationContext, element, reader);
		}

		public virtual void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Write(serializationContext, element, writer, new RootElementSettings());
		}
	}

	public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
	{
		public abstract ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition);
		public abstract bool SerializesId { get; }
		public abstract bool UsesFullForm { get; }

		public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			throw new NotSupportedException();
		}

		public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			throw new NotSupportedException();
		}
	}

	public static class SerializationUtilities
	{
		// Moves past the current element (or end tag) to the next element or end tag.
		public static void Skip(XmlReader reader)
		{
			reader.Skip();
			ToElementOrEnd(reader);
		}

		public static void SkipToFirstChild(XmlReader reader)
		{
			// A reader wrapped around one already on the element (the schema-validating one) first reads that element.
			if (reader.ReadState == ReadState.Initial) reader.Read();
			reader.Read();
			ToElementOrEnd(reader);
		}

		private static void ToElementOrEnd(XmlReader reader)
		{
			while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement) reader.Read();
		}

		/// <summary>
		/// This stub returns the string unchanged, whereas the SDK's UnescapeXmlString turns XML
		/// escape sequences back into the characters they stand for.
		/// </summary>
		public static string UnescapeXmlString(string value)
		{
			return value;
		}

		public static bool TryGetValue<T>(string serializedValue, out T value)
		{
			try
			{
				value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(serializedValue);
				return true;
			}
			catch (Exception)
			{
				value = default(T);
				return false;
			}
		}

		public static string GetString<T>(SerializationContext serializationContext, T value)
		{
			return TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
		}

		public static string GetElementName(ModelElement element)
		{
			return DomainClassInfo.HasNameProperty(element) ? DomainClassInfo.GetName(element) : element.GetDomainClass().Name;
		}
	}
}

// The generated serializers import this namespace; nothing of it is called.
namespace Microsoft.VisualStudio.Modeling.Diagnostics
{
	internal static class NamespaceHolder { }
}
