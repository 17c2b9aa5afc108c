/*
 * Keeps passwords in a process-wide list keyed by Id, with every access guarded by one lock. Ids
 * are compared with string equality; a null Id matches only a null lookup.
 */
using System;
using System.Collections.Generic;

namespace Alvavex.EvteVia
{
	class Password
	{
		internal String Id;
		internal String PasswordString;
		internal PasswordType Type;
	}

	static class PasswordManager
	{
		static object lockThis = new object();

		static List<Password> passwords = new List<Password>();

		internal static Password GetPassword(string id)
		{
			lock(lockThis)
			{
				for (int i = 0; i < passwords.Count; ++i)
				{
					if (passwords[i].Id == id)
					{
						// Returns the stored instance itself, so callers can change it outside the
						// lock.
						return passwords[i];
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Updates an entry with the same Id in place, otherwise stores the given object. It always
		/// returns true.
		/// </summary>
		internal static bool SetPassword(Password password)
		{
			lock (lockThis)
			{
				for (int i = 0; i < passwords.Count; ++i)
				{
					if (passwords[i].Id == password.Id)
					{
						passwords[i].PasswordString = password.PasswordString;
						passwords[i].Type = password.Type;
						return true;
					}
				}

				passwords.Add(password);
				return true;
			}
		}

		internal static bool RemovePassword(string id)
		{
			lock (lockThis)
			{
				for (int i = 0; i < passwords.Count; ++i)
				{
					if (passwords[i].Id == id)
					{
						// Removes only the first match and returns false when none exists.
						passwords.RemoveAt(i);
						return true;
					}
				}

				return false;
			}
		}
	}
}
