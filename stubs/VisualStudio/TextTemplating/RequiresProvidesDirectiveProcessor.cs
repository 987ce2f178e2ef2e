// Stand-in for Visual Studio's T4 engine: not Visual Studio's code. The engine itself is Mono.TextTemplating; this class takes the
// place of Visual Studio's requires/provides base class, which the language's directive processor derives from.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.VisualStudio.TextTemplating
{
	// Runs a directive in steps: the processor's default requires and provides values, overridden by the directive's
	// requires="name='value';..." and provides="..." (names in any case), a missing required value asked of the host,
	// PostProcessArguments, then the three kinds of code into their buffers.
	public abstract class RequiresProvidesDirectiveProcessor : DirectiveProcessor
	{
		private readonly StringBuilder preInitializationCode = new StringBuilder(), postInitializationCode = new StringBuilder(), classCode = new StringBuilder();
		private CodeDomProvider languageProvider;
		private CompilerErrorCollection errors;

		protected ITextTemplatingEngineHost Host { get; private set; }

		protected abstract string FriendlyName { get; }

		public override void Initialize(ITextTemplatingEngineHost host)
		{
			base.Initialize(host);
			Host = host;
		}

		public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
		{
			base.StartProcessingRun(languageProvider, templateContents, errors);
			this.languageProvider = languageProvider;
			this.errors = errors;
			preInitializationCode.Clear();
			postInitializationCode.Clear();
			classCode.Clear();
		}

		public override void ProcessDirective(string directiveName, IDictionary<string, string> arguments)
		{
			Dictionary<string, string> requires = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, string> provides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			try
			{
				InitializeRequiresDictionary(directiveName, requires);
				InitializeProvidesDictionary(directiveName, provides);
				Assign(arguments, "requires", requires);
				Assign(arguments, "provides", provides);
				foreach (string name in requires.Keys.ToList())
				{
					requires[name] = requires[name] ?? Host.ResolveParameterValue(directiveName, FriendlyName, name);
					if (requires[name] == null) throw new DirectiveProcessorException("The directive '" + directiveName + "' requires the parameter '" + name + "'.");
				}
				PostProcessArguments(directiveName, requires, provides);
				GeneratePreInitializationCode(directiveName, preInitializationCode, languageProvider, requires, provides);
				GeneratePostInitializationCode(directiveName, postInitializationCode, languageProvider, requires, provides);
				GenerateTransformCode(directiveName, classCode, languageProvider, requires, provides);
			}
			catch (Exception e)
			{
				errors.Add(new CompilerError(Host.TemplateFile, 0, 0, null, "The directive '" + directiveName + "' failed: " + e.GetType().Name + ": " + e.Message));
			}
		}

		private static void Assign(IDictionary<string, string> arguments, string key, Dictionary<string, string> parameters)
		{
			string list;
			if (!arguments.TryGetValue(key, out list)) return;
			foreach (string pair in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] nameValue = pair.Split(new[] { '=' }, 2);
				parameters[nameValue[0].Trim()] = nameValue.Length == 2 ? nameValue[1].Trim().Trim('\'', '"') : null;
			}
		}

		protected abstract void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary);
		protected abstract void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary);
		protected virtual void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments) { }
		protected abstract void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments);
		protected abstract void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments);
		protected abstract void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments);

		public override string GetPreInitializationCodeForProcessingRun() { return preInitializationCode.ToString(); }
		public override string GetPostInitializationCodeForProcessingRun() { return postInitializationCode.ToString(); }
		public override string GetClassCodeForProcessingRun() { return classCode.ToString(); }
		public override string[] GetImportsForProcessingRun() { return new string[0]; }
		public override string[] GetReferencesForProcessingRun() { return new string[0]; }
		public override void FinishProcessingRun() { }
	}
}
