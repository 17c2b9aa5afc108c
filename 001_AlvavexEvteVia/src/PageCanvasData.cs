/*
 * Serializable record of one page's state with public fields only: page numbers, rotation and
 * flips, source files, unscaled size, annotation layers, stationery settings, and selection and
 * clipboard flags.
 */
using System;
using System.Collections.Generic;
using Alvavex.EvteVia.Annotation;

namespace Alvavex.EvteVia
{
    [Serializable]
    public class PageCanvasData
    {
        public int PageNr;
        public int OriginPageNr;
        public int Rotation;
        public bool FlipX;
        public bool FlipY;
        public int RotationOffset;
        public MimeType MimeType;
        public string[] Filename;
        public int NonScaledPageWidth;
        public int NonScaledPageHeight;
        public List<AnnotationLayer> Layers;
        public int StationeryPaperPage;
        public bool Selected;
        public bool Copied;
        public bool Cut;
        public int Identifier;
        public bool Hidden;
        public string DocumentFileName = "";
        public string StationeryPaperFilename = "";
        public string StationeryMetafileString = "";
        public string StationeryMetafileBasicString = "";
        /// <summary>
        /// Starts at -1, unlike the other integer fields, which start at 0.
        /// </summary>
        public int Flags = -1;
    }
}
