namespace QUARALIO.binarytree_language
{
	#region LeafNodeSerializer
	/// <summary>
	/// Serializer for LeafNode elements. Unlike InternalShapeSerializer, it writes no Id attribute.
	/// Its monikers carry a "name" attribute whose text is produced and parsed by the relationship
	/// serializer rather than being a Guid. Derived-class tables are built lazily and cached per
	/// instance.
	/// </summary>
	public class LeafNodeSerializer : NodeSerializer
	{
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// LeafNodeSerializer Constructor
		/// </summary>
		public LeafNodeSerializer()
		{
		}

		/// <summary>
		/// XML tag name of the LeafNode element.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "leafNode"; }
		}

		/// <summary>
		/// XML tag name of a moniker referring to a LeafNode.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "leafNodeMoniker"; }
		}

		/// <summary>
		/// Name of the attribute holding the moniker text.
		/// </summary>
		public override string MonikerAttributeName
		{
			// This attribute holds relationship-formatted reference text, not a Guid; both
			// WriteMoniker and CreateMonikerInstance use this name.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// This method verifies that a passed XmlReader is at the begining of tag which this serializer represents for the purpose of detecting the actual class to instantiate.
		/// Overrides by subclass serializers are called to give them a chance to ensure some common interface or behavior / identification of themselves.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read information from.</param>
		/// <param name="element">Generated ModelElement instance that is being read.</param>
		/// <remarks>Before you override this method to provide some specific behavior, make sure that it is really necessary and it will not be replaced by overriding other methods
		/// in the LeafNodeSerializer serializer class that this method calls.</remarks>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Read property values.
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			// Attributes are read while the reader is still on the start tag. Once
			// SkipToFirstChild moves the reader on, they can no longer be reached.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// Continue if everything was all right - we do not need processing if the value of some property is bad anyways...
			if (!serializationContext.Result.Failed)
			{
				// Read child node in the order we wrote them out.
				if (!reader.IsEmptyElement)
				{
					// Only a non-empty element has children to read. An empty leafNode element
					// goes straight to the final Skip.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
					{
						ReadElements(serializationContext, element, reader);
				
						// We need to check this every time because callbacks called as result of code inside the ReadProperties and ReadElements calls can fail and there is no mechanism
						// to communicate this other than via the SerializationResult member variable of the serialization context.  We cannot continue at this point.
						if (!serializationContext.Result.Failed)
						{
							if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
							{
								// Extensibility: unrecognized element in the domain XML namespace.
								binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
								// Skipping the element that ReadElements left in place is what
								// advances the reader. Without this skip the loop would meet the
								// same node again.
								Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
							}
						}
					}
				}
			}
			// Runs even after a failure, so the reader always ends past this element, on its next
			// sibling.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
#region Try to create based on xml reader
		/// <summary>
		/// Tries to create an instance of  a generated model class in the correct partition by using the XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">This reader is positioned on the tag from which to create the instance.</param>
		/// <param name="partition">Partition in which to create instance.</param>
		/// <remarks>This method tries to call a specific create instance method based on the tag name in the xml reader. The problem with older deserializer code let's me do this.
		/// Once we redo the deserializers, we should move all of this code into the generated code.</remarks>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{			
			System.Diagnostics.Debug.Assert(serializationContext != null);
			Microsoft.VisualStudio.Modeling.ModelElement result = null;
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			
			// Continue if everything was all right - we do not need processing if the value of some property is bad anyways...
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					// Identify the right class to deserialize.
					string readElementName = reader.LocalName;
					
					// Common case.
					if (string.Compare(readElementName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
					{
						// Tags compare with current-culture rules, the same rules as the comparer
						// of the lookup tables.
						result = CreateInstance(serializationContext, reader, partition); 
					}
					else
					{
						// Initialize derivedClasasses dictionary that holds derived classes and XML tag names representing them, sorted by the XML tag name.
						if (derivedClasses == null)
							ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						System.Diagnostics.Debug.Assert(derivedClasses != null);
						
						// Find the right type to instantiate based on the tag lookup.
						Microsoft.VisualStudio.Modeling.DomainClassInfo concreteReadClass = null;
						// The extra null check drops entries whose class info is null. A tag that
						// is not found leaves the result null, and no element is created for it.
						if (derivedClasses.TryGetValue(readElementName, out concreteReadClass) && concreteReadClass != null)
						{
							// The serializer registered for the derived class must be a
							// LeafNodeSerializer. Otherwise the cast gives null, and in release
							// builds the next call throws NullReferenceException.
							LeafNodeSerializer actualSerializer = serializationContext.Directory.GetSerializer(concreteReadClass.Id) as LeafNodeSerializer;
							System.Diagnostics.Debug.Assert(actualSerializer != null, "Cannot find serializer for " + concreteReadClass.Name + "!");
							result = actualSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			// Null means no tag matched or a failure was already recorded; the caller must handle
			// it.
			return result;
		}
		
		/// <summary>
		/// This method CreateInstance method that is associated with the LeafNode class and calls a constructor on the generated element object that take Partition
		/// and PropertyAssignment arguments.  Override if you need to modify the constructor.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">This reader is positioned on the tag from which to create the instance.</param>
		/// <param name="partition">Partition in which to create instance.</param>
		/// <remarks>You can override the CreateElementInstance method and do not bother with this override if you want to create an instance of your own class, not the generated code one.</remarks>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{	
			// No attribute is read here: the element gets a fresh Id, and its properties are
			// filled in afterwards by Read. Write emits no Id for a LeafNode, so the Id does not
			// survive a save and a load, and references depend on the moniker text instead.
			return new LeafNode(partition);
		}
		
		/// <summary>
		/// Initialize derivedClassIds dictionary that holds derived classes and XML tag names representing them, sorted by the XML tag name.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Runs at most once. The table is kept for this instance's lifetime, so descendants
			// registered later are not seen.
			System.Diagnostics.Debug.Assert(derivedClasses == null);
			derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo leafNodeClass = domainDataDirectory.GetDomainClass(LeafNode.DomainClassId);
			System.Diagnostics.Debug.Assert(leafNodeClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = leafNodeClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				// Add all non-abstract classes
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					System.Type derivedClassType = derivedClass.ImplementationClass;
					// Only concrete descendants get an entry, because an abstract class cannot be
					// constructed from a tag.
					if (!derivedClassType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedClassSerializer != null)
						{
							string derivedClassTagName = derivedClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedClassTagName))
							{
								// Tag names must be unique across descendants; a duplicate makes
								// Add throw ArgumentException in release builds.
								System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(derivedClassTagName));
								derivedClasses.Add(derivedClassTagName, derivedClass);
							}
						}
					}
				}
			}
		}
