namespace QUARALIO.binarytree_language
{
	using System;
	using System.ComponentModel.Design;

	/// <summary>
	/// Helper class that exposes all GUIDs used across VS Package.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// The designer file extension.
		/// </summary>
		public const string DesignerFileExtension = "btl";
		
		public const string ProductName = "binarytree_language";
		
		public const string CompanyName = "QUARALIO";
		
		/// <summary>
		/// The product version.
		/// </summary>
		public const string ProductVersion = "1.0.0.0";
		
		/// <summary>
		/// binarytree_languagePackage GUID string.
		/// </summary>
		public const string binarytree_languagePackageId = "70bedf60-ecce-4cc7-8f61-88e0ee55210b";

		/// <summary>
		/// binarytree_languageEditorFactory GUID string.
		/// </summary>
		public const string binarytree_languageEditorFactoryId = "30bc4195-ecfb-4b18-a971-cf7e615b8f4e";
		
		/// <summary>
		/// The default file extension used for binarytree_language diagrams.
		/// </summary>
		public const string DefaultDiagramExtension = ".diagram";
		
		/// <summary>
		/// binarytree_languageModelExplorerToolWindow GUID string.
		/// </summary>
		public const string binarytree_languageModelExplorerToolWindowId = "625e0acd-4cb4-4c4a-9771-efb7482214cc";
		
		/// <summary>
		/// binarytree_languageCommandSet GUID string.
		/// </summary>
		public const string binarytree_languageCommandSetId = "ec8a4401-090e-4eea-a063-65f6a68f681b";
		
		public static readonly CommandID binarytree_languageDiagramMenu = new CommandID(new Guid(binarytree_languageCommandSetId), 0x10000);

		public static readonly CommandID binarytree_languageExplorerMenu = new CommandID(new Guid(binarytree_languageCommandSetId), 0x10001);

		public static readonly CommandID Viewbinarytree_languageExplorerCommand = new CommandID(new Guid(binarytree_languageCommandSetId), 0x1);
	}
}
