namespace QUARALIO.binarytree_language {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using GraphObject = Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

	/// <summary>
	/// Link shape drawn between nodes on the diagram. The style set, shape fields and decorators
	/// below are static, so they are built once for the type and shared by every NodesConnector
	/// instance.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("62c73932-7dee-4dd1-b9ea-a6a969031884")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("QUARALIO.binarytree_language.NodesConnector.DisplayName", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("QUARALIO.binarytree_language.NodesConnector.Description", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	public class NodesConnector : global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape
	{
		#region Fields
		/// <summary>
		/// These lists are created lazily on first access and then reused by all instances.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		private static global::System.EventHandler decoratorsInitialized;
		/// <summary>
		/// DomainClass id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x62c73932,0x7dee,0x4dd1,0xb9,0xea,0xa6,0xa9,0x69,0x03,0x18,0x84);
		#endregion

		#region Properties
		#region Style set overrides
		/// <summary>
		/// Returns the default class style set.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// Only the first access builds the style set. Later accesses, from any instance,
				// return that same object.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion

		#region Shape field and decorator accessors and overrides
		/// <summary>
		/// Returns the shape fields for this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// Built from the base definition once, and then shared.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		/// <summary>Raised once the NodesConnector decorators have been created</summary>
		public static event global::System.EventHandler DecoratorsInitialized
		{
			// Synchronized on a static accessor locks on the type, so adding and removing handlers
			// are serialized against each other.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				decoratorsInitialized += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				decoratorsInitialized -= value;
			}
		}
		
		/// <summary>
		/// Returns the shape field decorators for this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if(decorators == null)
				{
					decorators = base.CreateDecorators();
					// The event fires only on the first read of Decorators in the process. A
					// handler added after that point never receives it.
					if(decoratorsInitialized != null)
						decoratorsInitialized(this, global::System.EventArgs.Empty);
				}
				return decorators;
			}
		}
		/// <summary>
		/// Find a NodesConnector decorator by name.
		/// </summary>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindNodesConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because the shared list does
			// not exist before then.
			if (decorators == null) return null;
			return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion
		
		#region Resources overrides
		/// <summary>
		/// Initialize class style set resources.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Override ConnectionLineDecorator pen.
			PenSettings connectionLineDecoratorPen = new PenSettings();
			connectionLineDecoratorPen.Color = Color.FromArgb(255, 113, 111, 110);
			// The decorator pen is overridden here with the grey colour only.
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, connectionLineDecoratorPen);
			// Override of ConnectionLine pen.
			connectionLineDecoratorPen.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, connectionLineDecoratorPen);
			// Override ConnectionLineDecorator brush.
			BrushSettings connectionLineDecoratorBrush = new BrushSettings();
			connectionLineDecoratorBrush.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, connectionLineDecoratorBrush);
			// Override ShapeText brush.
			BrushSettings shapeTextBrush = new BrushSettings();
			// Text on the link is drawn in gray instead of the default text brush.
			shapeTextBrush.Color = Color.FromKnownColor(KnownColor.Gray);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeText, shapeTextBrush);
		}
		/// <summary>
		/// Initialize instance style set resources.
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();
			// Setup ShowArrow decorator settings.
			base.SetDecorators(null, global::Microsoft.VisualStudio.Modeling.Diagrams.LinkDecorator.DecoratorEmptyArrow, false);
		}
		#endregion
		
		#region Diagram overrides
		/// <summary>
		/// Returns the default routing style for the shape.
		/// </summary>
		[CLSCompliant(false)]
		protected override GraphObject.VGRoutingStyle DefaultRoutingStyle
		{
			// Links are drawn as straight lines rather than routed around shapes.
			get { return GraphObject.VGRoutingStyle.VGRouteStraight; }
		}
		#endregion
		#endregion
		
		#region Constructors
		/// <summary>
		/// NodesConnector Constructor.
		/// </summary>
		/// <param name="store">Store in which this element has to be created.</param>
		/// <param name="propertyAssignments">Initial property assignment for Id property.</param>
		public NodesConnector(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store!=null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		/// <summary>
		/// NodesConnector Constructor.
		/// </summary>
		/// <param name="partition">Partition where this element has to be created.</param>
		/// <param name="propertyAssignments">Initial property assignment for Id property.</param>
		public NodesConnector(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
	}
}
