// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling
{
	public partial class Store : IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly List<DomainModel> domainModels = new List<DomainModel>();

		public Store(params Type[] domainModelTypes) : this(null, domainModelTypes) { }
		public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes)
		{
			this.serviceProvider = serviceProvider;
			DomainDataDirectory = new DomainDataDirectory(this);
			ElementDirectory = new ElementDirectory();
			ElementFactory = new ElementFactory(this);
			RuleManager = new RuleManager(this);
			TransactionManager = new TransactionManager(this);
			DefaultPartition = new Partition(this);
			PropertyBag = new Dictionary<object, object>();
			LoadDomainModels(typeof(CoreDomainModel));
			if (domainModelTypes != null && domainModelTypes.Length > 0) LoadDomainModels(domainModelTypes);
		}

		public Partition DefaultPartition { get; private set; }
		public DomainDataDirectory DomainDataDirectory { get; private set; }
		public ElementDirectory ElementDirectory { get; private set; }
		public ElementFactory ElementFactory { get; private set; }
		public RuleManager RuleManager { get; private set; }
		public TransactionManager TransactionManager { get; private set; }
		public IDictionary<object, object> PropertyBag { get; private set; }
		public bool TransactionActive { get { return TransactionManager.InTransaction; } }
		public ICollection<DomainModel> DomainModels { get { return domainModels.AsReadOnly(); } }

		public void LoadDomainModels(params Type[] domainModelTypes)
		{
			foreach (Type type in domainModelTypes)
			{
				if (domainModels.Any(m => m.GetType() == type)) continue;
				DomainModel model = (DomainModel)Activator.CreateInstance(type, this);
				domainModels.Add(model);
				DomainDataDirectory.Add(model);
			}
		}

		public object GetService(Type serviceType)
		{
			if (serviceType.IsInstanceOfType(this)) return this;
			return serviceProvider != null ? serviceProvider.GetService(serviceType) : null;
		}

		/// <summary>
		/// Dispose does nothing in this stub, while the Modeling SDK's Store releases the store's
		/// resources when disposed.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public partial class Partition
	{
		public Partition(Store store)
		{
			Store = store;
		}

		public Store Store { get; private set; }
		public DomainDataDirectory DomainDataDirectory { get { return Store.DomainDataDirectory; } }
		public ElementDirectory ElementDirectory { get { return Store.ElementDirectory; } }
		public ElementFactory ElementFactory { get { return Store.ElementFactory; } }
	}

	public partial class ElementDirectory
	{
		private readonly List<ModelElement> all = new List<ModelElement>();
		private readonly Dictionary<Guid, ModelElement> byId = new Dictionary<Guid, ModelElement>();

		public ReadOnlyCollection<ModelElement> AllElements { get { return all.ToList().AsReadOnly(); } }

		internal void Add(ModelElement element)
		{
			if (byId.ContainsKey(element.Id)) throw new InvalidOperationException("An element with id " + element.Id + " is already in the store.");
			byId.Add(element.Id, element);
			all.Add(element);
		}

		internal void Remove(ModelElement element)
		{
			byId.Remove(element.Id);
			all.Remove(element);
		}

		public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId)
		{
			return all.Where(e => e.GetDomainClass().IsDerivedFrom(domainClassId)).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement
		{
			return all.OfType<T>().ToList().AsReadOnly();
		}
	}

	public partial class ElementFactory
	{
		public static readonly Guid IdPropertyAssignment = new Guid("a8b0ae3b-6e54-4c34-9a3f-fb1fb52b1f8d");
		private readonly Store store;

		internal ElementFactory(Store store)
		{
			this.store = store;
		}

		public ModelElement CreateElement(Guid domainClassId, params PropertyAssignment[] propertyAssignments)
		{
			return CreateElement(store.DomainDataDirectory.GetDomainClass(domainClassId), propertyAssignments);
		}

		public ModelElement CreateElement(DomainClassInfo domainClass, params PropertyAssignment[] propertyAssignments)
		{
			ModelElement element = domainClass.DomainModel.Instance.CreateElement(store.DefaultPartition, domainClass.ImplementationClass, propertyAssignments);
			if (element == null) throw new InvalidOperationException("Cannot create an element of " + domainClass.Name + ".");
			return element;
		}

		internal ElementLink CreateElementLink(Partition partition, DomainRelationshipInfo domainRelationship, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			ElementLink link = domainRelationship.DomainModel.Instance.CreateElementLink(partition, domainRelationship.ImplementationClass, roleAssignments, propertyAssignments);
			if (link == null) throw new InvalidOperationException("Cannot create a link of " + domainRelationship.Name + ".");
			return link;
		}
	}

	public abstract partial class DomainModel
	{
		protected DomainModel(Store store, Guid id)
		{
			Store = store;
			Id = id;
		}

		public Store Store { get; private set; }
		public Guid Id { get; private set; }

		protected virtual Type[] GetGeneratedDomainModelTypes() { return Type.EmptyTypes; }
		protected virtual DomainMemberInfo[] GetGeneratedDomainProperties() { return new DomainMemberInfo[0]; }
		protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles() { return new DomainRolePlayerInfo[0]; }
		internal Type[] GeneratedTypes { get { return GetGeneratedDomainModelTypes(); } }
		internal DomainMemberInfo[] GeneratedProperties { get { return GetGeneratedDomainProperties(); } }

		public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			return null;
		}

		public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			return null;
		}

		public virtual ResourceManager ResourceManager { get { return null; } }

		public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			return null;
		}
	}

	public sealed class DomainMemberInfo
	{
		public DomainMemberInfo(Type implementingType, string name, Guid id, Type handlerType)
		{
			ImplementingType = implementingType;
			Name = name;
			Id = id;
			HandlerType = handlerType;
		}

		public Type ImplementingType { get; private set; }
		public string Name { get; private set; }
		public Guid Id { get; private set; }
		public Type HandlerType { get; private set; }
	}

	public sealed class DomainRolePlayerInfo
	{
		/// <summary>
		/// This stub ignores all three arguments and keeps no role data, while the Modeling SDK's
		/// DomainRolePlayerInfo keeps the relationship type, property name and role id it is given.
		/// </summary>
		public DomainRolePlayerInfo(Type relationshipType, string propertyName, Guid roleId)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class DomainObjectIdAttribute : Attribute
	{
		public DomainObjectIdAttribute(string id)
		{
			Id = new Guid(id);
		}

		public Guid Id { get; private set; }
	}

	public enum DomainRoleOrder { Source, Target }

	public enum Multiplicity { ZeroMany, One, ZeroOne, OneMany }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DomainRelationshipAttribute : Attribute
	{
		public bool IsEmbedding { get; set; }
		public bool AllowsDuplicates { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class DomainRoleAttribute : Attribute
	{
		public DomainRoleAttribute(DomainRoleOrder order)
		{
			Order = order;
		}

		public DomainRoleOrder Order { get; private set; }
		public string PropertyName { get; set; }
		public string PropertyDisplayNameKey { get; set; }
		public Multiplicity Multiplicity { get; set; }
		public bool PropagatesDelete { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ElementNameAttribute : Attribute
	{
	}
}

namespace Microsoft.VisualStudio.Modeling.Design
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class DisplayNameResourceAttribute : System.ComponentModel.DisplayNameAttribute
	{
		public DisplayNameResourceAttribute(string resourceId, Type resourceType, string resourceName)
		{
			ResourceId = resourceId;
			ResourceType = resourceType;
			ResourceName = resourceName;
		}

		public string ResourceId { get; private set; }
		public Type ResourceType { get; private set; }
		public string ResourceName { get; private set; }

		public override string DisplayName
		{
			get { return new ResourceManager(ResourceName, ResourceType.Assembly).GetString(ResourceId) ?? ResourceId; }
		}
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class DescriptionResourceAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// The arguments are ignored here, so no description is looked up from resources, while the
		/// Modeling SDK's attribute reads its text from the named resource.
		/// </summary>
		public DescriptionResourceAttribute(string resourceId, Type resourceType, string resourceName)
		{
		}
	}
}
