// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	public enum ClosureType { CopyClosure, DeleteClosure }

	public enum VisitorFilterResult { DoNotCare, Yes, Never }

	public interface IElementVisitorFilter
	{
		VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);
		VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
	}

	public interface IElementVisitor
	{
		void StartTraverse(ElementWalker walker);
		bool Visit(ElementWalker walker, ModelElement element);
		void EndTraverse(ElementWalker walker);
	}

	// Never wins over Yes, Yes over DoNotCare.
	public class ChainingElementVisitorFilter : IElementVisitorFilter
	{
		private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();

		public void AddFilter(IElementVisitorFilter filter) { filters.Add(filter); }

		private static VisitorFilterResult Combine(IEnumerable<VisitorFilterResult> results)
		{
			VisitorFilterResult combined = VisitorFilterResult.DoNotCare;
			foreach (VisitorFilterResult result in results)
			{
				if (result == VisitorFilterResult.Never) return result;
				if (result == VisitorFilterResult.Yes) combined = result;
			}
			return combined;
		}

		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return Combine(filters.Select(f => f.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship)));
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return Combine(filters.Select(f => f.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer)));
		}
	}

	// Follows embedding relationships from the embedding element to what it embeds.
	public class EmbeddingVisitorFilter : IElementVisitorFilter
	{
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return sourceRoleInfo.IsEmbedding ? VisitorFilterResult.Yes : VisitorFilterResult.Never;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return targetDomainRole.IsEmbedded ? VisitorFilterResult.Yes : VisitorFilterResult.Never;
		}
	}

	// Visits an element, then the links the filter lets through and the role players at their other ends.
	public class ElementWalker
	{
		private readonly HashSet<ModelElement> visited = new HashSet<ModelElement>();
		private bool stopped;

		public ElementWalker(IElementVisitor visitor, IElementVisitorFilter filter) : this(visitor, filter, true) { }

		public ElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks)
		{
			Visitor = visitor;
			Filter = filter;
			IncludeLinks = includeLinks;
		}

		public bool IncludeLinks { get; private set; }

		public IElementVisitor Visitor { get; private set; }
		public IElementVisitorFilter Filter { get; private set; }

		public void DoTraverse(ModelElement element)
		{
			DoTraverse(new[] { element });
		}

		public void DoTraverse(IList<ModelElement> elements)
		{
			visited.Clear();
			stopped = false;
			Visitor.StartTraverse(this);
			foreach (ModelElement element in elements)
			{
				if (stopped) break;
				Traverse(element);
			}
			Visitor.EndTraverse(this);
		}

		private void Traverse(ModelElement element)
		{
			if (element == null || stopped || !visited.Add(element)) return;
			if (!Visitor.Visit(this, element))
			{
				stopped = true;
				return;
			}
			foreach (DomainRoleInfo role in element.GetDomainClass().AllDomainRolesPlayed)
			{
				foreach (ElementLink link in role.GetElementLinks(element))
				{
					if (Filter.ShouldVisitRelationship(this, element, role, role.DomainRelationship, link) != VisitorFilterResult.Yes) continue;
					if (IncludeLinks) Traverse(link);
					ModelElement player = link.GetRolePlayer(role.OppositeDomainRole);
					if (player != null && Filter.ShouldVisitRolePlayer(this, element, link, role.OppositeDomainRole, player) == VisitorFilterResult.Yes) Traverse(player);
				}
			}
		}
	}

	public class DepthFirstElementWalker : ElementWalker
	{
		public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter) : base(visitor, filter) { }
		public DepthFirstElementWalker(IElementVisitor visitor, IElementVisitorFilter filter, bool includeLinks) : base(visitor, filter, includeLinks) { }
	}

	public class ProtoElementBase
	{
		internal ProtoElementBase(ModelElement element)
		{
			DomainClassId = element.GetDomainClass().Id;
			ElementId = element.Id;
			Properties = element.GetDomainClass().AllDomainProperties.Select(p => new PropertyAssignment(p.Id, p.GetValue(element))).ToArray();
		}

		public Guid DomainClassId { get; private set; }
		public Guid ElementId { get; private set; }
		internal PropertyAssignment[] Properties { get; private set; }
	}

	public class ProtoElement : ProtoElementBase
	{
		internal ProtoElement(ModelElement element) : base(element) { }
	}

	public class ProtoLink : ProtoElementBase
	{
		internal ProtoLink(ElementLink link) : base(link)
		{
			Roles = link.GetDomainRelationship().DomainRoles.Select(r => new KeyValuePair<Guid, Guid>(r.Id, link.GetRolePlayer(r).Id)).ToArray();
		}

		internal KeyValuePair<Guid, Guid>[] Roles { get; private set; }
	}

	// A store-independent description of a group of elements and the links among them.
	public class ElementGroupPrototype
	{
		internal ElementGroupPrototype(ElementGroup group)
		{
			RootProtoElements = group.RootElements.Select(e => new ProtoElement(e)).ToList().AsReadOnly();
			ProtoElements = group.Elements.Where(e => !(e is ElementLink)).Select(e => new ProtoElement(e)).ToList().AsReadOnly();
			ProtoLinks = group.Elements.OfType<ElementLink>().Select(l => new ProtoLink(l)).ToList().AsReadOnly();
		}

		public IList<ProtoElement> RootProtoElements { get; private set; }
		public IList<ProtoElement> ProtoElements { get; private set; }
		public IList<ProtoLink> ProtoLinks { get; private set; }
	}

	public class ElementGroup
	{
		private readonly List<ModelElement> elements = new List<ModelElement>();
		private readonly List<ModelElement> roots = new List<ModelElement>();

		public ElementGroup(Partition partition) { Partition = partition; }

		public Partition Partition { get; private set; }
		public IList<ModelElement> RootElements { get { return roots.AsReadOnly(); } }
		public IList<ModelElement> Elements { get { return elements.AsReadOnly(); } }

		public void Add(ModelElement element)
		{
			if (!elements.Contains(element)) elements.Add(element);
		}

		// Adds the element with what it embeds (and the embedding links); isRoot makes it a root of the group.
		public void AddGraph(ModelElement element, bool isRoot)
		{
			if (isRoot && !roots.Contains(element)) roots.Add(element);
			new ElementWalker(new Collector(this), new EmbeddingVisitorFilter()).DoTraverse(element);
		}

		public ElementGroupPrototype CreatePrototype() { return new ElementGroupPrototype(this); }

		private sealed class Collector : IElementVisitor
		{
			private readonly ElementGroup group;
			public Collector(ElementGroup group) { this.group = group; }
			public void StartTraverse(ElementWalker walker) { }
			public bool Visit(ElementWalker walker, ModelElement element) { group.Add(element); return true; }
			public void EndTraverse(ElementWalker walker) { }
		}
	}

	// Merges an element group prototype (a toolbox item's, say) into a target element.
	public class ElementOperations
	{
		/// <summary>
		/// This stub ignores both the service provider and the partition and keeps neither, while
		/// the Modeling SDK's ElementOperations keeps them for later merge operations.
		/// </summary>
		public ElementOperations(IServiceProvider serviceProvider, Partition partition)
		{
		}

		public virtual bool CanMerge(ModelElement targetElement, ElementGroupPrototype elementGroupPrototype)
		{
			return elementGroupPrototype.RootProtoElements.All(r => targetElement.CallCanMerge(r, elementGroupPrototype));
		}

		// Re-creates the prototype's elements (with new ids) in the target's partition and relates each root to the target.
		public virtual ElementGroup Merge(ModelElement targetElement, ElementGroupPrototype elementGroupPrototype)
		{
			Store store = targetElement.Store;
			ElementGroup group = new ElementGroup(targetElement.Partition);
			Dictionary<Guid, ModelElement> created = new Dictionary<Guid, ModelElement>();
			foreach (ProtoElement proto in elementGroupPrototype.ProtoElements)
			{
				ModelElement element = store.ElementFactory.CreateElement(proto.DomainClassId, proto.Properties);
				created.Add(proto.ElementId, element);
				group.Add(element);
			}
			foreach (ProtoLink proto in elementGroupPrototype.ProtoLinks)
			{
				group.Add(store.ElementFactory.CreateElementLink(targetElement.Partition, store.DomainDataDirectory.GetDomainRelationship(proto.DomainClassId),
					proto.Roles.Select(r => new RoleAssignment(r.Key, created[r.Value])).ToArray(), proto.Properties));
			}
			foreach (ProtoElement root in elementGroupPrototype.RootProtoElements)
			{
				ModelElement element = created[root.ElementId];
				group.AddGraph(element, true);
				targetElement.CallMergeRelate(element, group);
			}
			return group;
		}
	}
}
