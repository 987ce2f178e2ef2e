/*
 * Turns problems met while reading and writing binarytree_language files into
 * SerializationMessages in a SerializationResult. Each public method picks a message kind (Error,
 * Warning or Info) and a resource name, and passes its own values as format arguments to one of
 * two private AddMessage overloads. The reader overload finds line and column from the XmlReader;
 * the result overload takes them from its caller, from a Moniker's recorded position, or as 0 and
 * 0. Every text is looked up in the domain model's singleton resource manager.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// The messages of the binarytree_language serializers: each goes into the SerializationResult with its file, line and column;
	/// an error makes the result Failed, a warning does not. The texts are the domain model's resources of the same names.
	/// </summary>
	public static class binarytree_languageSerializationBehaviorSerializationMessages
	{
		#region Resources
		/// <summary>
		/// Resources holding the message texts.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			// The debugger steps over this getter instead of into it.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return binarytree_languageDomainModel.SingletonResourceManager;
			}
		}

		/// <summary>
		/// Looks the text up for the current UI culture, then fills its placeholders in order, so
		/// args[0] goes to {0}, formatting numbers and versions with the current culture.
		/// </summary>
		private static void AddMessage(SerializationResult serializationResult, string location, int line, int column, SerializationMessageKind kind, string messageName, params object[] args)
		{
			string text = string.Format(CultureInfo.CurrentCulture, ResourceManager.GetString(messageName, CultureInfo.CurrentUICulture), args);
			serializationResult.AddMessage(new SerializationMessage(kind, text, location, line, column));
		}

		/// <summary>
		/// When the reader does not implement IXmlLineInfo, line and column are both 0, but the
		/// message still carries the file location from the context.
		/// </summary>
		private static void AddMessage(SerializationContext serializationContext, XmlReader reader, SerializationMessageKind kind, string messageName, params object[] args)
		{
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			AddMessage(serializationContext.Result, serializationContext.Location, lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0, kind, messageName, args);
		}
		#endregion

		#region Reading
		public static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
			// LocalName is the element name without its namespace prefix.
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "UnexpectedXmlElement", reader.LocalName);
		}

		public static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			// Only the type's short Name goes into the text, with the raw value read from the
			// file.
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "InvalidPropertyValue", propertyName, propertyType.Name, value);
		}

		public static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			// Takes the same arguments as InvalidPropertyValue but is only a warning.
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "IgnoredPropertyValue", propertyName, propertyType.Name, value);
		}

		public static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "MissingMoniker", monikerAttributeName);
		}

		public static void MissingId(SerializationContext serializationContext, XmlReader reader, Guid newId)
		{
			// The new Guid goes into the message text so the element can be traced.
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "MissingId", newId);
		}

		public static void DanglingRelationship(SerializationContext serializationContext, XmlReader reader, string relationshipName)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "DanglingRelationship", relationshipName);
		}

		public static void ExpectingShortFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "ExpectingShortFormRelationship", relationshipType.Name);
		}

		public static void VersionMismatch(SerializationContext serializationContext, XmlReader reader, Version expectedVersion, Version actualVersion)
		{
			// One of only four Error kinds here, with InvalidPropertyValue, UnresolvedMoniker and
			// CannotMonikerizeElement.
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "VersionMismatch", expectedVersion, actualVersion);
		}
		#endregion

		#region Monikers
		/// <summary>
		/// Monikers are resolved after the file has been read (ResolveMonikers runs after
		/// ReadRootElement), so the position is taken from the moniker rather than from a reader.
		/// </summary>
		public static void UnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			AddMessage(serializationResult, moniker.Location, moniker.Line, moniker.Column, SerializationMessageKind.Error, "UnresolvedMoniker", moniker);
		}

		/// <summary>
		/// There is no reader here, so line and column are 0; both elements are named through
		/// SerializationUtilities.GetElementName.
		/// </summary>
		public static void AmbiguousMoniker(SerializationContext serializationContext, string moniker, ModelElement element1, ModelElement element2)
		{
			AddMessage(serializationContext.Result, serializationContext.Location, 0, 0, SerializationMessageKind.Warning, "AmbiguousMoniker", moniker, SerializationUtilities.GetElementName(element1), SerializationUtilities.GetElementName(element2));
		}

		public static void MonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			AddMessage(serializationResult, moniker.Location, moniker.Line, moniker.Column, SerializationMessageKind.Warning, "MonikerResolvedToDuplicateLink", moniker);
		}

		/// <summary>
		/// Reported at the file's location with line and column 0, as an Error.
		/// </summary>
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string domainClassName)
		{
			AddMessage(serializationContext.Result, serializationContext.Location, 0, 0, SerializationMessageKind.Error, "CannotMonikerizeElement", domainClassName);
		}
		#endregion

		#region Schemas
		public static void NoSchema(SerializationContext serializationContext, XmlReader reader, string targetNamespace)
		{
			// The only Info message in this class.
			AddMessage(serializationContext, reader, SerializationMessageKind.Info, "NoSchema", targetNamespace);
		}

		public static void AmbiguousSchema(SerializationContext serializationContext, XmlReader reader, string targetNamespace, string usedSchema)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "AmbiguousSchema", targetNamespace, usedSchema);
		}

		/// <summary>
		/// The validator's own message is passed in as the single format argument.
		/// </summary>
		public static void SchemaValidationError(SerializationContext serializationContext, XmlReader reader, string message)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "SchemaValidationError", message);
		}
		#endregion
	}
}
