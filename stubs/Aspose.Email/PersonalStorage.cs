// Plain stand-in for the paid Aspose.Email library's PST reader (namespace Aspose.Email.Storage.Pst):
// no served package reads PST files and only the unused AddSubDir calls it, so FromFile refuses.
using System;

namespace Aspose.Email.Storage.Pst
{
	public class FolderInfo
	{
		public string DisplayName { get; internal set; }
		public int ContentCount { get; internal set; }
	}

	public class PersonalStorage
	{
		public FolderInfo RootFolder { get; private set; }

		public static PersonalStorage FromFile (string path, bool writable)
		{
			throw new NotSupportedException ("PST files cannot be read here: " + path);
		}
	}
}
