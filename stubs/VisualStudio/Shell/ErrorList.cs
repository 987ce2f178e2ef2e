// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	// The host's error list, a service of the host.
	public class ErrorList : Collection<ErrorListItem>
	{
	}

	public class ErrorListItem
	{
		public ErrorListItem(ViolationType kind, string text, string code, string file, int line, int column, IList<ModelElement> elements)
		{
			Kind = kind;
			Text = text;
			Code = code;
			File = file;
			Line = line;
			Column = column;
			Elements = new ReadOnlyCollection<ModelElement>(elements);
		}

		public ViolationType Kind { get; private set; }
		public string Text { get; private set; }
		public string Code { get; private set; }
		public string File { get; private set; }
		public int Line { get; private set; }
		public int Column { get; private set; }
		public ReadOnlyCollection<ModelElement> Elements { get; private set; }
	}

	// A load or save problem, at its place in the file.
	public class SerializationErrorListItem : ErrorListItem
	{
		public SerializationErrorListItem(IServiceProvider serviceProvider, SerializationMessage message)
			: base(message.Kind == SerializationMessageKind.Error ? ViolationType.Error : message.Kind == SerializationMessageKind.Warning ? ViolationType.Warning : ViolationType.Message,
				message.Message, null, message.Location, message.Line, message.Column, new ModelElement[0])
		{
		}
	}

	// Shows a validation controller's messages in the host's error list, in place of those it showed before.
	public class ErrorListObserver : IDisposable
	{
		private readonly ErrorList errorList;
		private readonly List<ErrorListItem> shown = new List<ErrorListItem>();

		public ErrorListObserver(IServiceProvider serviceProvider)
		{
			errorList = (ErrorList)serviceProvider.GetService(typeof(ErrorList));
		}

		internal void Show(IEnumerable<ValidationMessage> messages)
		{
			foreach (ErrorListItem item in shown) errorList.Remove(item);
			shown.Clear();
			foreach (ValidationMessage message in messages)
			{
				ErrorListItem item = new ErrorListItem(message.Type, message.Description, message.Code, null, 0, 0, message.ReferencedModelElements);
				shown.Add(item);
				errorList.Add(item);
			}
		}

		public void Dispose()
		{
			Show(new ValidationMessage[0]);
		}
	}

	// The validation controller of a designer: its observers show what it validated.
	public class VsValidationController : ValidationController
	{
		private readonly List<ErrorListObserver> observers = new List<ErrorListObserver>();

		public VsValidationController(IServiceProvider serviceProvider, Type modelExplorerToolWindowType) { }

		public void AddObserver(ErrorListObserver observer) { observers.Add(observer); }
		public void RemoveObserver(ErrorListObserver observer) { observers.Remove(observer); }

		protected override void OnValidationMessagesChanged()
		{
			foreach (ErrorListObserver observer in observers) observer.Show(ValidationMessages);
		}
	}

	public static class PackageUtility
	{
		// Asks the host's user, through the host's IUIService.
		public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, OLEMSGBUTTON buttons, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon)
		{
			IUIService uiService = (IUIService)serviceProvider.GetService(typeof(IUIService));
			// The default button and icon are dropped in this stub and the caption is always
			// empty, unlike Visual Studio, which shows the given icon and starts on the given
			// default button.
			return uiService.ShowMessage(message, string.Empty, (MessageBoxButtons)(int)buttons);
		}
	}
}
