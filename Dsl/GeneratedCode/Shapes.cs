namespace QUARALIO.binarytree_language
{
	#region RootShape class

	/// <summary>
	/// RootShape is used for displaying RootNode elements in a diagram.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("QUARALIO.binarytree_language.RootShape.DisplayName", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("QUARALIO.binarytree_language.RootShape.Description", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("e2b46112-cf42-4c4e-ad45-a2803376cc9b")]
	public class RootShape : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{

		#region Constructor, domain class Id

		/// <summary>
		/// RootShape domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xe2b46112, 0xcf42, 0x4c4e, 0xad, 0x45, 0xa2, 0x80, 0x33, 0x76, 0xcc, 0x9b);


		/// <summary>
		/// RootShape Constructor
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public RootShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// RootShape Constructor
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public RootShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Static fields and constructor

		///<summary>
		/// Style set for RootShape.
		///</summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		///  ShapeFields for RootShape.
		///</summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// Decorators for RootShape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		
		#endregion

		#region Style set related

		/// <summary>
		/// ClassStyleSet override.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The field is static, so the style set is built once and shared by every
				// RootShape; a change to it shows on all of them.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		#endregion

		#region ShapeField handling

		/// <summary>
		/// Return the shape fields for this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// Created once for the class and shared by all RootShapes.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		#endregion

		#region Decorator handling

		/// <summary>
		/// Event handler for initialization of decorators.
		/// At application startup, trigger attachment of parent shape reference events to decorators.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Return the child shapes of this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Created once per class, on the first read from any RootShape.
					decorators = CreateDecorators();

					// Notify owners of attachment event possibility that decorators are ready 
					global::System.EventHandler decoratorsInitialized = DecoratorsInitialized;
					// The handler was copied to a local first, so one removed between the check
					// and the call cannot leave a null to invoke. The event fires only once, with
					// the first RootShape that read Decorators as sender; handlers added later
					// never see it.
					if (decoratorsInitialized != null)
					{
						decoratorsInitialized(this, global::System.EventArgs.Empty);
					}

					// Decorators cannot perform operations which require attachment to parent
					// shapes until after their attachment processing event has been fired.
				}
				return decorators;
			}
		}

		/// <summary>
		/// Return the decorator with the given name for this shape.
		/// </summary>
		/// <param name="decoratorName">name of the decorator to find</param>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindRootShapeDecorator(string decoratorName)
		{
			// Null until some RootShape has read Decorators, since nothing else fills the static
			// list.
			return (decorators == null ? null : global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName));
		}

		#endregion

		/// <summary>
		/// Fixup the shape, after deserialization, merging, etc.
		/// This allows decorators to be configured for their host shapes.
		/// </summary>
		public override void OnInitialize()
		{
			// The base runs first. The loop then reads Decorators, which creates the shared list
			// if no RootShape has done so yet.
			base.OnInitialize();
			// Ensure that host shapes are properly configured during a load or merge, where decorators were configured after shape creation
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Accessor for the default size of the shape
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Width and height in diagram units; they are equal, so the bounds are square.
				// LeafShape uses the same size.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(0.35, 0.35);
			}
		}

		#region Resource initialization for non-run-time behaviors

		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings fillBrushSettings;
			fillBrushSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			// FromArgb takes alpha, red, green and blue, and alpha 255 makes the fill opaque.
			// LeafShape uses the same values with red and green swapped, which with the decoration
			// text is what tells the two apart.
			fillBrushSettings.Color = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			// Only the background brush is overridden; other brushes keep what
			// base.InitializeResources set.
			classStyleSet.OverrideBrush(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ShapeBackground, fillBrushSettings);
		}

		#endregion


		/// <summary>
		/// Accessor for the shape geometry (round circle for RootShape)
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeGeometry ShapeGeometry
		{
			get
			{
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeGeometries.Circle;
			}
		}

		/// <summary>
		/// Associate a child shape field with its parent.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// "RootDecoration" is also the name InitializeDecorators looks up. Renaming one
			// without the other leaves the decorator without its field.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField rootDecorationShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("RootDecoration");
			// The shown text comes from the domain model resources.
			rootDecorationShapeField.DefaultText = global::QUARALIO.binarytree_language.binarytree_languageDomainModel.SingletonResourceManager.GetString("RootShapeRootDecorationDefaultText");
			rootDecorationShapeField.DefaultFocusable = true;
			rootDecorationShapeField.DefaultAutoSize = true;
			// At least one line high and one character wide, so the field keeps room even when its
			// text is empty.
			rootDecorationShapeField.AnchoringBehavior.MinimumHeightInLines = 1;
			rootDecorationShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Hidden from accessibility tools.
			rootDecorationShapeField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(rootDecorationShapeField);
		}

		/// <summary>
		/// Initialize decorators.
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField correspondingField;
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator RootDecorationDecorator;
			correspondingField = global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "RootDecoration");
			// Centered on the shape, and PointD.Empty gives no offset.
			RootDecorationDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(correspondingField, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(RootDecorationDecorator);
		}

		#region Bounds fixup for auto bounding sizes

		/// <summary>
		/// Override point to fixup the bounding size of a shape after all shape fields
		/// with AutoSizingBehavior setting of Size or AutoSizingBehavior.SizeAndPosition
		/// have been fixed up.
		/// </summary>
		/// <param name="fixupState">State of the fixup.</param>
		/// <param name="iteration">Iteration number of the fixup. The first fixup
		/// operation is 0.</param>
		/// <param name="createdDuringViewFixup">true if this object was created during a
		/// serialization fixup operation.</param>
		/// <remarks>If a shape field's AutoSizingBehavior is BoundingSize, call AdjustShapeToFitFields
		/// after fixup is complete. If a BoundingSize or SizeAndPosition shape field is used and
		/// you want to alter the shape bounding size without adjusting it to fit shape fields,
		/// perform your fixup on the first iteration so that it can be overridden.</remarks>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Runs on the first iteration only, so later iterations can still override the bounds,
			// as the remarks above describe.
			if (iteration == 0)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						// Each decorator that needs a host repositions the host shape it belongs
						// to.
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		#endregion

	}

	#endregion

	#region LeafShape class

	/// <summary>
	/// LeafShape is used for displaying LeafNode elements in a diagram.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("QUARALIO.binarytree_language.LeafShape.DisplayName", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("QUARALIO.binarytree_language.LeafShape.Description", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("d0820bf8-441f-42da-bb50-e463cf917618")]
	public class LeafShape : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{

		#region Constructor, domain class Id

		/// <summary>
		/// LeafShape domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xd0820bf8, 0x441f, 0x42da, 0xbb, 0x50, 0xe4, 0x63, 0xcf, 0x91, 0x76, 0x18);


		/// <summary>
		/// LeafShape Constructor
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public LeafShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// LeafShape Constructor
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public LeafShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Static fields and constructor

		///<summary>
		/// Style set for LeafShape.
		///</summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		///  ShapeFields for LeafShape.
		///</summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// Decorators for LeafShape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		
		#endregion

		#region Style set related

		/// <summary>
		/// ClassStyleSet override.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// Static, so the style set is built once and shared by every LeafShape.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		#endregion

		#region ShapeField handling

		/// <summary>
		/// Return the shape fields for this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// Created once for the class and shared by all LeafShapes.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		#endregion

		#region Decorator handling

		/// <summary>
		/// Event handler for initialization of decorators.
		/// At application startup, trigger attachment of parent shape reference events to decorators.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Return the child shapes of this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Created once per class, on the first read from any LeafShape.
					decorators = CreateDecorators();

					// Notify owners of attachment event possibility that decorators are ready 
					global::System.EventHandler decoratorsInitialized = DecoratorsInitialized;
					// The local copy guards against a handler removed between the check and the
					// call. The event fires only once, with the first LeafShape that read
					// Decorators as sender.
					if (decoratorsInitialized != null)
					{
						decoratorsInitialized(this, global::System.EventArgs.Empty);
					}

					// Decorators cannot perform operations which require attachment to parent
					// shapes until after their attachment processing event has been fired.
				}
				return decorators;
			}
		}

		/// <summary>
		/// Return the decorator with the given name for this shape.
		/// </summary>
		/// <param name="decoratorName">name of the decorator to find</param>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindLeafShapeDecorator(string decoratorName)
		{
			// Null until some LeafShape has read Decorators.
			return (decorators == null ? null : global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName));
		}

		#endregion

		/// <summary>
		/// Fixup the shape, after deserialization, merging, etc.
		/// This allows decorators to be configured for their host shapes.
		/// </summary>
		public override void OnInitialize()
		{
			// The base runs first. Reading Decorators in the loop creates the shared list if
			// needed.
			base.OnInitialize();
			// Ensure that host shapes are properly configured during a load or merge, where decorators were configured after shape creation
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Accessor for the default size of the shape
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Same square size as RootShape.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(0.35, 0.35);
			}
		}

		#region Resource initialization for non-run-time behaviors

		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings fillBrushSettings;
			fillBrushSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			// Alpha 255 makes the fill opaque. Red 192, green 255, blue 192 is RootShape's fill
			// with red and green swapped.
			fillBrushSettings.Color = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			// Only the background brush is overridden.
			classStyleSet.OverrideBrush(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramBrushes.ShapeBackground, fillBrushSettings);
		}

		#endregion


		/// <summary>
		/// Accessor for the shape geometry (round circle for LeafShape)
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeGeometry ShapeGeometry
		{
			get
			{
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeGeometries.Circle;
			}
		}

		/// <summary>
		/// Associate a child shape field with its parent.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// "LeafDecoration" must match the name InitializeDecorators looks up, or the decorator
			// gets no field.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField leafDecorationShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("LeafDecoration");
			leafDecorationShapeField.DefaultText = global::QUARALIO.binarytree_language.binarytree_languageDomainModel.SingletonResourceManager.GetString("LeafShapeLeafDecorationDefaultText");
			leafDecorationShapeField.DefaultFocusable = true;
			leafDecorationShapeField.DefaultAutoSize = true;
			// At least one line and one character, so the field keeps room when its text is empty.
			leafDecorationShapeField.AnchoringBehavior.MinimumHeightInLines = 1;
			leafDecorationShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Hidden from accessibility tools.
			leafDecorationShapeField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			shapeFields.Add(leafDecorationShapeField);
		}

		/// <summary>
		/// Initialize decorators.
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField correspondingField;
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator LeafDecorationDecorator;
			correspondingField = global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "LeafDecoration");
			// Centered on the shape with no offset.
			LeafDecorationDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(correspondingField, global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(LeafDecorationDecorator);
		}

		#region Bounds fixup for auto bounding sizes

		/// <summary>
		/// Override point to fixup the bounding size of a shape after all shape fields
		/// with AutoSizingBehavior setting of Size or AutoSizingBehavior.SizeAndPosition
		/// have been fixed up.
		/// </summary>
		/// <param name="fixupState">State of the fixup.</param>
		/// <param name="iteration">Iteration number of the fixup. The first fixup
		/// operation is 0.</param>
		/// <param name="createdDuringViewFixup">true if this object was created during a
		/// serialization fixup operation.</param>
		/// <remarks>If a shape field's AutoSizingBehavior is BoundingSize, call AdjustShapeToFitFields
		/// after fixup is complete. If a BoundingSize or SizeAndPosition shape field is used and
		/// you want to alter the shape bounding size without adjusting it to fit shape fields,
		/// perform your fixup on the first iteration so that it can be overridden.</remarks>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// First iteration only, so later iterations can still override the bounds.
			if (iteration == 0)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		#endregion

	}

	#endregion

}
