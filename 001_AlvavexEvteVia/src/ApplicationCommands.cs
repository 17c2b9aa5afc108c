/*
 * Holds one shared Command object for each ribbon or menu action. Each is created once, when the
 * class is first used, and is identified by the string given to its constructor. Because the
 * fields are static readonly, every control and handler that refers to a field such as OpenFile
 * gets the same object, and the field cannot be replaced at run time. A new action needs a new
 * field here with its name string.
 */
using Elegant.Ui;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// The commands of the ribbon and the application menu. A control executes the command whose
    /// name is its CommandName; ViewerFrame hooks the handlers.
    /// </summary>
    internal static class ApplicationCommands
    {
        /// <summary>
        /// A control's CommandName must equal this string, not the field name. For most fields the
        /// two are spelled alike.
        /// </summary>
        public static readonly Command OpenFile = new Command("OpenFile");
        public static readonly Command SaveFile = new Command("SaveFile");
        public static readonly Command SaveFileAs = new Command("SaveFileAs");
        public static readonly Command PrintFile = new Command("PrintFile");
        public static readonly Command Exit = new Command("Exit");
        public static readonly Command Options = new Command("Options");
        public static readonly Command About = new Command("About");
        public static readonly Command GoToPage = new Command("GoToPage");
        public static readonly Command GoToFirstPage = new Command("GoToFirstPage");
        public static readonly Command GoToPrevPage = new Command("GoToPrevPage");
        public static readonly Command GoToNextPage = new Command("GoToNextPage");
        public static readonly Command GoToLastPage = new Command("GoToLastPage");
        public static readonly Command CloseDocument = new Command("CloseDocument");
        public static readonly Command SendFile = new Command("SendFile");
        public static readonly Command StampEditor = new Command("StampEditor");
        public static readonly Command ExportFields = new Command("ExportFields");
        public static readonly Command ImportFields = new Command("ImportFields");
        public static readonly Command ShowDocInfo = new Command("ShowDocInfo");
        public static readonly Command ResizeThumbs1Col = new Command("ResizeThumbs1Col");
        public static readonly Command ResizeThumbs2Col = new Command("ResizeThumbs2Col");
        public static readonly Command ResizeThumbsUserDefined = new Command("ResizeThumbsUserDefined");
        public static readonly Command HighlightFF = new Command("HighlightFF");
        public static readonly Command Rotate90 = new Command("Rotate90");
        public static readonly Command Rotate270 = new Command("Rotate270");
        public static readonly Command Rotate90All = new Command("Rotate90All");
        public static readonly Command Rotate270All = new Command("Rotate270All");
        public static readonly Command SinglePage = new Command("SinglePage");
        public static readonly Command SinglePageCont = new Command("SinglePageCont");
        /// <summary>
        /// Here the string differs from the field: the DoublePage command is named DualPage, so a
        /// control must use DualPage as its CommandName.
        /// </summary>
        public static readonly Command DoublePage = new Command("DualPage");
        /// <summary>
        /// Likewise, DoublePageCont carries the name DualPageCont.
        /// </summary>
        public static readonly Command DoublePageCont = new Command("DualPageCont");
        public static readonly Command Help = new Command("Help");
        /// <summary>
        /// This is a separate Command from HighlightFF, with its own name, so the two can be bound
        /// to different controls.
        /// </summary>
        public static readonly Command HighlightFFColor = new Command("HighlightFFColor");
        public static readonly Command TextMarker = new Command("TextMarker");
        public static readonly Command AdhocSign = new Command("AdhocSign");
        public static readonly Command OriginalSize = new Command("OriginalSize");
        public static readonly Command RemoveStationery = new Command("RemoveStationery");
        public static readonly Command AddStationery = new Command("AddStationery");
        public static readonly Command SplitPages = new Command("SplitPages");
    }
}
