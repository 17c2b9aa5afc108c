/*
 * Carries the data for an annotation event: the element, its layer, the mouse button and position,
 * and a Cancel flag. Each property reads and writes its own private field, and the constructors
 * only preset the element and the layer.
 */
using System;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Annotation
{
    public class AnnotationEventArgs : EventArgs
    {
        public AnnotationEventArgs() : base()
        {
        }

        public AnnotationEventArgs(AnnotationElement elem)
            : base()
        {
            m_annotationElement = elem;
        }

        public AnnotationEventArgs(AnnotationLayer layer, AnnotationElement elem)
            : base()
        {
            m_annotationLayer = layer;
            m_annotationElement = elem;
        }

        public AnnotationElement AnnotationElement
        {
            get
            {
                return m_annotationElement;
            }

            set
            {
                m_annotationElement = value;
            }
        }

        public AnnotationLayer AnnotationLayer
        {
            get
            {
                return m_annotationLayer;
            }

            set
            {
                m_annotationLayer = value;
            }
        }

        /// <summary>
        /// Starts false. Nothing in this class reads it, so what a handler achieves by setting it
        /// depends on the code that raises the event and checks the flag afterwards.
        /// </summary>
        public bool Cancel
        {   
            get
            {
                return m_bCancel;
            }
            
            set
            {
                m_bCancel = value;
            }
        }

        public MouseButtons MouseButtons
        {
            get
            {
                return m_MouseButton;
            }
            set
            {
                m_MouseButton = value;
            }
        }

        public System.Drawing.Point MousePos
        {
            get
            {
                return m_MousePos;
            }
            set
            {
                m_MousePos = value;
            }
        }

        /// <summary>
        /// The element and the layer stay null when the parameterless constructor is used. The
        /// layer also stays null when only the element is passed.
        /// </summary>
        private AnnotationElement m_annotationElement = null;
        private AnnotationLayer m_annotationLayer = null;
        private bool m_bCancel;
        MouseButtons m_MouseButton;
        System.Drawing.Point m_MousePos;

    }
    
}
