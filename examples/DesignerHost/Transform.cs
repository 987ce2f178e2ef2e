// The step transform TEMPLATE.tt [OUTPUT]: Visual Studio's T4 host. The template runs through the T4 engine (Mono.TextTemplating)
// with the directive processors that the package declares in its [ProvideDirectiveProcessor] attributes.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Mono.TextTemplating;

static partial class Program
{
	static void Transform(object package, string templatePath, string outputPath)
	{
		TextTemplatingHost host = new TextTemplatingHost();
		foreach (ProvideDirectiveProcessorAttribute attribute in package.GetType().GetCustomAttributes(typeof(ProvideDirectiveProcessorAttribute), true))
		{
			host.AddDirectiveProcessor(attribute.Name, attribute.Type.FullName, attribute.Type.Assembly.Location);
		}
		string outputFile = outputPath ?? Path.ChangeExtension(templatePath, ".txt"), output;
		string content = Regex.Replace(File.ReadAllText(templatePath), @"(?<=<#@\s*)\w+", m => m.Value.Replace('_', Underscore));
		host.ProcessTemplate(templatePath, content, ref outputFile, out output);
		if (!string.IsNullOrEmpty(output))
		{
			Console.Write(output);
			if (outputPath != null) File.WriteAllText(outputFile, output);
		}
		foreach (CompilerError error in host.Errors)
		{
			Console.WriteLine((error.IsWarning ? "warning" : "error") + (string.IsNullOrEmpty(error.ErrorNumber) ? "" : " " + error.ErrorNumber) + ": " + error.ErrorText.Split('\n')[0]);
		}
	}

	// Mono.TextTemplating's parser takes letters and digits only in a directive's name, Visual Studio's also '_' (binarytree_language):
	// the host hands it a letter in its place, and RequiresProvidesRun gives the processor the name back.
	const char Underscore = '\u01C0';

	// Mono's engine makes each registered processor; a RequiresProvidesDirectiveProcessor is run by RequiresProvidesRun.
	// A relative path names a file beside the template, found or not.
	class TextTemplatingHost : TemplateGenerator
	{
		protected override string ResolvePath(string path)
		{
			return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(TemplateFile)), base.ResolvePath(path));
		}

		protected override Type ResolveDirectiveProcessor(string processorName)
		{
			Type type = base.ResolveDirectiveProcessor(processorName);
			return typeof(RequiresProvidesDirectiveProcessor).IsAssignableFrom(type) ? typeof(RequiresProvidesRun<>).MakeGenericType(type) : type;
		}
	}

	// Runs a RequiresProvidesDirectiveProcessor's steps the way Visual Studio's engine does. Mono.TextTemplating 3.0.0's own
	// ProcessDirective lets the processor's defaults overwrite the directive's requires="name='value';..." values, matches the
	// names by case, and under Mono fails ("Collection was modified") when it takes a value from the host; and its base
	// GetReferencesForProcessingRun and GetImportsForProcessingRun return null, which a processor's override copies.
	class RequiresProvidesRun<T> : DirectiveProcessor where T : RequiresProvidesDirectiveProcessor, new()
	{
		private readonly T processor = new T();
		private readonly StringBuilder preInitializationCode = new StringBuilder(), postInitializationCode = new StringBuilder(), classCode = new StringBuilder();
		private ITextTemplatingEngineHost host;
		private CodeDomProvider languageProvider;
		private CompilerErrorCollection errors;

		public override void Initialize(ITextTemplatingEngineHost host)
		{
			base.Initialize(host);
			this.host = host;
			processor.Initialize(host);
		}

		public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
		{
			base.StartProcessingRun(languageProvider, templateContents, errors);
			this.languageProvider = languageProvider;
			this.errors = errors;
			preInitializationCode.Clear();
			postInitializationCode.Clear();
			classCode.Clear();
			processor.StartProcessingRun(languageProvider, templateContents, errors);
		}

		public override bool IsDirectiveSupported(string directiveName)
		{
			return processor.IsDirectiveSupported(directiveName.Replace(Underscore, '_'));
		}

		public override void ProcessDirective(string directiveName, IDictionary<string, string> arguments)
		{
			directiveName = directiveName.Replace(Underscore, '_');
			Dictionary<string, string> requires = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, string> provides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			try
			{
				Call("InitializeRequiresDictionary", directiveName, requires);
				Call("InitializeProvidesDictionary", directiveName, provides);
				Assign(arguments, "requires", requires);
				Assign(arguments, "provides", provides);
				foreach (string name in requires.Keys.ToList())
				{
					requires[name] = requires[name] ?? host.ResolveParameterValue(directiveName, (string)Call("get_FriendlyName"), name);
					if (requires[name] == null) throw new DirectiveProcessorException("The directive '" + directiveName + "' requires the parameter '" + name + "'.");
				}
				Call("PostProcessArguments", directiveName, requires, provides);
				Call("GeneratePreInitializationCode", directiveName, preInitializationCode, languageProvider, requires, provides);
				Call("GeneratePostInitializationCode", directiveName, postInitializationCode, languageProvider, requires, provides);
				Call("GenerateTransformCode", directiveName, classCode, languageProvider, requires, provides);
			}
			catch (Exception e)
			{
				Exception cause = e is TargetInvocationException ? e.InnerException : e;
				errors.Add(new CompilerError(host.TemplateFile, 0, 0, null, "The directive '" + directiveName + "' failed: " + cause.GetType().Name + ": " + cause.Message));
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

		private object Call(string method, params object[] arguments)
		{
			return typeof(T).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(processor, arguments);
		}

		public override string GetPreInitializationCodeForProcessingRun() { return preInitializationCode.ToString(); }
		public override string GetPostInitializationCodeForProcessingRun() { return postInitializationCode.ToString(); }
		public override string GetClassCodeForProcessingRun() { return classCode.ToString(); }
		public override string[] GetImportsForProcessingRun() { return new string[0]; } // the template imports what it names
		public override void FinishProcessingRun() { processor.FinishProcessingRun(); }

		// The processor's assembly and the assemblies it builds on (for the Modeling processors: the model's classes and the Store).
		public override string[] GetReferencesForProcessingRun()
		{
			return new[] { typeof(T).Assembly }.Concat(typeof(T).Assembly.GetReferencedAssemblies().Select(Assembly.Load)).Where(a => !a.GlobalAssemblyCache).Select(a => a.Location).ToArray();
		}
	}
}
