// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	// Styles are kept, not drawn.
	public class StyleSetResourceId
	{
		public StyleSetResourceId(string name) { }
	}

	public static class DiagramPens
	{
		public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId("ShapeOutline");
		public static readonly StyleSetResourceId ConnectionLine = new StyleSetResourceId("ConnectionLine");
		public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId("ConnectionLineDecorator");
	}

	public static class DiagramBrushes
	{
		public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId("ShapeBackground");
		public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId("ShapeText");
		public static readonly StyleSetResourceId ConnectionLineDecorator = new StyleSetResourceId("ConnectionLineDecorator");
	}

	public class PenSettings
	{
		public Color Color { get; set; }
		public float Width { get; set; }
	}

	public class BrushSettings
	{
		public Color Color { get; set; }
	}

	public class StyleSet
	{
		/// <summary>
		/// Empty here, so overridden pens and brushes are dropped; in the Modeling SDK they change
		/// how shapes of the class are drawn.
		/// </summary>
		public void OverridePen(StyleSetResourceId id, PenSettings settings) { }
		public void OverrideBrush(StyleSetResourceId id, BrushSettings settings) { }
	}

	public class AnchoringBehavior
	{
		public double MinimumHeightInLines { get; set; }
		public double MinimumWidthInCharacters { get; set; }
	}

	public class ShapeField
	{
		public ShapeField(string name)
		{
			Name = name;
			AnchoringBehavior = new AnchoringBehavior();
		}

		public string Name { get; private set; }
		public bool DefaultFocusable { get; set; }
		public AccessibleStates DefaultAccessibleState { get; set; }
		public AnchoringBehavior AnchoringBehavior { get; private set; }
	}

	public class TextField : ShapeField
	{
		public TextField(string name) : base(name) { }

		public string DefaultText { get; set; }
		public bool DefaultAutoSize { get; set; }
	}

	public enum ShapeDecoratorPosition { Center, West }

	public abstract class Decorator
	{
		protected Decorator(ShapeField field) { Field = field; }

		public ShapeField Field { get; private set; }

		// Decorators here are fields drawn on the shape itself, never shapes of their own.
		public virtual bool RequiresHost { get { return false; } }
		public virtual ShapeElement GetHostShape(ShapeElement parentShape) { return null; }
		public virtual void ConfigureHostShape(ShapeElement parentShape) { }
		public virtual void RepositionHostShape(ShapeElement hostShape) { }
	}

	public class ShapeDecorator : Decorator
	{
		/// <summary>
		/// Position and offset are ignored here; in the Modeling SDK they place the field on the
		/// shape.
		/// </summary>
		public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset) : base(field)
		{
		}
	}

	// The end marks of a connector.
	public class LinkDecorator
	{
		public static readonly LinkDecorator DecoratorEmptyArrow = new LinkDecorator("EmptyArrow");

		public LinkDecorator(string name) { }
	}
}
