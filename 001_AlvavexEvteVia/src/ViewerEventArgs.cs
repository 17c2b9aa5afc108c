using System;

namespace Alvavex.EvteVia {
    /// <summary>
    /// Event data for viewer notifications; the event type is left at its default when the
    /// single-argument constructor is used.
    /// </summary>
    public class ViewerEventArgs : EventArgs {
		private object m_PropertyValue;
		private object m_Tag;
		private UIEvent _eventType;

        public ViewerEventArgs(object p_PropertyValue) {
			m_PropertyValue = p_PropertyValue;
		}

		/// <summary>
		/// This constructor should be used, if the action is completed with additonal value!!
		/// </summary>
		/// <param name="eventType">The type of the Action</param>
		/// <param name="p_PropValue">The value (maybe null)</param>
		public ViewerEventArgs(UIEvent eventType, object p_PropValue){
			_eventType = eventType;
			m_PropertyValue = p_PropValue;
		}

        /// <summary>
        /// This constructor should be used, if the action is completed with additonal value
        /// and tag!!
        /// </summary>
        /// <param name="eventType">The type of the Action</param>
        /// <param name="p_PropValue">The value (maybe null)</param>
        public ViewerEventArgs(UIEvent eventType, object p_PropValue, object p_Tag){
            _eventType = eventType;
            m_PropertyValue = p_PropValue;
            m_Tag = p_Tag;
        }

        /// <summary>
        /// Maps each event type to its old string name; LetterPaperProfileEdited maps to
        /// "LETTERPAPERPROFILE_ADDED", and values not listed give an empty string.
        /// </summary>
        [Obsolete ("Please use Document.SearchNext instead")]
		public string PropertyName {
			get {
				switch (_eventType) {
					case UIEvent.DisableAction:
						return "DISABLE_ACTION";
					case UIEvent.Closed:
						return "CLOSED";
					case UIEvent.DocumentLoaded:
						return "DOCUMENT_LOADED";
					case UIEvent.DocumentLoading:
						return "DOCUMENT_LOADING";
					case UIEvent.DocumentPages:
						return "DOCUMENT_PAGES";
					case UIEvent.EnableAction:
						return "ENABLE_ACTION";
					case UIEvent.EndAction:
						return "END_ACTION";
					case UIEvent.FilenameChanged:
						return "FILENAME_CHANGED";
					case UIEvent.LetterPaperProfileEdited:
						return "LETTERPAPERPROFILE_ADDED";
					case UIEvent.SelectionChanged:
						return "SELECTION_CHANGED";
					case UIEvent.StartAction:
						return "START_ACTION";
					case UIEvent.ThemeChanged:
						return "THEME_CHANGED";
					case UIEvent.VisibleChanged:
						return "VISIBLE_CHANGED";
					case UIEvent.Unknown:
						return "UNKNOWN";
					default:
						return "";
				}
			}
		}

        public UIEvent EventType{
			get{ return _eventType; }
		}

		public object PropertyValue {
			get { return m_PropertyValue; }
		}

        /// <summary>
        /// Some additional tagging information.<br />
        /// <i>Please note that this information will not be saved!</i>
        /// </summary>
        public object Tag
        {
            // The tag is the only member that can be changed after construction.
            get { return m_Tag; }
            set { m_Tag = value; }
        }

    }


}
