using System;
using System.Drawing;


namespace Alvavex.EvteVia.Annotation
{
	/// <summary>
	/// Zusammenfassung für AnnotationMarkerRenderer.
	/// </summary>
	internal class AnnotationMarkerRenderer : AnnotationRectangleRenderer
	{
		private Brush  backColorBrush;
		private Color  backColor = Color.White;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="anno"> Die Annotation, die vom Renderer gerendet wird.</param>
		internal AnnotationMarkerRenderer(AnnotationElement anno) : base(anno)
		{
		}

		/// <summary>
		/// Destruktor
		/// </summary>
		~AnnotationMarkerRenderer()
		{
			// Finalizer releases the cached GDI brush; it is also replaced and disposed in _Render
			// whenever the colour changes.
			if (backColorBrush != null)
			{
				backColorBrush.Dispose();
				backColorBrush = null;
			}
		}

		/// <summary>
		/// Gibt den Typ der Annotation zurück
		/// </summary>
		internal override AnnotationType Type
		{
			get { return AnnotationType.Marker; }
		}

		/// <summary>
		/// Rendert den Marker innerhalb des Clientareas
		/// </summary>
		/// <param name="p_Graphics">Graphics Device zum Rendern</param>
		/// <param name="rect"> Das Rechteck, in dem die Rendering Ausgabe stattfinden soll</param>
		/// <param name="p_IsDirectDraw">TRUE für direktes rendern, FALSE für Rendern des Metafiles</param>
		protected override void _Render(Graphics p_Graphics, Rectangle rect, bool p_IsDirectDraw)
		{
			// Brush erzeugen
			if (backColorBrush == null || backColor != annotation.BackColor)
			{
				if (backColorBrush != null)
				{
					backColorBrush.Dispose();
				}
				// The brush is cached and only rebuilt when the annotation's colour changes; alpha
				// 50 of 255 keeps the page readable under the marker.
				backColorBrush = new SolidBrush(Color.FromArgb(50, annotation.BackColor));
				backColor = annotation.BackColor;
			}

			p_Graphics.FillRectangle(backColorBrush, rect);
		}

		/// <summary>
		/// BoundingBox des Markers zurückgeben
		/// </summary>
		/// <returns>Das BoundingBox.</returns>
		internal override Rectangle GetBoundingBox()
		{
			// bv is the marker's bounding rectangle; Bounds returns the same value.
			return this.bv; // Koordinaten der Berandung zurückgeben			
		}

		/// <summary>
		/// Erzeugen eines Overlays
		/// </summary>
		/// <param name="overlaySF">OverlayStringFormatter-Objekt.</param>
		internal override void CreateOverlay(OverlayStringFormatter overlaySF)
		{
			// The overlay uses its own brightness value of 81 instead of the alpha of 50 used for
			// on-screen drawing.
			int brightness = 81;
			overlaySF.FillRectangle(annotation.BackColor, brightness, bv, 0);
		}

		/// <summary>
		/// Gibt die Positionen des Markers zurück
		/// </summary>
		public Rectangle Bounds
		{
			get { return this.bv; }
		}
	}
}
