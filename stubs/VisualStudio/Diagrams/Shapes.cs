// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	// An element that shows another (its subject) on a diagram.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b001")]
	public abstract partial class PresentationElement : ModelElement
	{
		protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

		public ModelElement Subject
		{
			get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
			set { DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, value); }
		}

		public ModelElement ModelElement { get { return Subject; } }
	}

	// A shape has bounds in diagram coordinates (inches); it is not drawn.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b002")]
	public abstract partial class ShapeElement : PresentationElement
	{
		private static readonly IList<ShapeField> noFields = new ShapeField[0];
		private static readonly IList<Decorator> noDecorators = new Decorator[0];

		protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments)
		{
			InitializeInstanceResources();
			OnInitialize();
		}

		public RectangleD AbsoluteBounds { get; set; }

		public ShapeElement ParentShape
		{
			get { return (ShapeElement)DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId); }
		}

		public LinkedElementCollection<ShapeElement> NestedChildShapes
		{
			get { return new LinkedElementCollection<ShapeElement>(this, ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId); }
		}

		public Diagram Diagram
		{
			get { return this as Diagram ?? (ParentShape != null ? ParentShape.Diagram : null); }
		}

		public virtual SizeD DefaultSize { get { return new SizeD(1, 1); } }
		public virtual ShapeGeometry ShapeGeometry { get { return ShapeGeometries.Rectangle; } }
		public virtual IList<ShapeField> ShapeFields { get { return noFields; } }
		public virtual IList<Decorator> Decorators { get { return noDecorators; } }
		protected virtual StyleSet ClassStyleSet { get { return null; } }

		protected StyleSet CreateClassStyleSet()
		{
			StyleSet styleSet = new StyleSet();
			InitializeResources(styleSet);
			return styleSet;
		}

		protected IList<ShapeField> CreateShapeFields()
		{
			List<ShapeField> fields = new List<ShapeField>();
			InitializeShapeFields(fields);
			return fields;
		}

		protected IList<Decorator> CreateDecorators()
		{
			List<Decorator> decorators = new List<Decorator>();
			InitializeDecorators(ShapeFields, decorators);
			return decorators;
		}

		protected virtual void InitializeResources(StyleSet classStyleSet) { }
		protected virtual void InitializeInstanceResources() { }
		protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields) { }
		protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) { }
		public virtual void OnInitialize() { }

		// A shape placed without a size gets its default size.
		public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			if (AbsoluteBounds.Size.IsEmpty) AbsoluteBounds = new RectangleD(AbsoluteBounds.Location, DefaultSize);
		}

		public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string fieldName)
		{
			return shapeFields.FirstOrDefault(f => f.Name == fieldName);
		}

		public static Decorator FindDecorator(IList<Decorator> decorators, string decoratorName)
		{
			return decorators.FirstOrDefault(d => d.Field != null && d.Field.Name == decoratorName);
		}
	}

	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b003")]
	public abstract partial class NodeShape : ShapeElement
	{
		protected NodeShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
	}

	// A connector: a line from one node shape to another.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b004")]
	public abstract partial class LinkShape : ShapeElement
	{
		protected LinkShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }

		public NodeShape FromShape
		{
			get { return (NodeShape)DomainRoleInfo.GetLinkedElement(this, LinkConnectsFromNode.LinkDomainRoleId); }
			set { DomainRoleInfo.SetLinkedElement(this, LinkConnectsFromNode.LinkDomainRoleId, value); }
		}

		public NodeShape ToShape
		{
			get { return (NodeShape)DomainRoleInfo.GetLinkedElement(this, LinkConnectsToNode.LinkDomainRoleId); }
			set { DomainRoleInfo.SetLinkedElement(this, LinkConnectsToNode.LinkDomainRoleId, value); }
		}

		protected virtual GraphObject.VGRoutingStyle DefaultRoutingStyle { get { return GraphObject.VGRoutingStyle.VGRouteStraight; } }

		protected void SetDecorators(LinkDecorator fromDecorator, LinkDecorator toDecorator, bool fixedDecorators)
		{
		}
	}

	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b005")]
	public abstract partial class BinaryLinkShape : LinkShape
	{
		protected BinaryLinkShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
	}

	// Kinds of shape that a connect action sees through to their parents; this language has none.
	public abstract class Compartment : ShapeElement
	{
		protected Compartment(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
	}

	public abstract class SwimlaneShape : NodeShape
	{
		protected SwimlaneShape(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
		public bool ForwardDragDropToParent { get; set; }
	}

	// The diagram: the top shape, whose subject is the model's root and whose nested shapes show its elements.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b006")]
	public abstract partial class Diagram : NodeShape
	{
		private const double Margin = 0.25;
		private const double Columns = 6;

		protected Diagram(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments)
		{
			AbsoluteBounds = new RectangleD(0, 0, 11, 8.5);
		}

		// The view showing this diagram, set when a DiagramView is given the diagram.
		public DiagramView ActiveDiagramView { get; internal set; }

		// Called when the mouse enters a view of this diagram: the place to choose the view's mouse action.
		public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs) { }

		// The shape on this diagram that shows element, or null.
		public ShapeElement FindShape(ModelElement element)
		{
			return PresentationViewsSubject.GetPresentation(element).OfType<ShapeElement>().FirstOrDefault(s => s.Diagram == this);
		}

		public void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo)
		{
			ShapeElement hit = NestedChildShapes.OfType<NodeShape>().LastOrDefault(s => s.AbsoluteBounds.Contains(point));
			hitTestInfo.HitDiagramItem = new DiagramItem(hit ?? (ShapeElement)this);
		}

		// Shows subject by shape, nested in the diagram, at the first free place of a grid.
		public void AddNodeShape(NodeShape shape, ModelElement subject)
		{
			shape.Subject = subject;
			NestedChildShapes.Add(shape);
			SizeD size = shape.DefaultSize;
			List<RectangleD> taken = NestedChildShapes.OfType<NodeShape>().Where(s => s != shape).Select(s => s.AbsoluteBounds).ToList();
			for (int cell = 0; ; cell++)
			{
				RectangleD place = new RectangleD(Margin + (cell % Columns) * (size.Width + Margin), Margin + Math.Floor(cell / Columns) * (size.Height + Margin), size.Width, size.Height);
				if (taken.Any(r => r.IntersectsWith(place))) continue;
				shape.AbsoluteBounds = place;
				break;
			}
			shape.OnBoundsFixup(BoundsFixupState.ViewFixup, 0, true);
		}

		// Shows the link subject by connector, from one node shape to another.
		public void AddLinkShape(LinkShape connector, ElementLink subject, NodeShape fromShape, NodeShape toShape)
		{
			connector.Subject = subject;
			NestedChildShapes.Add(connector);
			connector.FromShape = fromShape;
			connector.ToShape = toShape;
		}

		// A drop of an element group prototype (a toolbox item's) at point: merged into the diagram's subject,
		// whose rules show the new elements; their shapes move to point and become the view's selection.
		public bool Drop(ElementGroupPrototype prototype, PointD point)
		{
			ElementOperations operations = new ElementOperations(Store, Partition);
			if (Subject == null || !operations.CanMerge(Subject, prototype)) return false;
			ElementGroup group;
			using (Transaction transaction = Store.TransactionManager.BeginTransaction("Drop"))
			{
				group = operations.Merge(Subject, prototype);
				transaction.Commit();
			}
			List<ShapeElement> shapes = group.RootElements.Select(FindShape).Where(s => s != null).ToList();
			foreach (ShapeElement shape in shapes)
			{
				shape.AbsoluteBounds = new RectangleD(point, shape.AbsoluteBounds.Size);
			}
			if (ActiveDiagramView != null) ActiveDiagramView.Selection = shapes;
			return true;
		}
	}
}
