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
	/// RootNode serializer.
	/// </summary>
	public class RootNodeSerializer : NodeSerializer
	{
		/// <summary>
		/// Derived class lookup table.
		///	This member is built at the first call to TryCreateInstance.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Derived class moniker lookup table.
		///	This member is built at the first call to TryCreateMonikerInstance.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// XML tag name used for serializing RootNode instance.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Existing files are matched against this tag by TryCreateInstance, and other
				// serializers' tags must not repeat it, so renaming it stops saved models from
				// loading.
				return @"rootNode";
			}
		}

		/// <summary>
		/// XML tag name used when serializing a monikerized <see cref="RootNode"/> reference.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return @"rootNodeMoniker";
			}
		}

		/// <summary>
		/// XML attribute name used for storing a <see cref="RootNode"/> moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return @"name";
			}
		}

		/// <summary>
		/// Reads properties, embedded elements, and link elements in this class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">RootNode instance to be serialized.</param>
		/// <param name="reader">Xml reader to read serialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check preconditions
			Debug.Assert(serializationContext != null);
			// Debug.Assert only fires in debug builds. These explicit checks keep the argument
			// rules in release builds too.
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			#endregion Check preconditions
			// Attributes must be read first, because XmlReader exposes them only while it is
			// positioned on the start tag, before SkipToFirstChild moves it inward.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if(!serializationContext.Result.Failed)
			{
				// A self-closing element has no children. Stepping into it would move the reader
				// past the element instead.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// ReadElements consumes only the child elements it recognises. If the
						// reader is still on an element afterwards, that element is unknown and is
						// reported below.
						base.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the unrecognised element is what lets the loop advance.
							// Without it, the reader would stay on the same element and the loop
							// would never end.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Always runs, even after a failure or for an empty element. It moves the reader past
			// this element's end so the caller's loop resumes at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Tries to create a RootNode instance from the xml element being read.
		/// </summary>
		/// <param name="serializationContext">Context information that is useful during deserialization.</param>
		/// <param name="reader">Xml reader to read serialized data from.</param>
		/// <param name="partition">Partition where the new element is to be created.</param>
		/// <returns>A new instance of RootNode, or null if reader is not positioned on an element defined in this domain model for this class.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			#endregion Check preconditions
			ModelElement newElement = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// An exact tag match creates a RootNode itself. Any other name is looked up among
				// derived classes, and if it is not found, null is returned so the caller can try
				// other serializers.
				if(string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per serializer instance from the first partition's
					// directory, then reused for every later call.
					if(this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);
					DomainClassInfo derivedClass = null;
					if(this.derivedClasses.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						// A derived class's serializer is expected to derive from
						// RootNodeSerializer, as the assertion below checks.
						RootNodeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as RootNodeSerializer;
						Debug.Assert(serializer != null, @"Cannot find serializer for " + derivedClass.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Creates an instance of RootNode.
		/// </summary>
		/// <param name="serializationContext">Context information that is useful during deserialization.</param>
		/// <param name="reader">Xml reader to read serialized data from.</param>
		/// <param name="partition">Partition where the new element is to be created.</param>
		/// <returns>A new instance of RootNode.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new RootNode(partition);
		}

		/// <summary>
		/// Constructs the lookup table that allows us to find serializer for derived classes
		/// from an xml element name.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			// Uses the same current-culture comparison as the exact-match test in
			// TryCreateInstance, so both lookups agree on which names match.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootClass = domainDataDirectory.GetDomainClass(RootNode.DomainClassId);
			Debug.Assert(rootClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = rootClass.AllDescendants;
			if(allDerivedClasses != null)
			{
				foreach(DomainClassInfo derivedClass in allDerivedClasses)
				{
					Type implementationClass = derivedClass.ImplementationClass;
					// Abstract classes are left out because an element of that type can never be
					// created from XML. The moniker table below keeps them, since a reference
					// creates no instance.
					if(!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if(serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							// Serializers with no tag name cannot be matched by name, so they are
							// not entered.
							if(!string.IsNullOrEmpty(xmlTagName))
							{
								// Two descendants sharing one tag name would make Add throw
								// ArgumentException in release builds.
								Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
								this.derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a monikerized reference from serialized data.
		/// This method is called when a monikerized reference to this type of element
		/// was encountered either as an embedded element, a link element,
		/// or an element pointed to by a role that is ground target of a RoleHasIdentifier
		/// relationship.
		/// This method returns null if reader is not positioned on an element defined in this domain model
		/// for this class.
		/// </summary>
		/// <param name="serializationContext">Context information that is useful during deserialization.</param>
		/// <param name="reader">The xml reader.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship.</param>
		/// <param name="relDomainClassId">The id of the DomainRelationship this moniker is
		/// to be used.</param>
		/// <param name="partition">The partition for the sourceRolePlayer.</param>
		/// <returns>A moniker that points to an element given by xml serialized data.
		/// Moniker may be null if the element cannot be found from the given data,
		/// for example, the element has been deleted.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Check preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			#endregion Check preconditions
			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// References use the moniker tag, not XmlTagName. For example, a reference is read
				// from <rootNodeMoniker name="..."/>.
				if(string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if(this.derivedClassMonikers.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						RootNodeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as RootNodeSerializer;
						Debug.Assert(serializer != null, @"Cannot find serializer for " + derivedClass.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a monikerized reference from serialized data.
		/// </summary>
		/// <param name="serializationContext">Context information that is useful during
		/// deserialization.</param>
		/// <param name="reader">The xml reader.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship.</param>
		/// <param name="relDomainClassId">The id of the DomainRelationship this moniker is
		/// to be used.</param>
		/// <param name="partition">The partition for the sourceRolePlayer.</param>
		/// <returns>A moniker that points to an element given by xml serialized data.
		/// Moniker may be null if the element cannot be found from the given data,
		/// for example, the element has been deleted.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// A missing or empty "name" attribute is reported and gives a null moniker, so no
			// reference is created.
			string name = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (string.IsNullOrEmpty(name))
			{
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Debug.Assert(relSerializer != null, @"Cannot find serializer for DomainRelationship with Id " + relDomainClassId + "!");
			// Resolution of the name is left to the relationship's serializer. The target class is
			// always RootNode here, even when a derived class's serializer reached this method.
			Moniker result = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, RootNode.DomainClassId,
				name, partition.Store);
			// Records where the reference was read, so that later messages about it can point into
			// the file.
			result.Location = serializationContext.Location;
			// Line and column are only available from readers that implement IXmlLineInfo. For
			// other readers they stay at their defaults.
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (null != lineInfo)
			{
				result.Line = lineInfo.LineNumber;
				result.Column = lineInfo.LinePosition;
			}
			return result;
		}

		/// <summary>
		/// Constructs the lookup table that allows us to find moniker for derived classes
		/// from an xml element name.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo rootClass = domainDataDirectory.GetDomainClass(RootNode.DomainClassId);
			Debug.Assert(rootClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = rootClass.AllDescendants;
			if(allDerivedClasses != null)
			{
				foreach(DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if(serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if(!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a monikerized relationship reference for this element.
		/// </summary>
		/// <param name="serializationContext">Context information that is useful during serialization.</param>
		/// <param name="element">RootNode instance to be serialized.</param>
		/// <param name="writer">Xml writer to write serialized data to.</param>
		/// <param name="sourceRolePlayer">The source role player of the relationship.</param>
		/// <param name="relSerializer">Relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check preconditions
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
			#endregion Check preconditions
			// The name is expected to be non-empty, because reading treats an empty "name" as a
			// missing moniker.
			string name = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			Debug.Assert(!string.IsNullOrEmpty(name));
			// Produces <rootNodeMoniker name="..."/>, which TryCreateMonikerInstance reads back.
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, name);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes properties, embedded elements, and link elements in this class.
		/// </summary>
		/// <param name="serializationContext">Context information that is useful during serialization.</param>
		/// <param name="element">RootNode instance to be serialized.</param>
		/// <param name="writer">Xml writer to write serialized data to.</param>
		/// <param name="rootElementSettings">Context information that is useful in the context of a root element.
		/// This parameter is null if this class does not have the DomainRootAttribute, or has been suppressed from being a root element.
		/// </param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			#endregion Check preconditions
			// A namespace is written only for a root element whose settings give a target
			// namespace. Nested elements inherit the enclosing namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			if(rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are skipped once attribute writing has failed. The end tag below is
			// still written so that the open element is closed.
			if(!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculates a string that can be used to uniquely identify this element
		/// within the current model XML document. The string returned by this method
		/// is used as a value of the Name attribute when serializing an embedded element.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">RootNode instance to be serialized.</param>
		/// <returns>A relative models URI that can be used to uniquely identify this element
		/// within the current model XML document.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check preconditions
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			#endregion Check preconditions
			// The name is qualified by the owning Tree's own qualified name. When there is no
			// Tree, it falls back to a root reference.
			RootNode rootNode = element as RootNode;
			Debug.Assert(rootNode != null, @"Expecting an instance of RootNode!");
			string name = rootNode.Name;
			string qualifier = null;
			ModelElement tree = rootNode.Tree;
			if (tree != null)
			{
				DomainClassXmlSerializer qualifierClassSerializer = directory.GetSerializer(tree.GetDomainClass().Id);
				Debug.Assert(qualifierClassSerializer != null, @"Cannot find serializer for " + tree.GetDomainClass().Name + "!");
				qualifier = qualifierClassSerializer.CalculateQualifiedName(directory, tree);
			}
			// For example, a name "A" with no Tree gives "/A". A relative qualifier "T" gives
			// "/T/A", and a fully qualified qualifier q gives "q/A".
			if (string.IsNullOrEmpty(qualifier))
			{
				// No qualifier. Using root reference.
				return string.Format(CultureInfo.CurrentCulture, @"/{0}", name);
			}
			if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				// Qualifier is already fully qualfied. Concatenating instance name,
				// in the form <xmlnsPropertyName>/<instanceName>
				return string.Format(CultureInfo.CurrentCulture, @"{0}/{1}", qualifier, name);
			}
			else
			{
				// Qualifier is not fully qualified. Making it absolute at the front.
				// in the form /<qualfier>/<instanceName>
				return string.Format(CultureInfo.CurrentCulture, @"/{0}/{1}", qualifier, name);
			}
		}

		/// <summary>
		/// Returns the model reference prefix that indicates the start of a monikerized reference
		/// for this element.
		/// For example, in monikerized reference /modelNamespace/XmlName, modelNamespace/ is
		/// the moniker qualifier for an element supported by XmlName.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">RootNode instance to be serialized.</param>
		/// <returns>
		/// The value of the returned string indicates the type of the qualifier returned.
		/// string.Empty.	Monikerized reference is not qualified.
		///	null			Element is not monikerizable. The element cannot be use as a moniker target.
		/// other			Any prefix other than Empty  and null is fully qualified prefix.
		///					Moniker qualifier is a well-formed absolute reference. If it is relative,
		///					it is the responsibility of the caller to make it absolutized.
		///					For example, for a node that is above the model being serialized,
		///					the namespace of the model is returned.
		/// </returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check preconditions
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			#endregion Check preconditions
			RootNode rootNode = element as RootNode;
			Debug.Assert(rootNode != null, @"Expecting an instance of RootNode!");
			ModelElement tree = rootNode.Tree;
			// The qualifier comes entirely from the owning Tree's serializer. Without a Tree,
			// string.Empty is returned, which marks the reference as unqualified rather than null,
			// which would mean not monikerizable.
			if (tree != null)
			{
				DomainClassXmlSerializer qualifierClassSerializer = directory.GetSerializer(tree.GetDomainClass().Id);
				Debug.Assert(qualifierClassSerializer != null, @"Cannot find serializer for " + tree.GetDomainClass().Name + "!");
				return qualifierClassSerializer.GetMonikerQualifier(directory, tree);
			}
			else
				return string.Empty;
		}
	}
}
