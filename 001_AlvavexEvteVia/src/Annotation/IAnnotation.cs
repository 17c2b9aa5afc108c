using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Annotation
{

    /// <summary>
    /// Das Interface IAnnotation ist unabh√§ngig von der Implementierung des XDocuments.
    /// Dadurch k√∂nnen auch unterschiedliche Dokumenttypen 
    /// (Microsoft Office Dokumente, Macromedia Flash,...) mit ein und der sleben
    /// Funktionalit√§t ausgestattet werden.
    /// </summary>
    public interface IAnnotation
    {

        /// <summary>
        /// Raised when an annotation element is clicked; the sender and arguments come through
        /// AnnotationEventHandler.
        /// </summary>
        event AnnotationEventHandler AnnotationElementClicked;
        
        /// <summary>
        /// Raised on a double click on an annotation element.
        /// </summary>
        event AnnotationEventHandler AnnotationElementDoubleClicked;
                
        /// <summary>
        /// Raised before a new element is created, ahead of AnnotationElementCreated.
        /// </summary>
        event AnnotationEventHandler AnnotationElementBeforeCreating;

        /// <summary>
        /// Event, ausgel√∂st nach dem Erstellen eines neuen Elementes
        /// </summary>
        event AnnotationEventHandler AnnotationElementCreated;

        /// <summary>
        /// Event, ausgel√∂st vor √Ñndern eines existierenden Elementes
        /// </summary>
        event AnnotationEventHandler AnnotationElementBeforeEditing;

        /// <summary>
        /// Event, ausgel√∂st nach dem √Ñndern eines existierenden Elementes
        /// </summary>
        event AnnotationEventHandler AnnotationElementEdited;

        /// <summary>
        /// Event, ausgel√∂st nach dem Verschieben eines existierenden Elementes
        /// </summary>
        event AnnotationEventHandler AnnotationElementMoved;

        /// <summary>
        /// Event, ausgel√∂st nach dem L√∂schen eines existierenden Elementes
        /// </summary>
        event AnnotationEventHandler AnnotationElementDeleted;
        
        /// <summary>
        /// Paired with AnnotationElementMouseLeave for pointer tracking over an element.
        /// </summary>
        event AnnotationEventHandler AnnotationElementMouseEnter;
        
        /// <summary>
        /// Counterpart of AnnotationElementMouseEnter.
        /// </summary>
        event AnnotationEventHandler AnnotationElementMouseLeave;

        /// <summary>
        /// Fires before creating a new annotation layer.
        /// </summary>
        event AnnotationEventHandler AnnotationLayerBeforeCreating;

        /// <summary>
        /// Event, ausgel√∂st nach dem Erstellen eines neuen Layers
        /// </summary>
        event AnnotationEventHandler AnnotationLayerCreated;
        
        /// <summary>
        /// Raised after an existing layer has been changed.
        /// </summary>
        event AnnotationEventHandler AnnotationLayerEdited;
        
        /// <summary>
        /// Raised after a layer has been removed.
        /// </summary>
        event AnnotationEventHandler AnnotationLayerDeleted;
        

        /// <summary>
        /// Eigenschaften zur Steuerung von neu zu erstellenden Annotationselementen.
        /// </summary>

        /// <summary>
        /// Die Linienst√§rke
        /// </summary>
        int LineThickness {get;set;}

        /// <summary>
        /// Die Markerfarbe
        /// </summary>
        Color MarkerColor {get;set;}

        /// <summary>
        /// Der Name des fonts in den Notizen.
        /// </summary>
        string NoteFontName {get;set;}

        /// <summary>
        /// Die Gr√∂√üe des fonts in den Notizen.
        /// </summary>
        float NoteFontSize {get;set;}

        /// <summary>
        /// Der Style des fonts in den Notizen.
        /// </summary>
        FontStyle NoteFontStyle {get;set;}

        /// <summary>
        /// Der Hintergrundstransparenz der Notizen (Wert von 0-100 : 0 = Hintergrund, 100 = kein Hintergrund).
        /// </summary>
        int NoteTransparent {get;set;}


        /// <summary>
        /// Der aktuelle Annotationstyp.
        /// </summary>
        AnnotationType AnnotationTypeId {get;set;}


        /// <summary>
        /// Definiert, ob das Hinzuf√ºgen und √Ñndern von Anmerkungen m√∂glich sein darf.
        /// </summary>
        bool AnnotationEnabled{get;set;}


        //Eigenschaft zur Kennzeichung des Dokuments, auf das verwiesen wird (z.B ContentID)
        /// <summary>
        /// Beliebig einsetzbare Eigenschaft f√ºr ein Object.
        /// </summary>
        object Tag{get;set;}

        /// <summary>
        /// Text of the document identification, separate from the general purpose Tag.
        /// </summary>
        string DocIdent{get;set;}

        /// <summary>
        /// F√ºgt der Layerleiste einen neuen Layer hinzu
        /// </summary>
        /// <param name="Layer">der Layer, der zugef√ºgt werden soll
        /// </param>
        /// <returns>true bei Erfolg. False wenn noch kein Layer ausgew√§hlt ist</returns>
        bool Add(ref AnnotationLayer Layer);
        
        /// <summary>
        /// Entfernt den Layer aus der Layer- und der Elementenliste
        /// </summary>
        /// <param name="LayerId">Die Id des Layers, die gel√∂scht werden soll</param>
        /// <returns>true bei Erfolg. False wenn der Layer nicht vorhanden ist</returns>
        bool Remove(string LayerId);
        
        /// <summary>
        /// Deletes the current selection and hands back the removed elements through the out list,
        /// so a caller can undo or record them.
        /// </summary>
        void DeleteSelectedAnnotation(out List<AnnotationElement> p_DeletedAnnotation);
        /// <summary>
        /// Returns the annotations serialised as an XML string.
        /// </summary>
        string GetXml();
    }
}
