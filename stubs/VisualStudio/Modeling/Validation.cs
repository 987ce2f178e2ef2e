// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling.Validation
{
	public enum ValidationState { Enabled, Disabled }

	[Flags]
	public enum ValidationCategories { Open = 1, Save = 2, Menu = 4, Load = 16 }

	public enum ViolationType { Error, Warning, Message }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ValidationStateAttribute : Attribute
	{
		public ValidationStateAttribute(ValidationState state) { ValidationState = state; }
		public ValidationState ValidationState { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ValidationMethodAttribute : Attribute
	{
		public ValidationMethodAttribute(ValidationCategories categories) { Categories = categories; }
		public ValidationCategories Categories { get; private set; }
	}

	public class ValidationMessage
	{
		public ValidationMessage(string description, string code, ViolationType type, IList<ModelElement> elements)
		{
			Description = description;
			Code = code;
			Type = type;
			ReferencedModelElements = new ReadOnlyCollection<ModelElement>(elements);
		}

		public string Description { get; private set; }
		public string Code { get; private set; }
		public ViolationType Type { get; private set; }
		public ReadOnlyCollection<ModelElement> ReferencedModelElements { get; private set; }
	}

	public class ValidationContext
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();

		/// <summary>
		/// This stub drops the categories argument and keeps only the subjects, whereas the SDK's
		/// ValidationContext stores the categories and exposes them through its Categories
		/// property.
		/// </summary>
		public ValidationContext(ValidationCategories categories, IEnumerable<ModelElement> elements)
		{
			ValidationSubjects = elements.ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ModelElement> ValidationSubjects { get; private set; }
		public ReadOnlyCollection<ValidationMessage> CurrentViolations { get { return messages.AsReadOnly(); } }

		public ValidationMessage LogError(string description, string code, params ModelElement[] elements) { return Log(description, code, ViolationType.Error, elements); }

		private ValidationMessage Log(string description, string code, ViolationType type, ModelElement[] elements)
		{
			ValidationMessage message = new ValidationMessage(description, code, type, elements ?? new ModelElement[0]);
			messages.Add(message);
			return message;
		}
	}

	// Calls the [ValidationMethod]s of each element's class and its bases whose categories match, and keeps what they log.
	public class ValidationController
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();

		public ReadOnlyCollection<ValidationMessage> ValidationMessages { get { return messages.AsReadOnly(); } }
		public ReadOnlyCollection<ValidationMessage> ErrorMessages { get { return messages.Where(m => m.Type == ViolationType.Error).ToList().AsReadOnly(); } }

		public bool Validate(Store store, ValidationCategories categories)
		{
			return Validate(store.ElementDirectory.AllElements, categories);
		}

		public bool Validate(ModelElement element, ValidationCategories categories)
		{
			return Validate(new[] { element }, categories);
		}

		public virtual bool Validate(IEnumerable<ModelElement> elements, ValidationCategories categories)
		{
			ClearMessages();
			ValidationContext context = new ValidationContext(categories, elements);
			foreach (ModelElement element in context.ValidationSubjects)
			{
				if (element.IsDeleted) continue;
				for (Type type = element.GetType(); type != null; type = type.BaseType)
				{
					if (type.GetCustomAttributes(typeof(ValidationStateAttribute), false).Cast<ValidationStateAttribute>().Any(a => a.ValidationState == ValidationState.Disabled)) continue;
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ValidationMethodAttribute attribute = (ValidationMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ValidationMethodAttribute));
						if (attribute == null || (attribute.Categories & categories) == 0) continue;
						try { method.Invoke(element, new object[] { context }); }
						catch (TargetInvocationException e) { throw e.InnerException; }
					}
				}
			}
			messages.AddRange(context.CurrentViolations);
			OnValidationMessagesChanged();
			return ErrorMessages.Count == 0;
		}

		public virtual void ClearMessages()
		{
			messages.Clear();
			OnValidationMessagesChanged();
		}

		protected virtual void OnValidationMessagesChanged() { }
	}
}
