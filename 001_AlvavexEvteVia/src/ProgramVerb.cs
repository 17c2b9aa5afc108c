using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;

namespace Alvavex.EvteVia
{
    // Defining ProgramVerb for displaying data in LIstView and make DataBinding possible,
    // e. g. to a DataGridTemplate
    public class ProgramVerb
    {
        /// <summary>
        /// Getter-only properties, so a data-bound list can show the values but cannot change them.
        /// </summary>
        public string Command
        {
            get { return command; }
        }
        public string Name
        {
            get { return name; }
        }

        private string command;
        private string name;

        public ProgramVerb(string name, string command)
        {
            this.name = name;
            this.command = command;
        }
    }
}
