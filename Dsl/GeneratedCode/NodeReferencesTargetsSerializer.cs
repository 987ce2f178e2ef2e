using System;
using System.Xml;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// DomainModel NodeReferencesTargetsSerializer
	/// Serializes the <see cref="NodeReferencesTargets"/> domain relationship.
	/// </summary>
	public class NodeReferencesTargetsSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// This table maps XML tag names to non-abstract derived relationship classes. It is built
		/// on first use and then reused for the lifetime of this serializer.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// This table maps moniker tag names to derived classes. It is built on first use and then
		/// reused, like derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor, if any
		/// <summary>
		/// NodeReferencesTargetsSerializer Constructor
		/// </summary>
		public NodeReferencesTargetsSerializer()
		{
		}
		#endregion

		#region XmlSerializer Overrides
		#region Read methods
		/// <summary>
		/// Gets the XmlTagName for this instance.
		/// </summary>
		/// <value>XmlTagName of NodeReferencesTargets relationship.</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// InternalTryCreateInstance matches this name exactly against element local names,
				// so changing it changes which elements in existing files are recognized.
				return "nodeReferencesTargets";
			}
		}
		/// <summary>
		/// Gets the MonikerTagName for this instance.
		/// </summary>
		/// <value>MonikerTagName of NodeReferencesTargets relationship.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Gets the name of Moniker attribute to this instance.
		/// </summary>
		/// <value>Name of the attribute</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Read an instance of the NodeReferencesTargets domain relationship from the reader.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Read.</param>
		/// <param name="element">Existing <see cref="ModelElement"/> in the Store to deserialize into, or null if this
		/// method should create an instance in <paramref name="serializationContext.Store"/>.</param>
		/// <param name="reader">Reader to read from.  The reader must be set to the element corresponding to this instance.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If attribute reading failed, the children are not read at all. The element is still
			// skipped at the end of the method.
			if (!serializationContext.Result.Failed)
			{
				// Check for empty tag which will never contain any elements
				if (!reader.IsEmptyElement)
				{
					// This moves onto the first child so that ReadTargetRolePlayer starts on the
					// embedded role player element, as it requires.
					SerializationUtilities.SkipToFirstChild(reader);
					// Read the embedded target role player first.
					ReadTargetRolePlayer(serializationContext, element, reader);
					// ReadElements reads nothing in this class. Any element left after the role
					// player therefore reaches the warning below, and the Skip there is what moves
					// the loop forward.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Unrecognized elements are reported with a warning and skipped.
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Without this Skip the reader would stay on the same element and the
							// loop would never end.
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element holds no target role player.
					binarytree_languageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NodeReferencesTargets");
				}
			}
			// This final Skip always runs, even when reading attributes failed or the element was
			// empty. It leaves the reader after the whole relationship element so the caller can
			// go on with the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Method which reads the embedded TargetRolePlayer serialized role player.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Read.</param>
		/// <param name="element"><see cref="ModelElement"/> within which to resolve the name.</param>
		/// <param name="reader">Reader to read the XML serialization of the role player from.  The reader must be set to the element corresponding to the embedded role player.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Moniker targetRolePlayerMoniker = null;
			// Target role players are always read through the serializer registered for Node,
			// whatever the tag of the child element.
			DomainClassXmlSerializer targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(Node.DomainClassId);
			Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for Node!");
			// Elements that don't produce a moniker are reported and skipped until one does. Only
			// the first recognized role player is used, because the loop breaks right after it.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Custom serialization
				targetRolePlayerMoniker = targetRolePlayerSerializer.TryCreateMonikerInstance(serializationContext, reader, ((NodeReferencesTargets)element).Source, NodeReferencesTargets.DomainClassId, element.Partition);
				if (targetRolePlayerMoniker != null)
				{
					// This fills the target placeholder made in CreateInstance. The link points at
					// the target only through this moniker, which is resolved later.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, NodeReferencesTargets.TargetDomainRoleId, targetRolePlayerMoniker);
					// The role player has been read; continue after its element.
					SerializationUtilities.Skip(reader);
					break;
				}
				else
				{
					binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				    // Skipping keeps the loop moving; a rejected element would otherwise be
				    // offered again on the next pass.
				    SerializationUtilities.Skip(reader);
				}
			}
			// The moniker is also null when the loop stopped because of an earlier failure, end of
			// file, or a non-element node, not only when no element matched.
			if (targetRolePlayerMoniker == null)
			{
				// No target role player was found
				binarytree_languageSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NodeReferencesTargets");
			}
		}

		/// <summary>
		/// Attribute retrieved properties reader method
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Read.</param>
		/// <param name="element">Instance of <see cref="NodeReferencesTargets"/> in which to store read properties.</param>
		/// <param name="reader">Reader pointing to open tag of NodeReferencesTargets element.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}



		
		/// <summary>
		/// SubElement reader method
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Read.</param>
		/// <param name="element">Instance of <see cref="NodeReferencesTargets"/> to store parsed data.</param>
		/// <param name="reader"><see cref="XmlReader"/> positioned at the start tag of the element to read.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Create and Read an instance of the NodeReferencesTargets domain relationship from the reader.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Read.</param>
		/// <param name="reader">Reader to read from.  The reader must be set to the element corresponding to this instance.</param>
		/// <param name="partition"><see cref="Partition"/> to create the new element within.</param>
		/// <returns>A <see cref="ModelElement"/> for the object that was read in the serialization stream.  May differ from <paramref name="element"/> during an object identity change or creation.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Create and read the derived type instance of this type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned at the start element tag for the element.</param>
		/// <param name="partition">Partition to create the new element within.</param>
		/// <returns>The created ElementLink instance.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// When derivedTypesOnly is true, the tag of this class itself is not accepted, so
				// only subclass instances can be created through TryCreateDerivedInstance.
				if (!derivedTypesOnly && String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Build the lookup table
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;
					// An unknown tag leaves element null. The caller gets null and no message is
					// reported here.
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// Serializers of derived classes must derive from
						// NodeReferencesTargetsSerializer, because CreateInstance is called on the
						// result of this cast.
						NodeReferencesTargetsSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as NodeReferencesTargetsSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for "+derivedClass.Name+"!");
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Create a new relationship instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The &lt;nodeReferencesTargets&gt; element.</param>
		/// <param name="partition">The element's partition.</param>
		/// <returns>Created ElementLink instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Create role assignments
			RoleAssignment[] roleAssignments = new RoleAssignment[]
			{
				RoleAssignment.CreatePlaceholderRoleAssignment(NodeReferencesTargets.SourceDomainRoleId), 
				RoleAssignment.CreatePlaceholderRoleAssignment(NodeReferencesTargets.TargetDomainRoleId), 
			};
			// Both roles start as placeholders. The target is filled in by ReadTargetRolePlayer
			// through a moniker.
			return new NodeReferencesTargets(partition, roleAssignments);
		}

		/// <summary>
		/// Builds the lookup table for derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory for this store.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// The comparer matches the current-culture comparison used on tag names in
			// InternalTryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClassInfo = domainDataDirectory.GetDomainClass(NodeReferencesTargets.DomainClassId);
			Debug.Assert(thisClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = thisClassInfo.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerivedClasses)
				{
					Type derivedClassType = derivedClassInfo.ImplementationClass;
					// Abstract classes are left out because an element tag cannot create an
					// instance of them.
					if (!derivedClassType.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (derivedClassSerializer != null)
						{
							String xmlTagName = derivedClassSerializer.XmlTagName;
							// Serializers with a null or empty tag name are not entered, so no
							// element can map to them.
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// In debug builds a duplicate tag trips this assert. In other
								// builds Add throws ArgumentException for the duplicate.
								Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));
								derivedClasses.Add(xmlTagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		#region TryCreateMonikerInstance Methods
		/// <summary>
		/// Create and Read the moniker instance of this relationship type from the serialized reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned at the start element tag for the moniker.</param>
		/// <param name="sourceRolePlayer">ModelElement for the source role player.</param>
		/// <param name="relDomainClassId">The id of the domain class for this relationship.</param>
		/// <param name="partition">Partition within which to create the ElementLink.</param>
		/// <returns></returns>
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
			
			Moniker monikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// CreateMonikerInstance in this class throws NotSupportedException. Reading a
				// moniker succeeds only through a derived serializer found in the lookup table.
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					monikerInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Build the lookup table
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						NodeReferencesTargetsSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as NodeReferencesTargetsSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for "+derivedClass.Name+"!");
						monikerInstance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}

		/// <summary>
		/// Create an instance of the moniker element for this relationship type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned on the element that needs to be turned into a moniker.</param>
		/// <param name="sourceRolePlayer">ModelElement for the source role player.</param>
		/// <param name="relDomainClassId">The id of the domain class for this relationship.</param>
		/// <param name="partition">The element's partition.</param>
		/// <returns>The created moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This relationship has no moniker form of its own, matching the empty MonikerTagName
			// and MonikerAttributeName.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Builds the lookup table for derived moniker classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory for this store.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClassInfo = domainDataDirectory.GetDomainClass(NodeReferencesTargets.DomainClassId);
			Debug.Assert(thisClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = thisClassInfo.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerivedClasses)
				{
					// Unlike the element table, this table does not filter out abstract classes.
					// Only an empty moniker tag name excludes a class.
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedClassSerializer != null)
					{
						string monikerTagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// As with the element table, a duplicate moniker tag asserts in debug
							// builds and makes Add throw in other builds.
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
							derivedClassMonikers.Add(monikerTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion
		#endregion
		#region WriteXML Overrides
		/// <summary>
		/// Writes an moniker serialization of the NodeReferencesTargets relationship between sourceRolePlayer and element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Write.</param>
		/// <param name="element">Instance of <see cref="NodeReferencesTargets"/> to serialize.  Can be <see langword="null"/> for a remove.</param>
		/// <param name="writer">XmlWriter to write serialized output.</param>
		/// <param name="sourceRolePlayer">The <see cref="ModelElement"/> for the source role of the relationship.</param>
		/// <param name="relSerializer">The XmlSerializer for the ElementLink class.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// NodeReferencesTargets cannot be serialized as a moniker, so issue an error.
			binarytree_languageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "NodeReferencesTargets");
			// Moniker writing is refused by reporting an error in the serialization context, not
			// by throwing.
			return;
		}
		
		/// <summary>
		/// Method which writes an instance of the NodeReferencesTargets domain relationship out to the writer.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Write.</param>
		/// <param name="element">Instance of NodeReferencesTargets to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized output.</param>
		/// <param name="rootElementSettings">Optional RootElementSettings, or <see langword="null"/>.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// A direct Write of this relationship always throws.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Writes out properties for the NodeReferencesTargets as XmlAttributes.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Write.</param>
		/// <param name="element">Instance of <see cref="NodeReferencesTargets"/> to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized output.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes out properties and sub elements for the NodeReferencesTargets as XmlElements.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> that controls this Write.</param>
		/// <param name="element">Instance of <see cref="NodeReferencesTargets"/> to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized output.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#region Element Qualifier methods
		/// <summary>
		/// Calculate the qualified name to use when serializing a reference to NodeReferencesTargets's Object Identifier.
		/// </summary>
		/// <param name="directory">The <see cref="DomainXmlSerializerDirectory" /> that manages this <see cref="DomainXmlSerializer"/> instance.</param>
		/// <param name="element">The <see cref="ModelElement"/> whose qualified name is being calculated.</param>
		/// <returns>The qualified name as it would appear in the serialized XML stream.</returns>
		public override String CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			NodeReferencesTargets relElement = element as NodeReferencesTargets;
			Debug.Assert(relElement != null, "Expecting an instance of NodeReferencesTargets!");
			// The qualified name is taken from the Source role player's serializer. A link with no
			// source yields an empty string.
			ModelElement playedElement = relElement.Source;
			if (playedElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(playedElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for "+playedElement.GetDomainClass().Name+"!");
				return serializer.CalculateQualifiedName(directory, playedElement);
			}
			else
			{
				return String.Empty;
			}
		}
		
		/// <summary>
		/// Calculate the qualified name to use when serializing a moniker to NodeReferencesTargets.
		/// </summary>
		/// <param name="directory">The <see cref="DomainXmlSerializerDirectory" /> that manages this <see cref="DomainXmlSerializer"/> instance.</param>
		/// <param name="element">The <see cref="ModelElement"/> whose qualified name is being calculated.</param>
		/// <returns>The qualified name as it would appear in the serialized XML stream.</returns>
		public override String GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			NodeReferencesTargets relElement = element as NodeReferencesTargets;
			Debug.Assert(relElement != null, "Expecting an instance of NodeReferencesTargets!");
			// The qualifier is taken from the Source role player's serializer, and an empty string
			// is returned when there is no source.
			ModelElement playedElement = relElement.Source;
			if (playedElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(playedElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for "+playedElement.GetDomainClass().Name+"!");
				return serializer.GetMonikerQualifier(directory, playedElement);
			}
			else
			{
				return String.Empty;
			}
		}
		#endregion
		#endregion
		#region Moniker methods
		#region MonikerizeReference methods
		/// <summary>
		/// Create a moniker for a serialized qualified name.
		/// </summary>
		/// <param name="serializationContext">The current <see cref="SerializationContext"/>.</param>
		/// <param name="sourceElement">The element in which the qualified name was serialized.</param>
		/// <param name="domainClassId">The domain class of target whose name was serialized.</param>
		/// <param name="monikerString">The string as it appeared in the serialized XML. This can be a pre-order, absolute path, or it can be a <see cref="Moniker"/>.</param>
		/// <param name="store">The <see cref="Store"/> in which the moniker will reside. The moniker will not be directly added to this store; callers should add it as appropriate.</param>
		/// <returns>The constructed <see cref="Moniker"/>.</returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, String monikerString, Store store)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is Node, "Expecting an instance of Node!");
			Debug.Assert(!String.IsNullOrEmpty(monikerString));
			// An empty string is rejected with the same ArgumentNullException as null.
			if (String.IsNullOrEmpty(monikerString)) throw new ArgumentNullException("monikerString");
			Debug.Assert(store != null);
			if (store == null) throw new ArgumentNullException("store");
			// Get the qualified name
			MonikerKey key = null;
			// A fully qualified string is keyed as it stands. Otherwise the source's moniker
			// qualifier is put in front; for example qualifier "A" and string "B" give the key
			// "A/B".
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				// Shortcut; no resolution necessary
				key = new MonikerKey(monikerString, NodeReferencesTargets.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for "+sourceElement.GetDomainClass().Name+"!");
				String qualifier = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// Replace the qualified name with the full identifier
				key = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), NodeReferencesTargets.DomainClassId, domainClassId, store);
			}
			// Return the new moniker
			return new Moniker(key, store);
		}
	
		/// <summary>
		/// Serializes the reference between sourceElement and targetElement during a copy operation. This method is used to greate an element qualifier for serializing the target element as a moniker from the source element.
		/// </summary>
		/// <param name="serializationContext">The current <see cref="SerializationContext"/>.</param>
		/// <param name="sourceElement">The <see cref="ModelElement"/> in which the qualified name was serialized.</param>
		/// <param name="targetElement">The target of the serialized qualified name.</param>
		/// <returns>A string (typically a pre-order) that can be written directly in the serialized element.</returns>
		public override String SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is Node, "Expecting an instance of Node!");
			Debug.Assert(targetElement != null);
			if (targetElement == null) throw new ArgumentNullException("targetElement");
			Debug.Assert(targetElement is Node, "Expecting an instance of Node!");
			// Retrieve data from the element
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			Debug.Assert(serializer != null, "Cannot find serializer for "+targetElement.GetDomainClass().Name+"!");
			String qualifiedName = serializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			String qualifier = serializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// The qualifier is stripped only when the target and source share the same moniker
			// qualifier. Otherwise the full qualified name is written.
			if (!String.IsNullOrEmpty(qualifier))
			{
				// Use the moniker if it applies to the source and strip it off if it is the same
				serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for "+sourceElement.GetDomainClass().Name+"!");
				String monikerContainer = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (String.Compare(qualifier, monikerContainer, StringComparison.CurrentCulture) == 0)
				{
			    	// The qualified name must begin with the qualifier followed by "/" for the
			    	// Substring below to drop exactly that prefix.
			    	Debug.Assert(qualifiedName.StartsWith(qualifier+"/", StringComparison.CurrentCulture));
					// The extra 1 removes the "/" separator; for example "A/B" with qualifier "A"
					// gives "B".
					String monikerQualifiedName = qualifiedName.Substring(qualifier.Length+1);
					// If the remainder would itself count as fully qualified, the full name is
					// kept. Otherwise MonikerizeReference would not put the qualifier back in
					// front when reading.
					if (!SimpleMonikerResolver.IsFullyQualified(monikerQualifiedName))
						qualifiedName = monikerQualifiedName;
				}
			}
			return qualifiedName;
		}
		
		#endregion
		#region Public Properties
		/// <summary>
		/// Get whether SerializesId is true for the NodeReferencesTargets's Object Identifier property.
		/// </summary>
		/// <value>Always return false.</value>
		public override bool SerializesId
		{
			get 
			{ 
				// Because this is false, no identifier is written for instances of this
				// relationship.
				return false;
			}
		}

		/// <summary>
		/// Returns true if the ModelElement supports generation of full qualified names when serializing a reference to NodeReferencesTargets associated with a non-inline <see cref="CustomSerializedAttribute"/>.
		/// </summary>
		/// <value>Always return false.</value>
		public override bool UsesFullForm
		{
			get
			{
				return false;
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
