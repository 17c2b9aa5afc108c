/*
 * Reads, writes and deletes Windows registry values under HKEY_CURRENT_USER or HKEY_CLASSES_ROOT,
 * addressed by a backslash-separated subkey path. The public methods pick the root and the private
 * helpers walk the path one segment at a time. Writing creates missing segments and picks the
 * stored value kind from the .NET type and, for numbers, from the kind already in the registry.
 */
namespace Alvavex.EvteVia
{
    using Microsoft.Win32;

    using System;

    internal class RegistryWrapper
    {

        /// <summary>
        /// Read from HKEY_CURRENT_USER
        /// </summary>
        public object ReadUser(string path, string valueName)
        {
            return Read(Registry.CurrentUser, path, valueName);
        }

        /// <summary>
        /// Read from HKEY_CLASSES_ROOT
        /// </summary>
        public object ReadClassesRoot(string path, string valueName)
        {
            return Read(Registry.ClassesRoot, path, valueName);
        }

        /// <summary>
        /// Opens each segment under the previous one and stops with null at the first missing
        /// subkey. For "A\B\C", it opens A, then B, then C, and reads the value from C.
        /// </summary>
        private object Read(RegistryKey key, string path, string valueName)
        {
            string[] path_parts = path.Split('\\');

            if (path_parts == null || path_parts.Length == 0)
            {
                return null;
            }

            for (int i = 0; i < path_parts.Length; i++)
            {
                key = key.OpenSubKey(path_parts[i]);
                if (key == null) { return null; }

                if (i == path_parts.Length - 1)
                {
                    // Environment references such as %VAR% in expandable strings are returned as
                    // written, not expanded; a missing value gives null.
                    return key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                }
            }

            return null;
        }

        /// <summary>
        /// True only if every segment of the path opens in turn under the given key.
        /// </summary>
        public bool IsSubKeyExist(RegistryKey key, string path)
        {
            string[] path_parts = path.Split('\\');

            if (path_parts == null || path_parts.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < path_parts.Length; i++)
            {
                key = key.OpenSubKey(path_parts[i]);
                if (key == null) { return false; }
            }

            return true;
        }


        /// <summary>
        ///  Write to HKEY_CURRENTUSER
        /// </summary>
        public void WriteUser(string path, string valueName, object value)
        {
            Write(Registry.CurrentUser, path, valueName, value);
        }

        /// <summary>
        /// Write to HKEY_CLASSES_ROOT
        /// </summary>
        public void WriteClassesRoot(string path, string valueName, object value)
        {
            Write(Registry.ClassesRoot, path, valueName, value);
        }

        /// <summary>
        /// Each segment is opened writable; when one is missing it is created under the last key
        /// reached. Values of types not handled below are not written.
        /// </summary>
        private void Write(RegistryKey key, string path, string valueName, object value)
        {
            RegistryKey oldkey = key;
            string[] path_parts = path.Split('\\');

            if (path_parts == null || path_parts.Length == 0)
            {
                return;
            }
            for (int i = 0; i < path_parts.Length; i++)
            {
                key = key.OpenSubKey(path_parts[i], true);
                if (key == null)
                {
                    // Does not exist => Create 
                    key = oldkey.CreateSubKey(path_parts[i]);
                }
                if (i == path_parts.Length - 1)
                {
                    if (value is Byte[])
                        key.SetValue(valueName, value, RegistryValueKind.Binary);
                    else if (value is string)
                        key.SetValue(valueName, value.ToString());
                    else if ((value is UInt32) || value.GetType().IsEnum)
                    {
                        object cur_val = key.GetValue(valueName, null);
                        if (cur_val == null)
                        {
                            // A new value is stored as DWord. The unchecked cast keeps the same 32
                            // bits, so 0xFFFFFFFF is passed as -1.
                            key.SetValue(valueName, value is UInt32 ? unchecked((int)(UInt32)value) : value, RegistryValueKind.DWord);
                        }
                        else
                        {
                            // When the value already exists, its current kind decides the format,
                            // so a value first stored as binary or string keeps that kind.
                            RegistryValueKind kind = key.GetValueKind(valueName);
                            if (kind == RegistryValueKind.DWord)
                                key.SetValue(valueName, value is UInt32 ? unchecked((int)(UInt32)value) : value, RegistryValueKind.DWord);
                            else if (kind == RegistryValueKind.Binary)
                            {
                                UInt32 val32 = Convert.ToUInt32(value);
                                Byte[] val8 = new Byte[4];
                                // Little-endian byte order: 0x12345678 becomes 78 56 34 12.
                                val8[0] = (byte)((val32 & 0x000000FF));
                                val8[1] = (byte)((val32 & 0x0000FF00) >> 8);
                                val8[2] = (byte)((val32 & 0x00FF0000) >> 16);
                                val8[3] = (byte)((val32 & unchecked(0xFF000000)) >> 24);

                                key.SetValue(valueName, val8, RegistryValueKind.Binary);
                            }
                            else if (kind == RegistryValueKind.String)
                            {
                                // Stored as "x" followed by eight uppercase hex digits, so 255
                                // becomes "x000000FF".
                                key.SetValue(valueName, "x" + Convert.ToUInt32(value).ToString("X8"));
                            }
                        }
                    }
                    else if (value is Guid)
                    {
                        // The "B" format writes the GUID with surrounding braces.
                        key.SetValue(valueName, ((Guid)value).ToString("B"));
                    }
                }
                oldkey = key;
            }
            if (key != null) key.Close();
        }

        public void DeleteUser(string path, string valueName)
        {
            Delete(Registry.CurrentUser, path, valueName);
        }

        public void DeleteClassesRoot(string path, string valueName)
        {
            Delete(Registry.ClassesRoot, path, valueName);
        }

        /// <summary>
        /// A missing subkey anywhere on the path ends the call quietly without deleting anything.
        /// </summary>
        private void Delete(RegistryKey key, string path, string valueName)
        {
            string[] path_parts = path.Split('\\');
            if (path_parts == null || path_parts.Length == 0)
            {
                return;
            }
            for (int i = 0; i < path_parts.Length; i++)
            {
                key = key.OpenSubKey(path_parts[i], true);
                if (key == null)
                {
                    return;
                }

                if (i == path_parts.Length - 1)
                {
                    // The false argument means a value that does not exist raises no exception.
                    key.DeleteValue(valueName, false);
                }
            }
        }
    }
}
