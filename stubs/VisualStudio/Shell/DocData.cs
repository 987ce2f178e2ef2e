// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	// A document the host has open: a file and what it holds.
	public class DocData : IDisposable
	{
		public DocData(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider { get; private set; }
		public string FileName { get; protected set; }
		public uint Cookie { get; protected set; }

		public virtual void MarkDocumentChangedForBackup() { }

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing) { }
	}

	// A modeling document: a Store with the language's domain models, loaded from and saved to its file.
	public abstract class ModelingDocData : DocData
	{
		private Store store;
		private readonly List<ErrorListItem> errorListItems = new List<ErrorListItem>();

		protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId) : base(serviceProvider)
		{
			EditorFactoryId = editorFactoryId;
			Encoding = new UTF8Encoding(false);
			ItemId = VSConstants.VSITEMID_NIL;
			DocViews = new List<ModelingDocView>();
		}

		public Guid EditorFactoryId { get; private set; }
		public Encoding Encoding { get; private set; }
		public IVsHierarchy Hierarchy { get; private set; }
		public uint ItemId { get; private set; }
		public ModelElement RootElement { get; private set; }
		public IList<ModelingDocView> DocViews { get; private set; }

		public Store Store
		{
			get
			{
				if (store == null) store = new Store(ServiceProvider, GetDomainModels().ToArray());
				return store;
			}
		}

		protected abstract IList<Type> GetDomainModels();
		protected abstract string FormatList { get; }
		protected abstract string SerializedModel { get; }
		protected abstract void Load(string fileName, bool isReload);
		protected abstract void Save(string fileName);
		protected abstract bool CanSave(bool allowUserInterface);
		protected abstract void SaveSubordinateFile(DocData subordinateDocument, string fileName);
		protected virtual void OnDocumentSaved(EventArgs e) { }

		// What the host calls to open the document: Load, then each view's LoadView. Load throws when the file can't be opened.
		public void LoadDocData(string fileName)
		{
			FileName = fileName;
			Load(fileName, false);
			foreach (ModelingDocView view in DocViews)
			{
				if (!view.CallLoadView()) throw new InvalidOperationException("The view of " + fileName + " could not be loaded.");
			}
		}

		// What the host calls to save (fileName null: to the document's own file; another name renames the document).
		// Returns false when CanSave says no.
		public bool SaveDocData(string fileName)
		{
			string oldFileName = FileName;
			string newFileName = fileName ?? FileName;
			if (!CanSave(true)) return false;
			Save(newFileName);
			FileName = newFileName;
			OnDocumentSaved(new DocumentSavedEventArgs(oldFileName, newFileName));
			return true;
		}

		protected void SetRootElement(ModelElement rootElement)
		{
			RootElement = rootElement;
		}

		protected void AddErrorListItem(ErrorListItem item)
		{
			errorListItems.Add(item);
			((ErrorList)ServiceProvider.GetService(typeof(ErrorList))).Add(item);
		}

		// The host's error list and file watching have nothing to refresh or suspend.
		protected void SuspendErrorListRefresh() { }
		protected void ResumeErrorListRefresh() { }
		protected void SuspendFileChangeNotification(string fileName) { }
		protected void ResumeFileChangeNotification(string fileName) { }

		protected override void Dispose(bool disposing)
		{
			ErrorList errorList = (ErrorList)ServiceProvider.GetService(typeof(ErrorList));
			foreach (ErrorListItem item in errorListItems) errorList.Remove(item);
			if (store != null) store.Dispose();
			base.Dispose(disposing);
		}
	}

	public class DocumentSavedEventArgs : EventArgs
	{
		public DocumentSavedEventArgs(string oldFileName, string newFileName)
		{
			OldFileName = oldFileName;
			NewFileName = newFileName;
		}

		public string OldFileName { get; private set; }
		public string NewFileName { get; private set; }
	}

	// In a project, a document's subordinate file (its .diagram) is a project item under it, kept open and locked by the document.
	public static class SubordinateFileHelper
	{
		public static uint GetChildProjectItemId(IVsHierarchy hierarchy, uint itemId, string extension)
		{
			object child, name;
			hierarchy.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_FirstChild, out child);
			uint childId = unchecked((uint)Convert.ToInt32(child));
			while (childId != VSConstants.VSITEMID_NIL)
			{
				hierarchy.GetProperty(childId, (int)__VSHPROPID.VSHPROPID_Name, out name);
				if (((string)name).EndsWith(extension, StringComparison.OrdinalIgnoreCase)) return childId;
				hierarchy.GetProperty(childId, (int)__VSHPROPID.VSHPROPID_NextSibling, out child);
				childId = unchecked((uint)Convert.ToInt32(child));
			}
			return VSConstants.VSITEMID_NIL;
		}

		public static SubordinateDocumentLockHolder LockSubordinateDocument(IServiceProvider serviceProvider, ModelingDocData parentDocument, string fileName, uint itemId)
		{
			return new SubordinateDocumentLockHolder(new SubordinateDocData(serviceProvider, fileName));
		}

		private sealed class SubordinateDocData : DocData
		{
			public SubordinateDocData(IServiceProvider serviceProvider, string fileName) : base(serviceProvider)
			{
				FileName = fileName;
			}
		}
	}

	public sealed class SubordinateDocumentLockHolder : IDisposable
	{
		internal SubordinateDocumentLockHolder(DocData subordinateDocData)
		{
			SubordinateDocData = subordinateDocData;
		}

		public DocData SubordinateDocData { get; private set; }

		public void Dispose()
		{
			SubordinateDocData = null;
		}
	}

	// Finds the XML schemas the host knows (the .xsd files in its folder) by their target namespace.
	public class ModelingSchemaResolver : ISchemaResolver
	{
		public ModelingSchemaResolver(IServiceProvider serviceProvider) { }

		public IList<string> ResolveSchema(string targetNamespace)
		{
			return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xsd").Where(file => TargetNamespace(file) == targetNamespace).ToList();
		}

		private static string TargetNamespace(string schemaFile)
		{
			using (XmlReader reader = XmlReader.Create(schemaFile))
			{
				reader.MoveToContent();
				return reader.GetAttribute("targetNamespace");
			}
		}
	}
}
