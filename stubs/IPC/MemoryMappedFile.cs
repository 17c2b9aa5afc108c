// Stand-in for the in-house IPC helper Alvavex.Service.IPC.MemoryMappedFile (not in the files and
// served by no registry), with the members the viewer's single-instance logic calls. The named
// shared-memory block is a file in the temp folder that every process of the user can open:
// the first 8 bytes hold the owning window's handle, the next 4 the owner's process id (a block
// whose owner has ended or given it up reads as empty, as a Windows mapping vanishes with its process), then
// the arguments that a second start hands over, as a count and length-prefixed UTF-8 strings.
using System;
using System.Diagnostics;
using System.IO;
using Alvavex.EvteVia;

namespace Alvavex.Service.IPC
{
	public class MemoryMappedFile : IDisposable
	{
		private readonly string _path;

		private MemoryMappedFile(string path)
		{
			_path = path;
		}

		private static string PathOf(string name)
		{
			return Path.Combine(Path.GetTempPath(), name.Replace('\\', '_') + "." + Environment.UserName);
		}

		/// <summary>Creates the named block with the given size and returns the owner's view of it.</summary>
		public static MemoryMappedFile CreateMMF(string name, Kernel32Library.FileMapProtection protection, int size)
		{
			// Like a named mapping, an existing block is opened as it is (another process may be
			// reading it), not emptied.
			string path = PathOf(name);
			using (FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				if (stream.Length < size)
					stream.SetLength(size);
			return new MemoryMappedFile(path);
		}

		/// <summary>Writes the owner's window handle; the block then belongs to this process.</summary>
		public void WriteHandle(IntPtr handle)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Open(_path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite)))
			{
				writer.Write(handle.ToInt64());
				writer.Write(Process.GetCurrentProcess().Id);
			}
		}

		/// <summary>The handle of the window that owns the named block, or zero if there is none.</summary>
		public static IntPtr ReadHandle(string name)
		{
			string path = PathOf(name);
			if (!File.Exists(path))
				return IntPtr.Zero;
			using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				if (reader.BaseStream.Length < 12)
					return IntPtr.Zero;
				long handle = reader.ReadInt64();
				try
				{
					Process.GetProcessById(reader.ReadInt32());
				}
				catch (ArgumentException)
				{
					return IntPtr.Zero;
				}
				return new IntPtr(handle);
			}
		}

		/// <summary>Writes a second start's arguments behind the owner's handle.</summary>
		public static void WriteStringArgs(string name, string[] args)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Open(PathOf(name), FileMode.Open, FileAccess.Write, FileShare.ReadWrite)))
			{
				writer.Seek(12, SeekOrigin.Begin);
				writer.Write(args.Length);
				foreach (string arg in args)
					writer.Write(arg);
			}
		}

		/// <summary>Reads the arguments that a second start wrote.</summary>
		public static string[] ReadStringArgs(string name)
		{
			using (BinaryReader reader = new BinaryReader(File.Open(PathOf(name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				reader.BaseStream.Seek(12, SeekOrigin.Begin);
				string[] args = new string[reader.ReadInt32()];
				for (int i = 0; i < args.Length; i++)
					args[i] = reader.ReadString();
				return args;
			}
		}

		/// <summary>Gives up the block: if this process still owns it, it reads as empty.</summary>
		public void Dispose()
		{
			using (FileStream stream = File.Open(_path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				stream.Seek(8, SeekOrigin.Begin);
				if (new BinaryReader(stream).ReadInt32() != Process.GetCurrentProcess().Id)
					return;
				stream.Seek(0, SeekOrigin.Begin);
				new BinaryWriter(stream).Write(0L);
			}
		}
	}
}