#endregion

#region Try to create monikers
		/// <summary>
		/// Tries to create an instance of  a generated Moniker class in the correct partition by using the XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">This reader is positioned on the tag from which to create the instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance that declares the role player elements via its properties.</param>
		/// <param name="relDomainClassId">Relationship that connects the instances this moniker will resolve.</param>
		/// <param name="partition">Partition in which to create instance.</param>
		/// <remarks>This method tries to call a CreateElementInstance based on the tag name in the xml reader. The problem with the auto-generated deserializer code is
		/// that it needs to instantiate the right class type. Clients can however override this method to provide their own behavior.</remarks>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			Microsoft.VisualStudio.Modeling.Moniker result = null;
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			
			// Continue if everything was all right - we do not need processing if the value of some property is bad anyways...
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					// Identify the right class to deserialize.
					string readElementName = reader.LocalName;
					
					// Common case.
					if (string.Compare(readElementName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
					{
						result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition); 
					}
					else
					{
						// Initialize derivedClassMonikers dictionary that holds derived classes and monkier tags representing them, sorted by the XML tag name.
						if (derivedClassMonikers == null)
							ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						System.Diagnostics.Debug.Assert(derivedClassMonikers != null);
						
						// Find the right type to instantiate based on the tag lookup.
						Microsoft.VisualStudio.Modeling.DomainClassInfo concreteReadClass = null;
						if (derivedClassMonikers.TryGetValue(readElementName, out concreteReadClass) && concreteReadClass != null)
						{
							LeafNodeSerializer actualSerializer = serializationContext.Directory.GetSerializer(concreteReadClass.Id) as LeafNodeSerializer;
							System.Diagnostics.Debug.Assert(actualSerializer != null, "Cannot find serializer for " + concreteReadClass.Name + "!");
							// The derived serializer must be a LeafNodeSerializer, or this call
							// throws NullReferenceException in release builds.
							result = actualSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);;
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// This method calls a CreateMoniker method associated with the LeafNodeMoniker class. Override
		/// if you want to create a different instance, perhaps your derived class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">This reader is positioned on the tag from which to create the instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance that declares the role player elements via its properties.</param>
		/// <param name="relDomainClassId">Relationship that connects the instances this moniker will resolve.</param>
		/// <param name="partition">Partition in which to create instance.</param>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string readString = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty "name" attribute produces a warning and no moniker, so the caller
			// receives null.
			if (string.IsNullOrEmpty(readString))
			{
				// Always give a warning because there is an extension here.
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				// The relationship identified by relDomainClassId must have a registered
				// DomainRelationshipXmlSerializer. If the lookup or the cast fails, the assert
				// fires only in debug builds and the next call throws NullReferenceException.
				Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
				System.Diagnostics.Debug.Assert(relSerializer != null, "Cannot find serializer for DomainRelationship with Id " + relDomainClassId + "!");
				// The raw attribute text goes to the relationship serializer, which decides which
				// target it maps to. That serializer's SerializeReference wrote the text, so the
				// two must agree on its format. The returned moniker is dereferenced on the next
				// line and must not be null.
				Microsoft.VisualStudio.Modeling.Moniker result = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, LeafNode.DomainClassId, readString, partition.Store);
				result.Location = serializationContext.Location;
				
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					result.Line = lineInfo.LineNumber;
					result.Column = lineInfo.LinePosition;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Initialize derivedClassMonikers dictionary that holds derived classes and monkier tags representing them, sorted by the XML tag name.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo leafNodeClass = domainDataDirectory.GetDomainClass(LeafNode.DomainClassId);
			System.Diagnostics.Debug.Assert(leafNodeClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = leafNodeClass.AllDescendants;
			if (allDescendants != null)
			{
				// Add all classes
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					// Unlike the element table, abstract descendants are kept here: a moniker
					// names a target without constructing it.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (descendantSerializer != null)
					{
						string descendantMonikerTag = descendantSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(descendantMonikerTag))
						{
							// Moniker tags follow the same uniqueness rule; a duplicate makes Add
							// throw ArgumentException.
							System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(descendantMonikerTag));
							derivedClassMonikers.Add(descendantMonikerTag, descendant);
						}
					}
				}
			}
		}
