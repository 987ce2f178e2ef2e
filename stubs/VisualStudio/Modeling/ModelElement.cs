// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	// The base domain model every store holds: ModelElement and ElementLink.
	[DomainObjectId("b0f8a4e1-6f49-4b4e-9d54-3b1b7a0c2a01")]
	public sealed class CoreDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("b0f8a4e1-6f49-4b4e-9d54-3b1b7a0c2a01");

		public CoreDomainModel(Store store) : base(store, DomainModelId) { }

		protected override Type[] GetGeneratedDomainModelTypes()
		{
			return new[] { typeof(ModelElement), typeof(ElementLink) };
		}
	}

	[DomainObjectId("b0f8a4e1-6f49-4b4e-9d54-3b1b7a0c2a02")]
	public abstract partial class ModelElement
	{
		public static readonly Guid DomainClassId = new Guid("b0f8a4e1-6f49-4b4e-9d54-3b1b7a0c2a02");
		private readonly Dictionary<Guid, List<ElementLink>> links = new Dictionary<Guid, List<ElementLink>>();
		private DomainClassInfo domainClass;

		protected ModelElement(Partition partition, PropertyAssignment[] propertyAssignments)
		{
			if (partition == null) throw new ArgumentNullException("partition");
			Partition = partition;
			Guid id = Guid.NewGuid();
			List<PropertyAssignment> assignments = (propertyAssignments ?? new PropertyAssignment[0]).Where(a => a != null).ToList();
			PropertyAssignment idAssignment = assignments.FirstOrDefault(a => a.PropertyId == ElementFactory.IdPropertyAssignment);
			if (idAssignment != null)
			{
				id = (Guid)idAssignment.Value;
				assignments.Remove(idAssignment);
			}
			Id = id;
			Store.ElementDirectory.Add(this);
			Store.TransactionManager.Record(() => { if (this is ElementLink) ((ElementLink)this).DetachPlayers(); Store.ElementDirectory.Remove(this); IsDeleted = true; });
			foreach (PropertyAssignment assignment in assignments)
			{
				Store.DomainDataDirectory.GetDomainProperty(assignment.PropertyId).SetValue(this, assignment.Value);
			}
			if (!(this is ElementLink)) Store.RuleManager.ElementAdded(this);
		}

		public Guid Id { get; private set; }
		public Partition Partition { get; private set; }
		public Store Store { get { return Partition.Store; } }
		public bool IsDeleted { get; private set; }
		public bool IsDeleting { get; private set; }

		public virtual DomainClassInfo GetDomainClass()
		{
			if (domainClass == null) domainClass = Store.DomainDataDirectory.GetDomainClass(GetType());
			return domainClass;
		}

		internal IEnumerable<ElementLink> LinksOf(Guid domainRoleId)
		{
			List<ElementLink> list;
			return links.TryGetValue(domainRoleId, out list) ? list.ToArray() : new ElementLink[0];
		}

		internal IEnumerable<ElementLink> AllLinks { get { return links.Values.SelectMany(l => l).Distinct().ToArray(); } }

		internal void AddLink(Guid domainRoleId, ElementLink link, int index)
		{
			List<ElementLink> list;
			if (!links.TryGetValue(domainRoleId, out list)) links.Add(domainRoleId, list = new List<ElementLink>());
			if (index < 0 || index > list.Count) list.Add(link); else list.Insert(index, link);
		}

		internal int RemoveLink(Guid domainRoleId, ElementLink link)
		{
			List<ElementLink> list;
			if (!links.TryGetValue(domainRoleId, out list)) return -1;
			int index = list.IndexOf(link);
			if (index >= 0) list.RemoveAt(index);
			return index;
		}

		public void Delete()
		{
			Delete(new Guid[0]);
		}

		// Deletes this element, the links it plays in, and what those links propagate the delete to
		// (roles marked PropagatesDelete, and whatever the domain models' delete closures say Yes to),
		// except through the roles named in domainRoleIdsToNotPropagate.
		public void Delete(params Guid[] domainRoleIdsToNotPropagate)
		{
			if (IsDeleted || IsDeleting) return;
			List<ModelElement> doomed = new List<ModelElement>();
			IElementVisitorFilter closure = DeleteClosureOf(Store);
			Collect(this, doomed, closure, new HashSet<Guid>(domainRoleIdsToNotPropagate ?? new Guid[0]));
			foreach (ModelElement element in doomed) element.IsDeleting = true;
			foreach (ModelElement element in doomed.OfType<ElementLink>()) element.Detach();
			foreach (ModelElement element in doomed.Where(e => !(e is ElementLink))) element.Detach();
		}

		private static IElementVisitorFilter DeleteClosureOf(Store store)
		{
			ChainingElementVisitorFilter filter = new ChainingElementVisitorFilter();
			foreach (DomainModel model in store.DomainModels)
			{
				IElementVisitorFilter closure = model.GetClosureFilter(ClosureType.DeleteClosure, null);
				if (closure != null) filter.AddFilter(closure);
			}
			return filter;
		}

		private static void Collect(ModelElement element, List<ModelElement> doomed, IElementVisitorFilter closure, HashSet<Guid> notPropagated)
		{
			if (doomed.Contains(element) || element.IsDeleted) return;
			doomed.Add(element);
			ElementLink self = element as ElementLink;
			if (self != null)
			{
				foreach (DomainRoleInfo role in self.GetDomainRelationship().DomainRoles)
				{
					ModelElement player = self.GetRolePlayer(role);
					if (player == null || notPropagated.Contains(role.Id)) continue;
					if (role.PropagatesDelete || closure.ShouldVisitRolePlayer(null, element, self, role, player) == VisitorFilterResult.Yes)
					{
						Collect(player, doomed, closure, notPropagated);
					}
				}
			}
			foreach (ElementLink link in element.AllLinks)
			{
				Collect(link, doomed, closure, notPropagated);
			}
		}

		private void Detach()
		{
			ElementLink self = this as ElementLink;
			if (self != null) self.DetachPlayers();
			Store.ElementDirectory.Remove(this);
			IsDeleted = true;
			IsDeleting = false;
			Store.TransactionManager.Record(() => { IsDeleted = false; Store.ElementDirectory.Add(this); if (self != null) self.AttachPlayers(); });
		}

		protected virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype) { return false; }
		protected virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup) { }
		protected virtual void MergeDisconnect(ModelElement sourceElement) { }

		internal bool CallCanMerge(ProtoElementBase rootElement, ElementGroupPrototype prototype) { return CanMerge(rootElement, prototype); }
		internal void CallMergeRelate(ModelElement sourceElement, ElementGroup elementGroup) { MergeRelate(sourceElement, elementGroup); }
	}

	[DomainObjectId("b0f8a4e1-6f49-4b4e-9d54-3b1b7a0c2a03")]
	public abstract partial class ElementLink : ModelElement
	{
		public static readonly new Guid DomainClassId = new Guid("b0f8a4e1-6f49-4b4e-9d54-3b1b7a0c2a03");
		private readonly Dictionary<Guid, ModelElement> players = new Dictionary<Guid, ModelElement>();

		protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			foreach (RoleAssignment assignment in roleAssignments ?? new RoleAssignment[0])
			{
				DomainRoleInfo role = Store.DomainDataDirectory.GetDomainRole(assignment.DomainRoleId);
				players[role.Id] = assignment.RolePlayer;
				if (assignment.RolePlayer != null) assignment.RolePlayer.AddLink(role.Id, this, -1);
				if (assignment.RolePlayerMoniker != null) assignment.RolePlayerMoniker.AttachTo(this, role.Id);
			}
			Store.RuleManager.ElementAdded(this);
		}

		public DomainRelationshipInfo GetDomainRelationship() { return (DomainRelationshipInfo)GetDomainClass(); }

		public ReadOnlyCollection<ModelElement> LinkedElements
		{
			get { return GetDomainRelationship().DomainRoles.Select(r => GetRolePlayer(r)).ToList().AsReadOnly(); }
		}

		internal ModelElement GetRolePlayer(DomainRoleInfo role)
		{
			ModelElement player;
			return players.TryGetValue(role.Id, out player) ? player : null;
		}

		internal void SetRolePlayer(DomainRoleInfo role, ModelElement newPlayer)
		{
			ModelElement oldPlayer = GetRolePlayer(role);
			if (oldPlayer == newPlayer) return;
			int index = oldPlayer != null ? oldPlayer.RemoveLink(role.Id, this) : -1;
			players[role.Id] = newPlayer;
			if (newPlayer != null) newPlayer.AddLink(role.Id, this, -1);
			Store.TransactionManager.Record(() =>
			{
				if (newPlayer != null) newPlayer.RemoveLink(role.Id, this);
				players[role.Id] = oldPlayer;
				if (oldPlayer != null) oldPlayer.AddLink(role.Id, this, index);
			});
			if (oldPlayer != null) Store.RuleManager.RolePlayerChanged(this);
		}

		private readonly Dictionary<Guid, int> detachedAt = new Dictionary<Guid, int>();

		internal void DetachPlayers()
		{
			foreach (KeyValuePair<Guid, ModelElement> player in players.Where(p => p.Value != null)) detachedAt[player.Key] = player.Value.RemoveLink(player.Key, this);
		}

		internal void AttachPlayers()
		{
			foreach (KeyValuePair<Guid, ModelElement> player in players.Where(p => p.Value != null)) player.Value.AddLink(player.Key, this, detachedAt[player.Key]);
		}
	}

	public sealed class RoleAssignment
	{
		public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
		{
			DomainRoleId = domainRoleId;
			RolePlayer = rolePlayer;
		}

		// The role stays empty until the moniker is resolved.
		public RoleAssignment(Guid domainRoleId, Moniker rolePlayerMoniker)
		{
			DomainRoleId = domainRoleId;
			RolePlayerMoniker = rolePlayerMoniker;
		}

		public Guid DomainRoleId { get; private set; }
		public ModelElement RolePlayer { get; private set; }
		public Moniker RolePlayerMoniker { get; private set; }

		public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId)
		{
			return new RoleAssignment(domainRoleId, (ModelElement)null);
		}
	}

	public sealed class PropertyAssignment
	{
		public PropertyAssignment(Guid propertyId, object value)
		{
			PropertyId = propertyId;
			Value = value;
		}

		public Guid PropertyId { get; private set; }
		public object Value { get; private set; }
	}

	public abstract class DomainPropertyValueHandler<TElement, TValue> where TElement : ModelElement
	{
		public abstract Guid DomainPropertyId { get; }
		public abstract TValue GetValue(TElement element);
		public abstract void SetValue(TElement element, TValue newValue);

		protected virtual void ValueChanging(TElement element, TValue oldValue, TValue newValue) { }

		protected virtual void ValueChanged(TElement element, TValue oldValue, TValue newValue)
		{
			element.Store.TransactionManager.Record(() => SetValue(element, oldValue));
		}
	}

	// The elements at the other end of the links in which SourceElement plays SourceDomainRole; a live view.
	public class LinkedElementCollection<T> : IList<T> where T : ModelElement
	{
		public LinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
		{
			SourceElement = sourceElement;
			SourceDomainRole = sourceElement.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
		}

		public ModelElement SourceElement { get; private set; }
		public DomainRoleInfo SourceDomainRole { get; private set; }

		private ElementLink[] Links { get { return SourceElement.LinksOf(SourceDomainRole.Id).ToArray(); } }
		private List<T> Items { get { return Links.Select(l => l.GetRolePlayer(SourceDomainRole.OppositeDomainRole)).OfType<T>().ToList(); } }

		public T this[int index] { get { return Items[index]; } set { throw new NotSupportedException(); } }
		public int Count { get { return Items.Count; } }
		public bool IsReadOnly { get { return false; } }

		public void Add(T item)
		{
			SourceElement.Store.ElementFactory.CreateElementLink(SourceElement.Partition, SourceDomainRole.DomainRelationship,
				new[] { new RoleAssignment(SourceDomainRole.Id, SourceElement), new RoleAssignment(SourceDomainRole.OppositeDomainRole.Id, item) }, null);
		}

		public bool Remove(T item)
		{
			ElementLink link = Links.FirstOrDefault(l => l.GetRolePlayer(SourceDomainRole.OppositeDomainRole) == item);
			if (link == null) return false;
			link.Delete(SourceDomainRole.Id, SourceDomainRole.OppositeDomainRole.Id);
			return true;
		}

		public void RemoveAt(int index) { Remove(this[index]); }
		public void Clear() { foreach (T item in Items) Remove(item); }
		public bool Contains(T item) { return Items.Contains(item); }
		public int IndexOf(T item) { return Items.IndexOf(item); }
		/// <summary>
		/// Insert ignores index and adds the new link at the end, while the Modeling SDK's
		/// LinkedElementCollection places the item at the given position.
		/// </summary>
		public void Insert(int index, T item) { Add(item); }
		public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
		public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
