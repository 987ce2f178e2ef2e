// The step transform TEMPLATE.tt [OUTPUT]: Visual Studio's T4 host. The template runs through the T4 engine (Mono.TextTemplating)
// with the directive processors that the package declares in its [ProvideDirectiveProcessor] attributes.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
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
	// the host hands it a letter in its place, and UnderscoreNames gives the processor the name back.
	const char Underscore = '\u01C0';

	// Mono's engine makes each registered processor, wrapped in UnderscoreNames. A relative path names a file beside the template, found or not.
	class TextTemplatingHost : TemplateGenerator
	{
		protected override string ResolvePath(string path)
		{
			return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(TemplateFile)), base.ResolvePath(path));
		}

		protected override Type ResolveDirectiveProcessor(string processorName)
		{
			return typeof(UnderscoreNames<>).MakeGenericType(base.ResolveDirectiveProcessor(processorName));
		}
	}

	// Forwards every call to the registered processor, with the directive's name given back.
	class UnderscoreNames<T> : DirectiveProcessor where T : DirectiveProcessor, new()
	{
		private readonly T processor = new T();

		public override void Initialize(ITextTemplatingEngineHost host) { base.Initialize(host); processor.Initialize(host); }
		public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
		{
			base.StartProcessingRun(languageProvider, templateContents, errors);
			processor.StartProcessingRun(languageProvider, templateContents, errors);
		}
		public override bool IsDirectiveSupported(string directiveName) { return processor.IsDirectiveSupported(directiveName.Replace(Underscore, '_')); }
		public override void ProcessDirective(string directiveName, IDictionary<string, string> arguments) { processor.ProcessDirective(directiveName.Replace(Underscore, '_'), arguments); }
		public override string GetPreInitializationCodeForProcessingRun() { return processor.GetPreInitializationCodeForProcessingRun(); }
		public override string GetPostInitializationCodeForProcessingRun() { return processor.GetPostInitializationCodeForProcessingRun(); }
		public override string GetClassCodeForProcessingRun() { return processor.GetClassCodeForProcessingRun(); }
		public override string[] GetImportsForProcessingRun() { return processor.GetImportsForProcessingRun(); }
		public override string[] GetReferencesForProcessingRun() { return processor.GetReferencesForProcessingRun(); }
		public override CodeAttributeDeclarationCollection GetTemplateClassCustomAttributes() { return processor.GetTemplateClassCustomAttributes(); }
		public override void FinishProcessingRun() { processor.FinishProcessingRun(); }
	}
}
