// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	// A view of a diagram, with the toolbox item selected while it is active and its selected shapes.
	public class DiagramView
	{
		private Diagram diagram;

		public DiagramView()
		{
			DiagramClientView = new DiagramClientView(this);
			Selection = new List<ShapeElement>();
		}

		public DiagramClientView DiagramClientView { get; private set; }
		public ToolboxItem SelectedToolboxItem { get; set; }
		public IList<ShapeElement> Selection { get; set; }

		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				diagram = value;
				if (diagram != null) diagram.ActiveDiagramView = this;
			}
		}
	}

	// The surface of a view, where the mouse acts: the host sends it the mouse's moves as Windows would.
	public class DiagramClientView
	{
		internal DiagramClientView(DiagramView view)
		{
			DiagramView = view;
		}

		public DiagramView DiagramView { get; private set; }
		public Diagram Diagram { get { return DiagramView.Diagram; } }
		public MouseAction ActiveMouseAction { get; set; }
		// What the active mouse action shows at the last point the mouse moved to (null: the default cursor).
		public Cursor Cursor { get; private set; }

		public void MouseEnter(PointD point)
		{
			Diagram.OnViewMouseEnter(new DiagramPointEventArgs(point, this));
		}

		public void MouseDown(PointD point)
		{
			if (ActiveMouseAction != null) ActiveMouseAction.OnMouseDown(this, point);
		}

		public void MouseMove(PointD point)
		{
			Cursor = ActiveMouseAction != null ? ActiveMouseAction.GetCursor(Cursor, this, point) : null;
		}

		public void MouseUp(PointD point)
		{
			if (ActiveMouseAction != null) ActiveMouseAction.OnMouseUp(this, point);
		}
	}

	public class DiagramPointEventArgs : System.EventArgs
	{
		public DiagramPointEventArgs(PointD mousePosition, DiagramClientView diagramClientView)
		{
			DiagramClientView = diagramClientView;
		}

		public DiagramClientView DiagramClientView { get; private set; }
	}

	public class DiagramItem
	{
		public DiagramItem(ShapeElement shape) { Shape = shape; }
		public ShapeElement Shape { get; private set; }
	}

	public class DiagramHitTestInfo
	{
		public DiagramHitTestInfo(DiagramClientView diagramClientView) { }
		public DiagramItem HitDiagramItem { get; set; }
	}

	public class PaintFeedbackArgs
	{
	}

	// What the mouse does on a diagram while a tool is selected.
	public abstract class MouseAction
	{
		protected MouseAction(Diagram diagram) { Diagram = diagram; }

		public Diagram Diagram { get; private set; }

		public virtual Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition) { return currentCursor; }
		protected internal virtual void OnMouseDown(DiagramClientView diagramClientView, PointD mousePosition) { }
		protected internal virtual void OnMouseUp(DiagramClientView diagramClientView, PointD mousePosition) { }

		protected ShapeElement HitShape(DiagramClientView diagramClientView, PointD point)
		{
			DiagramHitTestInfo hitInfo = new DiagramHitTestInfo(diagramClientView);
			Diagram.DoHitTest(point, hitInfo);
			return hitInfo.HitDiagramItem.Shape;
		}
	}

	// A drag from one shape to another that connects them, by the first connection type that accepts the pair.
	public abstract class ConnectAction : MouseAction
	{
		protected ConnectAction(Diagram diagram, bool standardCursors) : base(diagram) { }

		public ShapeElement MouseDownHitShape { get; private set; }

		protected abstract ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement);

		private ConnectionType Accepting(ShapeElement source, ShapeElement target)
		{
			foreach (ConnectionType type in GetConnectionTypes(source, target))
			{
				string warning = string.Empty;
				if (type.IsValidSourceAndTarget(source, target) && type.CanCreateConnection(source, target, ref warning)) return type;
			}
			return null;
		}

		// The "no" cursor over a shape where the drag can't start or end.
		public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
			ShapeElement underMouse = HitShape(diagramClientView, mousePosition);
			ConnectionType type = MouseDownHitShape == null ? Accepting(underMouse, null) : Accepting(MouseDownHitShape, underMouse);
			return type != null ? Cursors.Cross : Cursors.No;
		}

		protected internal override void OnMouseDown(DiagramClientView diagramClientView, PointD mousePosition)
		{
			MouseDownHitShape = HitShape(diagramClientView, mousePosition);
		}

		protected internal override void OnMouseUp(DiagramClientView diagramClientView, PointD mousePosition)
		{
			ShapeElement source = MouseDownHitShape;
			MouseDownHitShape = null;
			if (source == null) return;
			ShapeElement target = HitShape(diagramClientView, mousePosition);
			ConnectionType type = Accepting(source, target);
			if (type == null) return;
			using (Transaction transaction = Diagram.Store.TransactionManager.BeginTransaction("Connect"))
			{
				type.CreateConnection(source, target, new PaintFeedbackArgs());
				transaction.Commit();
			}
		}
	}

	public abstract class ConnectionType
	{
		public abstract bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning);
		public abstract bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement);
		public abstract void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs);
	}
}
