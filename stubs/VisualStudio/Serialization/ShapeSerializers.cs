// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Linq;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	// Reads and writes what a language's shape serializers leave to their base: a shape's bounds (attribute absoluteBounds),
	// its subject (a moniker element of the subject's serializer), a connector's ends (<nodes> with the two shapes' monikers)
	// and the nested shapes (<nestedChildShapes>). References are resolved with the other monikers once the file is read;
	// a connector's subject is the link between its ends' subjects.
	public abstract class ShapeElementSerializer : DomainClassXmlSerializer
	{
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			string bounds = reader.GetAttribute("absoluteBounds");
			if (bounds == null) return;
			try
			{
				((ShapeElement)element).AbsoluteBounds = RectangleD.Parse(bounds);
			}
			catch (FormatException)
			{
				Warn(serializationContext, reader, "The bounds '" + bounds + "' are not four numbers: they are ignored.");
			}
		}

		// Reads the known child elements; stops at one it does not know.
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ShapeElement shape = (ShapeElement)element;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				if (reader.LocalName == "nestedChildShapes") ReadNestedChildShapes(serializationContext, shape, reader);
				else if (reader.LocalName == "nodes" && shape is LinkShape) ReadEnds(serializationContext, (LinkShape)shape, reader);
				else
				{
					Moniker subject = ReadReference(serializationContext, reader, shape.Store);
					if (subject == null) return;
					subject.WhenResolved(s => shape.Subject = s);
					SerializationUtilities.Skip(reader);
				}
			}
		}

		private static void ReadNestedChildShapes(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			SerializationUtilities.SkipToFirstChild(reader);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				Guid classId = serializationContext.Directory.FindDomainClassId(reader.LocalName, false);
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classId);
				ShapeElement child = serializer == null ? null : serializer.TryCreateInstance(serializationContext, reader, shape.Partition) as ShapeElement;
				if (child == null)
				{
					Warn(serializationContext, reader, "Unexpected XML element '" + reader.LocalName + "': it is skipped.");
					SerializationUtilities.Skip(reader);
					continue;
				}
				shape.NestedChildShapes.Add(child);
				serializer.Read(serializationContext, child, reader);
			}
			SerializationUtilities.Skip(reader);
		}

		private static void ReadEnds(SerializationContext serializationContext, LinkShape connector, XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			SerializationUtilities.SkipToFirstChild(reader);
			bool from = true;
			while (!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				Moniker end = ReadReference(serializationContext, reader, connector.Store);
				if (end != null)
				{
					bool isFrom = from;
					from = false;
					end.ResolveLast = true;
					end.WhenResolved(s =>
					{
						if (isFrom) connector.FromShape = s as NodeShape; else connector.ToShape = s as NodeShape;
						AttachLinkSubject(connector);
					});
				}
				SerializationUtilities.Skip(reader);
			}
			SerializationUtilities.Skip(reader);
		}

		// A connector shows the link from its from-shape's subject to its to-shape's that no other connector shows.
		private static void AttachLinkSubject(LinkShape connector)
		{
			if (connector.FromShape == null || connector.ToShape == null || connector.Subject != null) return;
			ModelElement from = connector.FromShape.Subject, to = connector.ToShape.Subject;
			if (from == null || to == null) return;
			connector.Subject = DomainRoleInfo.GetAllElementLinks(from).FirstOrDefault(l => l.LinkedElements.Count == 2 && l.LinkedElements[0] == from
				&& l.LinkedElements[1] == to && !PresentationViewsSubject.GetPresentation(l).Any());
		}

		// A reference written as <monikerTag monikerAttribute="qualified name"/> by the serializer of the referenced class.
		private static Moniker ReadReference(SerializationContext serializationContext, XmlReader reader, Store store)
		{
			Guid classId = serializationContext.Directory.FindDomainClassId(reader.LocalName, true);
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classId);
			string name = serializer == null ? null : reader.GetAttribute(serializer.MonikerAttributeName);
			if (string.IsNullOrEmpty(name)) return null;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			return new Moniker(new MonikerKey(name, Guid.Empty, classId, store), store)
			{
				Location = serializationContext.Location,
				Line = lineInfo != null ? lineInfo.LineNumber : 0,
				Column = lineInfo != null ? lineInfo.LinePosition : 0,
			};
		}

		private static void Warn(SerializationContext serializationContext, XmlReader reader, string message)
		{
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Warning, message, serializationContext.Location,
				lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
		}

		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Only a node shape gets attributes in this stub, so a connector's route is neither
			// written nor read; the Modeling SDK keeps a connector's route in attributes such as
			// edgePoints, fixedFrom and fixedTo.
			if (element is NodeShape) writer.WriteAttributeString("absoluteBounds", ((ShapeElement)element).AbsoluteBounds.ToString());
		}

		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			ShapeElement shape = (ShapeElement)element;
			if (shape.Subject != null) WriteReference(serializationContext, shape.Subject, writer);
			LinkShape connector = shape as LinkShape;
			if (connector != null)
			{
				writer.WriteStartElement("nodes");
				if (connector.FromShape != null) WriteReference(serializationContext, connector.FromShape, writer);
				if (connector.ToShape != null) WriteReference(serializationContext, connector.ToShape, writer);
				writer.WriteEndElement();
			}
			if (shape.NestedChildShapes.Count == 0) return;
			writer.WriteStartElement("nestedChildShapes");
			foreach (ShapeElement child in shape.NestedChildShapes)
			{
				if (serializationContext.Result.Failed) break;
				serializationContext.Directory.GetSerializer(child.GetDomainClass().Id).Write(serializationContext, child, writer);
			}
			writer.WriteEndElement();
		}

		private static void WriteReference(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(element.GetDomainClass().Id);
			if (serializer == null || string.IsNullOrEmpty(serializer.MonikerTagName)) return;
			writer.WriteStartElement(serializer.MonikerTagName);
			writer.WriteAttributeString(serializer.MonikerAttributeName, serializer.CalculateQualifiedName(serializationContext.Directory, element));
			writer.WriteEndElement();
		}
	}

	public abstract class NodeShapeSerializer : ShapeElementSerializer { }

	public abstract class BinaryLinkShapeSerializer : ShapeElementSerializer { }

	public abstract class DiagramSerializer : NodeShapeSerializer { }
}
