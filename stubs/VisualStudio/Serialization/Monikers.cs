// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public class MonikerKey
	{
		public MonikerKey(string moniker, Guid domainRelationshipId, Guid domainClassId, Store store)
		{
			Name = moniker;
			DomainClassId = domainClassId;
		}

		public string Name { get; private set; }
		public Guid DomainClassId { get; private set; }
	}

	// A reference read from a file, to the element of DomainClassId whose qualified name is the key's Name;
	// it waits in its store until a moniker resolver resolves it.
	public class Moniker
	{
		public Moniker(MonikerKey key, Store store)
		{
			Key = key;
			Store = store;
		}

		public MonikerKey Key { get; private set; }
		public Store Store { get; private set; }
		public string Location { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }
		public ElementLink Link { get; private set; }
		internal Guid DomainRoleId { get; private set; }
		internal Action<ModelElement> Resolved { get; private set; }
		internal bool ResolveLast { get; set; }

		public override string ToString() { return Key.Name; }

		internal void AttachTo(ElementLink link, Guid domainRoleId)
		{
			Link = link;
			DomainRoleId = domainRoleId;
			Pending(Store).Add(this);
		}

		internal void WhenResolved(Action<ModelElement> resolved)
		{
			Resolved = resolved;
			Pending(Store).Add(this);
		}

		internal static List<Moniker> Pending(Store store)
		{
			object list;
			if (!store.PropertyBag.TryGetValue(typeof(Moniker), out list)) store.PropertyBag[typeof(Moniker)] = list = new List<Moniker>();
			return (List<Moniker>)list;
		}
	}

	public partial class DomainRoleInfo
	{
		public static void SetRolePlayerMoniker(ElementLink link, Guid domainRoleId, Moniker moniker)
		{
			moniker.AttachTo(link, domainRoleId);
		}
	}

	public interface IMonikerResolver
	{
		ModelElement ResolveMoniker(Moniker moniker);
	}

	public class AmbiguousMonikerException : Exception
	{
		public AmbiguousMonikerException(string moniker, ModelElement element)
			: base("The moniker '" + moniker + "' names more than one element.")
		{
			Moniker = moniker;
			Element = element;
		}

		public string Moniker { get; private set; }
		public ModelElement Element { get; private set; }
	}

	// Finds elements by the qualified names their serializers give them.
	public abstract class SimpleMonikerResolver : IMonikerResolver, IDisposable
	{
		private readonly Dictionary<string, ModelElement> elements = new Dictionary<string, ModelElement>();

		protected SimpleMonikerResolver(Store store)
		{
			Store = store;
		}

		public Store Store { get; private set; }
		public bool IsDisposed { get; private set; }

		public static bool IsFullyQualified(string moniker)
		{
			return moniker != null && moniker.StartsWith("/", StringComparison.Ordinal);
		}

		protected abstract bool CanBeMonikerized(DomainClassInfo domainClassInfo);
		protected abstract string CalculateQualifiedName(ModelElement mel);
		protected abstract string UnresolvedMonikerExceptionMessage { get; }

		protected virtual void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
		{
			throw new InvalidOperationException(UnresolvedMonikerExceptionMessage);
		}

		protected virtual void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker)
		{
			moniker.Link.Delete();
		}

		protected virtual void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2)
		{
		}

		// Indexes the element; one whose name another element has throws AmbiguousMonikerException.
		public void ProcessAddedElement(ModelElement element)
		{
			Add(element, null);
		}

		private void Add(ModelElement element, SerializationContext context)
		{
			if (IsDisposed || element.IsDeleted || !CanBeMonikerized(element.GetDomainClass())) return;
			string name = CalculateQualifiedName(element);
			ModelElement other;
			if (string.IsNullOrEmpty(name)) return;
			if (elements.TryGetValue(name, out other) && other != element)
			{
				if (context == null) throw new AmbiguousMonikerException(name, other);
				OnAmbiguousMoniker(context, name, other, element);
				return;
			}
			elements[name] = element;
		}

		public ModelElement ResolveMoniker(Moniker moniker)
		{
			ModelElement element;
			return elements.TryGetValue(moniker.Key.Name, out element) && element.GetDomainClass().IsDerivedFrom(moniker.Key.DomainClassId) ? element : null;
		}

		// Indexes the store's elements and resolves the monikers read since the last call: a link gets the role player its
		// moniker names, another reference is handed its element; a moniker that names no element is reported and its link deleted.
		// A link read without one of its role players (reported as dangling) is dropped.
		public void ResolveMonikers(SerializationContext context)
		{
			List<Moniker> pending = Moniker.Pending(Store);
			Moniker[] monikers = pending.ToArray();
			pending.Clear();
			if (context.Result.Failed) return;
			elements.Clear();
			foreach (ModelElement element in Store.ElementDirectory.AllElements) Add(element, context);
			foreach (Moniker moniker in monikers.OrderBy(m => m.ResolveLast))
			{
				if (moniker.Link != null && moniker.Link.IsDeleted) continue;
				ModelElement target = ResolveMoniker(moniker);
				if (target == null)
				{
					if (moniker.Link != null) moniker.Link.Delete();
					OnUnresolvedMoniker(context.Result, moniker);
				}
				else if (moniker.Link == null) moniker.Resolved(target);
				else if (IsDuplicate(moniker.Link, moniker.DomainRoleId, target)) OnMonikerResolvedToDuplicateLink(context.Result, moniker);
				else DomainRoleInfo.SetRolePlayer(moniker.Link, moniker.DomainRoleId, target);
			}
			foreach (ElementLink link in Store.ElementDirectory.AllElements.OfType<ElementLink>().Where(l => l.LinkedElements.Contains(null)).ToList())
			{
				if (!link.IsDeleted) link.Delete();
			}
		}

		private static bool IsDuplicate(ElementLink link, Guid domainRoleId, ModelElement target)
		{
			DomainRelationshipInfo relationship = link.GetDomainRelationship();
			DomainRoleInfo role = relationship.DomainRoles.First(r => r.Id == domainRoleId);
			ModelElement other = role.OppositeDomainRole.GetRolePlayer(link);
			return !relationship.AllowsDuplicates && other != null && role.OppositeDomainRole.GetElementLinks(other).Any(l => l != link && role.GetRolePlayer(l) == target);
		}

		public void Dispose()
		{
			IsDisposed = true;
			elements.Clear();
		}
	}
}
