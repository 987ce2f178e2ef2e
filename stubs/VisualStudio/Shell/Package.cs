// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
	// A package, which the host creates from its registration and sites: its services are itself, then its site's.
	public abstract class Package : IServiceProvider
	{
		private IServiceProvider site;

		public void SetSite(IServiceProvider site)
		{
			this.site = site;
			Initialize();
		}

		protected virtual void Initialize() { }

		public object GetService(Type serviceType)
		{
			if (serviceType.IsInstanceOfType(this)) return this;
			return site != null ? site.GetService(serviceType) : null;
		}
	}

	// What a package registers with the host: the host reads these from the package's class.
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class PackageRegistrationAttribute : Attribute
	{
		public RegistrationMethod RegisterUsing { get; set; }
		public bool UseManagedResourcesOnly { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class DefaultRegistryRootAttribute : Attribute
	{
		/// <summary>
		/// The root argument is dropped in this stub, unlike the SDK attribute, which keeps it as
		/// the registry root that registration writes under.
		/// </summary>
		public DefaultRegistryRootAttribute(string root) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ProvideToolWindowAttribute : Attribute
	{
		public ProvideToolWindowAttribute(Type toolType) { ToolType = toolType; }
		public Type ToolType { get; private set; }
		public bool MultiInstances { get; set; }
		public ToolWindowOrientation Orientation { get; set; }
		public VsDockStyle Style { get; set; }
		public string Window { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ProvideToolWindowVisibilityAttribute : Attribute
	{
		public ProvideToolWindowVisibilityAttribute(Type toolWindow, string commandUIGuid)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ProvideEditorFactoryAttribute : Attribute
	{
		public ProvideEditorFactoryAttribute(Type factoryType, short nameResourceID)
		{
		}

		public __VSEDITORTRUSTLEVEL TrustLevel { get; set; }
	}

	// Files with this extension open in the factory's editor.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ProvideEditorExtensionAttribute : Attribute
	{
		/// <summary>
		/// The priority argument is dropped in this stub, unlike the SDK attribute, which keeps it
		/// and writes it with the extension's registration.
		/// </summary>
		public ProvideEditorExtensionAttribute(Type factoryType, string extension, int priority)
		{
			FactoryType = factoryType;
			Extension = extension;
		}

		public Type FactoryType { get; private set; }
		public string Extension { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class ProvideToolboxItemsAttribute : Attribute
	{
		public ProvideToolboxItemsAttribute(int version) { }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class ProvideMenuResourceAttribute : Attribute
	{
		public ProvideMenuResourceAttribute(string resourceID, int version)
		{
		}
	}
}
