using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Diagnostics = System.Diagnostics;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Domain Class XMLSerializer for InternalShape.
	/// </summary>
	public class InternalShapeSerializer : NodeShapeSerializer
	{
		/// <summary>
		/// Built lazily on the first tag that is not this class's own, then cached for the life of
		/// this serializer instance. Element tags and moniker tags are kept in separate tables
		/// because the two tables admit different descendants.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor

		/// <summary>
		/// InternalShapeSerializer Constructor
		/// </summary>
		public InternalShapeSerializer()
		{
		}

		#region XmlTagName

		/// <summary>
		/// The XmlTagName for this element. (Replace with the overridden version to specify a different name.)
		/// </summary>
		public override string XmlTagName
		{
			// Renaming this tag stops files that were written with the old tag from matching in
			// TryCreateInstance.
			[Diagnostics.DebuggerStepThrough] get { return "internalShape"; }
		}

		#endregion

		#region MonikerTagName

		/// <summary>
		/// XmlTagName for an element moniker. (Replace with the overridden version to specify a different name.)
		/// </summary>
		public override string MonikerTagName
		{
			[Diagnostics.DebuggerStepThrough] get { return "internalShapeMoniker"; }
		}

		#endregion

		#region MonikerAttributeName

		/// <summary>
		/// Attribute name for an element moniker. (Replace with the overridden version to specify a different name.)
		/// </summary>
		public override string MonikerAttributeName
		{
			// The same attribute name carries the Guid both on the element itself and on its
			// monikers.
			[Diagnostics.DebuggerStepThrough] get { return "Id"; }
		}

		#endregion

		#endregion

		#region From XML to model

		#region Read

		/// <summary>
		/// Read an InternalShape. The content of the element has already been read
		/// by the default context implementation. This gets the property values
		/// from the Xml element as attributes and reads any child elements using the
		/// context ReadElement function. It is not intended that this implementation
		/// would be overridden. The ReadXml implementation will call the ReadIntoElement
		/// function to read child elements.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Safety Checks

			Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Diagnostics.Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			#endregion

			// extract all common properties to attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Children are read only if reading the attributes succeeded. The Skip at the end
			// still runs, so the reader leaves this element in either case.
			if (!serializationContext.Result.Failed)
			{
				// An empty element has no children, so it goes straight to the final Skip.
				if (!reader.IsEmptyElement)
				{
					// We know we don't have content, just child elements so use SkipToFirstChild 
					// rather than SkipToElementContent for performance.
					SerializationUtilities.SkipToFirstChild(reader);
					// The loop ends at the first node that is not an element, normally this
					// element's end tag, or as soon as any step records a failure.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							// Warn and skip this element.
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the element that ReadElements left in place is what moves
							// the reader forward. Without this skip the loop would meet the same
							// node again.
							SerializationUtilities.Skip(reader);	
						}
					}
				}
			}

			// Get rid of the rest of the content for this element. On exit from this function, 
			// the reader should be on the next sibling element.
			SerializationUtilities.Skip(reader);
		}

		#endregion

		#region TryCreateInstance

		/// <summary>
		/// Attempt to create the right derived instance for an Xml element.
		/// </summary>
		/// <remarks>
		/// There are two identifiers that can match on an XmlElement, one that matches the 
		/// element name exactly and one that matches the class at the root of the XmlNamespace.
		/// If the class at the root of the Xml namespace matches but we can't find an exact match
		/// for a derived element, then we need to delegate to a derived serializer.
		/// </remarks>
		/// <returns>The newly created element</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Diagnostics.Debug.Assert(serializationContext != null);

			ModelElement element = null;

			#region Safety Checks

			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Diagnostics.Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Diagnostics.Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");
		
			#endregion

			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;

				// Tags compare with current-culture rules, the same rules as the CurrentCulture
				// comparer of the lookup tables, so both paths treat a tag alike.
				if (String.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// The XmlTagName match indicates that we have an exact match on this class for the localName element.
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The localName element does not match for this class, so we don't have an exact
					// XmlTagName match on the local class. We'll delegate to the derived classes from here.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					// Because the table is cached after its first build, descendants registered
					// with the directory later are not picked up by this instance.
					Diagnostics.Debug.Assert(derivedClasses != null);

					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(localName, out derivedClass))
					{
						// Found a serializer for a derived class, so delegate creation of the element.
						Diagnostics.Debug.Assert(derivedClass != null);
						// The serializer registered for the derived class must itself be an
						// InternalShapeSerializer. Otherwise the cast gives null, the assert is
						// compiled out of release builds, and the next call throws
						// NullReferenceException.
						InternalShapeSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as InternalShapeSerializer;
						Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			// Null means the tag matched neither this class nor a concrete descendant, that the Id
			// was invalid, or that a failure was already recorded. Callers must treat null as not
			// handled here.
			return element;
		}

		#region CreateInstance

		/// <summary>
		/// Creates an instance and sets the properties. This is the base implementation for specific instances.
		/// </summary>
		/// <param name="reader">An Xml Reader positioned at the start of this element. </param>
		/// <returns>The new element</returns>
		/// <remarks>Note that this is not an override of TryCreateInstance</remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string strId = reader.GetAttribute("Id");

			// Figure out the Id. This is optional, so implementation doesn't have to check the return value.
			Guid id;
			try
			{
				if (string.IsNullOrEmpty(strId))
				{
					// A missing or empty Id does not stop loading. The shape gets a fresh Guid, so
					// it loads with a new identity, and only a warning is recorded.
					id = Guid.NewGuid();
					binarytree_languageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				} 
				else
				{
					// Text that is present but is not a Guid throws FormatException here. The
					// handlers below report it and the method returns null, so no shape is created
					// for this tag.
					id = new Guid(strId);
				}
				
				// Create a new Element
				return new InternalShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strId);
			}
			catch (FormatException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strId);
			}
			catch (OverflowException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strId);
			}	

			// failed somewhere, just return null
			return null;
		}
		#endregion

		#region ConstructDerivedClassesLookupTable

		/// <summary>
		/// We have been asked to create an instance of this element but the Xml localName we
		/// have been given does not match as a derived class. We'll need to find out which of
		/// the classes from the hierarchy of classes matches the localName element name, then
		/// delegate creation to the serializer for that derived class.
		/// </summary>
		/// <remarks>
		/// This problem arises because by default we create a serializer for every element
		/// in the Dsl hierarchy. You can override this behaviour by explicitly suppressing serialization
		/// on certain classes. If the abstract base class is serialized, then the Xml location of the element 
		/// determines which class is actually instantiated.
		/// </remarks>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Runs at most once per instance, because the caller invokes it only while the field
			// is still null.
			Diagnostics.Debug.Assert(derivedClasses == null);

			// This is a hash against a locale. The other choice would be to use case
			// insensitive, and cultureinvariant with a case insensitive hash code
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(InternalShape.DomainClassId);
			Diagnostics.Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			if (classInfo.AllDescendants != null)
			{
				foreach (DomainClassInfo info in classInfo.AllDescendants)
				{
					Type type = info.ImplementationClass;
					// Only concrete classes can be built from an element tag, so abstract
					// descendants get no entry and their tags return null from TryCreateInstance.
					if (!type.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						// A descendant with no registered serializer also gets no entry.
						if (serializer != null)
						{
							string elementName = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(elementName))
							{
								Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(elementName));
								// Tag names must be unique across all descendants. A duplicate
								// trips the assert in debug builds and makes Add throw
								// ArgumentException in release builds.
								derivedClasses.Add(elementName, info);
							}
						}
					}
				}
			}
		}

		#endregion
		#endregion


		#region TryCreateMonikerInstance

		/// <summary>
		/// Attempt to create the right derived instance for an Xml element that defines a forward referenced element.
		/// </summary>
		/// <remarks>
		/// There are two identifiers that can match on an XmlElement, one that matches the 
		/// element name exactly and one that matches the class at the root of the XmlNamespace.
		/// If the class at the root of the Xml namespace matches but we can't find an exact match
		/// for a derived element, then we need to delegate to a derived serializer.
		/// </remarks>
		/// <returns>The newly created moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Diagnostics.Debug.Assert(serializationContext != null);

			Moniker moniker = null;

			#region Safety Checks

			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Diagnostics.Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");

			Diagnostics.Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			#endregion

			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;

				if (String.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// The MonikerTagName match indicates that we have an exact match on this class for the localName element.
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// The localName element does not match for this class, so we don't have an exact
					// MonikerTagName match on the local class. We'll delegate to the derived classes from here.
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Diagnostics.Debug.Assert(derivedClassMonikers != null);

					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass))
					{
						// Found a serializer for a derived class, so delegate creation of the element.
						Diagnostics.Debug.Assert(derivedClass != null);
						// The same cast rule applies as for elements. The derived serializer must
						// be an InternalShapeSerializer, or the next call throws
						// NullReferenceException in release builds.
						InternalShapeSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as InternalShapeSerializer;
						Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");

						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			// Null when the tag is neither this class's moniker tag nor a descendant's, when the
			// Id is missing or not a Guid, or when a failure was already recorded.
			return moniker;
		}

		#region CreateMonikerInstance

		/// <summary>
		/// Create an instance of a Moniker for a reference element.
		/// </summary>
		/// <param name="reader">An Xml Reader positioned at the start of this element. </param>
		/// <returns>The new moniker</returns>
		/// <remarks>Note that this is not an override of TryCreateMonikerInstance</remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerId = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A moniker must carry an Id. Unlike CreateInstance, no Guid is made up here, since a
			// new Guid would name no existing element; the caller receives null and a warning is
			// logged.
			if (String.IsNullOrEmpty(monikerId))
			{
				// The attributename is required
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			#region try to create the moniker instance

			try
			{
				Guid id = new Guid(monikerId);
				// Normalizes the text to the "D" form that Write and CalculateQualifiedName emit,
				// so equal Guids always give equal moniker keys. For example,
				// "{0F8FAD5B-D9CB-469F-A165-70867728950E}" becomes
				// "0f8fad5b-d9cb-469f-a165-70867728950e". The culture argument has no effect on
				// Guid output.
				monikerId = id.ToString("D", CultureInfo.CurrentCulture);
				
				// Normal case, not a cross store element. Note that we still want a valid Moniker if
				// we are trying to link across elements in a single store.
				Moniker moniker = new Moniker(new MonikerKey(
					monikerId,
					relDomainClassId,
					InternalShape.DomainClassId,
					partition.Store),
					partition.Store);
				
				moniker.Location = serializationContext.Location;

				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				// Line and column are recorded only when the reader supplies line information.
				// Otherwise they keep their default values.
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerId);
			}
			catch (OverflowException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerId);
			}		

			#endregion

			// failed somewhere, just return null
			return null;
		}
		#endregion

		#region ConstructDerivedClassMonikersLookupTable

		/// <summary>
		/// We have been asked to create a moniker for this element but the Xml localName we
		/// have been given does not match as a derived class. We'll need to find out which of
		/// the classes from the hierarchy of classes matches the localName element name, then
		/// delegate creation to the serializer for that derived class.
		/// </summary>
		/// <remarks>
		/// This problem arises because by default we create a serializer for every element
		/// in the Dsl hierarchy. You can override this behaviour by explicitly suppressing serialization
		/// on certain classes. If the abstract base class is serialized, then the Xml location of the element 
		/// determines which class is actually instantiated.
		/// </remarks>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Diagnostics.Debug.Assert(derivedClassMonikers == null);

			// This is a hash against a locale. The other choice would be to use case
			// insensitive, and cultureinvariant with a case insensitive hash code
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(InternalShape.DomainClassId);
			Diagnostics.Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			if (classInfo.AllDescendants != null)
			{
				// Unlike the element table, abstract descendants are kept here: a moniker only
				// names its target and never constructs an instance of that class.
				foreach (DomainClassInfo info in classInfo.AllDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);

					// It is expected that we have a global forward referenced class that does
					// not have an serializer in the directory.
					if (serializer != null)
					{
						string monikerName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(monikerName))
						{
							Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(monikerName));
							// Moniker tag names follow the same uniqueness rule; a duplicate makes
							// Add throw ArgumentException.
							derivedClassMonikers.Add(monikerName, info);
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#endregion

		#region From model to XML

		#region WriteMoniker

		/// <summary>
		/// When writing a forward referenced element we need to write out the name of the
		/// Xml element to use to identify our element. The element name must uniquely identify
		/// the actual element being referenced. This means that for derived classes we need to
		/// write out the name of the derived class element, not the base class.
		/// Overridde this to customize the Xml element name at serialization.
		/// </summary>
		/// <param name="writer">Xml Writer</param>
		/// <param name="sourceRolePlayer">Element that refers to this element.</param>
		/// <param name="relSerializer">The serializer for the relationship</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer,
			ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Safety Checks

			Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Diagnostics.Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");

			Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");

			Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");

			#endregion

			// The content is the shape's Guid in "D" form, the same text CreateMonikerInstance
			// normalizes to on read, so a written moniker reads back to the same key.
			string monikerContent = CalculateQualifiedName(serializationContext.Directory, element);
			Diagnostics.Debug.Assert(!string.IsNullOrEmpty(monikerContent));
			
			// Note, we do not need to escape the qualified name because it is just a restatement
			// of an Id attribute that will be escaped when it is written.
			writer.WriteStartElement(MonikerTagName);

			writer.WriteAttributeString(MonikerAttributeName, monikerContent);

			writer.WriteEndElement();
		}
		#endregion

		#region Write
		/// <summary>
		/// Write out the InternalShape Element.
		/// </summary>
		/// <param name="element">InternalShape to write</param>
		/// <param name="writer">Xml Writer</param>
		/// <param name="rootElementSettings">Information about the root element</param>
		/// <param name="serializationContext">the SerializationContext</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Safety Checks
			
			Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Diagnostics.Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");
			
			#endregion
			
			// rootElementSettings may be null; in that case neither a namespace nor a dslVersion
			// attribute is written. When a version is written, ToString(4) needs all four
			// components: a Version built from only two or three parts throws ArgumentException.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			// Version should be at the beginning of the element
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id is written explicitly, e.g. "0f8fad5b-d9cb-469f-a165-70867728950e" (36
			// characters). CreateInstance reads it back, so the shape keeps its identity across a
			// save and a load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				// Write out Child Elements
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure has stopped child elements from being
			// written, so the open start tag is always closed.
			writer.WriteEndElement();
		}
		#endregion
		#region CalculateQualifiedName

		/// <summary>
		/// Calculate the fully qualified globally unique name for the specified element. We write this
		/// out in the Xml files so that when we read the file back in, we can create references to the
		/// target element from referencing elements.
		/// </summary>
		/// <param name="directory">Current directory for serializers.</param>
		/// <param name="element">Element to calculate the qualified name for.</param>
		/// <returns>Fully qualified name</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Diagnostics.Debug.Assert(directory != null);
			
			#region Safety Checks

			if (directory == null)
				throw new ArgumentNullException("directory");
			
			Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			#endregion

			InternalShape current = element as InternalShape;
			Diagnostics.Debug.Assert(current != null, "Expecting an instance of InternalShape!");

			// The Guid alone identifies the shape, so this name never depends on a parent element.
			return current.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		#endregion

		#region GetMonikerQualifier

		/// <summary>
		/// Moniker type Xml information is written out into a special element that is a peer
		/// of the main element. We need to qualify this information to ensure that the MonikerName
		/// does not collide with the current element name or any of the property, relationship or
		/// embedding names.
		/// </summary>
		/// <param name="directory">Current directory for serializers.</param>
		/// <param name="element">Element to get qualifier for.</param>
		/// <returns>The qualifier</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Diagnostics.Debug.Assert(directory != null);

			#region Safety Checks

			if (directory == null)
				throw new ArgumentNullException("directory");

			Diagnostics.Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			#endregion

			// Empty because the Guid-based qualified name is already unique without a qualifier.
			return String.Empty;
		}
		#endregion
		#endregion
	}
}
