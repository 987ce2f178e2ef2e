using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace QUARALIO.binarytree_language {
	#region Constants

	/// <summary>
	/// Sealed with a private constructor, so Instance is the only way to get one. It is created on
	/// first access and reused afterwards.
	/// </summary>
	public sealed class binarytree_languageSerializationHelper : binarytree_languageSerializationHelperBase {
		private static binarytree_languageSerializationHelper instance;

		private binarytree_languageSerializationHelper() {
		}

		/// <summary>
		/// Returns the singleton instance of the serializer.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static binarytree_languageSerializationHelper Instance {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				if (instance == null) instance = new binarytree_languageSerializationHelper();
				return instance;
			}
		}
	}

	/// <summary>
	/// Domain model binarytree_language.
	/// </summary>
	[DescriptionResource("QUARALIO.binarytree_language.binarytree_languageDomainModel.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("QUARALIO.binarytree_language.binarytree_languageDomainModel.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[DomainObjectId("64d2c320-0f31-4d26-b242-01aafa6efc8d")]
	[CLSCompliant(true)]
	public class binarytree_languageDomainModel : DomainModel {
		/// <summary>
		/// Base name of the domain model resources.
		/// </summary>
		public const string ResourceBaseName = "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx";

		/// <summary>
		/// Id of the domain model.
		/// </summary>
		public static readonly System.Guid DomainModelId = new System.Guid(0x64d2c320, 0x0f31, 0x4d26, 0xb2, 0x42, 0x01, 0xaa, 0xfa, 0x6e, 0xfc, 0x8d);

		/// <summary>
		/// All of these are created lazily on first use and held in static fields, so they are
		/// shared by every store that loads this model.
		/// </summary>
		private static Dictionary<Type, int> createElementMap;
		private static Dictionary<Type, int> createElementLinkMap;
		private static global::System.Resources.ResourceManager resourceManager;
		private static IElementVisitorFilter copyClosure;
		private static IElementVisitorFilter removeClosure;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="binarytree_languageDomainModel"/> class.
		/// </summary>
		public binarytree_languageDomainModel(Store store)
			: base(store, DomainModelId) {
		}

		#endregion

		#region Domain Model Reflection

		/// <summary>
		/// Returns a list of types that were generated for this domain model.
		/// </summary>
		protected sealed override System.Type[] GetGeneratedDomainModelTypes() {
			// Both rule types appear here as well as the domain classes and shapes.
			// EnableDiagramRules and DisableDiagramRules refer to these same rule types by type.
			return new System.Type[]
			{
				typeof(Tree),
				typeof(Node),
				typeof(RootNode),
				typeof(InternalNode),
				typeof(LeafNode),
				typeof(TreeHasElements),
				typeof(NodeReferencesTargets),
				typeof(binarytree_languageDiagram),
				typeof(NodesConnector),
				typeof(InternalShape),
				typeof(RootShape),
				typeof(LeafShape),
				typeof(FixUpDiagram),
				typeof(ConnectorRolePlayerChanged),
			};
		}

		/// <summary>
		/// ElementInfoInitializers for properties that were generated.
		/// </summary>
		protected override sealed DomainMemberInfo[] GetGeneratedDomainProperties() {
			// Each entry ties a CLR property name on Node to its domain property Id and value
			// handler. Renaming the property means changing the string here too.
			return new DomainMemberInfo[]
			{
				new DomainMemberInfo(typeof(Node), "Name", Node.NameDomainPropertyId, typeof(Node.NamePropertyHandler)),
				new DomainMemberInfo(typeof(Node), "Value", Node.ValueDomainPropertyId, typeof(Node.ValuePropertyHandler)),
			};
		}

		/// <summary>
		/// ElementInfoInitializers for roles that were generated.
		/// </summary>
		protected override sealed DomainRolePlayerInfo[] GetGeneratedDomainRoles() {
			// Every relationship contributes one entry per role: Tree and Element for
			// TreeHasElements, Source and Target for NodeReferencesTargets.
			return new DomainRolePlayerInfo[]
			{
				new DomainRolePlayerInfo(typeof(TreeHasElements), "Tree", TreeHasElements.TreeDomainRoleId),
				new DomainRolePlayerInfo(typeof(TreeHasElements), "Element", TreeHasElements.ElementDomainRoleId),
				new DomainRolePlayerInfo(typeof(NodeReferencesTargets), "Source", NodeReferencesTargets.SourceDomainRoleId),
				new DomainRolePlayerInfo(typeof(NodeReferencesTargets), "Target", NodeReferencesTargets.TargetDomainRoleId),
			};
		}

		#endregion

		#region CreateElement methods

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelElement"/> class and
		/// inserts that instance into a new <see cref="ElementGroup"/> in the <see cref="Partition"/>
		/// that the specified <see cref="Partition"/> instance refers to.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> containing the new <see cref="ModelElement"/> instance.</param>
		/// <param name="elementType">The <see cref="DomainClassInfo"/> which provides metadata about the type of element to create.</param>
		/// <param name="propertyAssignments">An <see cref="Array"/> of <see cref="PropertyAssignment"/> instances 
		/// used to initialize properties on the new <see cref="ModelElement"/> instance.</param>
		public sealed override ModelElement CreateElement(Microsoft.VisualStudio.Modeling.Partition partition, Type elementType, PropertyAssignment[] propertyAssignments) {
			if (elementType == null) throw new ArgumentNullException("elementType");

			// The map is built on the first call and kept in a static field, so every instance of
			// this domain model in the process shares it. The capacity of 10 leaves room for the
			// nine entries.
			if (createElementMap == null) {
				createElementMap = new System.Collections.Generic.Dictionary<Type, int>(10);
				createElementMap.Add(typeof(Tree), 0);
				createElementMap.Add(typeof(RootNode), 1);
				createElementMap.Add(typeof(InternalNode), 2);
				createElementMap.Add(typeof(LeafNode), 3);
				createElementMap.Add(typeof(binarytree_languageDiagram), 4);
				createElementMap.Add(typeof(NodesConnector), 5);
				createElementMap.Add(typeof(InternalShape), 6);
				createElementMap.Add(typeof(RootShape), 7);
				createElementMap.Add(typeof(LeafShape), 8);
			}

			int index;
			// Types missing from the map throw here. That includes Node, which is listed among the
			// generated types but is never created directly, and the link types, which go through
			// CreateElementLink.
			if (!createElementMap.TryGetValue(elementType, out index)) {
				// If the "UnrecognizedElementType" resource is missing, GetString returns null and
				// string.Format throws ArgumentNullException instead of the intended
				// ArgumentException.
				string unrecognizedElementTypeMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, SingletonResourceManager.GetString("UnrecognizedElementType"), new object[] { elementType.Name });
				throw new ArgumentException(unrecognizedElementTypeMessage, "elementType");
			}

			// Each case number must match the index given to the type in the map above. A map
			// entry with no case here falls through to the null return.
			switch (index) {
				case 0:
					return new Tree(partition, propertyAssignments);
				case 1:
					return new RootNode(partition, propertyAssignments);
				case 2:
					return new InternalNode(partition, propertyAssignments);
				case 3:
					return new LeafNode(partition, propertyAssignments);
				case 4:
					return new binarytree_languageDiagram(partition, propertyAssignments);
				case 5:
					return new NodesConnector(partition, propertyAssignments);
				case 6:
					return new InternalShape(partition, propertyAssignments);
				case 7:
					return new RootShape(partition, propertyAssignments);
				case 8:
					return new LeafShape(partition, propertyAssignments);
			}

			return null; // This will cause a DomainException to be thrown by our caller in Partition.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementLink"/> class and
		/// inserts that instance into a new <see cref="Microsoft.VisualStudio.Modeling.LinkGroup"/> in the <see cref="Partition"/>
		/// that the specified <see cref="Partition"/> instance refers to.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> that contains the new <see cref="ElementLink"/> instance.</param>
		/// <param name="elementLinkType">The <see cref="DomainRelationshipInfo"/> which provides metadata about the type of element link to create.</param>
		/// <param name="roleAssignments">An <see cref="Array"/> of <see cref="RoleAssignment"/> instances 
		/// used to identify role player relationships for the new <see cref="ElementLink"/> instance.</param>
		/// <param name="propertyAssignments">An <see cref="Array"/> of <see cref="PropertyAssignment"/> instances 
		/// used to initialize properties on the new <see cref="ElementLink"/> instance.</param>
		public sealed override ElementLink CreateElementLink(Microsoft.VisualStudio.Modeling.Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) {
			if (elementLinkType == null) throw new ArgumentNullException("elementLinkType");
			// Links need their role players, so roleAssignments must not be null.
			// propertyAssignments is not checked and is passed on as given.
			if (roleAssignments == null) throw new ArgumentNullException("roleAssignments");

			// This map works the same way as the element map: it is static, built once, and its
			// indices must match the switch below.
			if (createElementLinkMap == null) {
				createElementLinkMap = new System.Collections.Generic.Dictionary<Type, int>(2);
				createElementLinkMap.Add(typeof(TreeHasElements), 0);
				createElementLinkMap.Add(typeof(NodeReferencesTargets), 1);
			}

			int index;
			if (!createElementLinkMap.TryGetValue(elementLinkType, out index)) {
				string unrecognizedElementLinkTypeMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, SingletonResourceManager.GetString("UnrecognizedElementLinkType"), new object[] { elementLinkType.Name });
				throw new System.ArgumentException(unrecognizedElementLinkTypeMessage, "elementLinkType");
			}

			switch (index) {
				case 0:
					return new TreeHasElements(partition, roleAssignments, propertyAssignments);
				case 1:
					return new NodeReferencesTargets(partition, roleAssignments, propertyAssignments);
			}

			return null;// This will cause a DomainException to be thrown by our caller in Partition.
		}
		#endregion

		#region Resource manager

		/// <summary>
		/// The ResourceManager of the binarytree_languageDomainModel
		/// </summary>
		public override global::System.Resources.ResourceManager ResourceManager {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				// All instances hand back the one static ResourceManager rather than each creating
				// their own.
				return binarytree_languageDomainModel.SingletonResourceManager;
			}
		}

		/// <summary>
		/// The shared ResourceManager for the domain model resources.
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				if (resourceManager == null) {
					// Resources are looked up by ResourceBaseName in the assembly that defines
					// this class.
					resourceManager = new global::System.Resources.ResourceManager(ResourceBaseName, typeof(binarytree_languageDomainModel).Assembly);
				}
				return resourceManager;
			}
		}

		#endregion

		#region Copy/Delete closures

		/// <summary>
		/// Returns an <see cref="IElementVisitor"/> filter that represents a specific closure.
		/// </summary>
		/// <param name="type">A <see cref="ClosureType"/> identifying which closure to get definition for.</param>
		/// <param name="rootElements">An <see cref="ICollection<ModelElement>"/> containing the roots of the closure.</param>
		/// <returns>An <see cref="IElementVisitor"/> filter, or <see langword="null"/> when there's no filter for this <see param="type"/>.</returns>
		/// <remarks>Note: Typically only one of the parameters is relevant.</remarks>
		public override IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements) {
			// Only the copy and delete closures are supplied here; rootElements is not used for
			// either. Any other closure type goes to the base implementation.
			switch (type) {
				case ClosureType.CopyClosure:
					return CopyClosure;
				case ClosureType.DeleteClosure:
					return DeleteClosure;
			}

			return base.GetClosureFilter(type, rootElements);
		}

		/// <summary>
		/// Gets the copy filter associated with this <see cref="DomainModel"/>.
		/// </summary>
		private static IElementVisitorFilter CopyClosure {
			get {
				if (copyClosure == null) {
					// This model's own closure is added first and the core design-surface closure
					// second, so both sets of rules take part in the walk.
					ChainingElementVisitorFilter filter = new ChainingElementVisitorFilter();
					filter.AddFilter(new binarytree_languageCopyClosure());
					filter.AddFilter(new CoreDesignSurfaceCopyClosure());
					copyClosure = filter;
				}
				return copyClosure;
			}
		}

		/// <summary>
		/// Gets the delete filter associated with this <see cref="DomainModel"/>.
		/// </summary>
		private static IElementVisitorFilter DeleteClosure {
			get {
				if (removeClosure == null) {
					ChainingElementVisitorFilter filter = new ChainingElementVisitorFilter();
					filter.AddFilter(new binarytree_languageDeleteClosure());
					filter.AddFilter(new CoreDesignSurfaceDeleteClosure());
					removeClosure = filter;
				}
				return removeClosure;
			}
		}
		#endregion

		#region Rules
		/// <summary>
		/// Enables the diagram rules of this domain model in the given store.
		/// </summary>
		/// <param name="store">Store that the diagram rules are to be enabled in.</param>
		/// <exception cref="System.ArgumentNullException">Throws an ArgumentNullException if the store is null.</exception>
		public static void EnableDiagramRules(Store store) {
			// A null store fails here, before the rule manager is touched.
			if (store == null) throw new System.ArgumentNullException("store");
			RuleManager ruleManager = store.RuleManager;

			ruleManager.EnableRule(typeof(FixUpDiagram));
			ruleManager.EnableRule(typeof(ConnectorRolePlayerChanged));
		}

		/// <summary>
		/// Disables the diagram rules of this domain model in the given store.
		/// </summary>
		/// <param name="store">Store that the diagram rules are to be disabled in.</param>
		/// <exception cref="System.ArgumentNullException">Throws an ArgumentNullException if the store is null.</exception>
		public static void DisableDiagramRules(Store store) {
			if (store == null) throw new System.ArgumentNullException("store");
			RuleManager ruleManager = store.RuleManager;

			ruleManager.DisableRule(typeof(FixUpDiagram));
			ruleManager.DisableRule(typeof(ConnectorRolePlayerChanged));
		}
		#endregion
	}

	#region Copy/Remove Closure

	public class binarytree_languageDeleteClosureBase : IElementVisitorFilter {
		private System.Collections.Specialized.HybridDictionary domainRoles;

		public binarytree_languageDeleteClosureBase() {
			// The Element role of TreeHasElements is the only role marked. Deleting a Tree
			// therefore also reaches the elements it holds. The Target role of
			// NodeReferencesTargets is not marked, so deleting a node does not pull its targets
			// in.
			DomainRoles.Add(TreeHasElements.ElementDomainRoleId, true);
		}

		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship) {
			// Every relationship attached to a visited element is walked. This lets the
			// role-player check below decide which elements come along.
			return VisitorFilterResult.Yes;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer) {
			if (targetDomainRole == null) throw new ArgumentNullException("targetDomainRole");

			// Unmarked roles get DoNotCare rather than No, which leaves the decision to the other
			// filters in the chain.
			return this.DomainRoles.Contains(targetDomainRole.Id) ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		private System.Collections.Specialized.HybridDictionary DomainRoles {
			get {
				if (domainRoles == null) {
					domainRoles = new System.Collections.Specialized.HybridDictionary();
				}
				return domainRoles;
			}
		}
	}

	public class binarytree_languageCopyClosureBase : IElementVisitorFilter {
		private System.Collections.Specialized.HybridDictionary domainRoles;

		/// <summary>
		/// No roles are registered, so this filter answers DoNotCare for every relationship and
		/// role player. What gets copied then depends on the other filters in the chain.
		/// </summary>
		public binarytree_languageCopyClosureBase() {
		}

		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship) {
			if (sourceRoleInfo == null) throw new ArgumentNullException("sourceRoleInfo");
			return this.DomainRoles.Contains(sourceRoleInfo.Id) ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer) {
			if (targetDomainRole == null) throw new ArgumentNullException("targetDomainRole");
			return this.DomainRoles.Contains(targetDomainRole.Id) ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		private System.Collections.Specialized.HybridDictionary DomainRoles {
			get {
				if (domainRoles == null) {
					domainRoles = new System.Collections.Specialized.HybridDictionary();
				}
				return domainRoles;
			}
		}
	}

	/// <summary>
	/// Adds nothing to its base; this is the type the domain model places in its delete chain.
	/// </summary>
	[CLSCompliant(true)]
	public class binarytree_languageDeleteClosure : binarytree_languageDeleteClosureBase, IElementVisitorFilter {

	}

	[CLSCompliant(true)]
	public class binarytree_languageCopyClosure : binarytree_languageCopyClosureBase, IElementVisitorFilter {
	}
	#endregion

	#region Shapes

	[CLSCompliant(true)]
	[DescriptionResource("QUARALIO.binarytree_language.InternalShape.Description", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("QUARALIO.binarytree_language.InternalShape.DisplayName", typeof(binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[DomainObjectId("788726cf-3b08-4dd4-9754-1b6abb65d1c3")]
	public class InternalShape : NodeShape {
		/// <summary>
		/// Id of the InternalShape domain class.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x788726cf, 0x3b08, 0x4dd4, 0x97, 0x54, 0x1b, 0x6a, 0xbb, 0x65, 0xd1, 0xc3);

		#region Constructors

		/// <summary>
		/// Creates an InternalShape in the default partition of the given store.
		/// </summary>
		public InternalShape(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments) {
		}

		/// <summary>
		/// Creates an InternalShape in the given partition.
		/// </summary>
		public InternalShape(Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments) {
		}

		#endregion

		#region Style and Resources

		/// <summary>
		/// Static, so one style set is shared by all InternalShape instances. It is built from the
		/// first instance that asks for it, which runs InitializeResources once.
		/// </summary>
		private static StyleSet classStyleSet;

		/// <summary>
		/// StyleSet for this DomainClass, combines styles with base.ClassStyleSet class style sets.
		/// </summary>
		protected override StyleSet ClassStyleSet {
			get {
				if (classStyleSet == null) {
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion

		#region ShapeFields

		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Array of ShapeFields (KeyValuePair) associated with this ShapeElement type.
		/// </summary>
		public override System.Collections.Generic.IList<ShapeField> ShapeFields {
			get {
				if (shapeFields == null) {
					// Also static and built once. CreateShapeFields calls InitializeShapeFields,
					// so "NameDecorator" exists before InitializeDecorators looks it up.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion

		#region Decorators

		private static IList<Decorator> decorators;
		private static EventHandler decoratorsInitialized;

		public static event EventHandler DecoratorsInitialized {
			add { decoratorsInitialized += value; }
			remove { decoratorsInitialized -= value; }
		}

		/// <summary>
		/// Returns a decorator by its name.
		/// </summary>
		/// <param name="decoratorName">The decorator's name.</param>
		/// <returns>The decorator.</returns>
		public static Decorator FindInternalShapeDecorator(string decoratorName) {
			// Returns null until Decorators has been read on at least one InternalShape.
			if (decorators == null) return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// Returns a list of Decorators to be displayed on this ShapeElement.
		/// </summary>
		public override IList<Decorator> Decorators {
			get {
				// The list is created only once, so DecoratorsInitialized fires at most once.
				// Handlers added after that never see it. The sender is whichever shape happened
				// to trigger creation.
				if (decorators == null) {
					decorators = CreateDecorators();
					if (decoratorsInitialized != null) {
						decoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Called when Decorators are to be initialized (in the Initialize implementation).
		/// </summary>
		public override void OnInitialize() {
			base.OnInitialize();

			// The decorator list is shared, but host shapes belong to each instance, so every
			// shape configures its own hosts.
			foreach (Decorator decorator in Decorators) {
				if (decorator.RequiresHost) {
					decorator.ConfigureHostShape(this);
				}
			}
		}

		#endregion

		#region Default Size

		/// <summary>
		/// Default Size of a ShapeElement (set at design-time).
		/// </summary>
		public override SizeD DefaultSize {
			get {
				// Width and height are equal (0.35 by 0.35 world units), which suits the circle
				// geometry below.
				return new SizeD(0.35, 0.35);
			}
		}
		#endregion

		#region Resources

		/// <summary>
		/// Initialize any default resources associated with this domain class.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet) {
			base.InitializeResources(classStyleSet);
			PenSettings customPenSettings = new PenSettings();
			// An alpha of 255 makes the outline fully opaque. The width is in diagram world units,
			// not pixels.
			customPenSettings.Color = Color.FromArgb(255, 113, 111, 110);
			customPenSettings.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, customPenSettings);
			BrushSettings customBrushSettings = new BrushSettings();
			customBrushSettings.Color = Color.FromArgb(255, 192, 192, 255);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, customBrushSettings);
		}

		/// <summary>
		/// Gets the <see cref="ShapeGeometry"/> for the shape.
		/// </summary>
		public override ShapeGeometry ShapeGeometry {
			get {
				return ShapeGeometries.Circle;
			}
		}
		#endregion

		/// <summary>
		/// Initializes the ShapeFields for the InternalShape, including all nested children.
		/// </summary>
		/// <param name="shapeFields">List of top-level ShapeFields (Styles and Text) that will be displayed on the shape, including all nested children.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields) {
			base.InitializeShapeFields(shapeFields);

			// This name must match the FindShapeField lookup in InitializeDecorators. If the two
			// differ, the lookup finds no field.
			TextField nameDecorator = new TextField("NameDecorator");
			nameDecorator.DefaultText = binarytree_languageDomainModel.SingletonResourceManager.GetString("InternalShapeNameDecoratorDefaultText");
			// Focusable with auto-size, and at least one line by one character, so the name stays
			// editable even when it is empty.
			nameDecorator.DefaultFocusable = true;
			nameDecorator.DefaultAutoSize = true;
			nameDecorator.AnchoringBehavior.MinimumHeightInLines = 1;
			nameDecorator.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// The field is hidden from accessibility clients.
			nameDecorator.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(nameDecorator);
		}

		/// <summary>
		/// Initializes the Decorators for the InternalShape, using the already initialized shapeFields.
		/// </summary>
		/// <param name="shapeFields">List of top-level ShapeFields (Styles and Text) that will be displayed on the shape, including all nested children.</param>
		/// <param name="decorators">List of Decorators that will be displayed on the ShapeElement (could be different types of Decorators).</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) {
			base.InitializeDecorators(shapeFields, decorators);

			ShapeField nameDecorator = ShapeElement.FindShapeField(shapeFields, "NameDecorator");
			// The field sits on the west side of the circle with no extra offset.
			Decorator nameShapeDecorator = new ShapeDecorator(nameDecorator, ShapeDecoratorPosition.West, PointD.Empty);
			decorators.Add(nameShapeDecorator);
		}

		/// <summary>
		/// Repositions the Decorators that are tied to host shapes during the Fixup process.
		/// </summary>
		public override void OnBoundsFixup(BoundsFixupState fixupState,
			int iteration, bool createdDuringViewFixup) {
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Only run on the first iteration of the fixup cycle.
			if (iteration == 0) {
				// Reposition all the Decorator HostShapes (which are more than just ShapeField decorators)
				foreach (Decorator decorator in this.Decorators) {
					// Only decorators that need a host shape are moved. Plain shape-field
					// decorators are drawn relative to the shape itself.
					if (decorator.RequiresHost) {
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
	}
	#endregion

	#endregion
}
