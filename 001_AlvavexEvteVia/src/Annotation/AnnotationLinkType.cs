using System;

namespace Alvavex.EvteVia.Annotation {

    /// <summary>
    /// Enumeration of different hyperlink types
    /// </summary>
    public enum AnnotationLinkType {
		
        /// <summary>
        /// Unknown 
        /// </summary>
        Unknown,

        /// <summary>
        /// Internet Uri 
        /// </summary>
        URI,
        
        /// <summary>
        /// Named 
        /// </summary>
        Named,
		
        /// <summary>
        /// Launch target 
        ///</summary>
        Launch,
        
        /// <summary>
        /// GoTo 
        /// </summary>
        GoTo,
        
        /// <summary>
        /// GoToR page 
        /// </summary>
        GoToR 
    };
}
