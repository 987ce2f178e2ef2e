using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace QUARALIO.binarytree_language
{
	#region NodesConnector serializer class

	/// <summary>
	/// Serializes instances of domain class <see cref="NodesConnector"/>.
	/// </summary>
	public class NodesConnectorSerializer : BinaryLinkShapeSerializer
	{
		/// <summary>
		/// Maps an XML tag name to a concrete descendant of NodesConnector. It stays null until the
		/// first tag that is not this class's own, so the table is built once per serializer
		/// instance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a moniker tag name to a descendant of NodesConnector, built on demand like
		/// derivedClasses. This class's own empty MonikerTagName is never entered.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Default parameterless constructor.
		/// </summary>
		public NodesConnectorSerializer()
		{
		}

		/// <summary>
		/// XML tag name overridden from base class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "nodesConnector"; }
		}

		/// <summary>
		/// XML moniker tag is not defined.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// XML extra moniker attribute name is not defined.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// This implementation defaults to CreateInstance().  If there are
		/// any attributes for this element, it assumes that they are
		/// properties and sets them after the element is created.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be de-serialized.</param>
		/// <param name="reader">XmlReader to read serialized data from.
		/// If serializationContext.Result.Failed, then reader should Skip()
		/// without outputing any other errors.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Safety Checks
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			#endregion // Safety Checks

			// Attributes are read before child elements. A failure here skips all child parsing,
			// but the element is still consumed below.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Moves to the first child element. The loop ends at this element's end tag,
					// because that node is not an Element.
					SerializationUtilities.SkipToFirstChild(reader);
					while (      !serializationContext.Result.Failed
					       &&    !reader.EOF
						   &&    XmlNodeType.Element == reader.NodeType)
					{
						// ReadElements consumes the children it recognises. Any element still
						// current afterwards is one it did not recognise.
						ReadElements(serializationContext, element, reader);
						if (   !serializationContext.Result.Failed
							&& !reader.EOF
							&&  XmlNodeType.Element == reader.NodeType)
						{
							// Strange child element, just load and continue.
							QUARALIO.binarytree_language.binarytree_languageSerializationBehaviorSerializationMessages
								.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the unknown child guarantees progress. Without it the loop
							// would see the same element forever.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Always runs, even after a failure, so the reader ends past this element and the
			// caller stays in step with the document.
			SerializationUtilities.Skip(reader);
		}

		#region TryCreateInstance and related
		/// <summary>
		/// Factory to create an instance of the correct class based on the xml tag.
		/// </summary>
		/// <param name="serializationContext">The serialization context for this operation.</param>
		/// <param name="reader">Xml Reader, positioned on an element start.
		/// Serializer is expected to skip this element.</param>
		/// <param name="partition">The partition to create the ModelElement in.</param>
		/// <returns></returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Safety Checks...
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			#endregion // Safety Checks

			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				string xmlTag = reader.LocalName;
				// The tag comparison is culture-sensitive and case-sensitive.
				if (string.Compare(xmlTag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Built lazily because the DomainDataDirectory is only available here, through
					// the partition.
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);

					DomainClassInfo classInfo = null;
					// Looking for the correct domain class to load if derived classes are allowed.
					if (this.derivedClasses.TryGetValue(xmlTag, out classInfo) && null != classInfo)
					{
						// The lookup assumes every descendant's serializer derives from
						// NodesConnectorSerializer, so that its CreateInstance override can be
						// called.
						NodesConnectorSerializer serializer
							= serializationContext.Directory.GetSerializer(classInfo.Id) as NodesConnectorSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Null when the context has already failed, when the reader is not on an element, or
			// when the tag matches neither this class nor a registered descendant.
			return element;
		}

		/// <summary>
		/// Create an element instance for the base domain class.
		/// </summary>
		/// <param name="serializationContext">The serialization context for this operation.</param>
		/// <param name="reader">Xml Reader, positioned on an element start.</param>
		/// <param name="partition">The partition to create the element in.</param>
		/// <returns></returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new NodesConnector(partition);
		}
        
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			// Keys compare with the current culture, matching the string.Compare used on the
			// incoming tag.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(NodesConnector.DomainClassId);
			Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			IList<DomainClassInfo> derivedClassInfos = classInfo.AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClassInfos)
				{
					Type classType = derivedClass.ImplementationClass;
					// Abstract descendants cannot be instantiated, so their tags are never
					// registered.
					if (!classType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// Serializers with no tag name cannot be reached from XML and are left
							// out.
							if (!string.IsNullOrEmpty(tagName))
							{
								// Two descendants sharing a tag would make Add throw
								// ArgumentException, so tag names must be unique across the
								// hierarchy.
								Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
								this.derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion // TryCreateInstance and related

		#region TryCreateMonikerInstance and related
		/// <summary>
		/// TryCreateMonikerInstance method overridden from base class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader pointing to element to be deserialized.</param>
		/// <param name="sourceRolePlayer">Source of the relationship.</param>
		/// <param name="relDomainClassId">Guid of the relationship.</param>
		/// <param name="partition">Partition to create element in.</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Safety Checks...
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");

			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			#endregion // Safety Checks

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				string xmlTag = reader.LocalName;
				// MonikerTagName is empty, so only a descendant's moniker tag, resolved below, can
				// produce a moniker.
				if (string.Compare(xmlTag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Same lazy construction as derivedClasses, using moniker tags instead of
					// element tags.
					if (null == derivedClassMonikers)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);

					DomainClassInfo monikerInfo = null;
					// Looking for the correct moniker class to load if derived moniker are allowed.
					if (derivedClassMonikers.TryGetValue(xmlTag, out monikerInfo) && null != monikerInfo)
					{
						NodesConnectorSerializer serializer
							= serializationContext.Directory.GetSerializer(monikerInfo.Id) as NodesConnectorSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + monikerInfo.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Create a moniker instance for the base domain class.
		/// </summary>
		/// <param name="serializationContext">The serialization context for this operation.</param>
		/// <param name="reader">Xml Reader, positioned on an element start.</param>
		/// <param name="sourceRolePlayer">Source of the relationship.</param>
		/// <param name="relDomainClassId">Guid of the relationship.</param>
		/// <param name="partition">The partition to create the element in.</param>
		/// <returns></returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Not reachable through TryCreateMonikerInstance for this class, because an element's
			// local name is never empty and so never equals MonikerTagName.
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(null == this.derivedClassMonikers);
			this.derivedClassMonikers = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(NodesConnector.DomainClassId);
			Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			IList<DomainClassInfo> derivedClassInfos = classInfo.AllDescendants;
			if (null != derivedClassInfos)
			{
				foreach (DomainClassInfo derivedClass in derivedClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (null != serializer)
					{
						string monikerTagName = serializer.MonikerTagName;
						// An empty moniker tag would match nothing, so it is not registered.
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}
		#endregion // TryCreateMonikerInstance

		/// <summary>
		/// Can't serialize this class as moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write as moniker.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">Source of the domain relationship.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer for
		/// the relationship (sometimes needed for mappings).</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Reports an error through the serialization result and writes nothing, because
			// NodesConnector has no moniker form.
			QUARALIO.binarytree_language.binarytree_languageSerializationBehaviorSerializationMessages
				.CannotMonikerizeElement(serializationContext, "NodesConnector");
		}

		/// <summary>
		/// Default Write method. Handles all xml serialization for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Root element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Settings for dsl file to be written. If element is an embedded class, this will be null.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Safety Checks
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			#endregion // Safety Checks

			// The namespace is written only for a root element that has a non-empty target
			// namespace. Embedded elements pass null settings.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// After a failed attribute write, child elements are skipped, but the start tag is
			// still closed below.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// Always closes the start tag so the writer stays balanced whatever happened above.
			writer.WriteEndElement();
		}

		/// <summary>
		/// This class is never serialized as root. Always return string.Empty;
		/// </summary>
		/// <param name="directory">Directory.</param>
		/// <param name="element">Element.</param>
		/// <returns></returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Safety checks...
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			#endregion // Safety checks

			NodesConnector theElement = element as NodesConnector;
			Debug.Assert(theElement != null, "Expecting an instance of NodesConnector!");
			// Qualification comes from the embedding parent's serializer, which may in turn ask
			// its own parent, walking up the embedding chain.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(theElement);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + embeddingElement.GetDomainClass().Name + "!");
				return serializer.CalculateQualifiedName(directory, embeddingElement);
			}
			// A connector with no embedding parent has no qualifier.
			return string.Empty;
		}

		/// <summary>
		/// GetMonikerQualifier method overridden from DomainClassXmlSerializer base class. Must be overridden
		/// when overriding CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">Directory.</param>
		/// <param name="element">Element.</param>
		/// <returns>String.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Safety checks...
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			#endregion // Safety checks

			NodesConnector theElement = element as NodesConnector;
			Debug.Assert(theElement != null, "Expecting an instance of NodesConnector!");
			// Mirrors CalculateQualifiedName, so that both methods resolve through the same
			// embedding parent.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(theElement);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				Debug.Assert(serializer != null, "Cannot find serializer for " + embeddingElement.GetDomainClass().Name + "!");
				return serializer.GetMonikerQualifier(directory, embeddingElement);
			}

			return string.Empty;
		}
	}
	#endregion // NodesConnector serializer class
}
