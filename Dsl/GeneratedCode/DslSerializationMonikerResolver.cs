using System;
namespace QUARALIO.binarytree_language
{
	#region Moniker resolver class
	/// <summary>
	/// MonikerResolver for Binarytree_language.
	/// </summary>
	public class binarytree_languageSerializationBehaviorMonikerResolver : Microsoft.VisualStudio.Modeling.SimpleMonikerResolver
	{
		/// <summary>
		/// Used to find the serializer for a domain class, which decides both whether the class can
		/// be monikerized and how its qualified name is built.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="store"></param>
		/// <param name="directory"></param>
		public binarytree_languageSerializationBehaviorMonikerResolver(Microsoft.VisualStudio.Modeling.Store store, Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory)
			: base(store)
		{
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			this.directory = directory;
		}
		/// <summary>
		/// Gets whether a moniker can be created for the given type.
		/// </summary>
		/// <param name="domainClassInfo">DomainClassInfo to test.</param>
		/// <returns>true if the domain class can be monikerized.</returns>
		protected override bool CanBeMonikerized(Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo)
		{
			// A disposed resolver, a missing directory or a null class all mean false. Otherwise a
			// class is monikerizable only if its serializer has a non-empty moniker tag, so the
			// diagram never is.
			if (this.IsDisposed || (this.directory == null) || (domainClassInfo == null))
				return false;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(domainClassInfo.Id);
			if (serializer != null)
				return !string.IsNullOrEmpty(serializer.MonikerTagName);
			return false;
		}
		/// <summary>
		/// Calculates a qualified name from a given ModelElement.
		/// </summary>
		/// <param name="mel"></param>
		/// <returns></returns>
		protected override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.ModelElement mel)
		{
			// Returns an empty string, instead of throwing, when disposed, when there is no
			// directory or element, or when no serializer is registered for the class.
			if (this.IsDisposed || (this.directory == null) || (mel == null))
				return string.Empty;
			string qName = string.Empty;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = directory.GetSerializer(mel.GetDomainClass().Id);
			if (serializer != null)
				qName = serializer.CalculateQualifiedName(directory, mel);
			return qName;
		}
		/// <summary>
		/// Called for unresolved monikers.
		/// </summary>
		protected override void OnUnresolvedMoniker(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Moniker moniker)
		{
			if (serializationResult != null)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.UnresolvedMoniker(serializationResult, moniker);
			}
		}
		/// <summary>
		/// Called for duplicate links.
		/// </summary>
		protected override void OnMonikerResolvedToDuplicateLink(Microsoft.VisualStudio.Modeling.SerializationResult serializationResult, Microsoft.VisualStudio.Modeling.Moniker moniker)
		{
			if (serializationResult != null)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.MonikerResolvedToDuplicateLink(serializationResult, moniker);
			}
			// The message is recorded first, and the base class then applies its own handling to
			// the duplicate link.
			base.OnMonikerResolvedToDuplicateLink(serializationResult, moniker);
		}
		/// <summary>
		/// Called for ambiguous monikers.
		/// </summary>
		protected override void OnAmbiguousMoniker(Microsoft.VisualStudio.Modeling.SerializationContext context, string moniker, Microsoft.VisualStudio.Modeling.ModelElement element1, Microsoft.VisualStudio.Modeling.ModelElement element2)
		{
			if (context != null)
			{
				binarytree_languageSerializationBehaviorSerializationMessages.AmbiguousMoniker(context, moniker, element1, element2);
			}
			// Like the duplicate-link case, the base handling runs whether or not a context was
			// supplied.
			base.OnAmbiguousMoniker(context, moniker, element1, element2);
		}
		/// <summary>
		/// Localized exception message.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override string UnresolvedMonikerExceptionMessage
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Looked up by resource key, so the message follows the current UI culture of the
				// resource manager.
				return binarytree_languageSerializationBehaviorSerializationMessages.ResourceManager.GetString("CannotOpenDocument");
			}
		}
	}
	#endregion
}
