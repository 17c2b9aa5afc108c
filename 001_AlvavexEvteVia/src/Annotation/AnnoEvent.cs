/*
 * Lists annotation events. Most come as before/after pairs (creating, editing, moving, deleting);
 * the rest are click and mouse-hover events.
 */
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Annotation {
    /// <summary>
    /// hier werden alle Annotation-Ereignisse definiert
    /// </summary>
    public enum AnnoEvent {
        Clicked,
        DoubleClicked,
        RightMouseClicked,
        BeforeCreating,
        Created,
        BeforeEditing,
        Edited,
        BeforeMoving,
        Moved,
        BeforeDeleting,
        Deleted,
        MouseEnter,
        MouseMove,
        MouseLeave
    };
}
