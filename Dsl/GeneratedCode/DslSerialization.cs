namespace QUARALIO.binarytree_language
{
	#region Diagram serializer
	/// <summary>
	/// Serializer for the binarytree_language diagram.
	/// </summary>
	public class binarytree_languageDiagramSerializer : Microsoft.VisualStudio.Modeling.Diagrams.DiagramSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant of the diagram class to its
		/// DomainClassInfo; stays null until TryCreateInstance first meets a tag other than this
		/// class's own, then is filled once by ConstructDerivedClassesLookupTable and reused by
		/// this serializer instance.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant classes to their DomainClassInfo; null until
		/// TryCreateMonikerInstance first needs it, then built once by
		/// ConstructDerivedClassMonikersLookupTable.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor.
		/// </summary>
		public binarytree_languageDiagramSerializer()
		{
		}

		/// <summary>
		/// XML tag name of the diagram element.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Write emits this name as the start tag and TryCreateInstance matches incoming
				// elements against it, so the two stay in step; changing it leaves diagrams saved
				// under the old name unrecognized.
				return "minimalLanguageDiagram";
			}
		}

		/// <summary>
		/// The diagram cannot be referenced by moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// An empty moniker tag name is what marks the class as not monikerizable: the
				// moniker resolver's CanBeMonikerized returns false for it, and the
				// derived-moniker tables skip entries with empty names.
				return string.Empty;
			}
		}

		/// <summary>
		/// The diagram cannot be referenced by moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads the diagram from XML.
		/// </summary>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Each argument is asserted for debug builds and also checked at runtime, so release
			// builds throw ArgumentNullException at the start instead of failing further in.
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			// Attributes are read first because the reader must still be on the start tag; after
			// this call the method only descends into children if no error was recorded.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// An empty element such as <tag/> has no children, so descending would step past
				// it into the next sibling.
				if (!reader.IsEmptyElement)
				{
					// Moves the reader onto the first child element so the loop below starts at an
					// element node.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// The loop ends on failure, at end of input, or when the reader reaches a
					// non-element node such as the diagram's end tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						// The base class consumes the child elements it recognizes and stops at
						// the first one it does not.
						base.ReadElements(serializationContext, element, reader);
						// If the reader is still on an element after ReadElements returned, that
						// element was not consumed, so it is reported and skipped; without the
						// Skip the loop would call ReadElements on the same element again and
						// again.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							binarytree_languageSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Runs whether or not reading succeeded, so the reader is moved past the diagram
			// element and the caller continues from the next node.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Creates an instance of the diagram or a derived class if the reader is positioned on a matching element.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");

			Microsoft.VisualStudio.Modeling.ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The tag is compared with the current culture: a reader on the diagram's own tag
				// creates an instance of this class directly, while any other tag falls through to
				// the derived-class table.
				if (string.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built on the first non-matching tag from the partition's
					// DomainDataDirectory and is not rebuilt afterward, even if later calls pass
					// other partitions.
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					System.Diagnostics.Debug.Assert(this.derivedClasses != null);

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// A tag of a derived class is handed to that class's serializer, which must
					// itself derive from this serializer for the as-cast to succeed; its
					// CreateInstance is called so the derived type is instantiated.
					if (this.derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						binarytree_languageDiagramSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as binarytree_languageDiagramSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a new diagram instance.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Creates the diagram in the given partition with no initial property values; the
			// reader is neither consulted nor moved, since Read fills the properties afterward.
			return new binarytree_languageDiagram(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment[0]);
		}

		/// <summary>
		/// Builds the lookup table of XML tag names of non-abstract derived classes.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			// Keys compare with the current culture, matching the string.Compare used in
			// TryCreateInstance.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			// Starts from the diagram's own domain class as registered in the given directory; its
			// descendants decide which tags may appear in place of this one.
			Microsoft.VisualStudio.Modeling.DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(binarytree_languageDiagram.DomainClassId);
			System.Diagnostics.Debug.Assert(thisClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			// AllDescendants covers every level of subclassing, not just direct children, so a
			// grandchild diagram class is also found by its tag.
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> descendents = thisClass.AllDescendants;
			if (descendents != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendent in descendents)
				{
					System.Type descendentType = descendent.ImplementationClass;
					// Abstract classes are left out because no instance of them can be created
					// from XML.
					if (!descendentType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendentSerializer = serializationContext.Directory.GetSerializer(descendent.Id);
						if (descendentSerializer != null)
						{
							string descendentXmlTagName = descendentSerializer.XmlTagName;
							// Descendants without a serializer or with an empty tag name cannot
							// appear as elements and are left out.
							if (!string.IsNullOrEmpty(descendentXmlTagName))
							{
								// Two descendants with the same tag would make Add throw
								// ArgumentException; the assert reports it earlier in debug
								// builds.
								System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(descendentXmlTagName));
								this.derivedClasses.Add(descendentXmlTagName, descendent);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a moniker for the diagram or a derived class if the reader is positioned on a matching element.
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");

			Microsoft.VisualStudio.Modeling.Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// This class's MonikerTagName is empty and an element's local name cannot be
				// empty, so this branch is not taken for the diagram itself and lookup falls
				// through to the derived-moniker table.
				if (string.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);

					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// Only derived classes that declare their own moniker tag name are found here,
					// and their serializer's CreateMonikerInstance is used in place of this
					// class's throwing one.
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						binarytree_languageDiagramSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as binarytree_languageDiagramSerializer;
						System.Diagnostics.Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The diagram cannot be referenced by moniker.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Matches the empty MonikerTagName: reaching this means a moniker was requested for
			// the diagram class itself.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Builds the lookup table of moniker tag names of derived classes.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			Microsoft.VisualStudio.Modeling.DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(binarytree_languageDiagram.DomainClassId);
			System.Diagnostics.Debug.Assert(thisClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> descendents = thisClass.AllDescendants;
			if (descendents != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendent in descendents)
				{
					// Unlike the element table, abstract descendants are kept here, because only
					// the serializer and its moniker tag name are checked.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendentSerializer = serializationContext.Directory.GetSerializer(descendent.Id);
					if (descendentSerializer != null)
					{
						string descendentMonikerTagName = descendentSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(descendentMonikerTagName))
						{
							System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(descendentMonikerTagName));
							this.derivedClassMonikers.Add(descendentMonikerTagName, descendent);
						}
					}
				}
			}
		}

		/// <summary>
		/// The diagram cannot be referenced by moniker.
		/// </summary>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// Nothing is written to the writer; the problem is reported through the serialization
			// context instead of thrown.
			binarytree_languageSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "binarytree_languageDiagram");
		}

		/// <summary>
		/// Writes the diagram to XML.
		/// </summary>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");

			// A non-empty SchemaTargetNamespace puts the root element in that namespace, which
			// ReadRootElement later uses to resolve a schema.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Properties go out as attributes before any child element, since an XmlWriter cannot
			// add attributes once element content has started.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			// Runs even when an earlier step failed, so the start tag written above is closed and
			// the writer stays balanced.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculates the qualified name through the embedding element.
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			binarytree_languageDiagram instance = element as binarytree_languageDiagram;
			System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of binarytree_languageDiagram!");

			// The qualified name comes from the chain of embedding elements: for an embedded
			// diagram the container's serializer computes it, which may in turn ask its own
			// container.
			Microsoft.VisualStudio.Modeling.ModelElement container = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instance);
			if (container != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer containerSerializer = directory.GetSerializer(container.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(containerSerializer != null, "Cannot find serializer for " + container.GetDomainClass().Name + "!");
				return containerSerializer.CalculateQualifiedName(directory, container);
			}
			else
			{
				// A diagram with no embedding element has no qualified name, so an empty string is
				// returned.
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the moniker qualifier through the embedding element.
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			binarytree_languageDiagram instance = element as binarytree_languageDiagram;
			System.Diagnostics.Debug.Assert(instance != null, "Expecting an instance of binarytree_languageDiagram!");

			// Same delegation as CalculateQualifiedName, walking to the embedding element's
			// serializer for the qualifier.
			Microsoft.VisualStudio.Modeling.ModelElement container = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instance);
			if (container != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer containerSerializer = directory.GetSerializer(container.GetDomainClass().Id);
				System.Diagnostics.Debug.Assert(containerSerializer != null, "Cannot find serializer for " + container.GetDomainClass().Name + "!");
				return containerSerializer.GetMonikerQualifier(directory, container);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads the root element, validating against the schema when one can be resolved.
		/// </summary>
		public override void ReadRootElement(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ISchemaResolver schemaResolver)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			// The version is checked before any validation or reading; if the context has failed
			// after it, nothing is read.
			CheckVersion(serializationContext, reader);
			if (!serializationContext.Result.Failed)
			{
				// Validation happens only when a resolver is given and the root element carries a
				// namespace; otherwise the plain reader is used.
				if (schemaResolver != null)
				{
					string targetNamespace = reader.NamespaceURI;
					if (!string.IsNullOrEmpty(targetNamespace))
					{
						System.Collections.Generic.IList<string> schemas = schemaResolver.ResolveSchema(targetNamespace);
						// A null or empty resolver result falls through to the no-schema message
						// below.
						if (schemas != null && schemas.Count > 0)
						{
							// With several schemas for the namespace, a message is reported and
							// the first is used anyway; for example, two resolved paths lead to
							// validating against schemas[0] only.
							if (schemas.Count > 1)
							{
								binarytree_languageSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, targetNamespace, schemas[0]);
							}
							// The schema set shares the reader's NameTable so names atomized by
							// the original reader and by the validator compare by reference.
							System.Xml.Schema.XmlSchemaSet schemaSet = new System.Xml.Schema.XmlSchemaSet(reader.NameTable);
							schemaSet.Add(targetNamespace, schemas[0]);
							System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
							// Auto conformance lets the validating reader wrap a reader already
							// positioned on the root element instead of requiring a fresh
							// document.
							readerSettings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
							readerSettings.ValidationType = System.Xml.ValidationType.Schema;
							readerSettings.Schemas = schemaSet;
							// With a ValidationEventHandler attached, schema problems arrive as
							// events and are reported into the serialization context instead of
							// being thrown as exceptions.
							binarytree_languageSerializationBehaviorSchemaValidationCallback validationCallback = new binarytree_languageSerializationBehaviorSchemaValidationCallback(serializationContext);
							readerSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validationCallback.Handler);

							// XmlReaderSettings.CloseInput is left at its default of false, so
							// disposing the validating reader leaves the caller's reader open.
							using (System.Xml.XmlReader validatingReader = System.Xml.XmlReader.Create(reader, readerSettings))
							{
								// Assigned before Read, and so before any validation event can
								// fire, so each message can refer to the validating reader's
								// position.
								validationCallback.Reader = validatingReader;
								this.Read(serializationContext, element, validatingReader);
							}
							// Returns so the document is not read a second time by the unvalidated
							// Read below.
							return;
						}
						// No schema was found for the namespace: this is reported and reading
						// continues without validation.
						binarytree_languageSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, targetNamespace);
					}
				}
				this.Read(serializationContext, element, reader);
			}
		}

		/// <summary>
		/// Checks the dslVersion attribute of the root element.
		/// </summary>
		private static void CheckVersion(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader)
		{
			// The expected version matches the one WriteRootElement writes, so files saved by this
			// serializer pass the check.
			System.Version expectedVersion = new System.Version("1.0.0.0");
			string dslVersionStr = reader.GetAttribute("dslVersion");
			// A missing dslVersion attribute is accepted without any message.
			if (dslVersionStr != null)
			{
				try
				{
					System.Version actualVersion = new System.Version(dslVersionStr);
					if (actualVersion != expectedVersion)
					{
						binarytree_languageSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, expectedVersion, actualVersion);
					}
				}
				catch (System.ArgumentException)
				{
					// Thrown by the Version constructor for a wrong number of components, such as
					// "1" or "1.2.3.4.5", and for negative components.
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), dslVersionStr);
				}
				catch (System.FormatException)
				{
					// Thrown for a component that is not an integer, such as "1.x".
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), dslVersionStr);
				}
				catch (System.OverflowException)
				{
					// Thrown for a component too large for an Int32, such as "1.99999999999"; all
					// three cases report the same invalid-value message and the exception is not
					// rethrown.
					binarytree_languageSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), dslVersionStr);
				}
			}
		}

		/// <summary>
		/// Writes the root element with the current version.
		/// </summary>
		public override void WriteRootElement(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");

			// Only the version is set here; Write turns it into the dslVersion attribute on the
			// root element.
			Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings = new Microsoft.VisualStudio.Modeling.RootElementSettings();
			rootElementSettings.Version = new System.Version("1.0.0.0");
			this.Write(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Reports schema validation errors to the serialization context.
		/// </summary>
		private sealed class binarytree_languageSerializationBehaviorSchemaValidationCallback
		{
			/// <summary>
			/// Context that receives every validation message; set once at construction.
			/// </summary>
			private Microsoft.VisualStudio.Modeling.SerializationContext serializationContext;
			/// <summary>
			/// Reader whose position accompanies each message; null until ReadRootElement assigns
			/// the validating reader.
			/// </summary>
			private System.Xml.XmlReader reader;

			internal binarytree_languageSerializationBehaviorSchemaValidationCallback(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext)
			{
				System.Diagnostics.Debug.Assert(serializationContext != null);
				this.serializationContext = serializationContext;
			}

			internal System.Xml.XmlReader Reader
			{
				[System.Diagnostics.DebuggerStepThrough]
				set
				{
					this.reader = value;
				}
			}

			/// <summary>
			/// Warnings and errors alike are passed on as a schema validation error with the
			/// event's text, since the severity is not checked.
			/// </summary>
			internal void Handler(object sender, System.Xml.Schema.ValidationEventArgs e)
			{
				System.Diagnostics.Debug.Assert(this.serializationContext != null);
				// The context is checked again here because the assert above does nothing in
				// release builds.
				if (this.serializationContext != null)
					binarytree_languageSerializationBehaviorSerializationMessages.SchemaValidationError(this.serializationContext, this.reader, e.Message);
			}
		}
	}
	#endregion

	#region Serialization Behavior Base class
	/// <summary>
	/// Serialization behavior for domain model binarytree_language.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Linking large number of directives serializers here intentionally.")]
	public abstract class binarytree_languageSerializationBehaviorBase : Microsoft.VisualStudio.Modeling.DomainXmlSerializationBehavior
	{
		/// <summary>
		/// Static, so the list is built once and shared by every instance; CustomSerializerTypes is
		/// read only during that first build, and a different result on a later call is not picked
		/// up.
		/// </summary>
		private static System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> serializerTypes;

		/// <summary>
		/// protected constructor.
		/// </summary>
		protected binarytree_languageSerializationBehaviorBase()
		{
		}
		/// <summary>
		/// Returns a set of serializers provided by the user overriding the generated code.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1819:PropertiesShouldNotReturnArrays")]
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected virtual System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> CustomSerializerTypes
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null means no custom serializers; AllSerializers treats it as a count of zero.
				return null;
			}
		}
		/// <summary>
		/// Gets a listing of directive serializers.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public override System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> AllSerializers
		{
			get
			{
				// The list is filled only on first access; each later call returns a read-only
				// view of the same list.
				if (serializerTypes == null)
				{
					System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry> customTypes = this.CustomSerializerTypes;
					int customTypeCount = (customTypes == null ? 0 : customTypes.Count);
					// Capacity is the 12 generated entries below plus any custom ones, so the list
					// does not grow while being filled.
					serializerTypes = new System.Collections.Generic.List<Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry>(12 + customTypeCount);
					// Each entry pairs a domain class id with the serializer type the serializer
					// directory uses for that class.
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(Tree.DomainClassId, typeof(TreeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(Node.DomainClassId, typeof(NodeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(RootNode.DomainClassId, typeof(RootNodeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(InternalNode.DomainClassId, typeof(InternalNodeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(LeafNode.DomainClassId, typeof(LeafNodeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(TreeHasElements.DomainClassId, typeof(TreeHasElementsSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(NodeReferencesTargets.DomainClassId, typeof(NodeReferencesTargetsSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(InternalShape.DomainClassId, typeof(InternalShapeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(RootShape.DomainClassId, typeof(RootShapeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(LeafShape.DomainClassId, typeof(LeafShapeSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(NodesConnector.DomainClassId, typeof(NodesConnectorSerializer)));
					serializerTypes.Add(new Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectoryEntry(binarytree_languageDiagram.DomainClassId, typeof(binarytree_languageDiagramSerializer)));
					// Custom entries are appended after all generated ones.
					if (customTypeCount > 0)
					{
						serializerTypes.AddRange(customTypes);
					}
				}
				// AsReadOnly wraps the shared list, so callers cannot add to or remove from it.
				return serializerTypes.AsReadOnly();
			}
		}
	}
	#endregion

	/// <summary>
	/// Serialization behavior for diagram binarytree_language.
	/// </summary>
	public sealed class binarytree_languageSerializationBehavior : binarytree_languageSerializationBehaviorBase
	{
		#region Singleton implementation
		/// <summary>
		/// Holds the single shared behavior; it is created on the first read of Instance, since the
		/// constructor is private.
		/// </summary>
		private static binarytree_languageSerializationBehavior instance;
		private binarytree_languageSerializationBehavior()
		{
		}
		/// <summary>
		/// Singleton instance.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static binarytree_languageSerializationBehavior Instance
		{
			get
			{
				// No lock is needed, because at most another copy of binarytree_languageSerializationBehavior is created.
				if (instance == null) instance = new binarytree_languageSerializationBehavior();
				return instance;
			}
		}
		#endregion
	}
}
