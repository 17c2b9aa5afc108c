/*
 * Checks and sets which program identifier owns given file extensions, reading and writing one
 * FileAssociationInfo per extension and, in one overload, a ProgramAssociationInfo for the program
 * itself. CheckAssociation reports the extensions that are not yet bound to the identifier. Both
 * Associate overloads create missing extension entries and point every given extension at the
 * identifier; the overload taking an executable path also makes sure the program entry exists and
 * registers an "open" verb for it.
 */
using System.Collections.Generic;

namespace Alvavex.EvteVia
{
    internal class AssociationManager
    {
        public string[] CheckAssociation(string progId, params string[] extensions)
        {
            var result = new List<string>();

            foreach (string extension in extensions)
            {
                var fai = new FileAssociationInfo(extension);
                // A missing entry and an entry bound to another identifier count alike; the
                // comparison is exact and case-sensitive, and an empty extensions array gives an
                // empty result.
                if (!fai.Exists || fai.ProgID != progId)
                {
                    result.Add(extension);
                }
            }
            return result.ToArray();
        }

        public void Associate(string progId, string executablePath, params string[] extensions)
        {
            foreach (string extension in extensions)
            {
                var fai = new FileAssociationInfo(extension);
                if (!fai.Exists)
                {
                    fai.Create(progId);
                }
                // ProgID is assigned even right after Create, so extensions already bound to
                // another program are taken over.
                fai.ProgID = progId;
            }

            {
                var pai = new ProgramAssociationInfo(progId);
                if (!pai.Exists)
                {
                    pai.Create();
                }
                pai.AddVerb(new ProgramVerb("open", executablePath));
            }
        }

        public void Associate(string progId, params string[] extensions)
        {
            foreach (string extension in extensions)
            {
                var fai = new FileAssociationInfo(extension);
                if (!fai.Exists)
                {
                    fai.Create(progId);
                }
                fai.ProgID = progId;
            }
        }

    }
}
