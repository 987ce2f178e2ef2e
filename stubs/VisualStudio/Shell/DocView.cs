// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	// A window of the designer, with a selection; it serves its content the services of its provider.
	public abstract class ModelingWindowPane : IServiceProvider
	{
		private readonly IServiceProvider serviceProvider;

		protected ModelingWindowPane(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		public object GetService(Type serviceType)
		{
			return serviceProvider.GetService(serviceType);
		}

		public abstract ICollection GetSelectedComponents();
		public object PrimarySelection { get { return GetSelectedComponents().Cast<object>().FirstOrDefault(); } }
		protected IHelpService SelectionHelpService { get { return (IHelpService)GetService(typeof(IHelpService)); } }
		protected virtual void OnSelectionChanged(EventArgs e) { }
	}

	public abstract class ModelingDocView : ModelingWindowPane
	{
		protected ModelingDocView(ModelingDocData docData, IServiceProvider serviceProvider) : base(serviceProvider)
		{
			DocData = docData;
			docData.DocViews.Add(this);
		}

		public ModelingDocData DocData { get; private set; }

		protected abstract string DefaultToolboxTabName { get; }
		protected abstract int DefaultToolboxTabToolboxItemsCount { get; }
		protected abstract CommandID ContextMenuId { get; }

		protected virtual bool LoadView() { return true; }
		internal bool CallLoadView() { return LoadView(); }
	}

	// A document view showing one diagram, in a DiagramView whose selected shapes are the view's selection.
	public abstract class SingleDiagramDocView : ModelingDocView
	{
		protected SingleDiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider) : base(docData, serviceProvider)
		{
			CurrentDesigner = new DiagramView();
		}

		public DiagramView CurrentDesigner { get; private set; }
		public Diagram Diagram { get { return CurrentDesigner.Diagram; } set { CurrentDesigner.Diagram = value; } }

		public override ICollection GetSelectedComponents()
		{
			return CurrentDesigner.Selection.ToList();
		}

		public void SetSelectedComponents(ICollection components)
		{
			CurrentDesigner.Selection = components.OfType<ShapeElement>().ToList();
			OnSelectionChanged(EventArgs.Empty);
		}
	}

	// The host's record of the active document window and of the window whose selection the commands act on.
	public class MonitorSelectionService
	{
		public ModelingDocView CurrentDocumentView { get; private set; }
		public ModelingDocData CurrentDocument { get { return CurrentDocumentView != null ? CurrentDocumentView.DocData : null; } }
		public ModelingWindowPane CurrentSelectionContainer { get; private set; }

		/// <summary>
		/// In this stub the current windows change only when Activate is called, unlike Visual
		/// Studio's service, which follows the shell's own selection and window events.
		/// </summary>
		public void Activate(ModelingWindowPane window)
		{
			CurrentSelectionContainer = window;
			if (window is ModelingDocView) CurrentDocumentView = (ModelingDocView)window;
		}
	}
}
