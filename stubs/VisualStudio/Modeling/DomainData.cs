// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling
{
	// The domain model's types, reflected from their attributes into one directory per store.
	public partial class DomainDataDirectory
	{
		private readonly Store store;
		private readonly Dictionary<Guid, DomainClassInfo> classes = new Dictionary<Guid, DomainClassInfo>();
		private readonly Dictionary<Type, DomainClassInfo> classesByType = new Dictionary<Type, DomainClassInfo>();
		private readonly Dictionary<Guid, DomainRoleInfo> roles = new Dictionary<Guid, DomainRoleInfo>();
		private readonly Dictionary<Guid, DomainPropertyInfo> properties = new Dictionary<Guid, DomainPropertyInfo>();

		internal DomainDataDirectory(Store store)
		{
			this.store = store;
		}

		public ICollection<DomainClassInfo> DomainClasses { get { return classes.Values; } }

		internal void Add(DomainModel model)
		{
			DomainModelInfo modelInfo = new DomainModelInfo(model);
			List<DomainClassInfo> added = new List<DomainClassInfo>();
			foreach (Type type in model.GeneratedTypes)
			{
				if (!typeof(ModelElement).IsAssignableFrom(type) || classesByType.ContainsKey(type)) continue;
				DomainObjectIdAttribute id = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(type, typeof(DomainObjectIdAttribute), false);
				Guid classId = id != null ? id.Id : StaticId(type);
				DomainClassInfo info = typeof(ElementLink).IsAssignableFrom(type)
					? new DomainRelationshipInfo(modelInfo, type, classId)
					: new DomainClassInfo(modelInfo, type, classId);
				classes.Add(classId, info);
				classesByType.Add(type, info);
				added.Add(info);
			}
			foreach (DomainClassInfo info in added)
			{
				for (Type baseType = info.ImplementationClass.BaseType; baseType != null; baseType = baseType.BaseType)
				{
					DomainClassInfo baseInfo;
					if (classesByType.TryGetValue(baseType, out baseInfo))
					{
						info.BaseDomainClass = baseInfo;
						baseInfo.LocalDescendantsList.Add(info);
						break;
					}
				}
				DomainRelationshipInfo relationship = info as DomainRelationshipInfo;
				if (relationship == null) continue;
				foreach (PropertyInfo property in info.ImplementationClass.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					DomainRoleAttribute roleAttribute = (DomainRoleAttribute)Attribute.GetCustomAttribute(property, typeof(DomainRoleAttribute));
					DomainObjectIdAttribute roleId = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(property, typeof(DomainObjectIdAttribute));
					if (roleAttribute == null || roleId == null) continue;
					DomainRoleInfo role = new DomainRoleInfo(relationship, roleId.Id, property.Name, roleAttribute, property.PropertyType);
					relationship.RolesList.Add(role);
					roles.Add(role.Id, role);
				}
				relationship.RolesList.Sort((a, b) => a.IsSource == b.IsSource ? 0 : a.IsSource ? -1 : 1);
			}
			foreach (DomainRoleInfo role in roles.Values.Where(r => r.RolePlayer == null)) role.RolePlayer = FindDomainClass(role.RolePlayerType);
			foreach (DomainMemberInfo member in model.GeneratedProperties)
			{
				DomainClassInfo owner = FindDomainClass(member.ImplementingType);
				DomainPropertyInfo property = new DomainPropertyInfo(owner, member);
				owner.LocalPropertiesList.Add(property);
				properties.Add(property.Id, property);
			}
			store.RuleManager.AddRules(model.GeneratedTypes);
		}

		private static Guid StaticId(Type type)
		{
			FieldInfo field = type.GetField("DomainClassId", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
			return field != null ? (Guid)field.GetValue(null) : Guid.NewGuid();
		}

		public DomainClassInfo FindDomainClass(Guid id)
		{
			DomainClassInfo info;
			return classes.TryGetValue(id, out info) ? info : null;
		}

		public DomainClassInfo FindDomainClass(Type type)
		{
			for (; type != null; type = type.BaseType)
			{
				DomainClassInfo info;
				if (classesByType.TryGetValue(type, out info)) return info;
			}
			return null;
		}

		public DomainClassInfo GetDomainClass(Guid id)
		{
			DomainClassInfo info = FindDomainClass(id);
			// An unknown id throws ArgumentException in this stub, as do the other Get methods
			// here for an unknown class, role or property, unlike the SDK's directory, which
			// throws DomainDataNotFoundException. Code that catches only that exception type will
			// not catch these.
			if (info == null) throw new ArgumentException("Unknown domain class " + id + ".");
			return info;
		}

		public DomainClassInfo GetDomainClass(Type type)
		{
			DomainClassInfo info = FindDomainClass(type);
			if (info == null) throw new ArgumentException("Unknown domain class " + type + ".");
			return info;
		}

		public DomainRelationshipInfo GetDomainRelationship(Guid id) { return (DomainRelationshipInfo)GetDomainClass(id); }

		public DomainRoleInfo FindDomainRole(Guid id)
		{
			DomainRoleInfo info;
			return roles.TryGetValue(id, out info) ? info : null;
		}

		public DomainRoleInfo GetDomainRole(Guid id)
		{
			DomainRoleInfo info = FindDomainRole(id);
			if (info == null) throw new ArgumentException("Unknown domain role " + id + ".");
			return info;
		}

		public DomainPropertyInfo FindDomainProperty(Guid id)
		{
			DomainPropertyInfo info;
			return properties.TryGetValue(id, out info) ? info : null;
		}

		public DomainPropertyInfo GetDomainProperty(Guid id)
		{
			DomainPropertyInfo info = FindDomainProperty(id);
			if (info == null) throw new ArgumentException("Unknown domain property " + id + ".");
			return info;
		}
	}

	public partial class DomainModelInfo
	{
		internal DomainModelInfo(DomainModel instance)
		{
			Instance = instance;
		}

		internal DomainModel Instance { get; private set; }
		public Guid Id { get { return Instance.Id; } }
		public DomainDataDirectory DomainDataDirectory { get { return Instance.Store.DomainDataDirectory; } }
	}

	public partial class DomainClassInfo
	{
		internal readonly List<DomainClassInfo> LocalDescendantsList = new List<DomainClassInfo>();
		internal readonly List<DomainPropertyInfo> LocalPropertiesList = new List<DomainPropertyInfo>();

		internal DomainClassInfo(DomainModelInfo model, Type type, Guid id)
		{
			DomainModel = model;
			ImplementationClass = type;
			Id = id;
		}

		public Guid Id { get; private set; }
		public string Name { get { return ImplementationClass.Name; } }
		public string DisplayName
		{
			get
			{
				System.ComponentModel.DisplayNameAttribute attribute = (System.ComponentModel.DisplayNameAttribute)Attribute.GetCustomAttribute(ImplementationClass, typeof(System.ComponentModel.DisplayNameAttribute), false);
				return attribute != null ? attribute.DisplayName : Name;
			}
		}
		public Type ImplementationClass { get; private set; }
		public DomainModelInfo DomainModel { get; private set; }
		public DomainClassInfo BaseDomainClass { get; internal set; }
		public ReadOnlyCollection<DomainClassInfo> AllDescendants
		{
			get { return LocalDescendantsList.SelectMany(d => new[] { d }.Concat(d.AllDescendants)).ToList().AsReadOnly(); }
		}
		public ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
		{
			get { return (BaseDomainClass != null ? BaseDomainClass.AllDomainProperties : Enumerable.Empty<DomainPropertyInfo>()).Concat(LocalPropertiesList).ToList().AsReadOnly(); }
		}
		public ReadOnlyCollection<DomainRoleInfo> AllDomainRolesPlayed
		{
			get
			{
				return DomainModel.DomainDataDirectory.DomainClasses.OfType<DomainRelationshipInfo>().SelectMany(r => r.DomainRoles)
					.Where(r => r.RolePlayer != null && IsDerivedFrom(r.RolePlayer)).ToList().AsReadOnly();
			}
		}
		public DomainPropertyInfo NameDomainProperty { get { return AllDomainProperties.FirstOrDefault(p => p.IsElementName); } }

		public bool IsDerivedFrom(DomainClassInfo domainClass)
		{
			for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
			{
				if (info == domainClass) return true;
			}
			return false;
		}

		public bool IsDerivedFrom(Guid domainClassId)
		{
			for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
			{
				if (info.Id == domainClassId) return true;
			}
			return false;
		}

		public static bool HasNameProperty(ModelElement element)
		{
			return element.GetDomainClass().NameDomainProperty != null;
		}

		public static string GetName(ModelElement element)
		{
			DomainPropertyInfo name = element.GetDomainClass().NameDomainProperty;
			return name != null ? (string)name.GetValue(element) : null;
		}

		// Gives the element a name that no sibling in its embedding parent has: its class name and a number.
		public static void SetUniqueName(ModelElement element)
		{
			DomainPropertyInfo name = element.GetDomainClass().NameDomainProperty;
			if (name == null) return;
			ModelElement parent = FindEmbeddingElement(element);
			HashSet<string> taken = new HashSet<string>();
			if (parent != null)
			{
				foreach (ElementLink link in DomainRoleInfo.GetAllElementLinks(parent))
				{
					foreach (ModelElement sibling in link.LinkedElements)
					{
						if (sibling != element && sibling != parent && HasNameProperty(sibling)) taken.Add(GetName(sibling));
					}
				}
			}
			string baseName = element.GetDomainClass().Name;
			int i = 1;
			while (taken.Contains(baseName + i)) i++;
			name.SetValue(element, baseName + i);
		}

		public static ModelElement FindEmbeddingElement(ModelElement element)
		{
			foreach (ElementLink link in DomainRoleInfo.GetAllElementLinks(element))
			{
				DomainRelationshipInfo relationship = link.GetDomainRelationship();
				if (relationship.IsEmbedding && link.GetRolePlayer(relationship.DomainRoles[1]) == element)
				{
					return link.GetRolePlayer(relationship.DomainRoles[0]);
				}
			}
			return null;
		}
	}

	public partial class DomainRelationshipInfo : DomainClassInfo
	{
		internal readonly List<DomainRoleInfo> RolesList = new List<DomainRoleInfo>();

		internal DomainRelationshipInfo(DomainModelInfo model, Type type, Guid id) : base(model, type, id) { }

		private DomainRelationshipAttribute Attribute
		{
			get
			{
				for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
				{
					DomainRelationshipAttribute attribute = (DomainRelationshipAttribute)System.Attribute.GetCustomAttribute(info.ImplementationClass, typeof(DomainRelationshipAttribute), false);
					if (attribute != null) return attribute;
				}
				return new DomainRelationshipAttribute();
			}
		}

		public bool IsEmbedding { get { return Attribute.IsEmbedding; } }
		public bool AllowsDuplicates { get { return Attribute.AllowsDuplicates; } }
		public ReadOnlyCollection<DomainRoleInfo> DomainRoles
		{
			get
			{
				DomainRelationshipInfo info = this;
				while (info.RolesList.Count == 0 && info.BaseDomainClass is DomainRelationshipInfo) info = (DomainRelationshipInfo)info.BaseDomainClass;
				return info.RolesList.AsReadOnly();
			}
		}
	}

	public partial class DomainRoleInfo
	{
		private readonly DomainRoleAttribute attribute;

		internal DomainRoleInfo(DomainRelationshipInfo relationship, Guid id, string name, DomainRoleAttribute attribute, Type rolePlayerType)
		{
			DomainRelationship = relationship;
			Id = id;
			Name = name;
			this.attribute = attribute;
			RolePlayerType = rolePlayerType;
		}

		internal Type RolePlayerType { get; private set; }
		public Guid Id { get; private set; }
		public string Name { get; private set; }
		public string PropertyName { get { return attribute.PropertyName; } }
		public DomainRelationshipInfo DomainRelationship { get; private set; }
		public DomainClassInfo RolePlayer { get; internal set; }
		public bool IsSource { get { return attribute.Order == DomainRoleOrder.Source; } }
		public bool PropagatesDelete { get { return attribute.PropagatesDelete || IsEmbedded; } }
		public bool IsEmbedding { get { return DomainRelationship.IsEmbedding && IsSource; } }
		public bool IsEmbedded { get { return DomainRelationship.IsEmbedding && !IsSource; } }
		public DomainRoleInfo OppositeDomainRole { get { return DomainRelationship.DomainRoles.First(r => r != this); } }

		public ModelElement GetRolePlayer(ElementLink link) { return link.GetRolePlayer(this); }
		public void SetRolePlayer(ElementLink link, ModelElement rolePlayer) { link.SetRolePlayer(this, rolePlayer); }
		public ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement rolePlayer) { return rolePlayer.LinksOf(Id).ToList().AsReadOnly(); }

		public static ModelElement GetRolePlayer(ElementLink link, Guid domainRoleId)
		{
			return link.GetRolePlayer(link.Store.DomainDataDirectory.GetDomainRole(domainRoleId));
		}

		public static void SetRolePlayer(ElementLink link, Guid domainRoleId, ModelElement rolePlayer)
		{
			link.SetRolePlayer(link.Store.DomainDataDirectory.GetDomainRole(domainRoleId), rolePlayer);
		}

		public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid domainRoleId) where T : ElementLink
		{
			return element.LinksOf(domainRoleId).OfType<T>().ToList().AsReadOnly();
		}

		public static ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement element, Guid domainRoleId)
		{
			return element.LinksOf(domainRoleId).ToList().AsReadOnly();
		}

		public static ReadOnlyCollection<ElementLink> GetAllElementLinks(ModelElement element)
		{
			return element.AllLinks.ToList().AsReadOnly();
		}

		// The element at the other end of the (first) link in which element plays sourceRoleId.
		public static ModelElement GetLinkedElement(ModelElement element, Guid sourceDomainRoleId)
		{
			ElementLink link = element.LinksOf(sourceDomainRoleId).FirstOrDefault();
			if (link == null) return null;
			return link.GetRolePlayer(element.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId).OppositeDomainRole);
		}

		// Links element to newValue: an existing link has its opposite role player changed; null removes the link.
		public static void SetLinkedElement(ModelElement element, Guid sourceDomainRoleId, ModelElement newValue)
		{
			DomainRoleInfo role = element.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
			ElementLink link = element.LinksOf(sourceDomainRoleId).FirstOrDefault();
			if (link != null)
			{
				if (newValue == null) link.Delete(role.Id, role.OppositeDomainRole.Id);
				else link.SetRolePlayer(role.OppositeDomainRole, newValue);
			}
			else if (newValue != null)
			{
				element.Store.ElementFactory.CreateElementLink(element.Partition, role.DomainRelationship,
					new[] { new RoleAssignment(role.Id, element), new RoleAssignment(role.OppositeDomainRole.Id, newValue) }, null);
			}
		}
	}

	public partial class DomainPropertyInfo
	{
		private readonly object handler;
		private readonly MethodInfo getValue;
		private readonly MethodInfo setValue;

		internal DomainPropertyInfo(DomainClassInfo domainClass, DomainMemberInfo member)
		{
			Id = member.Id;
			Name = member.Name;
			FieldInfo instance = member.HandlerType.GetField("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			handler = instance != null ? instance.GetValue(null) : Activator.CreateInstance(member.HandlerType, true);
			getValue = member.HandlerType.GetMethod("GetValue");
			setValue = member.HandlerType.GetMethod("SetValue");
			PropertyType = getValue.ReturnType;
			PropertyInfo property = member.ImplementingType.GetProperty(member.Name);
			IsElementName = property != null && Attribute.IsDefined(property, typeof(ElementNameAttribute));
		}

		public Guid Id { get; private set; }
		public string Name { get; private set; }
		public Type PropertyType { get; private set; }
		public bool IsElementName { get; private set; }

		public object GetValue(ModelElement element) { return getValue.Invoke(handler, new object[] { element }); }

		public void SetValue(ModelElement element, object value)
		{
			try { setValue.Invoke(handler, new object[] { element, value }); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
	}
}
