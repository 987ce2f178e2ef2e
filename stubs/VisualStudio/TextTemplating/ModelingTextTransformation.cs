// Stand-in for Visual Studio's Modeling SDK: not Visual Studio's code.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
	// Base of modeling templates: the directive processors' pre-initialization code adds the domain models, Initialize makes the Store.
	public abstract class ModelingTextTransformation : TextTransformation
	{
		private readonly List<Type> domainModels = new List<Type>();

		public Store Store { get; private set; }

		protected void AddDomainModel(Type domainModelType)
		{
			if (!domainModels.Contains(domainModelType)) domainModels.Add(domainModelType);
		}

		public override void Initialize()
		{
			base.Initialize();
			if (Store == null) Store = new Store(domainModels.ToArray());
		}

		// categories: names of ValidationCategories separated by '|', e.g. "open|save|menu".
		protected void ValidateStore(string categories, CompilerErrorCollection errors)
		{
			ValidationCategories validationCategories = 0;
			foreach (string category in categories.Split('|'))
			{
				validationCategories |= (ValidationCategories)Enum.Parse(typeof(ValidationCategories), category.Trim(), true);
			}
			ValidationController controller = new ValidationController();
			controller.Validate(Store, validationCategories);
			foreach (ValidationMessage message in controller.ValidationMessages)
			{
				errors.Add(new CompilerError(string.Empty, 0, 0, message.Code, message.Description) { IsWarning = message.Type != ViolationType.Error });
			}
		}

		// A path relative to the model file, made relative to the template file.
		public static string ConvertModelRelativePathToTemplateRelativePath(string modelPath, string templatePath, string path)
		{
			string fullPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(modelPath)), path));
			Uri templateFolder = new Uri(Path.GetDirectoryName(Path.GetFullPath(templatePath)) + Path.DirectorySeparatorChar);
			return Uri.UnescapeDataString(templateFolder.MakeRelativeUri(new Uri(fullPath)).ToString()).Replace('/', Path.DirectorySeparatorChar);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Store != null) Store.Dispose();
			base.Dispose(disposing);
		}
	}
}
