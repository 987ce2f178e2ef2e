using Microsoft.VisualStudio.Modeling;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Gives the F1 help keyword of a model element, used by the doc view and the explorer tool window for their selection.
	/// </summary>
	internal partial class binarytree_languageHelpKeywordHelper
	{
		private static binarytree_languageHelpKeywordHelper instance;

		/// <summary>
		/// The single instance of the help keyword helper.
		/// </summary>
		public static binarytree_languageHelpKeywordHelper Instance
		{
			get
			{
				// Created lazily on first access, with no locking around the check.
				if (instance == null)
				{
					instance = new binarytree_languageHelpKeywordHelper();
				}
				return instance;
			}
		}

		/// <summary>
		/// Returns the help keyword of the given element: the full name of its domain class.
		/// </summary>
		/// <param name="element">The selected model element or shape.</param>
		public virtual string GetHelpKeyword(ModelElement element)
		{
			// element must not be null; the keyword is the full type name of the element's
			// implementation class.
			return element.GetDomainClass().ImplementationClass.FullName;
		}
	}
}
