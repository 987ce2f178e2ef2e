/*
 * Defines the rules and the diagram gesture for linking one Node to another with a
 * NodeReferencesTargets relationship. NodeReferencesTargetsBuilder decides which elements may take
 * part: both ends must be Node instances, a target that already has a link to a source is refused,
 * and a pair that is already linked cannot be linked again. Connect builds the link only after
 * those same checks pass. NodesRelationshipConnectAction plugs into the diagram's connect tool,
 * and its single connection type turns the shapes under the mouse into model elements. It skips
 * compartments and forwarding swimlanes on the way, then hands both the check and the creation to
 * the builder.
 */
namespace QUARALIO.binarytree_language
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    
    /// <summary>
    /// Convenience methods and utilities for creating relationships
    /// </summary>
    public static class NodeReferencesTargetsBuilder
    {
        /// <summary>
        /// Filter for candidate sources
        /// </summary>
        public static bool CanAcceptSource(ModelElement candidate)
        {
            // A null candidate is rejected with false rather than an exception.
            if (candidate == null)
            {
                return false;
            }
            // The is test also accepts any subclass of Node.
            if (candidate is Node)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Filter for candidate targets
        /// </summary>
        public static bool CanAcceptTarget(ModelElement candidate)
        {
            if (candidate == null)
            {
                return false;
            }
            // Targets follow the same Node-only rule as sources.
            if (candidate is Node)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// If true, then the model element can be connected using the relationship.
        /// A target node may have only one source, and two nodes may be linked only once.
        /// </summary>
        public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
        {
            // The null handling is uneven: a null source with a non-null target throws, while both
            // ends null simply return false.
            if (candidateSource == null)
            {
                if (candidateTarget != null)
                {
                    throw new ArgumentNullException("candidateSource");
                }
                return false;
            }
            
            bool acceptableSource = CanAcceptSource(candidateSource);
            // With no target yet, as at the start of a drag, the answer is just whether the source
            // is acceptable; a non-Node source also stops here with false.
            if ((!acceptableSource) || candidateTarget == null)
            {
                return acceptableSource;
            }
            
            if (candidateSource is Node && candidateTarget is Node)
            {
                Node source = candidateSource as Node;
                Node possibleNewTarget = candidateTarget as Node;
                
                // Any existing incoming link on the target blocks a new one, so each node keeps at
                // most one source. For example, if A→C exists, a request for B→C is refused here.
                if (null != possibleNewTarget && null != NodeReferencesTargets.GetLinkToSource(possibleNewTarget))
                {
                    return false;
                }
                
                // A pair that already has a link is refused, so A→B cannot be created twice.
                if (null != possibleNewTarget && null != source && NodeReferencesTargets.GetLinks(source, possibleNewTarget).Count > 0)
                {
                    return false;
                }
                
                return true;
            }
            
            // Reached when the source is a Node but the target is not.
            return false;
        }
        /// <summary>
        /// Connect a domain link between <paramref name="source"/> and <paramref name="target"/>
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Diagnostics.Debug.Fail(System.String)")]
        public static ElementLink Connect(ModelElement source, ModelElement target)
        {
            // Unlike CanAcceptSourceAndTarget, Connect treats either null end as an error.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (CanAcceptSourceAndTarget(source, target))
            {
                if (source is Node && target is Node)
                {
                    Node domainSource = source as Node;
                    Node domainTarget = target as Node;
                    // Constructing the relationship from the two nodes is what links them; the
                    // result is returned as a general ElementLink.
                    ElementLink link = new NodeReferencesTargets(domainSource, domainTarget);
                    // A unique name is assigned only when the link's domain class actually
                    // declares a name property.
                    if (DomainClassInfo.HasNameProperty(link))
                    {
                        DomainClassInfo.SetUniqueName(link);
                    }
                    return link;
                }
            }
            // Reached only when the acceptance rules reject the pair. Debug.Fail alerts in debug
            // builds, and the exception is thrown in every build, so callers should check
            // CanAcceptSourceAndTarget first.
            Debug.Fail("Having agreed that the connection can be accepted we should never fail to make one.");
            throw new InvalidOperationException();
        }
    }
    
    /// <summary>
    /// Connect action that creates NodeReferencesTargets links between nodes on the diagram.
    /// </summary>
    internal class NodesRelationshipConnectAction : ConnectAction
    {
        #region Fields
        /// <summary>
        /// Filled lazily by GetConnectionTypes and reused for the life of the action.
        /// </summary>
        private ConnectionType[] connectionTypes;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new NodeReferencesTargets connect action.
        /// </summary>
        public NodesRelationshipConnectAction(Diagram diagram)
            : base(diagram, true)
        {
        }
        #endregion

        #region Public methods & Overrides
        /// <summary>
        /// This method set the mouse cursor.
        /// </summary>
        public override System.Windows.Forms.Cursor GetCursor(System.Windows.Forms.Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
        {
            // This runs only while hovering, before any shape is pressed, and only if the cursor
            // is not already No. The shape under the pointer is then tested as a possible source,
            // with no target.
            if (base.MouseDownHitShape == null && currentCursor != System.Windows.Forms.Cursors.No)
            {
                // MouseMove
                DiagramHitTestInfo hitInformation = new DiagramHitTestInfo(diagramClientView);
                this.Diagram.DoHitTest(mousePosition, hitInformation);
                ShapeElement underMouse = hitInformation.HitDiagramItem.Shape;
                // Index 0 is always present because GetConnectionTypes returns a one-element
                // array.
                ConnectionType connectionType = GetConnectionTypes(underMouse, null)[0];
                string connectionWarning = string.Empty;
                // The warning text is discarded here; only the boolean decides the cursor.
                bool canCreateConnection = connectionType.CanCreateConnection(underMouse, null, ref connectionWarning);
                if (!canCreateConnection)
                {
                    return System.Windows.Forms.Cursors.No;
                }
            }
            // Acceptable sources, active drags and an existing No cursor all fall through to the
            // base cursor logic.
            return base.GetCursor(currentCursor, diagramClientView, mousePosition);
        }
        #endregion

        #region Protected methods & Overrides
        /// <summary>
        /// Returns an array of connection types, each of which implements
        /// <see cref="ConnectionType"/>.
        /// </summary>
        protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            // The array is built once and returned whatever shapes are passed, so every gesture
            // uses the same connection type.
            if (this.connectionTypes == null)
            {
                this.connectionTypes = new ConnectionType[] { new NodesRelationshipConnectionType() };
            }
            return this.connectionTypes;
        }
        #endregion

        #region ConnectNodeReferencesTargetsConnectionTypes API
        private class NodesRelationshipConnectionType : NodesRelationshipConnectionTypeBase
        {
            public NodesRelationshipConnectionType()
                : base()
            {
            }
        }
        private class NodesRelationshipConnectionTypeBase : ConnectionType
        {
            protected NodesRelationshipConnectionTypeBase()
            {
            }
            /// <summary>
            /// Handles pass-through shapes.
            /// </summary>
            private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
            {
                // A hit on a compartment counts as a hit on its parent shape, so the owning
                // shape's element is connected.
                if (shape is Compartment)
                {
                    return shape.ParentShape;
                }

                SwimlaneShape swimlane = shape as SwimlaneShape;
                // A swimlane is replaced by its parent only when it forwards drag-and-drop;
                // otherwise it stays the candidate itself.
                if (swimlane != null && swimlane.ForwardDragDropToParent)
                {
                    return shape.ParentShape;
                }
                return shape;
            }
            /// <summary>
            /// See <see cref="ConnectionType.CanCreateConnection"/>.
            /// </summary>
            public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
            {
                if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
                sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
                ModelElement source = sourceShapeElement.ModelElement;
                // A shape with no model element stands in for itself; it is not a Node, so the
                // builder rejects it.
                if (source == null)
                    source = sourceShapeElement;
                // A null target means the gesture is still at its source, so only the source
                // filter applies.
                if (targetShapeElement == null)
                {
                    return NodeReferencesTargetsBuilder.CanAcceptSource(source);
                }
                
                targetShapeElement = RemovePassThroughShapes(targetShapeElement);
                ModelElement target = targetShapeElement.ModelElement;
                if (target == null)
                    target = targetShapeElement;
                return NodeReferencesTargetsBuilder.CanAcceptSourceAndTarget(source, target);
            }
            /// <summary>
            /// See <see cref="ConnectionType.IsValidSourceAndTarget"/>.
            /// </summary>
            public override bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
            {
                // This always returns true, which leaves all vetting to CanCreateConnection.
                return true;
            }
            /// <summary>
            /// See <see cref="ConnectionType.CreateConnection"/>.
            /// </summary>
            public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
            {
                if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
                if (targetShapeElement == null) throw new ArgumentNullException("targetShapeElement");
                // The shapes are normalised the same way as in CanCreateConnection, so creation
                // acts on the same elements that were checked.
                sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
                targetShapeElement = RemovePassThroughShapes(targetShapeElement);
                ModelElement source = sourceShapeElement.ModelElement;
                if (source == null)
                    source = sourceShapeElement;
                ModelElement target = targetShapeElement.ModelElement;
                if (target == null)
                    target = targetShapeElement;
                // Connect re-applies the acceptance rules and throws InvalidOperationException if
                // they fail. The returned link is not kept here.
                NodeReferencesTargetsBuilder.Connect(source, target);
            }
        }
        #endregion
    }
}
