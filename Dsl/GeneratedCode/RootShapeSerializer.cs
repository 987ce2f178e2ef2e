namespace QUARALIO.binarytree_language
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Diagnostics;
	using System.Windows.Forms;
	
	/// <summary>
	/// Serializer methods class for RootShape.
	/// </summary>
	public class RootShapeSerializer : NodeShapeSerializer
	{
		/// <summary>
		/// Both tables map an XML tag name to a descendant domain class. They are built on the
		/// first unrecognised tag and kept for the life of this serializer. Keys are compared with
		/// the current culture.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

	    #region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public RootShapeSerializer()
		{
		}
		#endregion

        #region Xml Overrides 

		/// <summary>
		/// Xml tag name for the element being serialized.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "rootShape"; }
		}
	
		/// <summary>
		/// Xml tag name for moniker serialization.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "rootShapeMoniker"; }
		}
		
		/// <summary>
		/// Attribute name for moniker serialization.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion		
		#region DomainClassXmlSerializer Overrides
		
		/// <summary>
		/// Read the passed element from serialized data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="reader">The XmlReader instance to read serialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (null == reader) throw new ArgumentNullException("reader");
			
			// Attributes are read before any child elements. If they fail, the children are not
			// read, but the closing Skip still consumes the element.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Moves the reader onto the first child, so the loop below starts on an
					// element node.
					SerializationUtilities.SkipToFirstChild(reader);
					// Read child elements
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);

						// ReadElements stops at the first child it does not know. Without the
						// warning and Skip, the loop would stay on that element forever.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// We read through all known elements for this element.
							// We could be here because there are new elements that we don't recognize.
							// Just skip it and continue.
							// Create a warning that we will skip the element
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Runs even after a failure, so the reader always ends past this element and the
			// caller can continue.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Try to create an instance if the instance belongs to this serializer or a sub sytem of this serializer. This will give the subclasses a chance to override instance if a subclasses in the domain class is a branch of this domain class.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="reader">XmlReader object.</param>
		/// <param name="partition">Currently assigned partition.</param>
		/// <returns>The model element created.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (null == partition) throw new ArgumentNullException("partition");

			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The tag name is matched with a culture-sensitive comparison, the same comparer
				// the lookup table uses.
				if (0 == string.Compare(localName, XmlTagName, StringComparison.CurrentCulture))
				{
					// The regular case, we are reading the localName for the element created by this serializer
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Optimize reading documents from 'previous versions' by avoiding exceptions if we happen to read a
					// derived class element ('MEL m1' for example in a ModelRoot called 'm' when we are in DSL version 1.
					// Build a look up table if not already built.
					if (null == derivedClasses) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
    				
					// An unknown tag leaves newElement null. The caller then decides what to do
					// with it.
					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClassInfo = null;
					if (derivedClasses.TryGetValue(localName, out derivedClassInfo))
					{
						if (null != derivedClassInfo)
						{
							// Existing derived class found - call the XmlSerializer to create an instance.
							RootShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as RootShapeSerializer;
							Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");
							// The derived serializer's CreateInstance is called directly. Its own
							// TryCreateInstance is not used, so it does not look the tag up again.
							newElement = serializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}		
			return newElement;
		}

		/// <summary>
		/// Create an instance of the model element from the xml.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="reader">XmlReader object.</param>
		/// <param name="partition">Currently assigned partition.</param>
		/// <returns>The model element created.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing or empty Id produces a fresh Guid and a warning. A malformed Id produces
			// an error message and a null result.
			string idValue = reader.GetAttribute("Id");
			Guid id;
			try
			{
				if (string.IsNullOrEmpty(idValue))
				{
					// A null or empty Id value is found. RootShape needs Ids. A new Id needs to be generated.
					id = Guid.NewGuid();
					binarytree_languageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Throws FormatException or OverflowException for text that is not a Guid.
					// These are caught below, and no element is created.
					id = new Guid(idValue);
				}
				return new RootShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}				
			catch(FormatException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch(OverflowException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			// Null is reached only after an InvalidPropertyValue message has been logged for the
			// Id.
			return null;
		}
		
		/// <summary>
		/// Construct a table of derived classes mapped by XmlTagName.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Called only while the table is null, so the table is filled exactly once.
			Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseTypeInfo = domainDataDirectory.GetDomainClass(RootShape.DomainClassId);
			Debug.Assert(baseTypeInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			
			ReadOnlyCollection<DomainClassInfo> allDescendants = baseTypeInfo.AllDescendants;
			
			if (null != allDescendants)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					Type descendantType = descendant.ImplementationClass;
					// Abstract descendants are left out, because no element can be created from
					// their tag. Serializers that return an empty XmlTagName are left out as well.
					if (!descendantType.IsAbstract)
					{
						// This domain class can be instantiated.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (null != serializer)
						{
							string localName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(localName))
							{
								// Two descendants with the same tag are flagged only by this
								// assert. Add then throws ArgumentException for the duplicate key.
								Debug.Assert(!derivedClasses.ContainsKey(localName));
								derivedClasses.Add(localName, descendant);
							}
						}
					}
				}
			}
		}
		#endregion		
		#region Monikers
		
		/// <summary>
		/// Read a Serialized moniker from the serialized data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader instance to read serialized data from.</param>
		/// <param name="sourceRolePlayer">The source role player for this relationship.</param>
		/// <param name="relDomainClassId">Relationship between RootShape and the owning element.</param>
		/// <param name="partition">The partition to create the instance in.</param>
		/// <returns>New Moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (null == sourceRolePlayer) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (null == partition) throw new ArgumentNullException("partition");
			
			// If we are not looking at the end of the XML document and the next node is an element
			Moniker newMoniker = null;
			// If no element is current or reading has already failed, null is returned without
			// looking at the tag.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (0 == string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture))
				{
					// The regular case, we are reading the localName for the element created by this serializer
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Optimize reading documents from 'previous versions' by avoiding exceptions if we happen to read a derived class element ('MEL m1' for example in a ModelRoot called 'm' when we are in DSL version 1.
					// Build a look up table if not already built.
					if (null == derivedClassMonikers) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
    				
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClassInfo = null;
					// A tag that no descendant serializer claims gives a null moniker.
					if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo))
					{
						if (null != derivedClassInfo)
						{
							// Existing derived class found - call the XmlSerializer to create an instance.
							RootShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as RootShapeSerializer;
							Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");
							newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}		
			return newMoniker;
		}


        /// <summary>
		/// Create an instance of the model element from the xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader instance to read serialized data from.</param>
		/// <param name="sourceRolePlayer">The source role player for this relationship.</param>
		/// <param name="relDomainClassId">Relationship between RootShape and the owning element.</param>
		/// <param name="partition">The partition to create the instance in.</param>
		/// <returns>New Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is unescaped before parsing. A missing attribute leads to the
			// MissingMoniker message and null.
			string monikerValue = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			
			if (string.IsNullOrEmpty(monikerValue))
			{
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					// Make sure you can convert it to a Guid and canonicalize its format.
					Guid tempGuid = new Guid(monikerValue);
					// Canonical form, so any accepted spelling gives the same key. For example, a
					// braced upper-case Guid becomes the lower-case 8-4-4-4-12 hyphenated form
					// that Write and CalculateQualifiedName produce.
					monikerValue = tempGuid.ToString("D", CultureInfo.CurrentCulture);
				
					// The key combines the Id text, the relationship id and the RootShape class
					// id. The same Id under a different relationship is therefore a different
					// moniker.
					Moniker moniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, RootShape.DomainClassId, partition.Store), partition.Store);
					moniker.Location = serializationContext.Location;
					// Store line and column information of element.
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					// Position is recorded only for readers that implement IXmlLineInfo. Otherwise
					// Line and Column keep their defaults.
					if (null != lineInfo)
					{
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}
					return moniker;
				}
				catch (FormatException)
				{
					// ArgumentNullException is not caught here, because an empty or null value has
					// already returned above.
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
				}
				catch(OverflowException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
				}
			}
			return null;
		}
			
		/// <summary>
		/// Construct a table of derived classes mapped by Moniker XmlTagName.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, this one includes abstract descendants, since it is built
			// only from the moniker tag names their serializers report.
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseTypeInfo = domainDataDirectory.GetDomainClass(RootShape.DomainClassId);
			Debug.Assert(baseTypeInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			
			ReadOnlyCollection<DomainClassInfo> allDescendants = baseTypeInfo.AllDescendants;

			if (null != allDescendants)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (null != serializer)
					{
						string localName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(localName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(localName));
							derivedClassMonikers.Add(localName, descendant);
						}
					}
				}
			}
		}

		/// <summary>
		/// This serializer must implement WriteMoniker() because the QualifiedName of the actual class is written.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">The XmlWriter instance to write serialized data to.</param>
		/// <param name="sourceRolePlayer">The source role player for this relationship.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer used to serialize the containment relationship that contains this element as a child.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (null == writer) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (null == sourceRolePlayer) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (null == relSerializer) throw new ArgumentNullException("relSerializer");
			
			// The moniker holds the element Id in "D" format. CreateMonikerInstance canonicalizes
			// to that same format when reading it back.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);

			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));
			
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
        #endregion
        #region XmlSerializer Overrides

		/// <summary>
		/// Write the element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">The XmlWriter instance to write serialized data to.</param>
		/// <param name="rootElementSettings">Root element settings - contains version information and extension script information. If null, these attrbitues will not be written.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (null == writer) throw new ArgumentNullException("writer");

			
			// The namespace is written only when settings are given and the namespace is
			// non-empty. Otherwise the element has no namespace.
			if (null != rootElementSettings && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
				
			// ToString(4) writes all four parts, for example 1.0.0.0. It throws ArgumentException
			// if the Version was built without build and revision parts.
			if (null != rootElementSettings && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id is always written. CreateInstance reads this attribute first when the element
			// is loaded.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// We will not write the child elements if we have a serialization failure.
			
			if (!serializationContext.Result.Failed)
			{
				// Child elements are written only while no failure has been recorded, so a failed
				// write leaves out the children.
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the start element is always closed.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Calculate a string name to be used to uniquely identify an element. That is identical to the string name used by a moniker to identify an element by using GetMonikerQualifier(). But we have one difference from that method. For the root shape, GetMonikerQualifier() may return string.Empty where as this returns the Id.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement to calculate a string name for.</param>
		/// <returns>A string representing a unique identifier for the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (null == directory) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (null == element) throw new ArgumentNullException("element");
			
			RootShape rootShape = element as RootShape;
			Debug.Assert(rootShape != null, "Expecting an instance of RootShape!");
			
			// The qualified name is the Id itself, unlike GetMonikerQualifier, which adds nothing
			// for a root shape.
			return rootShape.Id.ToString("D", CultureInfo.CurrentCulture);	
		}

		/// <summary>
		/// Get a string to qualify an element that is a moniker for use in uniquelyIdentifying the moniker.
		/// </summary>
		/// <param name="directory">Domain xml serializer directory.</param>
		/// <param name="element">Element in which we need special identification information.</param>
		/// <returns>String or empty string if not needed.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (null == directory) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (null == element) throw new ArgumentNullException("element");
			// Root shapes are identified by Id alone, so no extra qualifier is added.
			return string.Empty;
		}
		#endregion
    }
}
