namespace QUARALIO.binarytree_language
{
	using System;
	using System.ComponentModel.Design;

	/// <summary>
	/// This partial class contains miscellaneuos constants used by this DSL.
	/// </summary>
	internal static partial class Constants
	{
		/// <summary>
		/// Represents the file extension provided by this domain-specific language.
		/// </summary>
		public const string DesignerFileExtension = "btl";

		/// <summary>
		/// Represents the product name provided by this domain-specific language.
		/// </summary>
		public const string ProductName = "binarytree_language";

		/// <summary>
		/// Represents the company name provided by this domain-specific language. 
		/// </summary>
		public const string CompanyName = "QUARALIO";

		/// <summary>
		/// Represents the product version provided by this domain-specific language. 
		/// </summary>
		public const string ProductVersion = "1.0.0.0";

		// Note about using GUIDs in this type. For back-compatibility, the value for the Guids should never change.		

		/// <summary>
		/// This is GUID representing this package.
		/// </summary>
		public const string binarytree_languagePackageId = "70bedf60-ecce-4cc7-8f61-88e0ee55210b";

		/// <summary>
		/// This is GUIDs representing the editor factory.
		/// </summary>
		public const string binarytree_languageEditorFactoryId = "30bc4195-ecfb-4b18-a971-cf7e615b8f4e";
		/// <summary>
		/// This is the default diagram extension, used to locate a diagram file from domain model.
		/// </summary>
		public const string DefaultDiagramExtension = ".diagram";
		
		/// <summary>
		/// Id of the model explorer tool window of the binarytree_language package
		/// </summary>
		public const string binarytree_languageModelExplorerToolWindowId = "625e0acd-4cb4-4c4a-9771-efb7482214cc";
		
		/// <summary>
		/// Command Set Id for the command set bound to the binarytree_language package definition
		/// </summary>
		public const string binarytree_languageCommandSetId = "ec8a4401-090e-4eea-a063-65f6a68f681b";

		/// <summary>
		/// Menu Id for the binarytree_language diagram context menu
		/// </summary>
		public static readonly CommandID binarytree_languageDiagramMenu = new CommandID(new Guid(binarytree_languageCommandSetId), 0x10000);
		
		/// <summary>
		/// Menu Id for the binarytree_language explorer context menu
		/// </summary>
		public static readonly CommandID binarytree_languageExplorerMenu = new CommandID(new Guid(binarytree_languageCommandSetId), 0x10001);
		
		/// <summary>
		/// Command Id for showing the binarytree_language explorer tool window.
		/// </summary>
		public static readonly CommandID Viewbinarytree_languageExplorerCommand = new CommandID(new Guid(binarytree_languageCommandSetId), 0x0001);
	}
}
