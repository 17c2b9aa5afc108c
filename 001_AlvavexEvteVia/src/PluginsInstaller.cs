/*
 * Registers and unregisters the IE and Firefox browser plugins for this application and checks
 * whether each is present. The IE plugin uses COM registration of a DLL in the install folder. The
 * Firefox plugin is a key tree under HKLM. Registry writes there need administrator rights, which
 * RunEvteViaAsAdmin obtains by restarting the program elevated with arguments.
 */
using System;
using System.Reflection;
using System.IO;

using Microsoft.Win32;


namespace Alvavex.EvteVia
{
	public static class PluginsInstaller
	{
		/// <summary>
		/// Computed once from the entry assembly's location, ending in a backslash so DLL names can
		/// be appended directly.
		/// </summary>
		private static string installfolder = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName + "\\";

		private const string IE_PLUGIN_DLLNAME = "EvteViaIE32.dll";
		private const string FIREFOX_PLUGIN_DLLNAME = "npEvteViaFirefox32.dll";
		private const string FIREFOX_PLUGIN_REGKEY = "SOFTWARE\\MozillaPlugins\\@alvavex.de/EvteVia";

		// you never know who is running during this process 
		public static bool IsAdmin()
		{
			System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
			System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
			return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
		}


		// Elevate asks for start as administrator
		// EvteVia is going to be started with the instruction to install/deinstall the plugins for IE /FF.
		public static bool RunEvteViaAsAdmin(string args)
		{
			// Empty arguments start nothing and return false.
			if (string.IsNullOrEmpty(args))
			{
				return false;
			}

			System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo();		
			procStartInfo.FileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;			
			procStartInfo.Arguments = args;
			// The "runas" verb asks Windows for elevation. Declining the prompt raises
			// Win32Exception, which is logged and returns false.
			procStartInfo.Verb = "runas";

			System.Diagnostics.Process proc = new System.Diagnostics.Process();
			proc.StartInfo = procStartInfo;
			try
			{
				proc.Start();
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				Logger.GetGUILogger().Error("PluginsInstaller.RunEvteViaAsAdmin", ex);
				return false;
			}
			// Blocks until the elevated process exits. True means it was started, whatever its
			// exit code.
			proc.WaitForExit();

			return true;
		}

		public static bool InstallIEPlugin()
		{
			if (! RegisterDllServer.DllRegisterServer(installfolder + IE_PLUGIN_DLLNAME))
			{
				Logger.GetNativeLogger().Error("PluginsInstaller.InstallIEPlugin" + installfolder + IE_PLUGIN_DLLNAME + " FAILED");
				return false;
			}
			 
			return true;
		}

		public static bool DeInstallIEPlugin()
		{
			if (!RegisterDllServer.DllUnRegisterServer(installfolder + IE_PLUGIN_DLLNAME))
			{
				Logger.GetNativeLogger().Error("PluginsInstaller.DeInstallIEPlugin" + installfolder + IE_PLUGIN_DLLNAME + " FAILED");
				return false;
			}

			return true;
		}

		public static bool IsIEPluginInstalled()
		{
			try
			{
				// The plugin counts as installed when its ProgID key exists under
				// HKEY_CLASSES_ROOT.
				RegistryKey rk = Registry.ClassesRoot.OpenSubKey("EvteViaIE.AlvavexCtrl");

				if (rk != null)
				{
					rk.Close();
					return true;
				}
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("PluginsInstaller.IsIEPluginInstalled", ex);
			}
			return false;
		}

		public static bool InstallFireFoxPlugin()
		{

			try
			{
				RegistryKey rk = Registry.LocalMachine.CreateSubKey(FIREFOX_PLUGIN_REGKEY);

				if (rk != null)
				{
					rk.SetValue("Description", "ALVAVEX image plug-in");
					rk.SetValue("Path", installfolder + FIREFOX_PLUGIN_DLLNAME);
					rk.SetValue("ProductName", "ALVAVEX image");
					rk.SetValue("Vendor", "Example Imaging Ltd");
					// Reads the version from the DLL file, so a missing DLL throws here. The catch
					// then returns false and leaves the values written so far.
					rk.SetValue("Version", System.Diagnostics.FileVersionInfo.GetVersionInfo(installfolder + FIREFOX_PLUGIN_DLLNAME).FileVersion.ToString());

					// rk now refers to the MimeTypes subkey.
					rk = rk.CreateSubKey("MimeTypes");
					if (rk != null)
					{
						RegistryKey rk2 = rk.CreateSubKey("application/msword");

						if (rk2 != null)
						{
							rk2.SetValue("Suffixes", "rtf");
							rk2.SetValue("Description", "MS Word Document Format");
						}

						rk2 = rk.CreateSubKey("application/pdf");

						if (rk2 != null)
						{
							// Success needs the application/pdf subkey to be created.
							return true;
						}
					}
					
				}

				// delete..., because of we had problems after rk.CreateSubKey...
				RegistryKey rkExist = Registry.LocalMachine.OpenSubKey(FIREFOX_PLUGIN_REGKEY);
				if (rkExist != null)
				{
					Registry.LocalMachine.DeleteSubKeyTree(FIREFOX_PLUGIN_REGKEY);
				}
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("PluginsInstaller.InstallFireFoxPlugin", ex);
			}

			return false;
		}

		public static bool DeInstallFireFoxPlugin()
		{
			try
			{
				// Throws when the key does not exist; that case is logged and returns false.
				Registry.LocalMachine.DeleteSubKeyTree(FIREFOX_PLUGIN_REGKEY);
				return true;
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("PluginsInstaller.DeInstallFireFoxPlugin", ex);
			}

			return false;
		}

		public static bool IsFireFoxPluginInstalled()
		{
			try
			{
				RegistryKey rk = Registry.LocalMachine.OpenSubKey(FIREFOX_PLUGIN_REGKEY);

				if (rk != null)
				{
					rk.Close();
					return true;
				}
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("PluginsInstaller.IsFireFoxPluginInstalled", ex);
			}
			return false;
		}
	}
}
