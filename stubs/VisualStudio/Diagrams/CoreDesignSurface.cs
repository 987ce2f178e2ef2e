// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	// The domain model of diagrams and shapes; stores that show a language load it beside the language's model.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b000")]
	public class CoreDesignSurfaceDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b000");

		public CoreDesignSurfaceDomainModel(Store store) : base(store, DomainModelId) { }

		/// <summary>
		/// This stub lists only these shape and link types; the SDK's core design surface model
		/// also has others, such as compartment and image shapes.
		/// </summary>
		protected override Type[] GetGeneratedDomainModelTypes()
		{
			return new[]
			{
				typeof(PresentationElement), typeof(ShapeElement), typeof(NodeShape), typeof(LinkShape), typeof(BinaryLinkShape), typeof(Diagram),
				typeof(PresentationViewsSubject), typeof(ParentShapeContainsNestedChildShapes), typeof(LinkConnectsFromNode), typeof(LinkConnectsToNode),
			};
		}

		public override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			return (ElementLink)Activator.CreateInstance(elementLinkType, partition, roleAssignments, propertyAssignments);
		}

		public override IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			return type == ClosureType.DeleteClosure ? (IElementVisitorFilter)new CoreDesignSurfaceDeleteClosure() : new CoreDesignSurfaceCopyClosure();
		}
	}

	// Deleting a subject deletes the shapes that show it; deleting a node shape deletes its connectors.
	public class CoreDesignSurfaceDeleteClosure : IElementVisitorFilter
	{
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return VisitorFilterResult.Yes;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			Guid role = targetDomainRole.Id;
			return role == PresentationViewsSubject.PresentationDomainRoleId || role == LinkConnectsFromNode.LinkDomainRoleId || role == LinkConnectsToNode.LinkDomainRoleId
				? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}
	}

	// Copying a shape takes its subject and its nested shapes along.
	public class CoreDesignSurfaceCopyClosure : IElementVisitorFilter
	{
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			Guid role = sourceRoleInfo.Id;
			return role == PresentationViewsSubject.PresentationDomainRoleId || role == ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId
				? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}

		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			Guid role = targetDomainRole.Id;
			return role == PresentationViewsSubject.SubjectDomainRoleId || role == ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId
				? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
		}
	}

	// A presentation element shows its subject.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b010")]
	[DomainRelationship]
	public sealed partial class PresentationViewsSubject : ElementLink
	{
		public static readonly Guid SubjectDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b011");
		public static readonly Guid PresentationDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b012");

		public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments) { }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b011")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "Presentation", Multiplicity = Multiplicity.ZeroMany)]
		public ModelElement Subject { get { return DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId); } }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b012")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", Multiplicity = Multiplicity.ZeroOne)]
		public PresentationElement Presentation { get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); } }

		public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
		{
			return new LinkedElementCollection<PresentationElement>(element, SubjectDomainRoleId);
		}
	}

	// Shapes nest in their parent shape (node shapes and connectors in the diagram).
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b020")]
	[DomainRelationship(IsEmbedding = true)]
	public sealed partial class ParentShapeContainsNestedChildShapes : ElementLink
	{
		public static readonly Guid ParentShapeDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b021");
		public static readonly Guid NestedChildShapesDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b022");

		public ParentShapeContainsNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments) { }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b021")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "NestedChildShapes", Multiplicity = Multiplicity.ZeroMany)]
		public ShapeElement ParentShape { get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId); } }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b022")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", Multiplicity = Multiplicity.ZeroOne)]
		public ShapeElement NestedChildShapes { get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, NestedChildShapesDomainRoleId); } }
	}

	// A connector starts at its from-shape.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b030")]
	[DomainRelationship]
	public sealed partial class LinkConnectsFromNode : ElementLink
	{
		public static readonly Guid LinkDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b031");
		public static readonly Guid NodeDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b032");

		public LinkConnectsFromNode(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments) { }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b031")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "FromShape", Multiplicity = Multiplicity.ZeroOne)]
		public LinkShape Link { get { return (LinkShape)DomainRoleInfo.GetRolePlayer(this, LinkDomainRoleId); } }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b032")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "FromRoleLinkShapes", Multiplicity = Multiplicity.ZeroMany)]
		public NodeShape Node { get { return (NodeShape)DomainRoleInfo.GetRolePlayer(this, NodeDomainRoleId); } }
	}

	// A connector ends at its to-shape.
	[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b040")]
	[DomainRelationship]
	public sealed partial class LinkConnectsToNode : ElementLink
	{
		public static readonly Guid LinkDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b041");
		public static readonly Guid NodeDomainRoleId = new Guid("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b042");

		public LinkConnectsToNode(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments) { }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b041")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "ToShape", Multiplicity = Multiplicity.ZeroOne)]
		public LinkShape Link { get { return (LinkShape)DomainRoleInfo.GetRolePlayer(this, LinkDomainRoleId); } }

		[DomainObjectId("5a2b1c01-7d3e-4f60-9a11-3c0de5a1b042")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "ToRoleLinkShapes", Multiplicity = Multiplicity.ZeroMany)]
		public NodeShape Node { get { return (NodeShape)DomainRoleInfo.GetRolePlayer(this, NodeDomainRoleId); } }
	}
}
