using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Reads and writes binarytree_language models (.btl) and their diagrams (.btl.diagram) through the serializers
	/// of binarytree_languageSerializationBehavior; what goes wrong is reported in the SerializationResult.
	/// </summary>
	public abstract partial class binarytree_languageSerializationHelperBase
	{
		/// <summary>
		/// Built on the first read of SerializerDirectory and kept for the life of this helper, so
		/// every load and save through one helper uses the same serializers.
		/// </summary>
		private DomainXmlSerializerDirectory directory;

		/// <summary>
		/// The serializers of the domain model.
		/// </summary>
		protected virtual DomainXmlSerializerDirectory SerializerDirectory
		{
			get
			{
				if (this.directory == null)
				{
					this.directory = new DomainXmlSerializerDirectory();
					this.directory.AddBehavior(binarytree_languageSerializationBehavior.Instance);
				}
				return this.directory;
			}
		}

		#region Load
		/// <summary>
		/// Loads a Tree from fileName into the store, in a serializing transaction, and resolves the references between its nodes.
		/// Returns null when the result has failed; with a validation controller, the model is then validated for Load.
		/// </summary>
		public virtual Tree LoadModel(SerializationResult serializationResult, Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			Tree modelRoot;
			SerializationContext serializationContext = new SerializationContext(this.SerializerDirectory, fileName, serializationResult);
			// The element reads and the moniker resolution share this transaction, so one Commit
			// keeps both of them or neither.
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Load model", true))
			{
				modelRoot = this.ReadRootElement(serializationContext, store, Tree.DomainClassId, schemaResolver) as Tree;
				// Monikers are references written by name. They can only resolve after
				// ReadRootElement has created every element they may point to. An unresolved
				// moniker is an error, so this call must come before the Failed check.
				this.ResolveMonikers(serializationContext, store);
				if (serializationResult.Failed)
				{
					// Leaving the using block without Commit disposes the transaction uncommitted,
					// which rolls back whatever was read. A failed load leaves the store as it
					// was.
					return null;
				}
				transaction.Commit();
			}
			// Validation runs only after the commit, outside the load transaction.
			if (validationController != null)
			{
				validationController.Validate(store, ValidationCategories.Load);
			}
			return modelRoot;
		}

		/// <summary>
		/// Loads a Tree and the diagram that shows it. A diagram file that is missing or cannot be read is replaced by a new
		/// diagram, which the diagram rules fill with the shapes and connectors of the tree; the diagram's problems are warnings.
		/// </summary>
		public virtual Tree LoadModelAndDiagram(SerializationResult serializationResult, Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			Tree modelRoot = this.LoadModel(serializationResult, store, modelFileName, schemaResolver, validationController);
			// A failed model load returns before any diagram is read or created.
			if (modelRoot == null)
			{
				return null;
			}
			// A missing diagram file skips the read. A file that cannot be read also gives null,
			// and both cases lead to a new diagram.
			binarytree_languageDiagram diagram = File.Exists(diagramFileName) ? this.LoadDiagram(serializationResult, store, modelRoot, diagramFileName, schemaResolver) : null;
			if (diagram == null)
			{
				using (Transaction transaction = store.TransactionManager.BeginTransaction("Create diagram", true))
				{
					diagram = new binarytree_languageDiagram(store.DefaultPartition);
					diagram.Subject = modelRoot;
					transaction.Commit();
				}
			}
			return modelRoot;
		}

		private binarytree_languageDiagram LoadDiagram(SerializationResult serializationResult, Store store, Tree modelRoot, string diagramFileName, ISchemaResolver schemaResolver)
		{
			// The diagram gets its own result so that its errors never make the caller's result
			// Failed. They are copied below as warnings.
			SerializationResult diagramResult = new SerializationResult();
			SerializationContext serializationContext = new SerializationContext(this.SerializerDirectory, diagramFileName, diagramResult);
			binarytree_languageDiagram diagram;
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Load diagram", true))
			{
				diagram = this.ReadRootElement(serializationContext, store, binarytree_languageDiagram.DomainClassId, schemaResolver) as binarytree_languageDiagram;
				this.ResolveMonikers(serializationContext, store);
				if (!diagramResult.Failed)
				{
					// A diagram whose subject reference did not resolve is attached to the tree
					// just loaded.
					if (diagram.Subject == null)
					{
						diagram.Subject = modelRoot;
					}
					// Shapes whose subject is gone (a connector whose link is not in the model) are dropped.
					foreach (ShapeElement orphan in diagram.NestedChildShapes.Where(shape => shape.Subject == null).ToList())
					{
						// ToList above takes a copy first, because deleting a shape changes
						// NestedChildShapes while it is being enumerated.
						orphan.Delete();
					}
					// Commit happens only when the diagram read cleanly. Otherwise the partial
					// diagram is rolled back.
					transaction.Commit();
				}
			}
			foreach (SerializationMessage message in diagramResult)
			{
				// Errors become warnings with the same text and position. Info and warning
				// messages pass through unchanged.
				serializationResult.AddMessage(message.Kind != SerializationMessageKind.Error ? message
					: new SerializationMessage(SerializationMessageKind.Warning, message.Message, message.Location, message.Line, message.Column));
			}
			// The copies do not change diagramResult, so a failed read still returns null here and
			// the caller builds a fresh diagram.
			return diagramResult.Failed ? null : diagram;
		}

		/// <summary>
		/// Reads the root element of the file with the serializer of the given class; a file that is not XML, or whose root
		/// element is not of that class, is reported.
		/// </summary>
		private ModelElement ReadRootElement(SerializationContext serializationContext, Store store, Guid rootClassId, ISchemaResolver schemaResolver)
		{
			ModelElement rootElement = null;
			DomainClassXmlSerializer rootSerializer = this.SerializerDirectory.GetSerializer(rootClassId);
			try
			{
				using (FileStream stream = File.OpenRead(serializationContext.Location))
				using (XmlReader reader = XmlReader.Create(stream))
				{
					// MoveToContent skips the XML declaration, comments and whitespace, so the
					// reader sits on the root element.
					reader.MoveToContent();
					// TryCreateInstance gives null when the root element does not belong to the
					// requested class, for example a diagram file opened as a model.
					rootElement = rootSerializer.TryCreateInstance(serializationContext, reader, store.DefaultPartition);
					if (rootElement != null)
					{
						rootSerializer.ReadRootElement(serializationContext, rootElement, reader, schemaResolver);
					}
					else
					{
						IXmlLineInfo lineInfo = (IXmlLineInfo)reader;
						serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, binarytree_languageDomainModel.SingletonResourceManager.GetString("CannotOpenDocument", CultureInfo.CurrentUICulture),
							serializationContext.Location, lineInfo.LineNumber, lineInfo.LinePosition));
					}
				}
			}
			catch (XmlException xmlException)
			{
				// The XML is not well formed; the exception carries the line and column.
				serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, xmlException.Message, serializationContext.Location, xmlException.LineNumber, xmlException.LinePosition));
			}
			catch (IOException ioException)
			{
				// A missing or locked file lands here, since FileNotFoundException is an
				// IOException. There is no position, hence 0, 0. Exceptions of other types are not
				// caught.
				serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, ioException.Message, serializationContext.Location, 0, 0));
			}
			// This is null whenever the root was not created; the error is already in the result.
			return rootElement;
		}

		private void ResolveMonikers(SerializationContext serializationContext, Store store)
		{
			// The cast needs the resolver under this domain model's id to be a
			// SimpleMonikerResolver. An override of GetMonikerResolvers that breaks this makes the
			// cast throw.
			IMonikerResolver resolver = this.GetMonikerResolvers(store)[binarytree_languageDomainModel.DomainModelId];
			((SimpleMonikerResolver)resolver).ResolveMonikers(serializationContext);
		}

		/// <summary>
		/// The moniker resolvers of the store, by domain model.
		/// </summary>
		public virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			// Each call builds a new dictionary and resolver, so nothing is shared between loads.
			Dictionary<Guid, IMonikerResolver> result = new Dictionary<Guid, IMonikerResolver>();
			result.Add(binarytree_languageDomainModel.DomainModelId, new binarytree_languageSerializationBehaviorMonikerResolver(store, this.SerializerDirectory));
			return result;
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the Tree to fileName; nothing is written when the result has failed.
		/// </summary>
		public virtual void SaveModel(SerializationResult serializationResult, Tree modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// The model is serialized to memory first, so a failed serialization leaves the file
			// on disk untouched.
			using (MemoryStream modelContent = this.Serialize(serializationResult, modelRoot, fileName, encoding))
			{
				if (!serializationResult.Failed)
				{
					WriteFile(fileName, modelContent);
				}
			}
		}

		/// <summary>
		/// Saves the Tree and its diagram; neither file is written when the result has failed.
		/// </summary>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, Tree modelRoot, string modelFileName, binarytree_languageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Both are serialized before either file is written, so a failure in either one writes
			// neither file.
			using (MemoryStream modelContent = this.Serialize(serializationResult, modelRoot, modelFileName, encoding))
			using (MemoryStream diagramContent = this.Serialize(serializationResult, diagram, diagramFileName, encoding))
			{
				if (!serializationResult.Failed)
				{
					WriteFile(modelFileName, modelContent);
					WriteFile(diagramFileName, diagramContent);
				}
			}
		}

		/// <summary>
		/// Saves the diagram alone.
		/// </summary>
		public virtual void SaveDiagram(SerializationResult serializationResult, binarytree_languageDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			using (MemoryStream diagramContent = this.Serialize(serializationResult, diagram, diagramFileName, encoding))
			{
				if (!serializationResult.Failed)
				{
					WriteFile(diagramFileName, diagramContent);
				}
			}
		}

		/// <summary>
		/// The XML of the Tree, as SaveModel would write it.
		/// </summary>
		public virtual string GetSerializedModelString(Tree modelRoot, Encoding encoding)
		{
			SerializationResult serializationResult = new SerializationResult();
			// An empty file name serves as the location because nothing is written. Messages stay
			// in this local result and are dropped.
			using (MemoryStream modelContent = this.Serialize(serializationResult, modelRoot, string.Empty, encoding))
			using (StreamReader reader = new StreamReader(modelContent, encoding))
			{
				// A failed serialization gives an empty string, never partial XML.
				return serializationResult.Failed ? string.Empty : reader.ReadToEnd();
			}
		}

		private MemoryStream Serialize(SerializationResult serializationResult, ModelElement rootElement, string fileName, Encoding encoding)
		{
			SerializationContext serializationContext = new SerializationContext(this.SerializerDirectory, fileName, serializationResult);
			MemoryStream content = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = encoding;
			// Disposing the writer flushes it into content. XmlWriterSettings.CloseOutput defaults
			// to false, so the stream stays open for the caller.
			using (XmlWriter writer = XmlWriter.Create(content, settings))
			{
				// The serializer is chosen by the element's own domain class, so this one method
				// writes either a Tree or a diagram.
				this.SerializerDirectory.GetSerializer(rootElement.GetDomainClass().Id).WriteRootElement(serializationContext, rootElement, writer);
			}
			// The stream is rewound for readers such as the StreamReader in
			// GetSerializedModelString; ToArray ignores the position.
			content.Position = 0;
			return content;
		}

		private static void WriteFile(string fileName, MemoryStream content)
		{
			// Writes the whole buffer, creating the file or replacing its contents.
			File.WriteAllBytes(fileName, content.ToArray());
		}
		#endregion
	}
}
