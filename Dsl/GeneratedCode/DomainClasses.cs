namespace QUARALIO.binarytree_language
{
	#region Domain Model
	#region Tree
	/// <summary>
	/// A Tree node has an asssociated set of Node
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.Tree.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.Tree.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("de229403-4b6b-44f6-9cca-73b27a6fea58")]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	[global::System.CLSCompliant(true)]
	public class Tree : Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor

		/// <summary>
		/// Tree Domain Class Id
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0xDE229403U, 0x4B6B, 0x44F6, 0x9C, 0xCA, 0x73, 0xB2, 0x7A, 0x6F, 0xEA, 0x58);

		/// <summary>
		/// Tree domain class constructor
		/// </summary>
		/// <param name="store">Store where Tree is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Tree(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Tree domain class constructor
		/// </summary>
		/// <param name="partition">Partition where Tree is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Tree(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		#endregion
		#region Domain Roles
		/// <summary>
		/// Gets the collection of Node related to this Tree through the 
		/// <see cref="TreeHasElements">TreeHasElements</see> relationship.
		/// </summary>
		public virtual Microsoft.VisualStudio.Modeling.LinkedElementCollection<Node> Elements
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A new view over the TreeHasElements links on every call; adding or removing
				// through it creates or deletes links.
				return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<Node>(this, TreeHasElements.TreeDomainRoleId);
			}
		}
		#endregion
		#region Merge
		/// <summary>
		/// Determines whether this ModelElement can merge another ModelElement. This method should only be used to handle merging elements which are shaped, but whose semantic 
		/// models are not, so that merging can continue without ignoring the shapes.
		/// </summary>
		/// <param name="rootElement">Root of the incoming ElementGroup which has just been created in this store.</param>
		/// <param name="elementGroupPrototype">ElementGroup describing the prototype of the incoming ElementGroup which is to be merged into this store.</param>
		/// <returns>True if this should merge the element, false otherwise</returns>
		protected override bool CanMerge(Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			if (elementGroupPrototype == null)
				throw new System.ArgumentNullException("elementGroupPrototype");
			// Any element derived from Node, dropped or pasted onto the Tree, is accepted;
			// anything else falls back to the base rules.
			if (rootElement != null && this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId).IsDerivedFrom(Node.DomainClassId))
				return true;
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
		/// <summary>
		/// Called to perform the merge
		/// </summary>
		/// <param name="sourceElement">A ModelElement to be merged into this store</param>
		/// <param name="elementGroup">An ElementGroup which describes elements to be re-created in this store. Elements in this ElementGroup may not be used until MergeRelate is called.</param>
		protected override void MergeRelate(Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			if (sourceElement == null)
				throw new System.ArgumentNullException("sourceElement");
			Node castSourceElement = sourceElement as Node;
			if (castSourceElement != null)
			{
				// A merged node becomes an element of this Tree through a new TreeHasElements
				// link.
				this.Elements.Add(castSourceElement);
			}
			else
			{
				base.MergeRelate(sourceElement, elementGroup);
			}
		}
		/// <summary>
		/// Disconnect an incoming relationship during a merge operation.
		/// </summary>
		/// <param name="sourceElement">The relatonship source.</param>
		protected override void MergeDisconnect(Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
		{
			if (sourceElement == null)
				throw new System.ArgumentNullException("sourceElement");
			Node castSourceElement = sourceElement as Node;
			if (castSourceElement != null)
			{
				// Every TreeHasElements link between this Tree and the node is removed, should
				// there be more than one.
				foreach (Microsoft.VisualStudio.Modeling.ElementLink link in TreeHasElements.GetLinks(this, castSourceElement))
				{
					link.Delete(TreeHasElements.TreeDomainRoleId, TreeHasElements.ElementDomainRoleId);
				}
			}
			else
			{
				base.MergeDisconnect(sourceElement);
			}
		}
		#endregion
		#region RuleInterfaces
		#endregion
		/// <summary>
		/// ValidateMonikerAmbiguity validates that no two ModelElements resolve to the same moniker value.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Load)]
		private void ValidateMonikerAmbiguity(Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// Skipped while the top-level transaction is serializing, so the check does not run
			// during a file load or save.
			if (this.Store.TransactionActive && this.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.IsSerializing)
			{
				return;
			}
			// Only elements of domain models that have a SimpleMonikerResolver are checked; other
			// models are passed over.
			System.Collections.Generic.IDictionary<System.Guid, Microsoft.VisualStudio.Modeling.IMonikerResolver> monikerResolvers = binarytree_languageSerializationHelper.Instance.GetMonikerResolvers(this.Store);
			foreach (Microsoft.VisualStudio.Modeling.ModelElement element in this.Store.ElementDirectory.AllElements)
			{
				System.Guid modelId = element.GetDomainClass().DomainModel.Id;
				Microsoft.VisualStudio.Modeling.IMonikerResolver resolver = null;
				if (monikerResolvers.TryGetValue(modelId, out resolver) && resolver != null)
				{
					Microsoft.VisualStudio.Modeling.SimpleMonikerResolver specializedResolver = resolver as Microsoft.VisualStudio.Modeling.SimpleMonikerResolver;
					if (specializedResolver != null)
					{
						try
						{
							// ProcessAddedElement throws AmbiguousMonikerException when an
							// element's moniker equals one already processed; each clash is logged
							// and the scan goes on.
							specializedResolver.ProcessAddedElement(element);
						}
						catch (Microsoft.VisualStudio.Modeling.AmbiguousMonikerException exception)
						{
							context.LogError(
								string.Format(System.Globalization.CultureInfo.CurrentCulture, binarytree_languageDomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"), exception.Moniker, Microsoft.VisualStudio.Modeling.SerializationUtilities.GetElementName(element), Microsoft.VisualStudio.Modeling.SerializationUtilities.GetElementName(exception.Element)),
								"AmbiguousMoniker",
								new Microsoft.VisualStudio.Modeling.ModelElement[] {this, exception.Element});
							continue;
						}
					}
				}
			}
			// After the scan every resolver is disposed and the dictionary emptied.
			foreach (Microsoft.VisualStudio.Modeling.IMonikerResolver resolver in monikerResolvers.Values)
			{
				Microsoft.VisualStudio.Modeling.SimpleMonikerResolver specializedResolver = resolver as Microsoft.VisualStudio.Modeling.SimpleMonikerResolver;
				if (specializedResolver != null)
				{
					specializedResolver.Dispose();
				}
			}
			monikerResolvers.Clear();
		}

		/// <summary>
		/// Runs on open and from the validate menu; errors are only logged, the model is not
		/// changed.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Validation.ValidationMethodAttribute(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open 
		| Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		private void ValidateStatesReachable(Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// The first RootNode found is the root; every further RootNode is logged as an error.
			RootNode rootNode = null;
			foreach (Node state in this.Elements)
			{
				if (state is RootNode)
				{
					if (rootNode == null)
					{
						rootNode = state as RootNode;

						// A root may have no parent; an incoming link is an error.
						if (rootNode.Source != null)
								context.LogError(
								"It is not allowed to have an incomming transition in a start state " + state.Name, "Err 04", state);
						// A root may have up to two children: three or more is an error, zero is
						// allowed.
						if (rootNode.Targets.Count > 2)
						context.LogError(
								"The root node has to have maximum two children(s)!" + state.Name, "", state);
					}
					else
					{
						context.LogError("Model contains more than one start state " + state.Name, "Err 01", state);
					}
				}
			}
			// Without a root the reachability walk below starts from null, reaches nothing, and
			// every node is also reported unreachable.
			if (rootNode == null)
			{
				context.LogError("Model should contain exactly one start state", "Err 02", this);
			}
			System.Collections.Generic.IList<Node> reachableStates = new 
					System.Collections.Generic.List<Node>();
			findReachableStates(rootNode, reachableStates);
			// Every node not reached from the root through Targets is reported, including any
			// second RootNode.
			foreach (Node state in this.Elements)
			{
				if (!(reachableStates.Contains(state)))
				{
					context.LogError("State with name " + state.Name + " is unreachable", "Err 03", state);
				}

			}

			foreach (Node state in this.Elements)
			{

				// An InternalNode needs one or two children and a source. With 0 children one
				// error is logged; with 3 another; a missing source adds one more.
				if (state is InternalNode)
				{
					if (state.Targets.Count > 2)
						context.LogError(
								"An internal node has to have maximum two childrens!" + state.Name, "", state);
					if (state.Targets.Count < 1)
						context.LogError(
								"An internal node has to have minimum one children!" + state.Name, "", state);
					if (state.Source == null)
						context.LogError(
								"An internal node has to have exactly one source!" + state.Name, "Err 02", state);
				}
				// A LeafNode must have no children and must have a source; these two checks are
				// logged independently.
				if (state is LeafNode)
				{
					if (state.Targets.Count != 0)
						context.LogError(
								"A leaf node must not have children(s)!" + state.Name, "", state);
					if (state.Source == null)
						context.LogError(
								"A leaf node has to have exactly one source!" + state.Name, "Err 02", state);
				}
			}
		}

		private void findReachableStates(Node state, 
				System.Collections.Generic.IList<Node> reachableStates)
		{
			// The Contains test stops revisiting, so a cycle such as A to B to A ends. Contains on
			// a list is linear, so the walk grows with the square of the node count.
			if (state != null && !reachableStates.Contains(state))
			{
				reachableStates.Add(state);
				foreach (Node targetState in state.Targets)
				{
					findReachableStates(targetState, reachableStates);
				}
			}
		}
	}
	#endregion
	#region Node
	/// <summary>
	/// A Node has Name and Value properties associated with it.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("0a7f7139-fff4-42c3-a256-f392bdfa4bd0")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.Node.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.Node.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[System.Diagnostics.DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[global::System.CLSCompliant(true)]
	public abstract class Node : Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor

		/// <summary>
		/// Node Domain Class Id
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x0A7F7139U, 0xFFF4, 0x42C3, 0xA2, 0x56, 0xF3, 0x92, 0xBD, 0xFA, 0x4B, 0xD0);

		/// <summary>
		/// Node domain class constructor
		/// </summary>
		/// <param name="partition">Partition where Node is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected Node(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties

		#region NameDomainPropertyHandler
		/// <summary>
		/// Stores Name on the node; the Name setter routes through this handler so change events
		/// are raised.
		/// </summary>
		internal sealed class NamePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Node, string>
		{
			private NamePropertyHandler()
			{
			}
			/// <summary>
			/// The single shared instance; the private constructor keeps it the only one.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();
			/// <summary>
			/// The GetValue method for the Name domain property.
			/// </summary>
			/// <param name="element">Instance of Node to be examined.</param>
			/// <returns>The Name property value.</returns>
			public sealed override string GetValue(Node element)
			{
				if (element == null) throw new System.ArgumentNullException("element");
				return element.namePropertyStorage;
			}
			/// <summary>
			/// The SetValue method for the Name domain property.
			/// </summary>
			/// <param name="element">Instance of Node to be examined.</param>
			/// <param name="newValue">The new value for the Name domain property.</param>
			public sealed override void SetValue(Node element, string newValue)
			{
				if (element == null) throw new System.ArgumentNullException("element");
				string oldValue = this.GetValue(element);
				// Assigning the same string again, compared by value, raises no change events.
				if (newValue != oldValue)
				{
					// ValueChanging runs while the old value is still stored, ValueChanged only
					// after the new one is in place.
					this.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public sealed override System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return NameDomainPropertyId;
				}
			}
		}
		#endregion
		// Domain Property Ids
		/// <summary>
		/// NameDomainPropertyId, Id of Name
		/// </summary>
		public static readonly System.Guid NameDomainPropertyId = new System.Guid(0x46AAC2BDU, 0x6508, 0x4A0F, 0x80, 0xD9, 0xC6, 0x90, 0xD3, 0x96, 0x39, 0x0C);
		
		/// <summary>
		/// Starts as an empty string, matching the DefaultValue("") declared on Name.
		/// </summary>
		private string namePropertyStorage = string.Empty;
		/// <summary>
		/// Name Domain Property
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("46aac2bd-6508-4a0f-80d9-c690d396390c")]
		[System.ComponentModel.DefaultValue("")]
		[Microsoft.VisualStudio.Modeling.ElementNameAttribute]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.Node/Name.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.Node/Name.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
		public string Name
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The setter goes through the handler so change events fire; writing the field
				// directly would skip them.
				Node.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		#region ValuePropertyHandler
		/// <summary>
		/// Stores Value on the node in the same way as the Name handler.
		/// </summary>
		internal sealed class ValuePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<Node, int>
		{
			private ValuePropertyHandler()
			{
			}
			public static readonly ValuePropertyHandler Instance = new ValuePropertyHandler();
			/// <summary>
			/// The GetValue method for the Value domain property.
			/// </summary>
			/// <param name="element">Instance of Node to be examined.</param>
			/// <returns>The Value property value.</returns>
			public sealed override 
					int GetValue(Node element)
			{
				if (element == null) throw new System.ArgumentNullException("element");
				return element.valuePropertyStorage;
			}
			/// <summary>
			/// The SetValue method for the Value domain property.
			/// </summary>
			/// <param name="element">Instance of Node to be examined.</param>
			/// <param name="newValue">The new value for the Value domain property.</param>
			public sealed override void SetValue(Node element, int newValue)
			{
				if (element == null) throw new System.ArgumentNullException("element");
				int oldValue = this.GetValue(element);
				// Assigning the same integer again raises no change events.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.valuePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			public sealed override System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					return ValueDomainPropertyId;
				}
			}
		}
		#endregion
		/// <summary>
		/// ValueDomainPropertyId, Id of Value
		/// </summary>
		public static readonly System.Guid ValueDomainPropertyId = new System.Guid(0x820DEC2BU, 0x15B6, 0x45EE, 0x9C, 0x7F, 0x7E, 0x31, 0xBB, 0x67, 0x07, 0xB6);
		
		/// <summary>
		/// Starts at 0, the default for int.
		/// </summary>
		private int valuePropertyStorage;
		/// <summary>
		/// Value Domain Property
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("820dec2b-15b6-45ee-9c7f-7e31bb6707b6")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.Node/Value.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.Node/Value.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
		public int Value
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.valuePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// As for Name, the setter goes through the handler so change events fire.
				Node.ValuePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Domain Roles
		/// <summary>
		/// Gets the Tree linked to this Node instance through the 
		/// <see cref="TreeHasElements">TreeHasElements</see> relationship.
		/// </summary>
		public virtual Tree Tree
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null when the node belongs to no Tree.
				return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, TreeHasElements.ElementDomainRoleId) as Tree;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, TreeHasElements.ElementDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets the collection of targets linked to this Node instance through the 
		/// <see cref="NodeReferencesTargets">NodeReferencesTargets</see> relationship.
		/// </summary>
		public virtual Microsoft.VisualStudio.Modeling.LinkedElementCollection<Node> Targets
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A new view over outgoing links on every call; the two-child limit is not
				// enforced here, only by the Tree validation.
				return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<Node>(this, NodeReferencesTargets.SourceDomainRoleId);
			}
		}

		/// <summary>
		/// Gets or sets the source for this Node instance in the <see cref="NodeReferencesTargets">NodeReferencesTargets</see> relationship.'
		/// </summary>
		public virtual Node Source
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A node has at most one source, since the connect tool refuses a target that
				// already has one.
				return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, NodeReferencesTargets.TargetDomainRoleId) as Node;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, NodeReferencesTargets.TargetDomainRoleId, value);
			}
		}
		#endregion
	}

	/// <summary>
	/// A RootNode has at most two childrens. RootNode can have no parents. Every other node must be reachable from the RootNode.
	/// </summary>
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("889bb96e-054f-41e4-baba-8e1fbd54306c")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.RootNode.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.RootNode.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	public class RootNode : Node
	{
		#region Constructor

		/// <summary>
		/// RootNode Domain Class Id
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x889BB96EU, 0x054F, 0x41E4, 0xBA, 0xBA, 0x8E, 0x1F, 0xBD, 0x54, 0x30, 0x6C);

		/// <summary>
		/// RootNode domain class constructor
		/// </summary>
		/// <param name="store">Store where RootNode is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public RootNode(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// RootNode domain class constructor
		/// </summary>
		/// <param name="partition">Partition where RootNode is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public RootNode(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		#endregion
		#region Domain Roles
		#endregion
	}

	/// <summary>
	/// An InternalNode has exactly one parents (Source) and at most two childrens (Targets).
	/// </summary>
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4fa2d5e6-1f04-49e0-84f9-f41294126b4c")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.InternalNode.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.InternalNode.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	public class InternalNode : Node
	{
		#region Constructor

		/// <summary>
		/// InternalNode Domain Class Id
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x4FA2D5E6U, 0x1F04, 0x49E0, 0x84, 0xF9, 0xF4, 0x12, 0x94, 0x12, 0x6B, 0x4C);

		/// <summary>
		/// InternalNode domain class constructor
		/// </summary>
		/// <param name="store">Store where InternalNode is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public InternalNode(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// InternalNode domain class constructor
		/// </summary>
		/// <param name="partition">Partition where InternalNode is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public InternalNode(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		#endregion
		#region Domain Roles
		#endregion
	}

	/// <summary>
	/// A leaf node has exactly one parents (Source) and no childrens (Targets).
	/// </summary>
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("944c0a8f-4bff-4678-9fa6-aa55192fc53c")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.LeafNode.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.LeafNode.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	public class LeafNode : Node
	{
		#region Constructor

		/// <summary>
		/// LeafNode Domain Class Id
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x944C0A8FU, 0x4BFF, 0x4678, 0x9F, 0xA6, 0xAA, 0x55, 0x19, 0x2F, 0xC5, 0x3C);

		/// <summary>
		/// LeafNode domain class constructor
		/// </summary>
		/// <param name="store">Store where LeafNode is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public LeafNode(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// LeafNode domain class constructor
		/// </summary>
		/// <param name="partition">Partition where LeafNode is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public LeafNode(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
					base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		#endregion
		#region Domain Roles
		#endregion
	}
	#endregion
	#endregion
}
