// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Globalization;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	// Diagram coordinates are in inches.
	public struct PointD
	{
		public static readonly PointD Empty = new PointD();

		public PointD(double x, double y) : this()
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", X, Y); }
	}

	public struct SizeD
	{
		public SizeD(double width, double height) : this()
		{
			Width = width;
			Height = height;
		}

		public double Width { get; set; }
		public double Height { get; set; }
		public bool IsEmpty { get { return Width == 0 && Height == 0; } }
	}

	public struct RectangleD
	{
		public RectangleD(double x, double y, double width, double height) : this()
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public RectangleD(PointD location, SizeD size) : this(location.X, location.Y, size.Width, size.Height) { }

		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public double Right { get { return X + Width; } }
		public double Bottom { get { return Y + Height; } }
		public PointD Location { get { return new PointD(X, Y); } }
		public SizeD Size { get { return new SizeD(Width, Height); } }
		public PointD Center { get { return new PointD(X + Width / 2, Y + Height / 2); } }

		public bool Contains(PointD point) { return point.X >= X && point.X <= Right && point.Y >= Y && point.Y <= Bottom; }
		public bool IntersectsWith(RectangleD other) { return other.X < Right && X < other.Right && other.Y < Bottom && Y < other.Bottom; }

		// The form a .diagram file keeps bounds in: "x, y, width, height".
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", X, Y, Width, Height);
		}

		public static RectangleD Parse(string text)
		{
			string[] parts = text.Split(',');
			if (parts.Length != 4) throw new FormatException("Bounds need four numbers: " + text);
			Func<int, double> at = i => double.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
			return new RectangleD(at(0), at(1), at(2), at(3));
		}
	}

	public class ShapeGeometry
	{
		/// <summary>
		/// The name is dropped and the class holds nothing, so a geometry in this stub is only a
		/// marker, unlike the SDK's geometries, which draw and hit-test a shape's outline.
		/// </summary>
		public ShapeGeometry(string name) { }
	}

	public static class ShapeGeometries
	{
		public static readonly ShapeGeometry Rectangle = new ShapeGeometry("Rectangle");
		public static readonly ShapeGeometry Circle = new ShapeGeometry("Circle");
	}

	public enum BoundsFixupState { ViewFixup }
}

namespace Microsoft.VisualStudio.Modeling.Diagrams.GraphObject
{
	/// <summary>
	/// Only straight routing exists in this stub, while the SDK's enumeration also offers other
	/// routing styles.
	/// </summary>
	public enum VGRoutingStyle { VGRouteStraight }
}