#endregion
		
		/// <summary>
		/// This method writes the specified moniker element as an XML fragment to the supplied XmlWriter. After the resulting XML is loaded 
		/// into memory the moniker instance is returned from the TryCreateMonikerInstance method.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element being written. The element may be a moniker but that is not a guarantee.</param>
		/// <param name="writer">The XmlWriter to write to.</param>
		/// <param name="sourceRolePlayer">Element that will store the moniker in its serialized form.</param>
		/// <param name="relSerializer">If the given element is indeed a moniker, serializer for this moniker will need to write out a reference to the given element that can be used to resolve it from the relationship relSerializer represents.</param>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new System.ArgumentNullException("relSerializer");
			
			// Write the moniker
			string serialized = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(serialized));
			
			// Written as an empty element, <leafNodeMoniker name="..."/>. On read, this tag is
			// what selects LeafNode in TryCreateMonikerInstance.
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, serialized);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// This method writes data that is contained within the ModelElement in a meta format which can then be used
		/// to create a new instance of the domain model from an XML file.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element containing data to be serialized.</param>
		/// <param name="writer">Xml writer to write data with.</param>
		/// <param name="rootElementSettings">Object that this serializer can use to write out XmlSchemaDefinition attribute on the element or can be used for any other reason to provide default namespace and version information about imported domain models.</param>
		/// <remarks>You generally would not need to override this method. It makes use of the XmlTag properties, checking the SchemaTargetNamespace property and it calls
		/// WriteXml supplied in generated code. If however you need to write out additional xml, you can subclass and override.  Make sure that you write out in the 
		/// correct xml grammar and in the correct order. Also, it is probably a good idea to call this method first and then write out the additional xml.  This way
		/// we make sure the base element is written out correctly and it is assured that the new tag is child of it.</remarks>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");
			
			// Start element for given relationship instance
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
		
			// Write out version attribute if this is a root element and we have a valid version.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
		
			// write properties as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
		
			// Continue if everything was all right - we don't want an incorrect value of a property to prevent this from running
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the open start tag is always closed.
			writer.WriteEndElement();
		}
#region QualifiedName and QualifierPath
		/// <summary>
		///  This method calculates the qualified name. 
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			LeafNode leafNode = element as LeafNode;
			System.Diagnostics.Debug.Assert(leafNode != null, "Expecting an instance of LeafNode!");
			
			// With Name "a": no Tree, or a Tree whose qualified name is empty, gives "/a". A tree
			// path P that IsFullyQualified accepts gives "P/a", and any other P gives "/P/a". A
			// null Name formats as empty text, so the result then ends in "/".
			string name = leafNode.Name;
			string qualifierPath = null;
			Tree tree = leafNode.Tree;
			if (tree != null)
			{
				// The parent serializer is chosen by the tree's runtime domain class, so a derived
				// tree class supplies its own qualified name. The leaf's name therefore changes if
				// the leaf moves to another tree.
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer parentSerializer = directory.GetSerializer(tree.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(parentSerializer != null, "Cannot find serializer for " + tree.GetDomainClass().Name + "!");
				qualifierPath = parentSerializer.CalculateQualifiedName(directory, tree);
			}
		
			// If qualifierPath is empty or no parent, we can assume fullyqualified form
			if (string.IsNullOrEmpty(qualifierPath))
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", name);
			else if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(qualifierPath))
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifierPath, name);
			else
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", qualifierPath, name);
		}
		
		/// <summary>
		/// This method returns the qualifier.
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			LeafNode leafNode = element as LeafNode;
			System.Diagnostics.Debug.Assert(leafNode != null, "Expecting an instance of LeafNode!");
			Tree tree = leafNode.Tree;
			if (tree != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer parentSerializer = directory.GetSerializer(tree.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(parentSerializer != null, "Cannot find serializer for " + tree.GetDomainClass().Name + "!");
				// The qualifier comes entirely from the owning tree. A leaf without a Tree gets an
				// empty qualifier.
				return parentSerializer.GetMonikerQualifier(directory, tree);
			}
			return string.Empty;
		}
#endregion
}
#endregion
}
