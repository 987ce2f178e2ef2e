namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Serializes objects of domain class 'internalNode'.
	/// </summary>
	public class InternalNodeSerializer : NodeSerializer
	{
		#region Serializer parameters
		#region XmlTagName

		/// <summary>
		/// Gets the XML tag name for InternalNodeSerializer.  This is used as the outermost tag
		/// when serializing objects of domain class 'internalNode'.
		/// </summary>
		/// <value>'internalNode'</value>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This tag name is part of the file format: TryCreateInstance matches incoming
				// elements against it, and serializers of base classes register this class under
				// it in their derived-class tables.
				return "internalNode";
			}
		}
		#endregion
		#region MonikerTagName

		/// <summary>
		/// Gets the XML tag name that refers to an object of this class via a moniker.
		/// </summary>
		/// <value>'internalNodeMoniker'</value>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Moniker elements are written and matched under this tag, so changing it leaves
				// references in existing files that no longer match.
				return "internalNodeMoniker";
			}
		}
		#endregion
		#region MonikerAttributeName

		/// <summary>
		/// Gets the name of the attribute used to hold monikers to this class.
		/// </summary>
		/// <value>'name'</value>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The same attribute name is written by WriteMoniker and read back by
				// CreateMonikerInstance, so both sides must agree.
				return "name";
			}
		}
		#endregion
		#endregion
		#region Constructor, State

		/// <summary>
		/// Built lazily on the first element whose tag is not XmlTagName, then reused for this
		/// serializer's lifetime, and null means not built yet. Keys are derived-class XML tag
		/// names compared with the current culture, as in TryCreateInstance.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same lazy pattern as derivedClasses, but keyed by moniker tag names and filled by
		/// ConstructDerivedClassMonikersLookupTable.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion
		#region Read methods

		/// <summary>
		/// Read an element, and all child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to deserialize into.</param>
		/// <param name="reader">An <see cref="global::System.Xml.XmlReader"/> object that provides access to the SemanticModel instance data.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{ 
			// Debug builds stop at the assertion, and release builds still throw, so a null
			// argument never reaches the reader logic.
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			
			// Read out the properties from the attributes.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// If errors occurred reading properties, we stop.
			if (!serializationContext.Result.Failed)
			{
				// Use the IsEmptyElement property of XmlReader to avoid hunting for child elements that aren't there.
				if (!reader.IsEmptyElement)
				{
					// Step into the element.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// read child elements
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						// ReadElements consumes the children it recognizes. If the reader still
						// sits on an element afterwards, nothing claimed it.
						base.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							// An unclaimed child is reported and skipped rather than failing the
							// load, and the Skip moves past it so the loop can reach the next
							// sibling.
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			
			// Step out
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Called by the DomainTypeSerializer to give subclasses of this
		/// element the chance to create an element of the right type.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">An <see cref="global::System.Xml.XmlReader"/> instance that
		/// provides access to the SemanticModel instance data.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> object into which the element
		/// will be loaded.</param>
		/// <returns>A new partial object of a class derived from
		/// InternalNode, or <see langword="null"/>
		/// if serialization of the current element should be skipped or
		/// the current element cannot not be serialized by a serializer for
		/// a subclass.</returns>
		/// <remarks>
		/// <para>
		/// The default implementation considers its own element name, and
		/// the element name of subclasses and creates the correct class.
		/// </para>
		/// <para>
		/// If instantiation of a new element should be skipped (<see langword="null"/> should be
		/// returned in this case), or the element name is not recognized,
		/// the <paramref name="reader"/> stream should be advanced past the <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/>.
		/// </para>
		/// </remarks>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			
			// Creation is attempted only while no error has been recorded and the reader is on an
			// element start; in every other case null is returned and the reader is not moved.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Check whether we can instantiate an InternalNode
				if (0 == string.Compare(localName, XmlTagName, global::System.StringComparison.CurrentCulture))
				{
					// Create a brand new InternalNode instance here
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check whether we can instantiate any of its sub-classes
					
					// We haven't constructed the lookup table so let's construct it here.
					if(derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					// Past this point the table exists, though it may be empty when InternalNode
					// has no concrete descendant with a serializer, in which case every other tag
					// yields null.
					global::System.Diagnostics.Debug.Assert(derivedClasses != null);
					
					// Look up the derived class
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// Tags unknown to this class and its descendants leave element null, and this
					// method does not advance the reader in that case.
					if (derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// If we found the derived class, call its serializer to do the instantiation
						InternalNodeSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as InternalNodeSerializer;
						// The cast to InternalNodeSerializer is what allows calling the protected
						// CreateInstance on another instance; a descendant serializer of any other
						// type yields null here.
						global::System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for "+derivedClassInfo.Name+"!");
						
						// Ask the custom serializer for the right element class
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			
			return element;
		}

		/// <summary>
		/// Called by the TryCreateInstance method (the default implementation) to give subclasses of this
		/// element the chance to create an element of the right type.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">An <see cref="global::System.Xml.XmlReader"/> instance that
		/// provides access to the SemanticModel instance data.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> object into which the element
		/// will be loaded.</param>
		/// <returns>A new partial object of a class derived from
		/// InternalNode, or <see langword="null"/>
		/// if serialization of the current element should be skipped or
		/// the current element cannot not be serialized by a serializer for
		/// a subclass.</returns>
		/// <remarks>
		/// <para>Creates the correct class.
		/// </para>
		/// <para>The <paramref name="reader"/> stream is already at the element that is 
		/// this serializer’s class.</para>
		/// <para>Before <see langword="return"/> <see langword="null"/>, the <paramref name="reader"/> 
		/// stream should be advanced past the <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> element. </para>
		/// <para>Before <c>return</c>, the <paramref name="reader"/> stream should be advanced past the <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> element. </para>
		/// <para><paramref name="reader"/> is advanced past the closing instance tag before <c>return</c>. </para>
		/// <para>If instantiation of a new element should be skipped (<see langword="null"/> should be
		/// returned in this case), or the element name is not recognized,
		/// the <paramref name="reader"/> stream should be advanced past the <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/>.
		/// </para>
		/// </remarks>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)	
		{
			// Create the element here
			return new InternalNode(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment[0]);
		}
		
		/// <summary>
		/// Maps the XmlTagName of every non-abstract class in InternalNode's AllDescendants to its
		/// DomainClassInfo. Descendants without a serializer or with an empty tag are left out.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Runs once per serializer instance, since callers check derivedClasses for null
			// first.
			global::System.Diagnostics.Debug.Assert(derivedClasses == null);

			// Construct a table containing all the derived classes that we know.
			derivedClasses = new global::System.Collections.Generic.Dictionary<string,global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(global::QUARALIO.binarytree_language.InternalNode.DomainClassId);
			global::System.Diagnostics.Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			
			if (allDescendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					global::System.Type typeToCreate = descendant.ImplementationClass;
					
					// If it's not abstract, it needs a serializer
					if (!typeToCreate.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (derivedClassSerializer != null)
						{
							// We register entities under the singular form of their XmlTagName
							string elementName = derivedClassSerializer.XmlTagName;
							// An empty tag name could never match an element's LocalName, so it is
							// not registered.
							if (!string.IsNullOrEmpty(elementName))
							{
								// Two descendants sharing a tag name trip the assertion in debug
								// builds; in release builds Dictionary.Add throws
								// ArgumentException.
								global::System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(elementName));
								derivedClasses.Add(elementName, descendant);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reads a moniker tag and then resolves that moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">An <see cref="global::System.Xml.XmlReader"/> instance that
		/// provides access to the SemanticModel instance data.</param>
		/// <param name="sourceRolePlayer">The element that will play the sourceRole.</param>
		/// <param name="relDomainClassId">The Id of the relationship the target of the moniker is to be placed into.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> object into which the element
		/// will be loaded.</param>
		/// <returns>A new <see cref="global::Microsoft.VisualStudio.Modeling.Moniker"/> object that represents the referenced element.</returns>
		/// <remarks>
		/// This implementation recurses through the custom serializers dealing with objects of this domain class to 
		/// find the right <see cref="DomainClassXmlSerializer"/> for a (possibly) derived class that actually
		/// handles this particular moniker, and then calls <see cref="DomainClassXmlSerializer.CreateMonikerInstance"/>
		/// on that serializer instance.
		/// </remarks>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new global::System.ArgumentNullException("partition");
			
			global::Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			// Same gating as TryCreateInstance: null is returned without moving the reader after
			// an earlier error or when the reader is not on an element start.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Check whether we can instantiate an InternalNodeMoniker
				if (0 == string.Compare(localName, MonikerTagName, global::System.StringComparison.CurrentCulture))
				{
					// Create a brand new InternalNodeMoniker instance here
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check whether we can instantiate any of its sub-classes
					
					// We haven't constructed the lookup table so let's construct it here.
					if(derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					global::System.Diagnostics.Debug.Assert(derivedClassMonikers != null);
					
					// Look up the derived class
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// Tags absent from derivedClassMonikers leave moniker null, and the cast below
					// is again what permits calling the protected CreateMonikerInstance on the
					// descendant's serializer.
					if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// If we found the derived class, call its moniker serializer to do the instantiation
						InternalNodeSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as InternalNodeSerializer;
						global::System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for "+derivedClassInfo.Name+"!");
						
						// Ask the custom serializer for the actual moniker to this element
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			
			return moniker;
		}
		
		/// <summary>
		/// Called by the TryCreateMonikerInstance method (the default implementation) to give subclasses of this
		/// element the chance to create an element of the right type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An <see cref="global::System.Xml.XmlReader"/> instance that
		/// provides access to the SemanticModel instance data.</param>
		/// <param name="sourceRolePlayer">The element that will play the sourceRole.</param>
		/// <param name="relDomainClassId">The Id of the relationship the target of the moniker is to be placed into.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> object into which the element
		/// will be loaded.</param>
		/// <returns>A new <see cref="global::Microsoft.VisualStudio.Modeling.Moniker"/> object which references and element that is not yet loaded.</returns>
		/// <remarks>
		/// This implementation recurses through the custom serializers dealing with objects of this domain class to 
		/// find the right <see cref="DomainClassXmlSerializer"/> for a (possibly) derived class that actually
		/// handles this particular moniker, and then calls <see cref="DomainClassXmlSerializer.CreateMonikerInstance"/>
		/// on that serializer instance.
		/// </remarks>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// A missing or empty name attribute is reported through MissingMoniker and yields
			// null, so no moniker is created for the reference.
			string monikerName = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerName))
			{
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			
			// Find the serializer for the relationship that the caller expects us to kick off monikerization with.
			global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
			// relDomainClassId must identify a relationship whose serializer derives from
			// DomainRelationshipXmlSerializer, because MonikerizeReference is called on it below.
			global::System.Diagnostics.Debug.Assert(relSerializer != null, "Cannot find serializer for DomainRelationship with Id "+relDomainClassId+"!");
		
			// We can do a full monikerization if we want.
			// Remember its location according to how the serialization started.
			global::Microsoft.VisualStudio.Modeling.Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, global::QUARALIO.binarytree_language.InternalNode.DomainClassId, monikerName, partition.Store);
			// Location, Line and Column tie the moniker back to the file and position it was read
			// from.
			moniker.Location = serializationContext.Location;
			
			// Remember line and col information if we can get it.
			global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
			// Line and Column are set only when the reader implements IXmlLineInfo; otherwise they
			// keep whatever MonikerizeReference gave them.
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column= lineInfo.LinePosition;
			}
			
			return moniker;
		}

		/// <summary>
		/// Unlike ConstructDerivedClassesLookupTable, this keeps abstract descendants, because a
		/// moniker names an existing element rather than creating one, so its class need not be
		/// instantiable.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			global::System.Diagnostics.Debug.Assert(derivedClassMonikers == null);

			// Construct a table containing all the derived classes that we know.
			derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string,global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(global::QUARALIO.binarytree_language.InternalNode.DomainClassId);
			global::System.Diagnostics.Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			
			if (allDescendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (derivedClassSerializer != null)
					{
						string monikerName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerName))
						{
							// A duplicate moniker tag trips the assertion in debug builds; in
							// release builds Dictionary.Add throws ArgumentException.
							global::System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(monikerName));
							derivedClassMonikers.Add(monikerName, descendant);
						}
					}
				}
			}
		}
		#endregion
		
		#region Write methods

		
		/// <summary>
		/// Write an moniker to this element to the Xml serialized form.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write.</param>
		/// <param name="writer">The <see cref="global::System.Xml.XmlWriter"/> class to write the SemanticModel serialized data to. </param>
		/// <param name="sourceRolePlayer">The element that needs to write the moniker</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer that kicked off monikerization, and is the parent of all serializers.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new global::System.ArgumentNullException("writer");
			global::System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			global::System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new global::System.ArgumentNullException("relSerializer");
			
			// Get the moniker based on the relationship
			string monikerName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			global::System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(monikerName));
			
			// Produces an empty element such as <internalNodeMoniker name="..."/>, whose name text
			// is whatever the relationship serializer computed for sourceRolePlayer and element.
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write this element to the Xml serialized form.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write.</param>
		/// <param name="writer">The <see cref="global::System.Xml.XmlWriter"/> class to write the SemanticModel serialized data to. </param>
		/// <param name="rootElementSettings">Root element settings to use when writing the document tag and namespace map.
		/// Null if this is the base call for a nested custom serializer.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new global::System.ArgumentNullException("writer");

			// With null settings or no target namespace, the element is written without an
			// explicit namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
			
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// Write attribute-based properties.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Children are skipped once an attribute write has failed, but the end element below
			// is still written so the XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				// Write child elements. This includes both nested elements represented
				// as navigable properties and relationships that are written out as
				// elements.
				base.WriteElements(serializationContext, element, writer);
			}
			
			writer.WriteEndElement();
		}
		#endregion
		#region Qualified name methods

		/// <summary>
		/// Gets a fully qualified name for an element (for use when monikerizing).
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="element"></param>
		/// <returns>A qualified name for the element.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			// The name is built by walking up through Tree, with each ancestor's serializer
			// supplying its own qualified name as the prefix.
			global::QUARALIO.binarytree_language.InternalNode castedElement = element as global::QUARALIO.binarytree_language.InternalNode;
			global::System.Diagnostics.Debug.Assert(castedElement != null, "Expecting an instance of InternalNode!");
			string monikerName = castedElement.Name;
			string qualifier = null;
			global::Microsoft.VisualStudio.Modeling.ModelElement parentElement = castedElement.Tree;
			
			if (parentElement != null)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer parentSerializer = directory.GetSerializer(parentElement.GetDomainClass().Id);
				global::System.Diagnostics.Debug.Assert(parentSerializer != null, "Cannot find serializer for "+parentElement.GetDomainClass().Name+"!");
				qualifier = parentSerializer.CalculateQualifiedName(directory, parentElement);
			}
			
			// With no Tree, or a parent whose qualified name is empty, the result is rooted
			// directly, so name n1 gives "/n1".
			if (string.IsNullOrEmpty(qualifier))
			{
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}",  monikerName);
			}
			else
			{
				// A qualifier that IsFullyQualified accepts is used as is; otherwise a leading
				// slash is added. With qualifier "T" and name n1 the result is "/T/n1".
				if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(qualifier))
				{
					return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerName);
				}
				else
				{
					return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, monikerName);
				}
			}
		}
		/// <summary>
		/// Gets the qualifier for internalNodeMonikers for this element instance.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="element"></param>
		/// <returns></returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Delegates to the Tree ancestor's serializer, so the qualifier comes from the top of
			// the chain; an element without Tree has an empty qualifier.
			global::System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			global::System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new global::System.ArgumentNullException("element");
			global::QUARALIO.binarytree_language.InternalNode castedElement = element as global::QUARALIO.binarytree_language.InternalNode;
			global::System.Diagnostics.Debug.Assert(castedElement != null, "Expecting an instance of InternalNode!");
			global::Microsoft.VisualStudio.Modeling.ModelElement parentElement = castedElement.Tree;
			
			if (parentElement != null)
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer parentSerializer = directory.GetSerializer(parentElement.GetDomainClass().Id);
				global::System.Diagnostics.Debug.Assert(parentSerializer != null, "Cannot find serializer for "+parentElement.GetDomainClass().Name+"!");
				return parentSerializer.GetMonikerQualifier(directory, parentElement);
			}
			else
			{
				return string.Empty;
			}
		}
		#endregion
	}
}
