/*
 * Registers and starts the Visual Studio package for this modeling language. Attributes on the two
 * package classes register the explorer tool window, the editor factory for files with the
 * DesignerFileExtension, the related ".diagram" file for C# and VB projects, toolbox items, the
 * menu resource and a directive processor. Initialize connects the editor factory, command set and
 * explorer window. CreateToolboxItems builds the toolbox list through a helper.
 */
namespace QUARALIO.binarytree_language
{
	using System;
	using System.ComponentModel.Design;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Modeling.Shell;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.TextTemplating.VSHost;
	using Microsoft.VisualStudio.Modeling.Design;
	using QUARALIO.binarytree_language;
	
	/// <summary>
	/// This class represents the VS package for the domain-specific language
	/// <see cref="global::QUARALIO.binarytree_language.binarytree_languageDomainModel"/>. 
	/// </summary>
	// This attribute registers the information needed to support tool window at package registration.
	[global::System.Runtime.InteropServices.ComVisible(true)]
	[ProvideToolWindow(typeof(binarytree_languageExplorerToolWindow), MultiInstances = false, Orientation = ToolWindowOrientation.Right, Style = VsDockStyle.Tabbed, Window = EnvDTE.Constants.vsWindowKindSolutionExplorer )]
	[ProvideToolWindowVisibility(typeof(binarytree_languageExplorerToolWindow), Constants.binarytree_languageEditorFactoryId )]
	[DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\9.0")]
	[PackageRegistration(RegisterUsing = RegistrationMethod.Assembly, UseManagedResourcesOnly = true)]
	[ProvideEditorFactory(typeof(binarytree_languageEditorFactory), 103, TrustLevel = __VSEDITORTRUSTLEVEL.ETL_AlwaysTrusted)]
	[ProvideEditorExtension(typeof(binarytree_languageEditorFactory), "." + Constants.DesignerFileExtension, 32)]
	[ProvideRelatedFile("." + Constants.DesignerFileExtension, Constants.DefaultDiagramExtension, ProjectSystem=ProvideRelatedFileAttribute.CSharpProjectSystemGuid, FileOptions=RelatedFileType.FileName)]
	[ProvideRelatedFile("." + Constants.DesignerFileExtension, Constants.DefaultDiagramExtension, ProjectSystem=ProvideRelatedFileAttribute.VBProjectSystemGuid, FileOptions=RelatedFileType.FileName)]
	[RegisterAsDslToolsEditor]
	internal abstract partial class binarytree_languagePackageBase : ModelingPackage 
	{
		/// <summary>
		/// Package Initialization.
		/// </summary>
		protected override void Initialize()
		{
			// Base initialization comes first, because each object created below takes this
			// package as its service provider.
			base.Initialize();
			// The factory creates the doc data and doc view for files that the
			// ProvideEditorExtension attribute maps to this editor.
			this.RegisterEditorFactory(new binarytree_languageEditorFactory(this));
			binarytree_languageCommandSet commandSet = new binarytree_languageCommandSet(this);
			// Initialize installs the commands returned by GetMenuCommands: show explorer,
			// validate model and validate selection.
			commandSet.Initialize();
			// The command set finds the explorer through GetToolWindow on this package, so the
			// window type must be added here.
			AddToolWindow(typeof(binarytree_languageExplorerToolWindow));
			// The dynamic toolbox is set up only when the package runs in design-time mode.
			if (DesignTimeRunMode)
			{
				// Start up the Dynamic Toolbox
				this.SetupDynamicToolbox();
			}
		}

		/// <summary>
		/// Create the toolbox item list for this DSL package
		/// </summary>
		protected override IList<ModelingToolboxItem> CreateToolboxItems()
		{
			binarytree_languageToolboxHelper toolboxHelper = new binarytree_languageToolboxHelper(this);
			IList<ModelingToolboxItem> retValue = null;
			try
			{
				retValue = toolboxHelper.CreateToolboxItems();
			}
			catch (Exception e)
			{
				// Debug.Fail shows only in debug builds. The bare rethrow keeps the original stack
				// trace and still passes the failure on to the caller.
				System.Diagnostics.Debug.Fail("Exception thrown during toolbox item creation.  This may result in Package Load Failure:\r\n\r\n" + e);
				throw;
			}
			return retValue;
		}
    }

	[ProvideToolboxItems(1)]
	[ProvideMenuResource("1000.ctmenu", 1)]
	[ProvideDirectiveProcessor(typeof(QUARALIO.binarytree_language.binarytree_languageDirectiveProcessor), "binarytree_languageDirectiveProcessor", "A directive processor that provides access to binarytree_language files")]
	[Guid(Constants.binarytree_languagePackageId)]
	internal sealed partial class binarytree_languagePackage : binarytree_languagePackageBase
	{
	}
}
