namespace QUARALIO.binarytree_language
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using QUARALIO.binarytree_language;

	/// <summary>
	/// Editor factory class for binarytree_languageEditorFactory
	/// </summary>
	internal abstract partial class binarytree_languageEditorFactoryBase : ModelingEditorFactory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="binarytree_languageEditorFactory"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		protected binarytree_languageEditorFactoryBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Instantiate a new document data instance.
		/// </summary>
		protected override ModelingDocData CreateDocData(
			string fileName,
			IVsHierarchy hierarchy,
			uint itemId)
		{
			// The doc data is tagged with this factory's GUID, the same GUID the explorer
			// command's context is bound to. The file name, hierarchy and item id are not used
			// here.
			return new binarytree_languageDocData(ServiceProvider, typeof(binarytree_languageEditorFactory).GUID);
		}

		/// <summary>
		/// Instantiate a new document view instance.
		/// </summary>
		protected override ModelingDocView CreateDocView(
			ModelingDocData docData,
			string physicalView,
			out string editorCaption)
		{
			// The out parameter must be assigned. No caption text is supplied for the view.
			editorCaption = string.Empty;
			return new binarytree_languageDocView(docData, ServiceProvider);
		}
	}

	/// <summary>
	/// Editor factory class for binarytree_languageEditorFactory
	/// </summary>
	[Guid(Constants.binarytree_languageEditorFactoryId)]
	internal partial class binarytree_languageEditorFactory : binarytree_languageEditorFactoryBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="binarytree_languageEditorFactory"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		public binarytree_languageEditorFactory(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
}
