/*
 * Describes a document to save, given either as a file name or as in-memory bytes, with the page
 * numbers to include. It builds the password entries and the file name handed to the toolbox. When
 * DocumentData is set it takes precedence over FileName in both methods.
 */
using System;
using System.Collections.Generic;

namespace Alvavex.EvteVia
{
	internal class SaveDocument
	{
		private string _filename;
		private List<string> _pageNumbers = new List<string>();
		private byte[] _documentData;

		internal string FileName
		{
			get
			{
				return _filename;
			}
			set
			{
				_filename = value;
			}
		}

		internal List<string> PageNumbers
		{
			get
			{
				return _pageNumbers;
			}
			set
			{
				_pageNumbers = value;
			}
		}

		internal byte[] DocumentData
		{
			get
			{
				return _documentData;
			}
			set
			{
				_documentData = value;
			}
		}

		/// <summary>
		/// Appends one ';'-terminated entry to each password string. The stored password goes into
		/// the owner or user string by its type, and the other string gets an empty entry. Owner
		/// "a;" with stored owner password "x;y" becomes "a;x\;y;" while the user string gets ";".
		/// It always returns true.
		/// </summary>
		internal bool AddPassword(ref string ownerPassword, ref string userPassword, ref Password outPassword)
		{
			Password p = null;

			if (_documentData != null)
			{
				// The lookup key depends on whether in-memory data is set.
				p = PasswordManager.GetPassword(_documentData.ToString());
			}
			else
			{
				p = PasswordManager.GetPassword(_filename);
			}

			if (p == null)
			{
				userPassword = userPassword + ";";
				ownerPassword = ownerPassword + ";";
			}
			else if (p.Type == PasswordType.Owner)
			{
				userPassword = userPassword + ";";
				ownerPassword = ownerPassword + p.PasswordString.Replace(";", "\\;") + ";";
			}
			else
			{
				userPassword = userPassword + p.PasswordString.Replace(";", "\\;") + ";";
				ownerPassword = ownerPassword + ";";
			}

			// outPassword is filled only when it is null and a password was found. Id is not
			// copied.
			if (outPassword == null)
			{
				if (p != null)
				{
					outPassword = new Password();
					outPassword.PasswordString = p.PasswordString;
					outPassword.Type = p.Type;
				}
			}

			return true;
		}

		internal string GetToolboxFilename()
		{
			String l_sTmpFilename = null;

			if (_documentData != null)
			{
				l_sTmpFilename = Global.GetMemoryInputFilename(_documentData);
			}
			else
			{
				// Backslashes are doubled before semicolons are escaped. Otherwise the backslash
				// added for ';' would be doubled too. "C:\a;b" becomes "C:\\a\;b".
				l_sTmpFilename = _filename.Replace( "\\" , "\\\\");
				l_sTmpFilename = l_sTmpFilename.Replace(";", "\\;");
			}
			return l_sTmpFilename;
		}
	}
}
