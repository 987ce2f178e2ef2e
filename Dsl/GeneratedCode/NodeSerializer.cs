namespace QUARALIO.binarytree_language
{
	using System;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Serializer class for domain class Node, which is a custom serializer.
	/// </summary>
	public class NodeSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Built lazily on the first TryCreateInstance and reused afterwards. It maps an XML tag to
		/// a non-abstract descendant of Node whose serializer reports a non-empty tag. Keys compare
		/// by current culture.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Built lazily on the first TryCreateMonikerInstance. It maps moniker tags to descendants
		/// of Node. Unlike derivedClasses, abstract classes are not filtered out.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Node's custom serializer constructor.
		/// </summary>
		public NodeSerializer()
		{
		}

		/// <summary>
		/// Gets the XML tag name of this domain class instance. Determines the type of this
		/// domain class instance.
		/// </summary>
		/// <value>
		/// Returns the XML tag name of this domain class instance.
		/// </value>
		public override string XmlTagName
		{
			// Both lookup builders skip null or empty tags, so an empty tag keeps this
			// serializer's class out of derivedClasses.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the tag name used for monikerizing references to an instance of this class's domain class.
		/// </summary>
		public override string MonikerTagName
		{
			// An empty moniker tag keeps this class out of derivedClassMonikers.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the name of the tag's attribute used for monikerizing references to an instance of this class's domain class.
		/// </summary>
		public override string MonikerAttributeName
		{
			// CreateMonikerInstance reads the moniker from the attribute of this name and passes
			// the same name to MissingMoniker.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Serializes the XML fragment from the reader object and creates a new 
		/// domain model instance in the store in the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Partially created domain class instance in which the XML data from the reader is to be loaded.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader )
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Reads the properties of the domain class from the reader object using XML attributes.
		/// </summary>
		/// <remarks>
		/// This method must not check validity of the property values.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Partially created domain class instance in which the XML data from the reader is to be loaded.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		protected virtual void ReadPropertiesFromAttributes( SerializationContext serializationContext, ModelElement element, XmlReader reader )
		{
			// Callers must pass a Node. The assert fires only in debug builds. In release a
			// non-Node element fails at the first property assignment.
			Node instance = element as Node;
			Debug.Assert( instance != null, "Expecting an instance of Node");

			// A missing attribute leaves the property at its current value. A value that cannot be
			// parsed is reported with the raw text and also leaves the property unchanged.
			if ( !serializationContext.Result.Failed)
			{
				// attribute serializers
				// property Name
				string pvalue_Name = reader.GetAttribute( "name");
				if ( pvalue_Name != null)
				{
					string value_Name;
					if ( SerializationUtilities.TryGetValue<string>( SerializationUtilities.UnescapeXmlString(pvalue_Name), out value_Name))
					{
						instance.Name = value_Name;
					}
					else
					{
						// errors are logged by the serializer.
						binarytree_languageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(string), pvalue_Name);
					}
				}
			}
			// Checked again so that a failure recorded while reading name stops the remaining
			// reads.
			if ( !serializationContext.Result.Failed)
			{
				// property Value
				string pvalue_Value = reader.GetAttribute( "value");
				if ( pvalue_Value != null)
				{
					int value_Value;
					// The text is unescaped before parsing. For example, value="12" sets Value to
					// 12, while non-integer text is reported and ignored.
					if ( SerializationUtilities.TryGetValue<int>( SerializationUtilities.UnescapeXmlString(pvalue_Value), out value_Value))
					{
						instance.Value = value_Value;
					}
					else
					{
						// errors are logged by the serializer.
						binarytree_languageSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "value", typeof(int), pvalue_Value);
					}
				}
			}
		}

		/// <summary>
		/// Reads the child elements of the domain class from the reader object.
		/// </summary>
		/// <remarks>
		/// This method must not check validity of the property values.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Partially created domain class instance in which the XML data from the reader is to be loaded.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		protected virtual void ReadElements( SerializationContext serializationContext, ModelElement element, XmlReader reader )
		{
			Node instance = element as Node;
			Debug.Assert( instance != null, "Expecting an instance of Node!");

			// Element serializers
			if ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements( serializationContext, instance, reader);
		}
		private static void ReadChildElements( SerializationContext serializationContext, Node element, XmlReader reader )
		{
			if ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Only a "targets" element is handled, and only one per call. Any other tag is
				// left unread for the caller.
				if ( string.Compare(reader.LocalName, "targets", StringComparison.CurrentCulture) == 0)
				{
					// An empty <targets/> has no children and no end tag, so it is skipped whole.
					if (reader.IsEmptyElement)
						SerializationUtilities.Skip(reader);
					else
					{
						// Stepping to the first child has to come first so the loop starts on a
						// link entry. The Skip after it moves past the closing targets tag.
						SerializationUtilities.SkipToFirstChild( reader);
						ReadNodeReferencesTargetsInstances(serializationContext, element, reader);
						SerializationUtilities.Skip( reader);
					}
					return;
				}
			}
		}
		private static void ReadNodeReferencesTargetsInstances( SerializationContext serializationContext, Node element, XmlReader reader )
		{
			// Every iteration must move the reader past the current element, or the loop would
			// revisit it. The loop ends at the first non-element node, such as the closing targets
			// tag, and leaves that node for the Skip in ReadChildElements.
			while ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
#region Overridden file
				// TryCreateMonikerInstance returns null if the domain class is abstract
				// and completely managed (no custom serializer)
				// So we have to recheck the xml tag as opposed to blindly creating
				// a moniker instance.
				DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(QUARALIO.binarytree_language.Node.DomainClassId);
				Debug.Assert( monikerSerializer != null, "Cannot find serializer for Node!");
				Moniker monikerInstance = monikerSerializer.TryCreateMonikerInstance(serializationContext, reader, element, QUARALIO.binarytree_language.NodeReferencesTargets.DomainClassId, element.Partition);
				if ( monikerInstance != null)
				{
					// In the long form the source is the Node being read and the target is the
					// moniker.
					new NodeReferencesTargets(element.Partition,
						new RoleAssignment(NodeReferencesTargets.SourceDomainRoleId, element),
						new RoleAssignment(NodeReferencesTargets.TargetDomainRoleId, monikerInstance));

					// Get to the next element
					SerializationUtilities.Skip(reader);
				}
				else
				{
					Type linkType = typeof(QUARALIO.binarytree_language.NodeReferencesTargets);
					DomainRelationshipXmlSerializer linkSerializer = serializationContext.Directory.GetSerializer(QUARALIO.binarytree_language.NodeReferencesTargets.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert( linkSerializer != null, "Cannot find serializer for NodeReferencesTargets!");

					// Create the ElementLink of the type as read from the serialized file.
					// 1. If the type does not have a custom TryCreateInstance, this either
					//    returns an instance of the exact domain class, or null.
					// 2. If a custom TryCreateInstance is present, this may return an instance
					//    of a different domain class but must always return a new element.
					NodeReferencesTargets instance;
					ModelElement newElement = linkSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
					if (null != (instance = newElement as NodeReferencesTargets))
					{
						// The writer embeds only subtypes of NodeReferencesTargets and writes the
						// exact type as a moniker, so an embedded link of the exact type is
						// reported with ExpectingShortFormRelationship. Reading still goes on with
						// it.
						if (instance.GetType() == linkType)
						{
							binarytree_languageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(QUARALIO.binarytree_language.NodeReferencesTargets));

						}
						// The source role is always the Node being read, whatever link type was
						// created.
						DomainRoleInfo.SetRolePlayer(instance, NodeReferencesTargets.SourceDomainRoleId, element);
					}
					else
					{
						// All other exceptions: Ignore
						SerializationUtilities.Skip( reader);
						// Cleared so that the Read below never runs on an element that is not a
						// NodeReferencesTargets.
						newElement = null;
					}

					// Other properties and attributes.		
					if ( newElement != null)
					{
						// Note that we cannot specilize to the actual domain class, instead
						// we call directly into the base class Read method.
						// The serialization methods are package-protected virtual methods.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(newElement.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + newElement.GetDomainClass().Name +"!");
						// This is dispatched to the serializer of the link's actual domain class.
						// It reads the rest of the link and has to leave the reader past the link
						// element.
						serializer.Read(serializationContext, newElement, reader);
					}
				}
#endregion
			}
		}

		/// <summary>
		/// Recursively serializes the XML fragment from the reader object and creates, if appropriate,
		/// a new domain model instance (or instances) in the store in the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		/// <param name="partition">Partition where new instance of the domain class should be
		/// created.</param>
		/// <returns> Returns empty if the domain class instance cannot be created using the type identified
		/// by the XmlTagName property.</returns>
		public override ModelElement TryCreateInstance( SerializationContext serializationContext, XmlReader reader, Partition partition )
		{
			Debug.Assert( serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert( reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			Debug.Assert( partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement instance = null;
			if ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// The table is built once per serializer instance, from the directories supplied
				// on that first call.
				if ( derivedClasses == null)
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				Debug.Assert(derivedClasses != null);
				
				DomainClassInfo serializedClass = null;
				// An unknown tag, or one mapped to null, returns null without moving the reader.
				if ( derivedClasses.TryGetValue(tagName, out serializedClass) && serializedClass != null)
				{
					// The serializer registered for the concrete class must derive from
					// NodeSerializer. Otherwise the cast gives null, and only the debug assert
					// reports it.
					NodeSerializer serializer = serializationContext.Directory.GetSerializer(serializedClass.Id) as NodeSerializer;
					Debug.Assert(serializer != null, "Cannot find serializer for " + serializedClass.Name + "!");
					instance = serializer.CreateInstance(serializationContext, reader, partition);
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates the domain class instance in the specified partition based on the type
		/// corresponding to the XML tag name.
		/// <remarks>
		/// Custom serializers may override this method to constrain the domain class
		/// instances which may be deserialized, or say, for more control, override the
		/// TryCreateInstance method above.
		/// </remarks>
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		/// <param name="partition">Partition where new instance of the domain class should be
		/// created.</param>
		/// <returns>Domain class instance</returns>
		protected override ModelElement CreateInstance( SerializationContext serializationContext, XmlReader reader, Partition partition  )
		{
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassesLookupTable( SerializationContext serializationContext, DomainDataDirectory domainDataDirectory )
		{
			Debug.Assert( derivedClasses == null);
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Add this class and all its descendents.
			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(QUARALIO.binarytree_language.Node.DomainClassId);
			Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> subClasses = classInfo.AllDescendants;
			if ( subClasses != null)
			{
				foreach ( DomainClassInfo subClassInfo in subClasses)
				{
					Type backingClass = subClassInfo.ImplementationClass;
					// Abstract classes cannot be instantiated, so they never get a tag entry here.
					if ( !backingClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(subClassInfo.Id);
						if ( serializer != null)
						{
							string xmlTag = serializer.XmlTagName;
							if ( !string.IsNullOrEmpty(xmlTag))
							{
								// A duplicate tag fails the assert in debug builds. In release,
								// Dictionary.Add throws ArgumentException.
								Debug.Assert( !derivedClasses.ContainsKey(xmlTag));
								derivedClasses.Add(xmlTag, subClassInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Recursively serializes the XML fragment from the reader object and creates,
		/// if appropriate, a new monikerized reference to a domain model instance in the
		/// store in the specified partition.
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		/// <param name="sourceRolePlayer">Model element that acts as the source role player of the new relationship created in this method.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship being monikerized.</param>
		/// <param name="partition">Partition where a new instance of the domain class should be created.</param>
		/// <returns>Moniker instance. Returns empty (null) if the domain class instance cannot be created using the type identified by the XmlTagName property.</returns>
		/// </summary>
		public override Moniker TryCreateMonikerInstance( SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition )
		{
			Debug.Assert( serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert( reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			Debug.Assert( sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert( partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			Moniker instance = null;
			if ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if ( derivedClassMonikers == null)
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				Debug.Assert( derivedClassMonikers != null);
				
				DomainClassInfo serializedClass = null;
				if ( derivedClassMonikers.TryGetValue(tagName, out serializedClass) && serializedClass != null)
				{
					NodeSerializer serializer = serializationContext.Directory.GetSerializer(serializedClass.Id) as NodeSerializer;
					Debug.Assert(serializer != null, "Cannot find serializer for " + serializedClass.Name + "!");
					instance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates the moniker instance in the specified partition corresponding to the XML tag name.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader object which contains the state of the current stream
		/// being read.</param>
		/// <param name="sourceRolePlayer">Model element that acts as the source role player of the new relationship created in this method.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship being monikerized.</param>
		/// <param name="partition">Partition where a new instance of the domain class should be created.</param>
		/// <returns>Domain class instance (null)</returns>
		/// <see cref="XmlTagName" />
		protected override Moniker CreateMonikerInstance( SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition )
		{
			string moniker = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty moniker attribute is reported through MissingMoniker, and null is
			// returned. The caller then falls back to reading an embedded link.
			if ( string.IsNullOrEmpty(moniker))
			{
				// This domain class provides "short-form" serialization.
				// That is embedded in the reader is an instance of the relationship on an instance
				// of the domaim class. Therefore there are _no_ monikerizable references to
				// this type of domain class.
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				// Monikerized
				DomainRelationshipXmlSerializer linkSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
				Debug.Assert( linkSerializer != null, "Cannot find serializer for DomainRelationship with Id " + relDomainClassId + "!");
#region Overridden file
				
				// The moniker names the Node domain class and the store. It is resolved through
				// the serializer of the relationship whose id the caller passed.
				Moniker instance = linkSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, QUARALIO.binarytree_language.Node.DomainClassId, moniker, partition.Store);
				// Location, line and column tie the moniker to its place in the file. Readers that
				// do not implement IXmlLineInfo leave line and column unset.
				instance.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if ( lineInfo != null)
				{
					instance.Line = lineInfo.LineNumber;
					instance.Column = lineInfo.LinePosition;
				}
				return instance;
#endregion
			}
		}

		private void ConstructDerivedClassMonikersLookupTable( SerializationContext serializationContext, DomainDataDirectory domainDataDirectory )
		{
			Debug.Assert( derivedClassMonikers == null);
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Add this class and all its descendents.
			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(QUARALIO.binarytree_language.Node.DomainClassId);
			Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> subClasses = classInfo.AllDescendants;
			if ( subClasses != null)
			{
				foreach ( DomainClassInfo subClassInfo in subClasses)
				{
					DomainClassXmlSerializer subClassSerializer = serializationContext.Directory.GetSerializer(subClassInfo.Id);
					if ( subClassSerializer != null)
					{
						string monikerTag = subClassSerializer.MonikerTagName;
						if ( !string.IsNullOrEmpty(monikerTag))
						{
							Debug.Assert( !derivedClassMonikers.ContainsKey(monikerTag));
							// A duplicate moniker tag throws ArgumentException from Dictionary.Add
							// when asserts are off.
							derivedClassMonikers.Add(monikerTag, subClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the specified model element as a monikerized reference to the provided
		/// writer. Called from DomainRelationshipXmlSerializer.MonikerizeRelationship(),
		/// mainly as a secondary dispatching method for overridding by specialized serializers.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Domain class instance which is monikerized.</param>
		/// <param name="writer">XmlWriter to which this instance is monikerized.</param>
		/// <param name="sourceRolePlayer">Model element that acts as the source role player of the long form of the relationship being monikerized.</param>
		/// <param name="relSerializer">Serializer for the long form of the relationship being monikerized.</param>
		/// <see cref="DomainRelationshipXmlSerializer.MonikerizeRelationship" />
		public override void WriteMoniker( SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer )
		{
			// Writes no XML. It only reports CannotMonikerizeElement.
			binarytree_languageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Node");
		}

		/// <summary>
		/// Writes the specified model element as an XmlFragment to the provided writer.
		/// Caller must have ensured that the element's domain class has an XmlTagName specified.
		/// Derived classes that need higher control may override this method.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element.</param>
		/// <param name="writer">XmlWriter object to write data into.</param>
		/// <param name="rootElementSettings">RootElementSettings, if required.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Write the properties of the domain class into the XmlWriter object as attributes.
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Domain class instance which is being serialized.</param>
		/// <param name="writer">XmlWriter object to write data into.</param>
		/// </summary>
		protected virtual void WritePropertiesAsAttributes( SerializationContext serializationContext, ModelElement element, XmlWriter writer )
		{
			Node instance = element as Node;
			Debug.Assert( instance != null, "Expecting an instance of Node");

			// attribute serializers
			// Name
			if ( !serializationContext.Result.Failed)
			{
				string value_Name = instance.Name;
				if ( !serializationContext.Result.Failed)
				{
					writer.WriteAttributeString( "name", value_Name);
				}
			}
			// Value
			if ( !serializationContext.Result.Failed)
			{
				int value_Value = instance.Value;
				// GetString can record a failure in the context, so the result is checked again
				// before the attribute is written.
				string pvalue_Value = SerializationUtilities.GetString<int>( serializationContext, value_Value);
				if ( !serializationContext.Result.Failed)
				{
					writer.WriteAttributeString( "value", pvalue_Value);
				}
			}
		}

		/// <summary>
		/// Write the child elements of the domain class into the XmlWriter object as XML tags.
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Domain class instance which is being serialized.</param>
		/// <param name="writer">XmlWriter object to write data into.</param>
		/// </summary>
		protected virtual void WriteElements( SerializationContext serializationContext, ModelElement element, XmlWriter writer )
		{
			Node instance = element as Node;
			Debug.Assert( instance != null, "Expecting an instance of Node!");

			// Element serializers
			if ( !serializationContext.Result.Failed)
				WriteChildElements( serializationContext, instance, writer);
		}
		private static void WriteChildElements( SerializationContext serializationContext, Node element, XmlWriter writer )
		{
			// Child elements for domain class
			System.Collections.ObjectModel.ReadOnlyCollection<NodeReferencesTargets> targets = NodeReferencesTargets.GetLinksToTargets(element);
			// Nothing is written when there are no links. A missing targets element reads back as
			// no links.
			if ( !serializationContext.Result.Failed && targets.Count > 0)
			{
#region Overridden file
			// Fetched once and handed to every long-form WriteMoniker call below.
			DomainRelationshipXmlSerializer linkSerializer = serializationContext.Directory.GetSerializer(QUARALIO.binarytree_language.NodeReferencesTargets.DomainClassId) as DomainRelationshipXmlSerializer;
			Debug.Assert( linkSerializer != null, "Cannot find serializer for NodeReferencesTargets!");
#endregion
				writer.WriteStartElement("targets");
				Type linkType = typeof(NodeReferencesTargets);
				foreach ( NodeReferencesTargets link in targets)
				{
					// Stops at the first failure. The targets element is still closed below.
					if ( serializationContext.Result.Failed)
						break;
					
					// Check if the link was created through subtyping or is the exact type.
					// We need the check because the serializer does not do it for us.
#region Overridden file
					bool embeddedReference = link.GetType() != linkType;
					
					
					// short-form: Embed the instance only if the embeddedReference option is true
					// long-form: monikerize target element
#endregion
				
					if ( embeddedReference)
					{
						// short form
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
						Debug.Assert( serializer != null, "Cannot find serializer for " + link.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, link, writer);
					}
					else
					{
						// long form
						ModelElement target = link.Target;
						DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						Debug.Assert( targetSerializer != null, "Cannot find serializer for " + target.GetDomainClass().Name + "!");
						targetSerializer.WriteMoniker(serializationContext, target, writer, element, linkSerializer);
					}
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Calculate the qualified name of the model element, as recorded in the Moniker
		/// attribute.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">Domain class instance for which the qualified name is desired.</param>
		/// <returns>Calculated qualified name of the specified domain class instance.</returns>
		public override string CalculateQualifiedName( DomainXmlSerializerDirectory directory, ModelElement element )
		{
			Debug.Assert( directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert( element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			// Convert the instance and call the base version.
			Node instance = element as Node;
			Debug.Assert( instance != null, "Expecting an instance of Node!");
#region Overridden file
			// A null or empty parent qualifier gives "/A" for name "A". A fully qualified parent
			// qualifier "/T" gives "/T/A". Any other qualifier, such as "T", gives "/T/A". A null
			// Name formats as empty, so the result is "/" or ends in "/".
			string name = instance.Name;
			
			string parentQualifier = null;
			ModelElement parent = instance.Tree;
			if ( parent != null)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(parent.GetDomainClass().Id);
				Debug.Assert( parentSerializer != null, "Cannot find serializer for " + parent.GetDomainClass().Name + "!");
				// This recurses upward through the Tree's own serializer, so the Tree's qualifier
				// rules apply unchanged.
				parentQualifier = parentSerializer.CalculateQualifiedName(directory, parent);
			}
			if ( string.IsNullOrEmpty(parentQualifier))
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", name);
			if ( SimpleMonikerResolver.IsFullyQualified(parentQualifier))
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, name);

			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifier, name);
#endregion
		}
	
		/// <summary>
		/// Get the qualifier to be recorded in this element's Moniker attribute. Return empty or null to serialize
		/// short-form references to this element. For an element to be serialized short-form, all back pointers
		/// to this element must be instances of connetion domain classes that will be serialized short-form.
		/// For example, for an element in a Tree to be serialized short-form, the BackPointer links from the element
		/// (TreeMembersHaveTreeReferences instances) must be serialized short-form. This will occur if the containing
		/// tree is this element's domain model root.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">Domain class instance which is being serialized.</param>
		/// <returns>Qualifier</returns>
		public override string GetMonikerQualifier( DomainXmlSerializerDirectory directory, ModelElement element )
		{
			Debug.Assert( directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");
			Debug.Assert( element != null);
			if (element == null)
				throw new ArgumentNullException("element");

#region Overridden file
			Node instance = element as Node;
			Debug.Assert( instance != null, "Expecting an instance of Node!");
			// A Node without a Tree gets an empty qualifier. Otherwise it takes whatever its
			// Tree's serializer returns, so all Nodes in one Tree share a qualifier.
			ModelElement parent = instance.Tree;
			if ( parent != null)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(parent.GetDomainClass().Id);
				Debug.Assert( parentSerializer != null, "Cannot find serializer for " + parent.GetDomainClass().Name + "!");
				return parentSerializer.GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
#endregion
		}
	}
}
