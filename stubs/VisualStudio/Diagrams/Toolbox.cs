// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;

namespace Microsoft.VisualStudio.Modeling.Design
{
	// A toolbox item of a modeling language: a prototype to drop (none for a connect tool) and its filters.
	public class ModelingToolboxItem : ToolboxItem
	{
		public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName,
			string f1Keyword, string tooltip, ElementGroupPrototype prototype, ToolboxItemFilterAttribute[] filter)
		{
			Prototype = prototype;
			DisplayName = displayName;
			Description = tooltip;
			Bitmap = bitmap;
			Filter = filter;
		}

		public ElementGroupPrototype Prototype { get; private set; }
	}

	public static class ImageHelper
	{
		// A resource image, kept as an Image or as the bytes of an image file.
		public static Image GetImage(object imageObject)
		{
			byte[] bytes = imageObject as byte[];
			return bytes != null ? Image.FromStream(new MemoryStream(bytes)) : imageObject as Image;
		}
	}
}
