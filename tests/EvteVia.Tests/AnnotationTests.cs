/*
 * Exercises the annotation code: the renderer each type gets, hit tests on rectangles and lines,
 * drawing through AnnotationEngine's mouse down, move and up calls, drags clamped to the page,
 * copying an image stamp, XFDF round trips and layer removal. NewAnnotation builds an element
 * straight from a path without the engine, while NewPage gives a 600x800 PageCanvas whose active
 * layer the engine and the XFDF loader write to and whose area drags are clamped to. A test that
 * calls Resize first calls Contains to set AnnoHit, then BackupPath, and sets ClickDownPoint for
 * inner drags, because Resize works from that state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Annotation;
using Xunit;

namespace EvteVia.Tests
{
    public class AnnotationTests
    {
        [Fact]
        public void EachAnnotationTypeGetsItsOwnRenderer()
        {
            // Every drawable type is listed, so a type that gets no renderer of its own fails
            // here.
            foreach (AnnotationType type in new[] { AnnotationType.Note, AnnotationType.Freetext, AnnotationType.Marker,
                AnnotationType.DocIdent, AnnotationType.AdhocSign, AnnotationType.Stamp, AnnotationType.Line,
                AnnotationType.Rectangle, AnnotationType.Blackening, AnnotationType.Ellipse, AnnotationType.Freehand,
                AnnotationType.Hyperlink })
            {
                // The renderer is chosen from the type given to the constructor, before any path
                // or canvas is set.
                Assert.Equal(type, new AnnotationElement(type).Renderer.Type);
            }
        }

        [Fact]
        public void RectangleHitTestTellsBordersFromInside()
        {
            // The path is passed right corner first, so the box spans x 100..200 and y 100..150.
            // No canvas is needed for hit testing.
            AnnotationElement rect = NewAnnotation(AnnotationType.Rectangle, null, new Point(200, 150), new Point(100, 100));
            bool resize = false;

            // x 197 lies 3 pixels from the x of Path[0], 200. The border hit is named after that
            // corner's side, not after the screen's left.
            Assert.True(rect.Renderer.Contains(197, 120, ref resize));
            Assert.Equal(AnnotationHit.LeftBorderHit, rect.AnnoHit);   // Path[0] is the corner drawn first
            Assert.True(resize);
            // y 102 lies 2 pixels from y 100, the edge given by Path[1], and that counts as the
            // lower border.
            Assert.True(rect.Renderer.Contains(150, 102, ref resize));
            Assert.Equal(AnnotationHit.LowerBorderHit, rect.AnnoHit);
            // A point well inside, away from all four edges, is an inner hit and clears resize,
            // which the border hits had set.
            Assert.True(rect.Renderer.Contains(150, 125, ref resize));
            Assert.Equal(AnnotationHit.InnerHit, rect.AnnoHit);
            Assert.False(resize);
            Assert.False(rect.Renderer.Contains(250, 125, ref resize));
        }

        [Fact]
        public void LineHitTestFindsEndsAndStroke()
        {
            // A 100 by 100 diagonal with thickness 4, so the stroke test has a few pixels of
            // slack.
            AnnotationElement line = NewAnnotation(AnnotationType.Line, null, new Point(10, 10), new Point(110, 110));
            line.LineThickness = 4;
            bool resize = false;

            // (113,107) lies within a few pixels of the end point (110,110), Path[1], so it is a
            // corner hit that resizes rather than moves.
            Assert.True(line.Renderer.Contains(113, 107, ref resize));
            Assert.Equal(AnnotationHit.RightCornerHit, line.AnnoHit);
            Assert.True(resize);
            // (60,61) lies under a pixel off the diagonal y = x and hits the stroke. (60,90) lies
            // 30 pixels off it and misses.
            Assert.True(line.Renderer.Contains(60, 61, ref resize));
            Assert.Equal(AnnotationHit.InnerHit, line.AnnoHit);
            Assert.False(line.Renderer.Contains(60, 90, ref resize));
        }

        [Fact]
        public void EngineDrawsAFreehandStrokeOntoTheActiveLayer()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            // The engine draws onto the canvas it is given, so PageCanvas must be set before the
            // first mouse event.
            AnnotationEngine engine = new AnnotationEngine(canvas.Viewer);
            engine.PageCanvas = canvas;
            engine.AnnoTypeId = AnnotationType.Freehand;

            engine.OnMouseDown(new PageCanvasEventArgs(20, 21));   // moved up by half the line thickness
            engine.OnMouseMove(new PageCanvasEventArgs(40, 35));
            engine.OnMouseUp(new PageCanvasEventArgs(80, 30));

            // The down, move and up points (20,20), (40,35) and (80,30) span x 20..80 and y
            // 20..35, which gives the box (20,20,60,15).
            AnnotationElement ink = Assert.Single(canvas.ActiveLayer.Annotations);
            Assert.IsType<AnnotationFreehandRenderer>(ink.Renderer);
            Assert.Equal(new Rectangle(20, 20, 60, 15), ink.Renderer.GetBoundingBox());
            bool resize = false;
            // (30,27) lies on the first segment, where y is 27.5 at x 30. (30,34) lies about 6
            // pixels below it.
            Assert.True(ink.Renderer.Contains(30, 27, ref resize));
            Assert.False(ink.Renderer.Contains(30, 34, ref resize));
        }

        [Fact]
        public void ViewerToolsDragEachShapeOntoTheActiveLayerAndClickAStampAndDocIdent()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            Viewer viewer = canvas.Viewer;
            viewer.AnnoEngine.LineThickness = 4;
            // Each shape is dragged from (300,202) through (250,260) to (100,300), so its box is
            // expected to run x 100..300 and y 202..300.
            var shapes = new Dictionary<AnnotationType, Type> {
                { AnnotationType.Ellipse, typeof(AnnotationEllipseRenderer) },
                { AnnotationType.Marker, typeof(AnnotationMarkerRenderer) },
                { AnnotationType.Hyperlink, typeof(AnnotationHyperlinkRenderer) },
                { AnnotationType.Line, typeof(AnnotationLineRenderer) } };

            foreach (var shape in shapes)
            {
                viewer.AnnotationTypeId = shape.Key;   // as the ribbon's buttons set it
                viewer.AnnoEngine.PageCanvas = canvas;
                viewer.AnnoEngine.OnMouseDown(new PageCanvasEventArgs(300, 202));
                viewer.AnnoEngine.OnMouseMove(new PageCanvasEventArgs(250, 260));
                viewer.AnnoEngine.OnMouseUp(new PageCanvasEventArgs(100, 300));

                AnnotationElement anno = canvas.ActiveLayer.Annotations[canvas.ActiveLayer.Annotations.Count - 1];
                Assert.Equal(shape.Key, anno.Type);
                Assert.IsType(shape.Value, anno.Renderer);
                // For a Line the box begins at y 200 and is 100 tall, 2 pixels (half of thickness
                // 4) above the down point. The other shapes keep 202 and 98.
                Assert.Equal(new Rectangle(100, shape.Key == AnnotationType.Line ? 200 : 202, 200, shape.Key == AnnotationType.Line ? 100 : 98),
                    anno.Renderer.GetBoundingBox());
                // a click inside the new shape (as PageCanvas: hit, click-down point, plain Resize) leaves it in place
                anno.AnnoHit = AnnotationHit.InnerHit;
                // With ClickDownPoint equal to the new point the drag offset is zero, so Resize
                // reports no change.
                anno.Renderer.BackupPath();
                anno.Renderer.ClickDownPoint = new Point(200, 250);
                Assert.False(anno.Renderer.Resize(new Point(200, 250)));
            }

            // A stamp is placed by one click, down and up at the same point, with the viewer's
            // current stamp as its content.
            viewer.CurrentStamp = new Alvavex.EvteVia.Archive.StampData { Name = "Approved", Text = "APPROVED" };
            viewer.AnnotationTypeId = AnnotationType.Stamp;
            viewer.AnnoEngine.PageCanvas = canvas;
            viewer.AnnoEngine.OnMouseDown(new PageCanvasEventArgs(300, 400));
            viewer.AnnoEngine.OnMouseUp(new PageCanvasEventArgs(300, 400));

            AnnotationElement stamp = canvas.ActiveLayer.Annotations[canvas.ActiveLayer.Annotations.Count - 1];
            // Four dragged shapes plus the stamp.
            Assert.Equal(5, canvas.ActiveLayer.Annotations.Count);
            Assert.IsType<AnnotationStampRenderer>(stamp.Renderer);
            Rectangle box = stamp.Renderer.GetBoundingBox();
            // Halving an odd width or height rounds down, so the centre may be one pixel off the
            // click.
            Assert.InRange(box.X + box.Width / 2, 299, 301);   // centred on the click
            Assert.InRange(box.Y + box.Height / 2, 399, 401);
            Assert.True(box.Width > 0 && box.Height > 0);
            Assert.Equal(AnnotationType.None, viewer.AnnotationTypeId);   // one stamp per click of the tool

            // The DocIdent text comes from viewer.DocIdent, and the box's top left corner is
            // placed at the click, not centred on it.
            viewer.DocIdent = "ID-4711";
            viewer.AnnotationTypeId = AnnotationType.DocIdent;
            viewer.AnnoEngine.PageCanvas = canvas;
            viewer.AnnoEngine.OnMouseDown(new PageCanvasEventArgs(40, 700));
            viewer.AnnoEngine.OnMouseUp(new PageCanvasEventArgs(40, 700));

            // Index 5 is the sixth annotation, after the four shapes and the stamp.
            AnnotationElement ident = canvas.ActiveLayer.Annotations[5];
            Assert.IsType<AnnotationDocIdentRenderer>(ident.Renderer);
            Assert.Equal("ID-4711", ident.Content);
            Assert.Equal(new Point(40, 700), ident.Renderer.GetBoundingBox().Location);
        }

        [Fact]
        public void DraggingABorderOrTheInsideKeepsTheRectangleOnThePage()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            // The canvas's client rectangle in model coordinates is the area that drags are
            // clamped to.
            Rectangle area = canvas.PageToModelTrsf(canvas.Surface.ClientRectangle);
            AnnotationElement rect = NewAnnotation(AnnotationType.Rectangle, canvas, new Point(100, 100), new Point(200, 150));
            bool resize = false;

            // x 198 is 2 pixels from the right edge, x 200, of Path[1], so this is a border hit
            // that resizes.
            Assert.True(rect.Renderer.Contains(198, 120, ref resize));
            rect.Renderer.BackupPath();
            // The edge dragged 300 pixels past the page stops at area.Right, and the resize clears
            // AnnoHit.
            Assert.True(rect.Renderer.Resize(new Point(area.Right + 300, 120)));
            Assert.Equal(Rectangle.FromLTRB(100, 100, area.Right, 150), rect.Renderer.GetBoundingBox());
            Assert.Equal(AnnotationHit.None, rect.AnnoHit);

            // The inner hit moves the whole rectangle, which is now area.Right - 100 wide.
            Assert.True(rect.Renderer.Contains(150, 120, ref resize));
            rect.Renderer.BackupPath();
            rect.Renderer.ClickDownPoint = new Point(150, 120);
            // The move of -1000 in x would put the left edge at 100 - 1000. It is shifted back to
            // area.Left with the width kept, while the y move of 30 takes the top from 100 to 130.
            Assert.True(rect.Renderer.Resize(new Point(150 - 1000, 120 + 30)));
            Assert.Equal(new Rectangle(area.Left, 130, area.Right - 100, 50), rect.Renderer.GetBoundingBox());
        }

        [Fact]
        public void DraggingALinePastThePageEdgeShiftsItBackWithItsSlope()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            Rectangle area = canvas.PageToModelTrsf(canvas.Surface.ClientRectangle);
            // The line runs 100 to the left and 50 down from (300,100).
            AnnotationElement line = NewAnnotation(AnnotationType.Line, canvas, new Point(300, 100), new Point(200, 150));
            line.LineThickness = 4;
            bool resize = false;

            Assert.True(line.Renderer.Contains(250, 125, ref resize));
            line.Renderer.BackupPath();
            line.Renderer.ClickDownPoint = new Point(250, 125);
            // After a move of 1000 in both x and y, the line is shifted back until its rightmost
            // end sits on area.Right and its lower end on area.Bottom. The 100 by 50 offset
            // between the ends stays the same.
            Assert.True(line.Renderer.Resize(new Point(250 + 1000, 125 + 1000)));
            Assert.Equal(new[] { new Point(area.Right, area.Bottom - 50), new Point(area.Right - 100, area.Bottom) }, line.Path);
        }

        [Fact]
        public void ACopiedImageStampKeepsItsImage()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            Viewer viewer = canvas.Viewer;
            // A 120x40 PNG with empty text makes an image stamp.
            var png = new System.IO.MemoryStream();
            new Bitmap(120, 40).Save(png, System.Drawing.Imaging.ImageFormat.Png);
            viewer.CurrentStamp = new Alvavex.EvteVia.Archive.StampData { Name = "Logo", Text = "", ImageData = png.ToArray() };
            viewer.AnnotationTypeId = AnnotationType.Stamp;
            viewer.AnnoEngine.PageCanvas = canvas;
            viewer.AnnoEngine.OnMouseDown(new PageCanvasEventArgs(300, 400));
            viewer.AnnoEngine.OnMouseUp(new PageCanvasEventArgs(300, 400));
            // The copy is made before anything is rendered.
            AnnotationElement copy = canvas.ActiveLayer.Annotations[0].Copy();   // as a copied page's annotations

            // Rendering the copy builds BitmapRepresentation, which must come from the copied
            // image data.
            using (Graphics g = Graphics.FromImage(new Bitmap(600, 800)))
                copy.Renderer.Render(g, false, new Rectangle());

            Assert.Equal(new Size(120, 40), ((AnnotationStampRenderer)copy.Renderer).BitmapRepresentation.Size);
        }

        [Fact]
        public void LayerExportedToXfdfComesBackWithTheSameGeometry()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            // The layer is not added to the document. It only feeds Save, and the loaded
            // annotations land on the canvas's active layer.
            AnnotationLayer layer = new AnnotationLayer();
            layer.AddAnnotation(NewAnnotation(AnnotationType.Rectangle, canvas, new Point(50, 60), new Point(250, 160)), false);
            layer.AddAnnotation(NewAnnotation(AnnotationType.Line, canvas, new Point(10, 700), new Point(300, 400)), false);
            AnnotationElement ink = NewAnnotation(AnnotationType.Freehand, canvas);
            // A freehand annotation keeps its strokes in PathsList, not in Path.
            ink.PathsList.Add(new List<Point> { new Point(20, 20), new Point(40, 35), new Point(80, 30) });
            layer.AddAnnotation(ink, false);

            string xfdf = new XFDF().Save(new List<AnnotationLayer> { layer }, null, AnnotationType.None, -1, AnnotationRedactType.All);
            // Loading with BottomLeft orientation must undo the Save's conversion to PDF
            // coordinates.
            Assert.True(XFDF.LoadAnnotations(xfdf, null, new List<PageCanvas> { canvas }, document, false, XfdfOrientation.BottomLeft));

            List<AnnotationElement> back = canvas.ActiveLayer.Annotations;
            Assert.Equal(3, back.Count);
            AssertNear(new[] { new Point(50, 60), new Point(250, 160) }, back[0].Path);
            AssertNear(new[] { new Point(10, 700), new Point(300, 400) }, back[1].Path);
            // The loaded ink is compared through its renderer's DisplayPath.
            AssertNear(ink.PathsList[0], ((AnnotationFreehandRenderer)back[2].Renderer).DisplayPath[0]);
        }

        [Fact]
        public void MarkerExportedToXfdfComesBackAsAMarker()
        {
            Document document;
            PageCanvas canvas = NewPage(out document);
            AnnotationElement marker = NewAnnotation(AnnotationType.Marker, canvas, new Point(50, 60), new Point(250, 80));
            // The marker gets an ID like the ones the engine gives new markers.
            marker.ID = "ALVAVEXMarker-1";   // as the engine names a new marker
            AnnotationLayer layer = new AnnotationLayer();
            layer.AddAnnotation(marker, false);

            string xfdf = new XFDF().Save(new List<AnnotationLayer> { layer }, null, AnnotationType.None, -1, AnnotationRedactType.All);
            Assert.True(XFDF.LoadAnnotations(xfdf, null, new List<PageCanvas> { canvas }, document, false, XfdfOrientation.BottomLeft));

            // The marker must come back as a Marker.
            Assert.Equal(AnnotationType.Marker, Assert.Single(canvas.ActiveLayer.Annotations).Type);
        }

        /// <summary>
        /// The ID is the type's name and the page is 1. The canvas may be null for tests that only
        /// hit test.
        /// </summary>
        private static AnnotationElement NewAnnotation(AnnotationType type, PageCanvas canvas, params Point[] path)
        {
            AnnotationElement anno = new AnnotationElement(type);
            anno.ID = type.ToString();
            anno.Page = 1;
            anno.Renderer.PageCanvas = canvas;
            anno.Path.AddRange(path);
            return anno;
        }

        [Fact]
        public void RemovingTheActiveLayerMakesALayerStillInTheDocumentActive()
        {
            Document document;
            NewPage(out document);
            var other = new AnnotationLayer { ID = "second" };
            document.AddLayer(other);
            // The layer being removed is made the active one.
            document.ActiveLayer = other;

            Assert.True(document.RemoveLayer("second"));
            // Removing the active layer makes the first remaining layer active.
            Assert.Same(document.Layers[0], document.ActiveLayer);
        }

        // A 600x800 page of the viewer's own (empty) document, with one annotation layer; a hosted
        // (not stand-alone) viewer draws on the document's layers.
        private static PageCanvas NewPage(out Document document)
        {
            // A new viewer owns an empty CurrentDocument, and the test adds its one layer to it.
            Viewer viewer = new Viewer();
            viewer.AnnotationEnabled = true;
            viewer.IsStandAlone = false;
            document = viewer.CurrentDocument;
            document.AddLayer(new AnnotationLayer());
            // A one-page PNG canvas of 600x800.
            PageCanvas canvas = new PageCanvas(viewer, document, false, new string[] { "page.png" }, null, MimeType.PNG, 1, 1, 600, 800);
            canvas.Bounds = new Rectangle(0, 0, 600, 800);   // the surface fills the canvas
            return canvas;
        }

        // The XFDF coordinates are PDF points, so a point may come back one pixel off.
        private static void AssertNear(IList<Point> expected, IList<Point> actual)
        {
            // Lengths must match exactly, and each coordinate may differ by at most 1, so 50 may
            // come back as 49, 50 or 51.
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.InRange(actual[i].X, expected[i].X - 1, expected[i].X + 1);
                Assert.InRange(actual[i].Y, expected[i].Y - 1, expected[i].Y + 1);
            }
        }
    }
}
