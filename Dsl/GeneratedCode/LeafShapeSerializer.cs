using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// <para>Serializer to read and write instances of <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain classes.</para>
	/// <para>You can derive a class from this class and override its methods if you encounter situations that require customized serialization.</para>
	/// </summary>
	public class LeafShapeSerializer : NodeShapeSerializer
	{
		/// <summary>
		/// Hash table for the xml tag names of all serializable descendant classes, where
		/// xmlTagName is the key and domain class info is the value.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Hashtable for the moniker xml tag names of all serializable descendant classes, where
		/// monikerTagName is the key and domain class info is the value.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// The xml tag name for the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "leafShape"; }
		}

		/// <summary>
		/// The xml tag name for monikers to instances of the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "leafShapeMoniker"; }
		}

		/// <summary>
		/// The Xml Attribute name storing monikers for links of the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class.
		/// </summary>
		public override string MonikerAttributeName
		{
			// Elements and monikers share the attribute name "Id", so both carry the same Guid
			// text.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Reads DomainModel-instances out of an Xml reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The existing element instance that receives the deserialized data.</param>
		/// <param name="reader">Xml reader positioned on the element node.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The assert stops a debug session early. The throw that follows still guards release
			// builds, where asserts are compiled out.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			// Read attribute values.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// 	Read all relationships, and nested elements if we have no errors.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// The loop also ends on the parent's end tag, since that is not an Element
					// node.
					while ((!serializationContext.Result.Failed && !reader.EOF) && reader.NodeType == XmlNodeType.Element)
					{
						// Read child elements. Link elements will read their related instances.
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Child element was not expected, or resolver failed. Report internal error.
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skip element to get to next one.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This runs on every path, even after a failure or when the element is empty, so the
			// caller always gets the reader past this element's end. Moving it inside the success
			// branch would leave the reader mid-element and stall the parent's loop.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Tries to create an instance of the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader positioned on the element node.</param>
		/// <param name="partition">Partition where the new model element instance is added to.</param>
		/// <returns>The root ModelElement instance, or <see langword="null"/> if the given Xml tag name could not be mapped to derived type.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			ModelElement domainModelInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				String localName = reader.LocalName;
				// StringComparison.CurrentCulture is case-sensitive, so "LeafShape" does not
				// match. Renaming the tag stops existing files from loading.
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Serializing LeafShape.
					domainModelInstance = this.CreateInstance(
					serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily, once per serializer instance, on the first tag
					// that is not this class's own. Later calls reuse it, so descendants
					// registered after that point are not seen.
					if (this.derivedClasses == null) this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);

					// Serializing one of LeafShape's derived classes, or non-matching element - we need to resolve to the right type.
					DomainClassInfo domainClassInfo = null;
					// An unknown tag yields null rather than an error, so the caller can offer the
					// element to other serializers.
					if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						LeafShapeSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as LeafShapeSerializer;
						Debug.Assert(domainClassSerializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						domainModelInstance = domainClassSerializer.CreateInstance(
						serializationContext, reader, partition);
					}
				}
			}
			return domainModelInstance;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class. The class may not necessarily be <see cref="T:QUARALIO.binarytree_language.LeafShape"/>, but
		/// could also be one of its descendants. This method determines the right class based on the Xml tag name.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader positioned on the element node.</param>
		/// <param name="partition">Partition where the new model element instance is added to.</param>
		/// <returns>Created instance, or <see langword="null"/> if the given Xml tag name could not be mapped to a class
		/// which is derived from <see cref="T:QUARALIO.binarytree_language.LeafShape"/>.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			String idStr = reader.GetAttribute("Id");
			Guid id;
			ModelElement modelElement;
			try
			{
				// A missing or empty Id is not fatal. A fresh Guid is issued and a MissingId
				// message is recorded, so loading goes on, but any moniker in the file that meant
				// this element cannot resolve to it.
				if (String.IsNullOrEmpty(idStr))
				{
					// id attribute was not specified, auto-generate new id to continue building model.
					id = Guid.NewGuid();
					binarytree_languageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// new Guid accepts several layouts ("D", "N", "B", "P"). Malformed text throws
					// FormatException, which is caught below, and the method returns null instead
					// of an element.
					id = new Guid(idStr);
				}
				
				modelElement = new LeafShape(partition,
				new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// Kept in line with the other catches so that any ArgumentNullException raised
				// while building the element is reported as a bad Id rather than escaping.
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
				return null;
			}
			catch (FormatException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
				return null;
			}
			catch (OverflowException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
				return null;
			}
			return modelElement;
		}

		/// <summary>
		/// Constructs hash table for the xml tag names of all serializable descendant classes of <see cref="T:QUARALIO.binarytree_language.LeafShape"/>.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="domainDataDirectory">Data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
		Debug.Assert(this.derivedClasses == null);
		// The key comparer matches the culture-sensitive, case-sensitive comparison used for the
		// element's own tag in TryCreateInstance.
		this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
		DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(LeafShape.DomainClassId);
		Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
		ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
		if (allDescendants != null)
		{
		foreach (DomainClassInfo derivedClassInfo in allDescendants)
		{
		Type derivedClass = derivedClassInfo.ImplementationClass;
		// Abstract descendants are left out because no instance of them can be created from XML.
		if (!derivedClass.IsAbstract)
		{
		DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
		if (serializer != null)
		{
		string xmlTagName = serializer.XmlTagName;
		if (!string.IsNullOrEmpty(xmlTagName))
		{
		// Tag names must be unique among descendants. In a release build the assert is gone, and a
		// duplicate makes Dictionary.Add throw ArgumentException.
		Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));
		derivedClasses.Add(xmlTagName, derivedClassInfo);
		}
		}
		}
		}
		}
		}

		/// <summary>
		/// Tries to create a moniker instance for an instance of the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader positioned on the moniker element node.</param>
		/// <param name="sourceRolePlayer">The source ModelElement of the relationship which is parent 
		/// container to the serialized moniker.</param>
		/// <param name="relDomainClassId">Domain Class Id of relationship kind used by the relationship</param>
		/// <param name="partition">The deserialization partition.</param>
		/// <returns>The root ModelElement instance, or <see langword="null"/> if the given Xml tag name could not be mapped to derived type.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{	
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				String localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// This is an instance of LeafShape, serialize as per normal.
					moniker = this.CreateMonikerInstance(
					serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(this.derivedClassMonikers != null);

					// Serializing one of LeafShape's derived classes, or non-matching element - we need to resolve to the right type.
					DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						LeafShapeSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as LeafShapeSerializer;
						Debug.Assert(domainClassSerializer != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						moniker = domainClassSerializer.CreateMonikerInstance(
						serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a new moniker instance of the <see cref="T:QUARALIO.binarytree_language.LeafShape"/> domain class. The class may not necessarily be <see cref="T:QUARALIO.binarytree_language.LeafShape"/>, but
		/// could also be one of the domain class' descendants.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader positioned on an element node.</param>
		/// <param name="sourceRolePlayer">The source ModelElement of the relationship which is parent container to the serialized moniker.</param>
		/// <param name="relDomainClassId">Domain Class Id of relationship kind used by the relationship</param>
		/// <param name="partition">The deserialization partition.</param>
		/// <returns>Created moniker instance, or <see langword="null"/> if the given Xml tag name could not be mapped to a class
		/// which is derived from <see cref="T:QUARALIO.binarytree_language.LeafShape"/>.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// An Id attribute that is absent or empty after unescaping is reported as a missing
			// moniker. The method returns null, and the Guid is never parsed.
			if (string.IsNullOrEmpty(monikerValue))
			{
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					Guid id = new Guid(monikerValue);
					// Normalise to the "D" form so that monikers written as braces, parentheses or
					// plain hex, or in upper case, all give the same key. For example, "{0A0B...}"
					// becomes a lowercase 36-character hyphenated string with no braces. That
					// matches what WriteMoniker and CalculateQualifiedName emit.
					monikerValue = id.ToString("D", CultureInfo.CurrentCulture);
					Moniker moniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, LeafShape.DomainClassId, partition.Store), partition.Store);
					moniker.Location = serializationContext.Location;
					// The moniker keeps the file location and, when the reader supplies it, the
					// line and column. Messages about this moniker can then point at the place
					// where it appears.
					IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
					if (xmlLineInfo != null)
					{
						moniker.Line = xmlLineInfo.LineNumber;
						moniker.Column = xmlLineInfo.LinePosition;
					}
					return moniker;
				}
				catch (FormatException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
					return null;
				}
				catch (OverflowException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
					return null;
				}
			}		
		}

		/// <summary>
		/// Constructs Hashtable for the moniker xml tag names of all serializable descendant classes of <see cref="T:QUARALIO.binarytree_language.LeafShape"/>.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="domainDataDirectory">Data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
		Debug.Assert(this.derivedClassMonikers == null);
		this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
		DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(LeafShape.DomainClassId);
		Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
		ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
		if (allDescendants != null)
		{
		// Unlike the element table, abstract descendants are not filtered out here. A moniker only
		// names an element; it does not create one.
		foreach (DomainClassInfo derivedClass in allDescendants)
		{
		DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
		if (serializer != null)
		{
		string monikerTagName = serializer.MonikerTagName;
		if (!string.IsNullOrEmpty(monikerTagName))
		{
		Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
		derivedClassMonikers.Add(monikerTagName, derivedClass);
		}
		}
		}
		}
		}

		/// <summary>
		/// Writes the serialized moniker instance to the Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Xml writer positioned inside the containing element node.</param>
		/// <param name="sourceRolePlayer">The source ModelElement of the relationship.</param>
		/// <param name="relSerializer">The domain relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");
			
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));

			// This writes an empty element with the attribute Id set to the element's Guid in "D"
			// form, which is the shape CreateMonikerInstance reads back.
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the serialized instance to the Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Xml writer positioned inside the containing element node.</param>
		/// <param name="rootElementSettings">Contains Root Element related Information.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// The namespace is applied only when root settings supply a non-empty one. Otherwise
			// the element inherits whatever namespace the writer is already in.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
			writer.WriteStartElement(this.XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
			writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id is written before the other properties in the "D" form that CreateInstance
			// parses back. Changing the format would make existing monikers stop matching.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			
			// Write property values.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write nested and/or related model elements if there are no serialization errors.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		#region Qualified Name Methods
		/// <summary>
		/// Outputs the qualified name for the specified model element.
		/// 
		/// This method is used when a model element is the target of a role
		/// that was not serialized and role's qualified name attribute needs
		/// to be set to point to that model element.
		/// </summary>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element to compute the qualified name for.</param>
		/// <returns>The qualified name as a string.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{			
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			
			// The element must be a LeafShape. The assert only checks this in debug builds.
			LeafShape toSerialize = element as LeafShape;
			Debug.Assert(toSerialize != null, "Expecting an instance of LeafShape!");
			// The qualified name is simply the Guid in "D" form, for example 36 characters with
			// four hyphens, with no path or parent name.
			return toSerialize.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Gets the parte of the moniker key to write out.
		/// </summary>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element to write the moniker for.</param>
		/// <returns>The key to write out.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			
			
			// The qualifier is empty because a LeafShape moniker is identified by its Id alone.
			return string.Empty;
		}
		#endregion Qualified Name Methods
	} 
}
