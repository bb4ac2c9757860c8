// Stand-in for the billing plug-in's Unibill.Impl.Util: reads a downloaded file's text.
using System.IO;

namespace Unibill.Impl
{
	public static class Util
	{
		public static string ReadAllText(string path)
		{
			return File.ReadAllText(path);
		}
	}
}
