/*
 * Serves as the text-template directive processor for the binarytree_language directive and writes
 * code into the generated transformation class through CodeDom. The host supplies each directive's
 * parameters in two dictionaries: a FileName and an optional Validation in the requires
 * dictionary, and the provides name "Tree". From these, the processor emits three pieces: a
 * private Tree field and property, statements that add the two domain models to the store, and
 * statements that load the model file in a transaction and can then validate it. All generated
 * pieces share one derived name: lower-cased provides value plus "Value", which the load
 * assignment has to match. One flag, reset at each processing run, limits the path-conversion
 * helper to at most one emission per run.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using Microsoft.VisualStudio.Modeling;

using Microsoft.VisualStudio.TextTemplating;

namespace QUARALIO.binarytree_language
{
	#region binarytree_languageDirectiveProcessorBase

	/// <summary>
	/// Base class for the binarytree_languageDirectiveProcessor.	/// </summary>
	public class binarytree_languageDirectiveProcessorBase : RequiresProvidesDirectiveProcessor
	{
		/// <summary>
		/// Name Of DirectiveProcessor.
		/// </summary>
		public const string binarytree_languageDirectiveProcessorName = "binarytree_languageDirectiveProcessor";

		#region RequiredParameters
		/// <summary>
		/// Keys into the requires dictionary; InitializeRequiresDictionary seeds them, and the
		/// generation methods read them back by the same keys.
		/// </summary>
		private const string requiresFileParameter = "FileName";
		private const string requiresValidationParameter = "Validation";
		#endregion // Required parameters

		#region Provides Parameters
		/// <summary>
		/// Provides key and its default, so by default the generated members are named Tree,
		/// treeValue and treeTransaction.
		/// </summary>
		private const string providesModelParameter = "Tree";
		private const string defaultProvidesModelParameter = "Tree";
		#endregion // Provides parameters

		#region Directive and Parameter names
		private const string supportedDirectiveName = "binarytree_language";
		#endregion // Directive and Parameter names

		#region FriendlyName
		/// <summary>
		/// Friendly Name.
		/// </summary>
		protected override string FriendlyName
		{
			get { return binarytree_languageDirectiveProcessorName; }
		}
		#endregion

		#region SupportsDirective
		/// <summary>
		/// Indicates whether the schema directive is supported.
		/// </summary>
		/// <param name="directiveName">Name of the directive.</param>
		public override bool IsDirectiveSupported(string directiveName)
		{
			// Uses an ordinal, case-insensitive match, so "BinaryTree_Language" is accepted as
			// well; every override below repeats the same test before doing anything.
			return StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0;
		}
		#endregion

		#region StartProcessingRun
		/// <summary>
		/// Limits the ConvertTreeRelativePathToTemplateRelativePath member to one emission per run,
		/// so a template with several of these directives does not get a duplicate member.
		/// </summary>
		private bool oneTimeCodeGenerated = false;
		/// <summary>
		/// Initialize processing run.
		/// </summary>
		public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
		{
			// Cleared before the base call so each new processing run may emit the helper method
			// again.
			this.oneTimeCodeGenerated = false;
			base.StartProcessingRun(languageProvider, templateContents, errors);
		}
		#endregion

		#region InitializeRequiresDictionary
		/// <summary>
		/// Initialize Required arguments.
		/// </summary>
		protected override void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				// FileName has no default value, while Validation defaults to empty; an empty
				// Validation later means no ValidateStore call is generated.
				requiresDictionary[requiresFileParameter] = null;
				requiresDictionary[requiresValidationParameter] = string.Empty;
			}
		}
		#endregion

		#region InitializeProvidesDictionary
		/// <summary>
		/// Initialize Provides arguments.
		/// </summary>
		protected override void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				// Sets the default member name; a directive argument can override it, and the
				// other methods then derive every generated name from that value.
				providesDictionary[providesModelParameter] = defaultProvidesModelParameter;
			}
		}
		#endregion


		#region GenerateTransformCode
		/// <summary>
		/// GenerateTransformCode
		/// </summary>
		protected override void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				if (languageProvider != null)
				{
					CodeMemberField providesField = new CodeMemberField();
					// Derives the backing field name, e.g. "Tree" becomes "treeValue";
					// GeneratePostInitializationCode builds the same name for its load assignment,
					// so both places must change together.
					providesField.Name = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Value";
					providesField.Type = new CodeTypeReference(typeof(Tree));
					providesField.Attributes = MemberAttributes.Private;

					CodeMemberProperty providesProperty = new CodeMemberProperty();
					providesProperty.Name = providesArguments[providesModelParameter];
					providesProperty.Type = new CodeTypeReference(typeof(Tree));
					providesProperty.Attributes = MemberAttributes.Private;
					providesProperty.HasSet = false;
					providesProperty.HasGet = true;
					// The generated getter only returns this.treeValue, and since HasSet is false,
					// assignment happens only through the generated load code.
					providesProperty.GetStatements.Add(new CodeMethodReturnStatement(
						new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), providesField.Name)));

					CodeMemberMethod convertPathMethod = null;
					// Emits the helper only for the first directive of a run and only when the
					// host's template is a file on disk, because the method embeds that path as a
					// literal.
					if (oneTimeCodeGenerated == false && File.Exists(Host.TemplateFile))
					{
						convertPathMethod = new CodeMemberMethod();
						convertPathMethod.Name = "ConvertTreeRelativePathToTemplateRelativePath";
						convertPathMethod.ReturnType = new CodeTypeReference(typeof(string));
						convertPathMethod.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "path"));
						convertPathMethod.Attributes = MemberAttributes.Public;

						CodeVariableDeclarationStatement modelVariable = new CodeVariableDeclarationStatement(typeof(string), "modelPath",
							new CodePrimitiveExpression(requiresArguments[requiresFileParameter]));
						convertPathMethod.Statements.Add(modelVariable);

						CodeVariableDeclarationStatement templateVariable = new CodeVariableDeclarationStatement(typeof(string), "templatePath",
							new CodePrimitiveExpression(Host.TemplateFile));
						convertPathMethod.Statements.Add(templateVariable);

						// The generated body forwards modelPath, templatePath and the caller's
						// path to
						// ModelingTextTransformation.ConvertModelRelativePathToTemplateRelativePath
						// and returns its result.
						CodeMethodReturnStatement returnStatement = new CodeMethodReturnStatement(
							new CodeMethodInvokeExpression(
								new CodeMethodReferenceExpression(
									new CodeTypeReferenceExpression("Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation"),
									"ConvertModelRelativePathToTemplateRelativePath"),
								new CodeVariableReferenceExpression("modelPath"),
								new CodeVariableReferenceExpression("templatePath"),
								new CodeVariableReferenceExpression("path")));
						convertPathMethod.Statements.Add(returnStatement);
					}

					// The same formatting options recur in all three generation methods:
					// VerbatimOrder keeps members in the order they are emitted, and "C" bracing
					// puts braces on their own lines.
					CodeGeneratorOptions options = new CodeGeneratorOptions();
					options.BlankLinesBetweenMembers = true;
					options.IndentString = "    ";
					options.VerbatimOrder = true;
					options.BracingStyle = "C";
					// The writer wraps the host's codeBuffer, so each generated member is appended
					// straight into the shared transformation source.
					using (StringWriter sw = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
						languageProvider.GenerateCodeFromMember(providesField, sw, options);
						languageProvider.GenerateCodeFromMember(providesProperty, sw, options);

						if (convertPathMethod != null)
						{
							languageProvider.GenerateCodeFromMember(convertPathMethod, sw, options);
						}
					}
					// Set whenever this directive generated code, even if the template file was
					// missing and no helper was written, so later directives in the run skip the
					// helper too.
					this.oneTimeCodeGenerated = true;
				}
			}
		}
		#endregion

		#region GeneratePreInitializationCode
		/// <summary>
		/// GeneratePreInitializationCode
		/// </summary>
		protected override void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				if (languageProvider != null)
				{
					CodeGeneratorOptions options = new CodeGeneratorOptions();
					options.BlankLinesBetweenMembers = true;
					options.IndentString = "    ";
					options.VerbatimOrder = true;
					options.BracingStyle = "C";
					using (StringWriter sw = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
						// Lists the domain models to add: the core design surface model by full
						// name, then this language's model by its reflected full name.
						string[] domainModelsToLoad = new string[] { "Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel).FullName };
						foreach(string domainModelToLoad in domainModelsToLoad)
						{
							CodeStatement domainModelLoad = new CodeExpressionStatement(
								new CodeMethodInvokeExpression(
									new CodeMethodReferenceExpression(
										new CodeThisReferenceExpression(),
										"AddDomainModel"),
										new CodeTypeOfExpression(domainModelToLoad)));
							// Each pass writes one statement of the form
							// this.AddDomainModel(typeof(X)).
							languageProvider.GenerateCodeFromStatement(domainModelLoad, sw, options);
						}
					}
				}
			}
		}


		/// <summary>
		/// Left false here, and the sealed subclass does not override it, so the load code takes
		/// the LoadModel branch; returning true switches to loading a ".diagram" file alongside the
		/// model.
		/// </summary>
		protected virtual bool LoadDiagramData
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region GenerateBodyCode
		/// <summary>
		/// GeneratePostInitializationCode
		/// </summary>
		protected override void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				string filePath = requiresArguments[requiresFileParameter];
				// Skipped for an empty FileName or a missing file; otherwise the output takes the
				// encoding that EncodingHelper reports for the model file.
				if(!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
				{
					Host.SetOutputEncoding(EncodingHelper.GetEncoding(filePath), false);
				}
				if (languageProvider != null)
				{
					// Local variable name for the generated transaction, e.g. "treeTransaction"
					// for the default provides value.
					string transactionVariableName = providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Transaction";
					CodeVariableDeclarationStatement transactionVariable = new CodeVariableDeclarationStatement(
						new CodeTypeReference(typeof(Transaction)),
						transactionVariableName,
						new CodePrimitiveExpression(null));

					// Becomes the finally block: disposes the transaction only if BeginTransaction
					// got as far as assigning it, whether the load committed or threw.
					CodeStatement releaseTransaction = new CodeConditionStatement(
						new CodeBinaryOperatorExpression(
							new CodeVariableReferenceExpression(transactionVariableName),
							CodeBinaryOperatorType.IdentityInequality,
							new CodePrimitiveExpression(null)),
							new CodeExpressionStatement(
								new CodeMethodInvokeExpression(
									new CodeVariableReferenceExpression(transactionVariableName), "Dispose")));

					List<CodeStatement> loadCodeStatements = new List<CodeStatement>();
					CodeVariableDeclarationStatement serializationResult = new CodeVariableDeclarationStatement(
						new CodeTypeReference(typeof(SerializationResult)), "serializationResult",
						new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationResult))));

					CodeMethodInvokeExpression enableDiagramRulesCall = null;
					CodeVariableDeclarationStatement diagramFileNameVariable = null;
					CodeAssignStatement diagramFileNameAssignment = null;
					CodeMethodInvokeExpression loadModelCall;
					// Chooses between the two load calls; both pass the serializationResult,
					// this.Store and the resolved FileName literal, followed by two nulls.
					if (LoadDiagramData)
					{
						enableDiagramRulesCall = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(
								new CodeTypeReferenceExpression("binarytree_languageDomainModel"),
								"EnableDiagramRules"),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"));

						diagramFileNameVariable = new CodeVariableDeclarationStatement(
							new CodeTypeReference("System.String"), "diagramFileName");

						// Generated as a concatenation of literals, so "sample.bt" yields a
						// diagram file name of "sample.bt.diagram".
						diagramFileNameAssignment = new CodeAssignStatement(
							new CodeVariableReferenceExpression("diagramFileName"),
							new CodeBinaryOperatorExpression(
								new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
								CodeBinaryOperatorType.Add,
								new CodePrimitiveExpression(".diagram")));

						loadModelCall = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(
								new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(binarytree_languageSerializationHelper)), "Instance"), "LoadModelAndDiagram"),
								new CodeVariableReferenceExpression("serializationResult"),
								new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
								new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
								new CodeVariableReferenceExpression("diagramFileName"),
								new CodePrimitiveExpression(null),
								new CodePrimitiveExpression(null));
					}
					else
					{
						loadModelCall = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(
								new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(binarytree_languageSerializationHelper)), "Instance"), "LoadModel"),
								new CodeVariableReferenceExpression("serializationResult"),
								new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
								new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
								new CodePrimitiveExpression(null),
								new CodePrimitiveExpression(null));
					}

					// Stores the loaded root in the field declared by GenerateTransformCode, using
					// the same lower-cased name plus "Value".
					CodeAssignStatement loadModelAssignment = new CodeAssignStatement(
						new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), providesArguments[providesModelParameter].ToLower(CultureInfo.InvariantCulture) + "Value"),
						loadModelCall);

					// The statement order inside the try is significant: create the result, begin
					// the "Load" transaction, load, throw if the result failed, and only then
					// commit.
					loadCodeStatements.Add(serializationResult);
					loadCodeStatements.Add(new CodeAssignStatement(
						new CodeVariableReferenceExpression(transactionVariableName),
						new CodeMethodInvokeExpression(
							new CodePropertyReferenceExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"), "TransactionManager"),
							"BeginTransaction",
							new CodePrimitiveExpression("Load"),
							new CodePrimitiveExpression(true))));
					loadCodeStatements.Add(loadModelAssignment);
					// A failed load raises SerializationException carrying the result before
					// Commit runs, so the transaction is disposed without being committed.
					loadCodeStatements.Add(new CodeConditionStatement(new CodePropertyReferenceExpression(
						new CodeVariableReferenceExpression("serializationResult"), "Failed"),
						new CodeThrowExceptionStatement(
							new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationException)),
							new CodeVariableReferenceExpression("serializationResult")))));

					loadCodeStatements.Add(new CodeExpressionStatement(
						new CodeMethodInvokeExpression(
						new CodeVariableReferenceExpression(transactionVariableName), "Commit")));

					// There are no catch clauses, so any load or serialization exception reaches
					// the transformation after the finally releases the transaction.
					CodeTryCatchFinallyStatement tryLoadCode = new CodeTryCatchFinallyStatement(
						loadCodeStatements.ToArray(), new CodeCatchClause[0],
						new CodeStatement[] { releaseTransaction });

					// Any non-empty Validation value is passed unchanged as a string constant to
					// the generated this.ValidateStore call, together with this.Errors.
					string validateStore = requiresArguments[requiresValidationParameter];
					CodeMethodInvokeExpression validateStoreCall = null;
					if (!string.IsNullOrEmpty(validateStore))
					{
						validateStoreCall = new CodeMethodInvokeExpression(
							new CodeThisReferenceExpression(),
							"ValidateStore",
							new CodePrimitiveExpression(validateStore),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Errors"));
					}

					CodeGeneratorOptions options = new CodeGeneratorOptions();
					options.BlankLinesBetweenMembers = true;
					options.IndentString = "    ";
					options.VerbatimOrder = true;
					options.BracingStyle = "C";

					// Emission order: diagram rules and the diagram file name (only when
					// LoadDiagramData is true), then the transaction declaration outside the try
					// so the finally can see it, then the try block, and validation last so it
					// runs on the loaded, committed store.
					using (StringWriter sw = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
						if (enableDiagramRulesCall != null)
						{
							languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(enableDiagramRulesCall), sw, options);
						}

						if (diagramFileNameVariable != null)
						{
							languageProvider.GenerateCodeFromStatement(diagramFileNameVariable, sw, options);
							languageProvider.GenerateCodeFromStatement(diagramFileNameAssignment, sw, options);
						}

						languageProvider.GenerateCodeFromStatement(transactionVariable, sw, options);
						languageProvider.GenerateCodeFromStatement(tryLoadCode, sw, options);

						if (validateStoreCall != null)
						{
							languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(validateStoreCall), sw, options);
						}
					}
				}
			}
		}
		#endregion

		#region PostProcessArguments
		/// <summary>
		/// PostProcessValues Directive Arguments.
		/// </summary>
		/// <remarks>
		/// Replaces the FileName value with path relative to the output assembly.
		/// </remarks>
		protected override void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (StringComparer.OrdinalIgnoreCase.Compare(directiveName, supportedDirectiveName) == 0)
			{
				// Replaces the raw FileName argument with Host.ResolvePath's result in place, so
				// the generation methods read the resolved path from the same dictionary.
				requiresArguments[requiresFileParameter] = Host.ResolvePath(requiresArguments[requiresFileParameter]);
			}
		}
		#endregion

		#region GetImportsForProcessingRun
		/// <summary>
		/// Returns the namespace names to be imported into the generation context.
		/// </summary>
		/// <returns>
		/// An array of namespace names to be imported into the generation context.
		/// </returns>
		public override string[] GetImportsForProcessingRun()
		{
			// Starts from the base class imports and appends three namespaces: the modeling
			// namespace, the one holding GeneratedCodeAttribute, and this language's namespace, so
			// generated code can use Tree and related types without qualification.
			List<string> imports = new List<string>(base.GetImportsForProcessingRun());

			imports.Add(typeof(ModelElement).Namespace);
			imports.Add(typeof(System.CodeDom.Compiler.GeneratedCodeAttribute).Namespace);
			imports.Add("QUARALIO.binarytree_language");

			return imports.ToArray();
		}
		#endregion

		#region GetReferencesForProcessingRun
		/// <summary>
		/// Returns an array of the full file paths of the assemblies that need to be referenced by the
		/// processor.
		/// </summary>
		/// <returns>
		/// An array of an array of the full file paths of the assemblies that
		/// need to be referenced by the processor.
		/// </returns>
		public override string[] GetReferencesForProcessingRun()
		{
			List<string> references = new List<string>(base.GetReferencesForProcessingRun());
			// Adds the assemblies for this processor, the diagram library and the modeling Store,
			// because the generated code names Tree, the serialization helper, Transaction and
			// Store.
			references.Add(this.GetType().Assembly.Location);
			references.Add(typeof(Microsoft.VisualStudio.Modeling.Diagrams.Diagram).Assembly.Location);
			references.Add(typeof(Microsoft.VisualStudio.Modeling.Store).Assembly.Location);

			return references.ToArray();
		}
		#endregion
		}
	#endregion




	#region binarytree_languageDirectiveProcessor
	/// <summary>
	/// binarytree_languageDirectiveProcessor directive processor.
	/// </summary>
	///	<remarks>
	///	Directives: binarytree_language identifies the name of the binarytreeLanguage file to load
	///	Dependent non-optional Properties:		FileName
	///	Optional Properties:		Validation
	///	Outputs:		Tree
	/// </remarks>
	public sealed class binarytree_languageDirectiveProcessor : binarytree_languageDirectiveProcessorBase
	{


	}
	#endregion

}
