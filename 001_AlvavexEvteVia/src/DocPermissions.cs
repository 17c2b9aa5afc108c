using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// PDF PermissionFlags
    /// </summary>
    public class DocPermissions
    {
        /// <summary>
        /// PDF Document Permissions (4 Bytes)
        /// </summary>
        private uint _permissionsFlags = 0xFFFFFFFF;

        /// <summary>
        /// Starts as all bits set, so every permission reads as granted unless the stored flags
        /// have both low bits clear; only then are they copied over.
        /// </summary>
        internal DocPermissions(CmoPdfPermissions t_Permissions)
        {
            // The two lowest bits are tested as a marker; any value with either of them set leaves
            // the all-granted default in place.
            if ((t_Permissions.m_OrigPdfPermissions & 0x3) == 0x0)
            {
                //V5 or old Standard Encryption dictionary
                _permissionsFlags = t_Permissions.m_OrigPdfPermissions;
            }
        }

        /// <summary>
        /// Returns permissions for printing high resolution.
        /// </summary>
        /// <remarks>
        /// bits 3 and 12 are combined into new Print PDF rights.
        /// </remarks>
        public bool PrintingHighLevel
        {
            // Mask 0x804 tests bit 3 (0x4) and bit 12 (0x800); both must be set.
            get { return (_permissionsFlags & 0x804) == 0x804; }
        }



        /// <summary>
        /// Returns print (low resolution) permission
        /// </summary>
        public bool Printing
        {
            get { return (_permissionsFlags & 0x4) != 0x000; }
        }

        /// <summary>
        /// Returns text and graphics extraction permission for accessibility
        /// </summary>
        public bool TextAndGraphicsExtractForAccessibility
        {
            get { return (_permissionsFlags & 0x200) != 0x000; }
        }

        /// <summary>
        /// Returns text and graphics extraction permission (other)
        /// </summary>
        public bool TextAndGraphicsExtractOther
        {
            // Mask 0x10 covers only the extract bit.
            get { return (_permissionsFlags & 0x10) != 0x000; }
        }

        /// <summary>
        /// Returns form field view and fill in, create and modify permission
        /// </summary>
        public bool FormfieldsCreateModify
        {
            // Mask 0x28 is true if either 0x8 or 0x20 is set.
            get { return (_permissionsFlags & 0x28) != 0x000; }
        }

        /// <summary>
        /// Returns filling-in permission
        /// </summary>
        public bool FormfieldsSave
        {
            // True if 0x20 or 0x100 is set; either bit alone is enough.
            get { return ((_permissionsFlags & 0x20) > 0x0) || ((_permissionsFlags & 0x100) != 0x000); } //Bit 9 no used
        }


        /// <summary>
        /// Returns other modify permissions
        /// </summary>
        public bool ModifyOther
        {
            get { return (_permissionsFlags & 0x8) != 0x000; }
        }

        /// <summary>
        /// Returns modify annotations, fill in form fields permission
        /// </summary>
        public bool ModifyAnnotations
        {
            get { return (_permissionsFlags & 0x20) != 0x000; }
        }

        /// <summary>
        /// Returns bookmark and thumbnail creation permission
        /// </summary>
        public bool BookmarksCreateAndAssemble
        {
            // Reads the same 0x400 bit as InsertRotateDelete, so the two properties always agree.
            get { return (_permissionsFlags & 0x400) != 0x000; }
        }

        /// <summary>
        /// Returns page insertion, rotation, and deletion permissions
        /// </summary>
        public bool InsertRotateDelete
        {
            get { return (_permissionsFlags & 0x400) != 0x000; }
        }

    }
}
