using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell.Interop;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Base class for DocData implementations handling serialization of a model and its view.
	/// </summary>
	abstract internal partial class binarytree_languageDocDataBase : ModelingDocData
	{
		private VsValidationController validationController;
		private ErrorListObserver errorListObserver;
		private SubordinateDocumentLockHolder diagramDocumentLockHolder;

		protected binarytree_languageDocDataBase(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}

		#region DocData overrides
		protected override string FormatList
		{
			get
			{
				return binarytree_languageDomainModel.SingletonResourceManager.GetString("FormatList");
			}
		}

		public VsValidationController ValidationController
		{
			get
			{
				if (this.validationController == null)
				{
					// Created on first access only; the observer is attached once here, so Dispose
					// has something to detach only if this getter has run.
					this.validationController = this.CreateValidationController();
					this.errorListObserver = new ErrorListObserver(this.ServiceProvider);
					this.validationController.AddObserver(this.errorListObserver);
				}
				return this.validationController;
			}
		}

		/// <summary>
		/// Overridden by subclasses to change the validation controller.
		/// </summary>
		protected virtual VsValidationController CreateValidationController()
		{
			return new VsValidationController(ServiceProvider, typeof(binarytree_languageExplorerToolWindow));
		}

		/// <summary>
		/// Disposes resources maintained by the doc data.
		/// When <paramref name="disposing"/> is <c>false</c>, it
		/// indicates that the object is being finalized. In this case you should only
		/// release references to unmanaged resources; other managed objects may already be collected or finalized.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (this.validationController != null)
				{
					// Messages are cleared while the observer is still attached, and only after
					// that is it removed and disposed.
					this.validationController.ClearMessages();
					this.validationController.RemoveObserver(this.errorListObserver);
					this.validationController = null;
					if (this.errorListObserver != null)
					{
						this.errorListObserver.Dispose();
						this.errorListObserver = null;
					}
				}
				if (this.diagramDocumentLockHolder != null)
				{
					this.diagramDocumentLockHolder.Dispose();
					this.diagramDocumentLockHolder = null;
				}
			}
			finally
			{
				// Runs in finally so base disposal happens even if releasing the controller or the
				// diagram lock throws.
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Return the domain models loaded by this editor.
		/// </summary>
		protected override IList<Type> GetDomainModels()
		{
			return new Type[]
			{
				typeof(CoreDesignSurfaceDomainModel),
				typeof(binarytree_languageDomainModel),
			};
		}

		/// <summary>
		/// Load the given and corresponding Diagram file if possible. If the diagram file does not exist or cannot 
		/// be loaded, defer loading until loading of the model file has succeeded and then let the serialization helper
		/// create a default diagram and further defer loading of the diagram. If the model file can not be loaded,
		/// throw and exception and do not try to load the diagram file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="isReload">Model is being reloaded.</param>
		protected override void Load(string fileName, bool isReload)
		{
			SerializationResult serializationResult = new SerializationResult();
			Tree rootElement = null;
			ISchemaResolver resolver = new ModelingSchemaResolver(ServiceProvider);

			// Enabled before loading so the diagram rules are active while the model and diagram
			// are read.
			binarytree_languageDomainModel.EnableDiagramRules(Store);
			// First try to load the model and diagram file.
			string diagramFileName = fileName + DiagramExtension;
			rootElement = binarytree_languageSerializationHelper.Instance.LoadModelAndDiagram(serializationResult, this.Store, fileName, diagramFileName, resolver, null);

			// Suspend error refresh
			this.SuspendErrorListRefresh();
			// Messages are listed even when loading failed, so they are in the error list before
			// the exception below aborts the open.
			try
			{
				// Report any errors
				foreach (SerializationMessage message in serializationResult)
				{
					this.AddErrorListItem(new SerializationErrorListItem(ServiceProvider, message));
				}
			}
			finally
			{
				// Resume error refresh
				this.ResumeErrorListRefresh();
			}

			// If loading of the model file failed, throw an exception to signal to VS that the document open has failed.
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(binarytree_languageDomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
			}

			// The root element is set only after a load that did not fail.
			this.SetRootElement(rootElement);
			// The diagram lock is taken only for a document inside a project hierarchy whose
			// diagram file exists on disk.
			if (this.Hierarchy != null && File.Exists(diagramFileName))
			{
				// First locked the subordinate document for saving to enable deferred loading of the shape layout
				if (this.diagramDocumentLockHolder == null)
				{
					uint id = SubordinateFileHelper.GetChildProjectItemId(this.Hierarchy, this.ItemId, DiagramExtension);
					// VSITEMID_NIL means the diagram is not a child item of the model in the
					// project, so no lock is taken and the load still succeeds.
					if (id != VSConstants.VSITEMID_NIL)
					{
						this.diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(ServiceProvider, this, diagramFileName, id);
						// A failed lock aborts the load even though the model itself loaded.
						if (this.diagramDocumentLockHolder == null)
						{
							throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, binarytree_languageDomainModel.SingletonResourceManager.GetString("CannotCloseExistingDiagramDocument"), diagramFileName));
						}
					}
				}
			}
		}
		#endregion

		#region ModelingDocData overrides
		/// <summary>
		/// Indicates whether or not the document can be saved.  This method is called
		/// before the document is actually saved, and allows the document type to provide
		/// custom validation scenarios. For example, the DslDesigner uses this method to
		/// display error and warning messages to the user indicating that there are
		/// unresolved validation errors or warnings present in the document.
		/// </summary>
		/// <param name="allowUserInterface">Whether to allow a UI when determining whether to save. If the method returns true, you
		/// can always save the file. If the method returns false, users have the option of responding to
		/// a save file dialog box about whether to break out or not. If this parameter is true, users that
		/// do not care about validation errors can always select any button( Yes,No,Cancel) of the MessageBox.</param>
		/// <returns>true if save can proceed, false if not.</returns>
		protected override bool CanSave(bool allowUserInterface)
		{
			// Without UI, a fresh controller with no error list observer is used, so this check
			// adds nothing to the error list.
			VsValidationController validationController = allowUserInterface ? this.ValidationController : this.CreateValidationController();
			if (validationController != null)
			{
				// Counts as an error only when Save validation fails and left at least one
				// message.
				bool hasErrorMessage = !validationController.Validate(this.Store, ValidationCategories.Save) && validationController.ErrorMessages.Count > 0;
				if (allowUserInterface)
				{
					bool hasWarningMessage = false;
					if (!hasErrorMessage)
					{
						// Menu validation runs only after Save validation passed, and any message
						// it leaves is treated as a warning.
						validationController.Validate(this.Store, ValidationCategories.Menu);
						hasWarningMessage = (validationController.ErrorMessages.Count > 0);
					}
					if (hasErrorMessage || hasWarningMessage)
					{
						string messageKey = hasErrorMessage ? "UnloadableSaveValidationFailed" : "SaveValidationFailed";
						// The second button (No) is the default, so pressing Enter declines the
						// save.
						DialogResult result = PackageUtility.ShowMessageBox(this.ServiceProvider, binarytree_languageDomainModel.SingletonResourceManager.GetString(messageKey), OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND, OLEMSGICON.OLEMSGICON_WARNING);
						return result == DialogResult.Yes;
					}
				}
				// Without UI, warnings never block; only Save-category errors do.
				return !hasErrorMessage;
			}
			return true;
		}

		/// <summary>
		/// Executed after the document is saved.
		/// </summary>
		protected override void OnDocumentSaved(EventArgs e)
		{
			base.OnDocumentSaved(e);
			DocumentSavedEventArgs savedEventArgs = e as DocumentSavedEventArgs;
			if (savedEventArgs != null && ServiceProvider != null)
			{
				// The diagram's running document table entry is notified only when saving under
				// the same name, compared ignoring case.
				if (StringComparer.OrdinalIgnoreCase.Compare(savedEventArgs.OldFileName, savedEventArgs.NewFileName) == 0)
				{
					IVsRunningDocumentTable runningDocumentTable = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
					if (runningDocumentTable != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
					{
						// Notify all listeners to the running document table
						ErrorHandler.ThrowOnFailure(runningDocumentTable.NotifyOnAfterSave(diagramDocumentLockHolder.SubordinateDocData.Cookie));
					}
				}
			}
		}

		/// <summary>
		/// Save the doc data to the given file name.
		/// </summary>
		/// <param name="fileName">File to save to.</param>
		protected override void Save(string fileName)
		{
			SerializationResult serializationResult = new SerializationResult();
			Tree tree = (Tree)RootElement;
			// Ordinal, case-insensitive: "A.x" and "a.x" count as the same file, so that is not a
			// save-as.
			bool saveAs = StringComparer.OrdinalIgnoreCase.Compare(fileName, this.FileName) != 0;

			IList<PresentationElement> pels = PresentationViewsSubject.GetPresentation(RootElement);
			// On save-as while the diagram document is locked, only the model is written;
			// otherwise the diagram is saved together with it when one exists.
			if (pels.Count > 0 && !(saveAs && diagramDocumentLockHolder != null))
			{
				binarytree_languageDiagram diagram = pels[0] as binarytree_languageDiagram;
				if (diagram != null)
				{
					// The extension is appended, not substituted: "model.x" with ".diagram" gives
					// "model.x.diagram".
					string diagramFileName = fileName + DiagramExtension;
					try
					{
						// Suspended around the write so this doc data is not told of its own
						// change to the diagram file as an outside edit.
						this.SuspendFileChangeNotification(diagramFileName);
						binarytree_languageSerializationHelper.Instance.SaveModelAndDiagram(serializationResult, tree, fileName, diagram, diagramFileName, this.Encoding, false);
					}
					finally
					{
						this.ResumeFileChangeNotification(diagramFileName);
					}
				}
			}
			else
			{
				binarytree_languageSerializationHelper.Instance.SaveModel(serializationResult, tree, fileName, this.Encoding, false);
			}
			// Suspend error refresh
			this.SuspendErrorListRefresh();
			try
			{
				// Report any errors
				foreach (SerializationMessage message in serializationResult)
				{
					this.AddErrorListItem(new SerializationErrorListItem(ServiceProvider, message));
				}
			}
			finally
			{
				// Resume error refresh
				this.ResumeErrorListRefresh();
			}

			// Messages are listed before throwing, so the reason for the failed save stays
			// visible.
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(binarytree_languageDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}

		/// <summary>
		/// Notification that this document data is about to save or unload.
		/// </summary>
		public override void MarkDocumentChangedForBackup()
		{
			base.MarkDocumentChangedForBackup();
			// Forwarded to the diagram doc data only while the lock on it is held.
			if (this.diagramDocumentLockHolder != null && this.diagramDocumentLockHolder.SubordinateDocData != null)
			{
				this.diagramDocumentLockHolder.SubordinateDocData.MarkDocumentChangedForBackup();
			}
		}

		/// <summary>
		/// Save the shape layout file contents from the given subordinate document data.
		/// </summary>
		/// <param name="subordinateDocument">Document containing the file content to save.</param>
		/// <param name="fileName">Shape file name extracted from the model file extension to which the file content is saved.</param>
		protected override void SaveSubordinateFile(DocData subordinateDocument, string fileName)
		{
			SerializationResult serializationResult = new SerializationResult();
			IList<PresentationElement> pels = PresentationViewsSubject.GetPresentation(RootElement);
			if (pels.Count > 0)
			{
				binarytree_languageDiagram diagram = pels[0] as binarytree_languageDiagram;
				if (diagram != null)
				{
					try
					{
						this.SuspendFileChangeNotification(fileName);
						binarytree_languageSerializationHelper.Instance.SaveDiagram(serializationResult, diagram, fileName, this.Encoding, false);
					}
					finally
					{
						this.ResumeFileChangeNotification(fileName);
					}
				}
			}

			// Suspend error refresh
			this.SuspendErrorListRefresh();
			try
			{
				// Report any errors
				foreach (SerializationMessage message in serializationResult)
				{
					this.AddErrorListItem(new SerializationErrorListItem(ServiceProvider, message));
				}
			}
			finally
			{
				// Resume error refresh
				this.ResumeErrorListRefresh();
			}

			// The running document table is notified only after a save that did not fail.
			if (!serializationResult.Failed)
			{
				// Notify all listeners to the running document table to refresh. This call is required to make sure editor panes
				// are updated with the new diagram contents after Save All
				if (ServiceProvider != null)
				{
					IVsRunningDocumentTable runningDocumentTable = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
					if (runningDocumentTable != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
					{
						// Notify all listeners to the running document table
						ErrorHandler.ThrowOnFailure(runningDocumentTable.NotifyOnAfterSave(diagramDocumentLockHolder.SubordinateDocData.Cookie));
					}
				}
			}
			else
			{
				throw new InvalidOperationException(binarytree_languageDomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}

		/// <summary>
		/// Extension to use for the diagram file, including the separator. Defaults to ".diagram".
		/// </summary>
		protected virtual string DiagramExtension
		{
			get
			{
				return Constants.DefaultDiagramExtension;
			}
		}

		/// <summary>
		/// Used by tests, to examine serialization directly rather that through a save operation.
		/// </summary>
		protected override string SerializedModel
		{
			get
			{
				Tree tree = RootElement as Tree;
				// Empty string when the root element is not a Tree.
				string serializedModel = string.Empty;
				if (tree != null)
				{
					serializedModel = binarytree_languageSerializationHelper.Instance.GetSerializedModelString(tree, this.Encoding);
				}
				return serializedModel;
			}
		}
		#endregion
	}

	/// <summary>
	/// Class responsible for initializing a document data for loading and saving a model.
	/// </summary>
	internal class binarytree_languageDocData : binarytree_languageDocDataBase
	{
		public binarytree_languageDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}
	}
}
