using System.IO;
using System.Text;

namespace QUARALIO.binarytree_language
{
	#region EncodingHelper
	/// <summary>
	/// The encoding of a file, from its byte order mark (UTF-8 without one); Mono.TextTemplating leaves its own EncodingHelper unimplemented.
	/// </summary>
	internal static class EncodingHelper
	{
		public static Encoding GetEncoding(string filePath)
		{
			using (StreamReader reader = new StreamReader(filePath, new UTF8Encoding(false), true))
			{
				// Peek triggers byte order mark detection; CurrentEncoding reports the detected
				// encoding only after a read.
				reader.Peek();
				return reader.CurrentEncoding;
			}
		}
	}
	#endregion
}
