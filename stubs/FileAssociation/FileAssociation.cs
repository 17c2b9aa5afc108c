// Stand-in for the file-association helper library (FileAssociationInfo, ProgramAssociationInfo,
// ProgramIcon; its fourth class ProgramVerb is the viewer's own ProgramVerb.cs), which no registry
// serves. It keeps the associations in the registry under HKEY_CLASSES_ROOT as Windows does
// (Mono keeps a registry of its own on Linux), with only the members the viewer calls.
using Microsoft.Win32;

namespace Alvavex.EvteVia
{
	public class FileAssociationInfo
	{
		private readonly string extension;

		public FileAssociationInfo(string extension)
		{
			this.extension = extension;
		}

		public bool Exists
		{
			get
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
					return key != null;
			}
		}

		/// <summary>The program id that the extension's default value names.</summary>
		public string ProgID
		{
			get
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
					return key == null ? null : key.GetValue("") as string;
			}
			set
			{
				using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension))
					key.SetValue("", value);
			}
		}

		/// <summary>The program id the user chose for the extension, where one was chosen.</summary>
		public string UserProgID
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + extension + @"\UserChoice"))
					return key == null ? ProgID : key.GetValue("Progid") as string;
			}
		}

		public void Create(string progId)
		{
			ProgID = progId;
		}
	}

	public class ProgramAssociationInfo
	{
		private readonly string progId;

		public ProgramAssociationInfo(string progId)
		{
			this.progId = progId;
		}

		public bool Exists
		{
			get
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId))
					return key != null;
			}
		}

		public void Create()
		{
			Registry.ClassesRoot.CreateSubKey(progId).Close();
		}

		public void AddVerb(ProgramVerb verb)
		{
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\shell\" + verb.Name + @"\command"))
				key.SetValue("", verb.Command);
		}

		public ProgramIcon DefaultIcon
		{
			set
			{
				using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\DefaultIcon"))
					key.SetValue("", value.ToString());
			}
		}
	}

	public class ProgramIcon
	{
		private readonly string path;
		private readonly int index;

		public ProgramIcon(string path, int index)
		{
			this.path = path;
			this.index = index;
		}

		public override string ToString()
		{
			return path + "," + index;
		}
	}
}
