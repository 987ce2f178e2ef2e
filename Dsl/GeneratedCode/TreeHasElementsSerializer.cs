using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Serializer TreeHasElementsSerializer for DomainRelationship TreeHasElements
	/// </summary>
	public class TreeHasElementsSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps the XML tag names of non-abstract descendant relationships to their class info. It
		/// stays null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Does the same for moniker tag names and is used only by TryCreateMonikerInstance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// TreeHasElementsSerializer Constructor
		/// </summary>
		public TreeHasElementsSerializer()
			: base()
		{}
    
		/// <summary>
		/// The Xml element name of an element of this type
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Read and TryCreateInstance match incoming elements against this exact,
				// case-sensitive name.
				return "treeHasElements";
			}
		}
		/// <summary>
		/// The Xml element name, when MonikerType is Full or DelayLoad
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return String.Empty;
				// This relationship has no moniker
			}
		}
		/// <summary>
		/// The name of the moniker attribute, when MonikerType is Minimal
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return String.Empty;
				// This relationship has no moniker
			}
		}
		/// <summary>
		/// Reads the serialized element from the Xml stream.  Only called when MonikerType is Full or DelayLoad.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement into which the serialized element should be read.</param>
		/// <param name="reader">XmlReader from which to read the serialized element.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The asserts fire only in debug builds; the matching throws enforce the same non-null
			// rule in release builds too.
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			
			// Read, resolve, and set the properties that were stored as XmlAttributes.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Attribute properties are read first. If that failed, the children are not read, but
			// the element is still skipped below.
			if (!serializationContext.Result.Failed)
			{
				// A self-closing element has no role-player child, so the link is reported as
				// dangling instead of being read.
				if (!reader.IsEmptyElement)
				{
					// We are now at the level of the elements and links contained within the relationship.  If the current node has an attribute,
					//  we should skip to the first child.
					// Note that if the first child is an element, we hit the else in the if block and if it's a text (mixed element), we read
					//  the value
					SerializationUtilities.SkipToFirstChild(reader);
					// Read source link (in relationship) or embedded element which was emitted into XmlContent in the context of a relationship serialization
					this.ReadTargetRolePlayer(serializationContext, element, reader);

					// ReadElements may consume known children. If the reader still sits on an
					// element afterwards, that element is unknown, so it is reported and skipped
					// so that the loop always advances. Without the skip, the loop would keep
					// revisiting the same node.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Encountered one unknown XML element, skip it and keep reading.
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An element link is missing its required link children.
					binarytree_languageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TreeHasElements");
				}
			}
			// Runs on every path, including failure, so the reader always leaves this
			// relationship's element and the caller resumes at the following node.
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Read the source and/or target role players from the serialized element.  Only called when Moniker is Full or DelayLoad.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The relationship that may need to have its role players restored to it during serialization.</param>
		/// <param name="reader">XmlReader from which to read the serialized element.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Read target
			ModelElement targetRolePlayer = null;
			DomainClassXmlSerializer targetRolePlayerSerializer;
			// The target role is always a Node or a subclass. The Node serializer picks the
			// concrete class from each child's tag.
			targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(Node.DomainClassId);
			System.Diagnostics.Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for Node!");
			// First child may be an object element or an element who root is Owned by this relationship
			// or an element who root is named by the role (fallback).
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Children are tried in order. The first one the Node serializer can instantiate
				// (a Node or a derived class, chosen by tag) becomes the target. Any unrecognised
				// children before it are reported and skipped.
				targetRolePlayer = targetRolePlayerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetRolePlayer != null)
				{
					// Replaces the placeholder for the Element role created in CreateInstance.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, TreeHasElements.ElementDomainRoleId, targetRolePlayer);
					DomainClassXmlSerializer targetSerializer;
					targetSerializer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
					System.Diagnostics.Debug.Assert(targetSerializer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
					// Uses the serializer for the instance's actual class, which may be a subclass
					// of Node, so subclass-specific content is read as well.
					targetSerializer.Read(serializationContext, targetRolePlayer, reader);

					// Only one target is read per link; anything after it is left for the loop in
					// Read.
					break;
				}
				// Unknown instance element, ignore it
				binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			// No child yielded an instance. The link keeps its placeholder Element role, and the
			// problem is reported through the serialization context.
			if (targetRolePlayer == null)
			{
				// We didn't find any child that could be deserialized either as an embedded role player or
				// an object types.
				binarytree_languageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TreeHasElements");
				return; // Result reported cannot read source and target from serialized element
			}
		}
    
		/// <summary>
		/// Set all of the non-relationship attribute properties from their serialized values on an element.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="reader"></param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		
		/// <summary>
		/// Reads secondary level elements in the context of the reader. Secondary level elements include properties, 
		/// also known as child elements.
		/// </summary>
		/// <remarks>
		/// The reader is reset to the same depth it started with.
		/// </remarks>
		/// <param name="serializationContext">Serialization context for element and property names.</param>
		/// <param name="reader">XmlReader from which to derserialize the data.</param>
		/// <param name="element">The model element to be deserialized into.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		/// <summary>
		/// First calls base, then reads the serialized element from the Xml stream.  
		/// Finally calls OnDeserialization for the newly-created element.
		/// Only called for the base/derived serializer where XmlTagName is the tag-name of element to be read, used by DSL fragments.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader from which to read the serialized element.</param>
		/// <param name="partition">The Partition in which to create the new ModelElement.  If Partition is null, the ModelElement cannot be created.</param>
		/// <returns>The ModelElement instance recreated from serialization.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			// Passing false allows this type's own tag as well as the tags of its descendants.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		/// <summary>
		/// First reads tag-name of element to be read, gets the serializer for the specific type, then calls InternalCreateInstance.
		/// Only called for the top-level generated serializer.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader from which to read the serialized element.</param>
		/// <param name="partition">The Partition in which to create the new ModelElement.  If Partition is null, the ModelElement cannot be created.</param>
		/// <returns>The ModelElement instance recreated from serialization.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		/// <summary>
		/// Looks up type and gets info to create model instance.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader from which to read the serialized element.</param>
		/// <param name="partition">The Partition in which to create the new ModelElement.  If Partition is null, the ModelElement cannot be created.</param>
		/// <param name="derivedTypesOnly">if set to <c>true</c> [derived types only].</param>
		/// <returns>ModelElement</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// This type's own tag is accepted only when derivedTypesOnly is false;
				// TryCreateDerivedInstance passes true, so it never creates a plain
				// TreeHasElements. Tags are compared case-sensitively under the current culture,
				// the same comparer the lookup table uses.
				if (!derivedTypesOnly && string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built on first use and then reused for the life of this
					// serializer.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					System.Diagnostics.Debug.Assert(this.derivedClasses != null);
					DomainClassInfo classInfo = null;
					// A tag that belongs neither to this type nor to a known descendant yields
					// null, leaving the caller to treat the element as unknown.
					if (this.derivedClasses.TryGetValue(elementName, out classInfo) && classInfo != null)
					{
						TreeHasElementsSerializer derivedSerializer =
							serializationContext.Directory.GetSerializer(classInfo.Id) as TreeHasElementsSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						// Created through the derived serializer so the link gets the derived
						// class.
						result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Create the model instance from a serialized element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader from which to read the serialized element.</param>
		/// <param name="partition">The Partition in which to create the new ModelElement.  If Partition is null, the ModelElement cannot be created.</param>
		/// <returns>The ModelElement instance recreated from serialization.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both roles start as placeholders so the link can exist before its role players are
			// read. ReadTargetRolePlayer later fills the Element role.
			return new TreeHasElements(partition, new RoleAssignment[]
				{
					RoleAssignment.CreatePlaceholderRoleAssignment(TreeHasElements.TreeDomainRoleId),
					RoleAssignment.CreatePlaceholderRoleAssignment(TreeHasElements.ElementDomainRoleId),
				});
		}
		/// <summary>
		/// Create a look up table for derived types. The table should contain all classes in the inheritance hierarchy.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Builds the table once per serializer; the assert guards against rebuilding it.
			System.Diagnostics.Debug.Assert(derivedClasses == null);
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClassInfo = domainDataDirectory.GetDomainClass(TreeHasElements.DomainClassId);
			System.Diagnostics.Debug.Assert(baseClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> subClasses = baseClassInfo.AllDescendants;
			if (subClasses != null)
			{
			    foreach (DomainClassInfo subClass in subClasses)
			    {
			        Type implClass = subClass.ImplementationClass;
			        // Abstract descendants cannot be instantiated and are left out. Descendants
			        // with no serializer or with an empty tag are also skipped.
			        if (!implClass.IsAbstract)
			        {
			            DomainClassXmlSerializer subclassSerializer = serializationContext.Directory.GetSerializer(subClass.Id);
			            if (subclassSerializer != null)
			            {
			                string subclassXmlTagName = subclassSerializer.XmlTagName;
			                if (!string.IsNullOrEmpty(subclassXmlTagName))
			                {
			                    // Two descendants sharing a tag trip the assert in debug builds.
			                    // In release builds, Dictionary.Add throws ArgumentException for
			                    // the duplicate.
			                    System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(subclassXmlTagName));
			                    derivedClasses.Add(subclassXmlTagName, subClass);
			                }
			            }
			        }
			    }
			}
		}

    /// <summary>
    /// Creates a Moniker from serialized content.
    /// Only called for the base/derived serializer where MonikerTagName is the tag-name of moniker to be read, used by DSL fragments.
    /// </summary>
    /// <param name="serializationContext">SerializationContext</param>
    /// <param name="reader">XmlReader at a location at which  a moniker exists in the serialized content.</param>
    /// <param name="sourceRolePlayer">The model element which plays the source role for this DomainRelationship.</param>
    /// <param name="relDomainClassId">The DomainClasId for the DomainRelationship this moniker will identify.</param>
    /// <param name="partition">The Partition in which to create the new Moniker.  If Partition is null, the Moniker cannot be created.</param>
    /// <returns>The Moniker instance recreated from serialization, or null.</returns>
    public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
    {
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
    
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// MonikerTagName is empty for this relationship and an element's LocalName is
				// never empty, so this branch does not match. Only descendants with their own
				// moniker tag can create monikers.
				if (string.Compare(elementName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo classInfo = null;
					if (this.derivedClassMonikers.TryGetValue(elementName, out classInfo) && classInfo != null)
					{
						TreeHasElementsSerializer derivedSerializer =serializationContext.Directory.GetSerializer(classInfo.Id) as TreeHasElementsSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
    }
    /// <summary>
    /// Create the moniker instance from a serialized element.
    /// </summary>
    /// <param name="serializationContext">SerializationContext</param>
    /// <param name="reader">XmlReader at a location at which  a moniker exists in the serialized content.</param>
    /// <param name="sourceRolePlayer">The model element which plays the source role for this DomainRelationship.</param>
    /// <param name="relDomainClassId">The DomainClasId for the DomainRelationship this moniker will identify.</param>
    /// <param name="partition">The Partition in which to create the new Moniker.  If Partition is null, the Moniker cannot be created.</param>
    /// <returns>The Moniker instance recreated from serialization.</returns>
    protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
    {
		// This relationship has no moniker form, so calling this always throws.
		throw new NotSupportedException();
    }
	
	/// <summary>
	/// Built lazily like the class table and keyed by moniker tag. Unlike that table, abstract
	/// descendants are not filtered out.
	/// </summary>
	void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
	{
		System.Diagnostics.Debug.Assert(derivedClassMonikers == null);
		derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
		DomainClassInfo baseClassInfo = domainDataDirectory.GetDomainClass(TreeHasElements.DomainClassId);
		System.Diagnostics.Debug.Assert(baseClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
		ReadOnlyCollection<DomainClassInfo> subClasses = baseClassInfo.AllDescendants;
		if (subClasses != null)
		{
			foreach (DomainClassInfo subClass in subClasses)
			{
				DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(subClass.Id);
				if (monikerSerializer != null)
				{
					string monikerName = monikerSerializer.MonikerTagName;
					if (!string.IsNullOrEmpty(monikerName))
					{
						// A duplicate moniker tag behaves as in the class table: the assert fires
						// in debug builds, and Add throws otherwise.
						System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(monikerName));
						derivedClassMonikers.Add(monikerName, subClass);
					}
				}
			}
		}
	}
		/// <summary>
		/// Serializes a link into a moniker.  If MonikerTagName is a non-empty string, this method
		/// will create an XmlElement of this type name and embed that within the source role
		/// as a moniker.  If SerializesId = false, then the XmlId will also be placed
		/// on the moniker element.
		/// Invoked only on top-level serializer.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The link to be serialized into moniker form.</param>
		/// <param name="writer">XmlWriter to contain the serialized data.</param>
		/// <param name="sourceRolePlayer">The instance of the source role to which the XmlElement should be written.</param>
		/// <param name="relSerializer">Relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Nothing is written. The context only records that links of this relationship cannot
			// be written as monikers.
			binarytree_languageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "TreeHasElements");
		}
    /// <summary>
    /// Serializes the model instance to an Xml stream.
    /// </summary>
    /// <param name="serializationContext">SerializationContext</param>
    /// <param name="element">Model instance to serialize.</param>
    /// <param name="writer">XmlWriter to contain the serialized data.</param>
    /// <param name="rootElementSettings">Settings for controlling root element emit.</param>
    public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
    {
      // Links of this type are not written through this serializer, so calling this always throws
      // NotSupportedException.
      throw new NotSupportedException();
    }
    /// <summary>
    /// Serializes secondary level elements in the context of the reader. Secondary level elements include properties
    /// which are emitted as XmlElements.
    /// </summary>
    /// <param name="serializationContext">Serialization context for element and property names.</param>
    /// <param name="writer">XmlWriter to contain the serialized data.</param>
    /// <param name="element">The element being serialized.</param>
    protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
    {
    }

    /// <summary>
    /// Serializes secondary level elements in the context of the reader. Secondary level elements include properties
    /// which are emitted as XmlElements.
    /// </summary>
	/// <remarks>
	/// The reader is reset to the same depth it started with.
	/// </remarks>
    /// <param name="serializationContext">Serialization context for element and property names.</param>
    /// <param name="writer">XmlWriter to contain the serialized data.</param>
    /// <param name="element">The element being serialized.</param>
    protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
    {
    }
		/// <summary>
		/// This method calculates the qualified name of the element argument, and returns the result.
		/// </summary>
		/// <param name="directory">The serialization directory.</param>
		/// <param name="element">The instance for which to calculate a qualified name.</param>
		/// <returns>The qualified name of the instance.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
    
			// A link has no name of its own. It takes its qualified name from the Tree role
			// player's serializer, or an empty string when no Tree is set.
			TreeHasElements relationship = element as TreeHasElements;
			System.Diagnostics.Debug.Assert(relationship != null, "Expecting an instance of TreeHasElements!");
			ModelElement rolePlayer = relationship.Tree;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(rolePlayerSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
				return rolePlayerSerializer.CalculateQualifiedName(directory, rolePlayer);
			}
			return String.Empty;
		}

		/// <summary>
		/// This method calculates the qualified name of the serialization moniker used 
		/// to resolve relationships in fragment serialization, and returns the result.
		/// 
		/// The CalculateQualifiedName method is used to determine the name of an element 
		/// in the same fragment.  This method is used to calculate the fragment qualifier
		/// for cross-fragment links (e.g. related relationship instances).
		/// </summary>
		/// <remarks>
		/// This method should return the partial fragment URI (or empty string if the element
		/// is defined in the current fragment).
		///
		/// Specifically, for fragments based on the file system, the format of the qualifier is:
		///
		///   path-to-fragment.file-extension-of-fragment
		///
		/// The path to the other fragment is relative to the file containing the current fragment.
		/// Forward-slash is used as the path segment separator.
		///
		/// Examples relative to a file c:\test\x.foo is:
		///
		///     c:\test\y.foo   -> y.foo
		///     c:\test\x.foo   -> string.Empty (same file)
		///     c:\test\c\c.foo -> c/c.foo 
		///     c:\bob\d.foo    -> ../bob/d.foo
		/// </remarks>
		/// <param name="directory">The serialization directory.</param>
		/// <param name="element">The instance for which to calculate a moniker qualifier.</param>
		/// <returns>The moniker of the instance, or String.Empty.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			TreeHasElements relationship = element as TreeHasElements;
			System.Diagnostics.Debug.Assert(relationship != null, "Expecting an instance of TreeHasElements!");
			// Uses the same delegation as CalculateQualifiedName: the qualifier comes from the
			// Tree role player, or is empty without one.
			ModelElement rolePlayer = relationship.Tree;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(rolePlayerSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
				return rolePlayerSerializer.GetMonikerQualifier(directory, rolePlayer);
			}
			return String.Empty;
		}
		/// <summary>
		/// Gets a value indicating whether this serializer will write the xml:id 
		/// attribute to elements that it serializes.
		/// </summary>
		/// <value><c>true</c> if SerializesId; otherwise, <c>false</c>.</value>
		public override bool SerializesId
		{
			get
			{
				// No xml:id is written for these links, since they have no moniker that could
				// refer to them.
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance uses full form serialization of XmlTagName and XmlNamespace
		/// </summary>
		/// <value><c>true</c> if UsesFullForm; otherwise, <c>false</c>.</value>
		public override bool UsesFullForm
		{
			get
			{
				// Tags are matched and written in short form, without the full-form tag and
				// namespace.
				return false;
			}
		}
	}
}
