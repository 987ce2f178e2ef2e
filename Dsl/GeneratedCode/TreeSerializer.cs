using System;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagnostics;
using ArgumentNullException = System.ArgumentNullException;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Serializer TreeSerializer for DomainClass Tree.
	/// </summary>
	public class TreeSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Maps a descendant's XML tag to its class, built on first need by
		/// ConstructDerivedClassesLookupTable.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a descendant's moniker tag to its class, built on first need by
		/// ConstructDerivedClassMonikersLookupTable.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// TreeSerializer Constructor
		/// </summary>
		public TreeSerializer()
			: base()
		{
		}
		#region Properties
		/// <summary>
		/// Get the name of the Xml element associated with an instance of Tree
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// This is compared case-sensitively with the tag being read, so it must match
				// saved files exactly.
				return "tree";
			}
		}
		/// <summary>
		/// Get the name of the Xml element for a moniker instance.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "treeMoniker";
			}
		}
		/// <summary>
		/// Get the name of the moniker attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get 
			{ 
				// This is the same attribute name under which Write stores an element's Id.
				return "Id"; 
			}
		}
		#endregion
		#region Read
		/// <summary>
		/// Read an element and return the ModelElement that represents it.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Reads the element's attributes.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						// ReadElements stopped on an element it did not consume. It is reported
						// and skipped so the loop always makes progress.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// After the loop the reader sits on this element's end tag, or on the element itself
			// if it was empty. Skip moves past it so the caller sees the next sibling.
			SerializationUtilities.Skip(reader); // Element should be positioned on its end tag
		}

		/// <summary>
		/// Read the properties of the element that are in its attributes.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Empty
		}

		/// <summary>
		/// Read any elements that DomainClass Tree contains (as opposed to attributes, which were already processed).
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(element is Tree, "Expecting an instance of Tree!");
			Tree modelElement = element as Tree;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements(serializationContext, modelElement, reader);

		}
		/// <summary>
		/// Recursively read all the child elements of type Tree
		/// </summary>
		private static void ReadChildElements(SerializationContext serializationContext, Tree element, XmlReader reader)
		{
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Only the "elements" child is recognised, matched case-sensitively. Any other tag
				// is left for the loop in Read, which reports it as unexpected.
				if (string.Compare(reader.LocalName, "elements", StringComparison.CurrentCulture) == 0)
				{
					// An empty <elements/> has no children and no end tag, so a single Skip passes
					// it. Otherwise the children are read and the second Skip passes the end tag.
					if (reader.IsEmptyElement)
					{
						SerializationUtilities.Skip(reader);
					}
					else
					{
						SerializationUtilities.SkipToFirstChild(reader);
						ReadTreeHasElementsInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		/// <summary>
		/// Read zero or more occurances of the short and long form for relationship TreeHasElements
		/// </summary>
		private static void ReadTreeHasElementsInstances(SerializationContext serializationContext, Tree element, XmlReader reader)
		{
			// The loop ends at the first non-element node (the end tag of "elements"), at end of
			// file, or after a failure.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Node.DomainClassId);
				Debug.Assert(serializer != null, "Cannot find serializer for Node!");
				Node targetElement = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as Node;
				if (targetElement != null)
				{
					// Short form
					element.Elements.Add(targetElement);
					// The serializer is looked up again by the actual class, because
					// TryCreateInstance on the Node serializer may return a derived class. That
					// class's own Read must then handle its attributes and children.
					serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
					Debug.Assert(serializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, targetElement, reader);
				}
				else
				{
					Type expectedType = typeof(TreeHasElements);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(TreeHasElements.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert(relSerializer != null, "Cannot find serializer for TreeHasElements!");
					TreeHasElements linkInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as TreeHasElements;
					if (linkInstance != null)
					{
						// A plain TreeHasElements should have been written in short form (only the
						// Node tag). The mismatch is reported but the link is still read. Derived
						// link types are expected in long form.
						if (linkInstance.GetType() == expectedType)
						{
							binarytree_languageSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(TreeHasElements));
						}
						// Fix up inverse role
						DomainRoleInfo.SetRolePlayer(linkInstance, TreeHasElements.TreeDomainRoleId, element);
						// Read link instance
						serializer = serializationContext.Directory.GetSerializer(linkInstance.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + linkInstance.GetDomainClass().Name + "!");
						serializer.Read(serializationContext, linkInstance, reader);
					}
					else
					{
						// A tag that is neither a Node nor a TreeHasElements is skipped without a
						// message. Without the skip the loop would never advance.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		/// <summary>
		/// Given an XmlReader, tries to create an appropriate domain type instance
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			ModelElement newElement = null;
			// Create instance of Tree
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagToTest = reader.LocalName;
				if (string.Compare(tagToTest, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per serializer instance, on the first tag that is
					// not "tree", and then reused.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(derivedClasses != null); // Should have been initialized above

					DomainClassInfo theDerivedDomainClassInfo = null;

					if (derivedClasses.TryGetValue(tagToTest, out theDerivedDomainClassInfo) &&
						theDerivedDomainClassInfo != null)
					{
						// Every serializer registered for a descendant class must derive from
						// TreeSerializer, or this cast yields null.
						TreeSerializer serializer = serializationContext.Directory.GetSerializer(theDerivedDomainClassInfo.Id) as TreeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + theDerivedDomainClassInfo.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Null means the tag is neither "tree" nor a known descendant tag, or reading has
			// already failed.
			return newElement;
		}
		/// <summary>
		/// Takes SerializationContext, XmlReader and Partition and returns an instance of the element.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns>an instance of the element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid idGuid;
				// A missing or empty Id does not reject the element. A fresh Guid is generated and
				// reported, so references to the old element cannot resolve.
				if (string.IsNullOrEmpty(id))
				{
					idGuid = Guid.NewGuid();
					binarytree_languageSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idGuid);
				}
				else
				{
					// A malformed Id throws FormatException here. It is reported and null is
					// returned, so the caller treats the tag as not recognised.
					idGuid = new Guid(id);
				}
				return new Tree(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, idGuid)
				);
			}
			catch (ArgumentNullException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			return null;
		}
		/// <summary>
		/// Construct the cached lookup table of all serializers for descendant classes that can
		/// be the root of an Xml tree.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// Tags are matched case-sensitively, with the same comparison that TryCreateInstance
			// uses for its own tag.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo theDomainClassInfo = domainDataDirectory.GetDomainClass(Tree.DomainClassId);
			Debug.Assert(theDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			// This initializes a cached lookup table that is used in TryCreateInstance.
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = theDomainClassInfo.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					Type classImplType = derivedDomainClass.ImplementationClass;
					// Abstract classes are left out because no instance of them can be created
					// from a tag.
					if (!classImplType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (serializer != null)
						{
							string derivedXmlTag = serializer.XmlTagName;
							if (!(string.IsNullOrEmpty(derivedXmlTag)))
							{
								// The assertion only runs in debug builds. In any build a
								// duplicate tag makes Add throw ArgumentException.
								Debug.Assert(!derivedClasses.ContainsKey(derivedXmlTag));
								derivedClasses.Add(derivedXmlTag, derivedDomainClass);
							}	
						} 
					}
				}
			}
		}
		#endregion // Read
		#region TryCreateMonikerInstance
		/// <summary>
		/// Given an XmlReader, tries to create an appropriate domain type moniker instance
		/// </summary>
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
			
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagToTest = reader.LocalName;
				if (string.Compare(tagToTest, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(derivedClassMonikers != null); // Should have been initialized above

					DomainClassInfo theDerivedDomainClassInfo = null;

					if (derivedClassMonikers.TryGetValue(tagToTest, out theDerivedDomainClassInfo) &&
						theDerivedDomainClassInfo != null)
					{
						TreeSerializer serializer = serializationContext.Directory.GetSerializer(theDerivedDomainClassInfo.Id) as TreeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + theDerivedDomainClassInfo.Name + "!");
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		/// <summary>
		/// Takes SerializationContext, XmlReader and Partition and returns an instance of the element.
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="sourceRolePlayer">The element playing the source role of an incoming relationship.</param>
		/// <param name="relDomainClassId">The class of the incoming relationship.</param>
		/// <param name="partition">The partition into which a moniker instance should be placed, if necessary.</param>
		/// <returns>an instance of the element</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string moniker = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// A missing or empty moniker attribute is reported and no moniker is created. Null and
			// empty are handled here, so only parse errors are caught below.
			if (string.IsNullOrEmpty(moniker))
			{
				binarytree_languageSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					// Any spelling that Guid accepts (braces, no hyphens, upper case) is
					// normalised to the lowercase "D" form, so "{0A1B...}" and "0a1b..." give the
					// same key. That key matches what CalculateQualifiedName writes.
					Guid elementGuid = new Guid(moniker);
					moniker = elementGuid.ToString("D", CultureInfo.CurrentCulture);
					// The key combines the normalised Id, the incoming relationship and the Tree
					// class, and it is scoped to the store.
					Moniker monikerInstance = new Moniker(new MonikerKey(moniker, relDomainClassId, Tree.DomainClassId, partition.Store), partition.Store);
					monikerInstance.Location = serializationContext.Location;
					// Take the line info from the reader if it provides it; otherwise leave it unset.
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					// Position is recorded only when the reader exposes line information.
					if (lineInfo != null)
					{
						monikerInstance.Line = lineInfo.LineNumber;
						monikerInstance.Column = lineInfo.LinePosition;
					}
					return monikerInstance;
				}
				catch (FormatException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), moniker);
				}
				catch (OverflowException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), moniker);
				}
			}
			return null;
		}
		/// <summary>
		/// Construct the cached lookup table of all serializers for descendant classes that can
		/// be the root of an Xml tree.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo theDomainClassInfo = domainDataDirectory.GetDomainClass(Tree.DomainClassId);
			Debug.Assert(theDomainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
			// This initializes a cached lookup table that is used in TryCreateMonikerInstance.
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = theDomainClassInfo.AllDescendants;
			if (derivedDomainClasses != null)
			{
				// Unlike the class table, abstract classes are kept here. A moniker only refers to
				// an element and never instantiates its class.
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (serializer != null)
					{
						string derivedXmlTag = serializer.MonikerTagName;
						if (!(string.IsNullOrEmpty(derivedXmlTag)))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(derivedXmlTag));
							derivedClassMonikers.Add(derivedXmlTag, derivedDomainClass);
						}	
					} 
				}
			}
		}
		/// <summary>
		/// Write a moniker of Tree as an Xml tag
		/// </summary>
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
			
			// The moniker text is the element's Id, the same value that CreateMonikerInstance
			// parses back.
			string monikerString = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(monikerString));
			// Write the moniker
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}
		#endregion
		#region Write
		/// <summary>
		/// Write an element to the Xml writer specified.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			
			// A namespace is written only when root settings supply one. Nested elements are
			// written without it.
			if ((rootElementSettings != null) && (!string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
				
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// The Id is always written in "D" form, which CreateInstance parses back and
			// CalculateQualifiedName also uses.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// close
			writer.WriteEndElement();
		}
		/// <summary>
		/// Write the properties of this model element that are to be represented as attribute tags rather than child elements.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Empty
		}
		/// <summary>
		/// Write any elements of this model element to its corresponding xml tag.
		/// </summary>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Debug.Assert(element is Tree, "Expecting an instance of Tree!");
			Tree modelElement = element as Tree;

			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, modelElement, writer);
		}
		/// <summary>
		/// Serialize all the relationship instances having Tree in their source role.
		/// </summary>
		private static void WriteChildElements(SerializationContext serializationContext, Tree element, XmlWriter writer)
		{
			ReadOnlyCollection<TreeHasElements> allTreeHasElementsInstances = TreeHasElements.GetLinksToElements(element);
			// The wrapper is omitted when there are no links. On reading, a missing "elements" tag
			// means zero children.
			if (!serializationContext.Result.Failed && allTreeHasElementsInstances.Count > 0)
			{
				writer.WriteStartElement("elements");
				Type expectedType = typeof(TreeHasElements);
				foreach (TreeHasElements linkInstance in allTreeHasElementsInstances)
				{
					// Writing stops at the first failure, but the wrapper is still closed below so
					// the XML stays well formed.
					if (serializationContext.Result.Failed) break;
					// This mirrors the read side. Derived link types are written in full as long
					// form, and plain links are written as just the target Node in short form.
					if (linkInstance.GetType() != expectedType)
					{
						// Relationship type derives from TreeHasElements, fully serialize it
						// as if it were a child element.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(linkInstance.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + linkInstance.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, linkInstance, writer);
					}
					else
					{
						ModelElement targetElement = linkInstance.Element;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, targetElement, writer);
					}
				}
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Calculate the moniker string of the element, which is its Id.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			
			Tree monikerElement = element as Tree;
			Debug.Assert(monikerElement != null, "Expecting an instance of Tree!");
			return monikerElement.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Provides a qualifier for a local incoming reference to the base moniker key. Used to disambiguate
		/// key comparisons when the element is referenced from outside the file containing this element.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement</param>
		/// <returns>Incoming reference qualifier.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			
			// An empty qualifier adds nothing to the key.
			return string.Empty;
		}
		/// <summary>
		/// Read a root element for this serializer
		/// </summary>
		public override void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// The version is checked before any schema work, and nothing is read once the check
			// has failed.
			CheckVersion(serializationContext, reader);
			if (!serializationContext.Result.Failed)
			{
				if (schemaResolver != null)
				{
					string relevantNamespace = reader.NamespaceURI;
					if (!string.IsNullOrEmpty(relevantNamespace))
					{
						IList<string> relatedSchemaUris = schemaResolver.ResolveSchema(relevantNamespace);
						if (relatedSchemaUris != null && relatedSchemaUris.Count > 0)
						{
							// With several schemas for one namespace, the first is used and the
							// ambiguity is reported.
							if (relatedSchemaUris.Count > 1)
							{
								binarytree_languageSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, relevantNamespace, relatedSchemaUris[0]);
							}
							// Sharing the reader's NameTable keeps element and attribute names
							// atomised the same way in both readers.
							XmlSchemaSet schemaSet = new XmlSchemaSet(reader.NameTable);
							schemaSet.Add(relevantNamespace, relatedSchemaUris[0]);
							XmlReaderSettings readerSettings = new XmlReaderSettings();
							// Auto lets the validating wrapper start from a reader already
							// positioned inside a document.
							readerSettings.ConformanceLevel = ConformanceLevel.Auto;
							readerSettings.ValidationType = ValidationType.Schema;
							readerSettings.Schemas = schemaSet;
							binarytree_languageSerializationBehaviorSchemaValidationCallback validationCallback = new binarytree_languageSerializationBehaviorSchemaValidationCallback(serializationContext);
							readerSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validationCallback.Handler);
							XmlReader newReader = XmlReader.Create(reader, readerSettings);
							try
							{
								// The callback needs the validating reader for position
								// information. It is set before Read because errors are raised
								// during reading.
								validationCallback.Reader = newReader;
								Read(serializationContext, element, newReader);
							}
							finally
							{
								if (newReader != null) newReader.Dispose();
							}
							// Returning here keeps the element from being read a second time
							// without validation below.
							return;
						}
						else
						{
							// The missing schema is reported, then reading falls through to the
							// unvalidated path below.
							binarytree_languageSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, relevantNamespace);
						}
					}
				}
				// Try to read it if we couldn't find a schema (for backwards compatibility) or we
				// weren't given a schema resolver (somebody else is doing the validation)
				Read(serializationContext, element, reader);
			}
		}
		/// <summary>
		/// Check the file version number if present.  The file is accepted if no version is specified
		/// in order to provide backwards compatibility
		/// </summary>
		private static void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			// This must equal the version WriteRootElement writes, or every saved file reports a
			// mismatch when read.
			Version curVersion = new Version("1.0.0.0");
			string dslVersionString = reader.GetAttribute("dslVersion");
			// A file with no dslVersion attribute is accepted without a message.
			if (dslVersionString != null)
			{
				try
				{
					Version fileVersion = new Version(dslVersionString);
					if (fileVersion != curVersion)
					{
						binarytree_languageSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, curVersion, fileVersion);
					}
				}
				catch (ArgumentException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), dslVersionString);
				}
				catch (FormatException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), dslVersionString);
				}
				catch (OverflowException)
				{
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), dslVersionString);
				}
			}
		}
		/// <summary>
		/// Write a root element for this serializer
		/// </summary>
		public override void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			RootElementSettings rootElementSettings = new RootElementSettings();
			rootElementSettings.SchemaTargetNamespace = "http://schemas.microsoft.com/dsltools/binarytree_language";
			// This must stay equal to the version CheckVersion expects.
			rootElementSettings.Version = new Version("1.0.0.0");
			Write(serializationContext, element, writer, rootElementSettings);
		}
		#endregion // Write
		#region Private classes
		/// <summary>
		/// Helper to provide additional validation feedback on XML serialization failure.
		/// </summary>
		private sealed class binarytree_languageSerializationBehaviorSchemaValidationCallback
		{
			private SerializationContext serializationContext;
			private XmlReader reader;
			internal binarytree_languageSerializationBehaviorSchemaValidationCallback(SerializationContext serializationContext)
			{
				Debug.Assert(serializationContext != null);
				this.serializationContext = serializationContext;
			}
			internal XmlReader Reader
			{
				[DebuggerStepThrough]
				set
				{
					this.reader = value;
				}
			}
			/// <summary>
			/// Each schema validation event is passed to the serialization context together with
			/// the reader position.
			/// </summary>
			internal void Handler(object sender, System.Xml.Schema.ValidationEventArgs e)
			{
				Debug.Assert(serializationContext != null);
				if (serializationContext != null)
					binarytree_languageSerializationBehaviorSerializationMessages.SchemaValidationError(serializationContext, reader, e.Message);
			}
		}
		#endregion // Private classes
	}
}
