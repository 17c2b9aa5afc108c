/*
 * Pairs a display name and a WinForms control with an id and a NavBarMode for one entry of an
 * OutlookNavBar. The constructor hides the control and makes the nav bar its parent, so the pane
 * starts invisible and something else must show it. The id is not set at construction and stays 0
 * until Id is assigned.
 */
using System;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Controls
{
    /// <summary>
    /// Represents a pane inside a nav bar group.
    /// </summary>
    public class OutlookBarPane
    {

        /// <summary>
        /// Is raised when an outlook bar pane is clicked.
        /// </summary>
        /// <param name="id">The id of the clicked pane.</param>
        public delegate void OutlookBarPaneClickedHandler(int id);


        /// <summary>
        /// May be null; the constructor then skips hiding and reparenting.
        /// </summary>
        private Control control;
        private string name;
        /// <summary>
        /// Not set by the constructor; defaults to 0 until the Id setter runs.
        /// </summary>
        private int id;
        private NavBarMode _navBarMode;


        /// <summary>
        /// Creates a new pane.
        /// </summary>
        /// <param name="parent">The parent nav bar control.</param>
        /// <param name="name">The display name of the pane.</param>
        /// <param name="control">The control associated with the pane.</param>

        public OutlookBarPane(OutlookNavBar parent, string name, Control control, NavBarMode navBarMode)
        {
            // The parent nav bar is not stored; it is only used to reparent the control.
            this.name = name;
            this.control = control;
            this._navBarMode = navBarMode;

            if (control != null)
            {
                // Hidden before being added to the nav bar, so it does not appear until it is
                // explicitly shown.
                control.Hide();
                control.Parent = parent;
            }
        }


        #region Properties

        /// <summary>
        /// NavBar Type of control
        /// </summary>
        public NavBarMode NavBarMode
        {
            get { return _navBarMode; }
        }

        /// <summary>
        /// Returns the id of the pane.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }


        /// <summary>
        /// Returns the display name of the pane.
        /// </summary>
        public string Name
        {
            get { return name; }
        }


        /// <summary>
        /// Returns the control that is associated with the pane.
        /// </summary>
        public Control Control
        {
            get { return control; }
        }
        #endregion

    }
}
