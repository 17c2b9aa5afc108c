/*
 * Keeps one run of text with a screen x position for each character boundary and works out its
 * bounding rectangle, the part of it covered by the viewer's current text selection or clicked
 * word, and the plain and HTML text of that part. Either Init overload must run first, because
 * every other TextViewBase method reads m_Rect, positions and spaces. ReCalcSelection rebuilds
 * m_SelectionRect from the viewer's selection state and feeds PaintSelection, NeedToRedraw and
 * ExtractText. Search and DrawSearchText carry match state through ref arguments so a match can
 * span several runs. OverlayStringFormatter appends position-prefixed drawing commands to a string
 * buffer, scaling pixel coordinates by per-axis factors, and deletes the temporary image files it
 * writes when disposed or finalized.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// To draw and handle text selection.
    /// </summary>
    internal class TextViewBase
    {
        /// <summary>
        /// Bounding box of the run in page pixels; set by Init and read by every selection, search
        /// and sort test.
        /// </summary>
        protected Rectangle m_Rect;
        /// <summary>
        /// Part of m_Rect that is selected; a zero Width means nothing is selected, and only X and
        /// Width are reset on each recalculation.
        /// </summary>
        protected Rectangle m_SelectionRect;
        protected string m_Text;
        /// <summary>
        /// Character boundary x positions; Search reads positions[m_Text.Length], so one entry past
        /// the last character is expected.
        /// </summary>
        protected PointF[] positions;
        /// <summary>
        /// One flag per character telling whether it is a space, plus one extra trailing entry so
        /// it can be indexed in step with positions.
        /// </summary>
        protected bool[] spaces;
        /// <summary>
        /// Null when the run was set up by the min/max Y overload of Init; code then falls back to
        /// Arial and _fontsize.
        /// </summary>
        protected Font font;
        /// <summary>
        /// Height in pixels taken from the min/max Y overload of Init; used as the size only while
        /// font is null.
        /// </summary>
        protected int _fontsize = 0;

        internal TextViewBase()
        {
        }
        
        internal Rectangle Pos
        {
            get
            {
                return m_Rect;
            }
        }

        internal Rectangle SelectionRect
        {
            get
            {
                return m_SelectionRect;
            }
        }


        /// <summary>
        /// Reports the real font size when a font was given, else the run height stored by the
        /// coordinate-only Init.
        /// </summary>
        internal float FontSize
        {
            get
            {
                if (font == null)
                {
                    return _fontsize;
                }
                return font.Size;
            }
        }


        /// <summary>
        /// Takes positions[0].Y as the baseline and derives the box height from the font's cell
        /// ascent and descent scaled to its size; returns true without checking its input.
        /// </summary>
        internal bool Init( string text, Font f, PointF[] positions)
        {
            m_Text = text;
            this.positions = positions;
            this.font = f;

            // Design units are divided by the em height to give fractions of the font size, e.g.
            // em 2048, ascent 1638, descent 410 at size 10 give ascent 8.0 and descent 2.0.
            int lineSpacing = f.FontFamily.GetEmHeight(f.Style);
            float descent = f.FontFamily.GetCellDescent(f.Style) / (float)lineSpacing * f.Size;
            float ascent = f.FontFamily.GetCellAscent(f.Style) / (float)lineSpacing * f.Size;
          
            m_Rect.X = (int)positions[0].X;
            // With baseline 100 and the sample metrics above, Y = (int)(100 - 8 - 0.5) = 91 and
            // Height = (int)(8 + 2 + 1.5) = 11, so the box spans the full glyph cell.
            m_Rect.Y = (int)(positions[0].Y - ascent - 0.5);
            m_Rect.Height = (int)(ascent + descent + 1.5);
            // Width runs from the first to the last position, rounded to the nearest pixel.
            m_Rect.Width = (int)(positions[positions.Length - 1].X - positions[0].X + 0.5);

            int idx = 0;
			int len = m_Text.Length;
            // Sized len + 1 so the trailing slot can mirror the last character and stay aligned
            // with positions.
            this.spaces = new bool[len + 1];

            for (idx = 0; idx < len; idx++)
            {
                this.spaces[idx] = m_Text[idx].Equals(' ') == true;
            }
            // After the loop idx equals len, so the extra slot copies the last character's space
            // flag.
            this.spaces[idx] = this.spaces[idx - 1];

            return true;
        }

        /// <summary>
        /// Sets up a run from an explicit vertical range instead of a font; the box height, and
        /// FontSize while font is null, both become maxY - minY.
        /// </summary>
        internal bool Init(string text, PointF[] positions, int minY, int maxY)
        {
            m_Text = text;
            this.positions = positions;
            _fontsize = maxY - minY;
            m_Rect.X = (int)positions[0].X;
            m_Rect.Y = minY;
            m_Rect.Height = maxY - minY;
            m_Rect.Width = (int)(positions[positions.Length - 1].X - positions[0].X + 0.5);

            int idx = 0;
            int len = m_Text.Length;
            this.spaces = new bool[len + 1];

            for (idx = 0; idx < len; idx++)
            {
                this.spaces[idx] = m_Text[idx].Equals(' ') == true;
            }
            this.spaces[idx] = this.spaces[idx - 1];

            return true;
        }

        /// <summary>
        /// Reports true at once when the selection end point is outside this run; otherwise
        /// recomputes the selection and reports whether its rectangle changed.
        /// </summary>
        internal bool NeedToRedraw( Viewer viewer, int page)
        {
            if (m_Rect.Contains(viewer.TextSelectionEndPoint) == false)
            {
                return true;
            }

            // Copied before ReCalcSelection overwrites m_SelectionRect, so the two can be
            // compared.
            Rectangle oldRect = m_SelectionRect;

            ReCalcSelection( viewer, page);

            return oldRect != m_SelectionRect;
        }

        /// <summary>
        /// Virtual so derived runs can choose the name; here the document is not used and a run
        /// without a font reports Arial.
        /// </summary>
        internal virtual string GetFontName( Document document)
        {
            if (font == null)
            {
                return "Arial";
            }
            return font.Name;
        }

        /// <summary>
        /// Appends this run's selected characters to text and an HTML copy to textHTML, first
        /// adding a separator worked out from oldRect, the rectangle of the run added before;
        /// returns false and appends nothing when no part is selected.
        /// </summary>
        internal bool ExtractText( Rectangle oldRect, ref string text, ref string textHTML, Viewer viewer, int page)
        {
            string name = GetFontName(viewer.CurrentDocument);
            // The selection is recomputed here, so the result reflects the viewer's current
            // selection state, not the last paint.
            ReCalcSelection(viewer, page);
            if (m_SelectionRect.Width > 0)
            {
                // A zero-width oldRect means no run was added before, so no separator is written.
                if (oldRect.Width != 0)
                {
                    // Compares vertical centres against half the taller height; e.g. heights 10
                    // give 5, centres 100 and 112 give f = 12, which lies between 5 and 15 and so
                    // adds one line break.
                    float height = Math.Max(oldRect.Height, m_Rect.Height) / 2.0f;
                    float y1 = oldRect.Y + oldRect.Height / 2.0f;
                    float y2 = m_Rect.Y + m_Rect.Height / 2.0f;
                    float f = y2 - y1;
                    if (Math.Abs(f) < height)
                    {
                        // On the same line a space is only added when the gap between the two runs
                        // is more than one pixel.
                        if (oldRect.X + oldRect.Width + 1 < m_Rect.X)
                        {
                            text += " ";
                            textHTML += " ";
                        }
                    }
                    else if (f > height && f < 3.0 * height)
                    {
                        // A centre drop of between one and three half-heights counts as the next
                        // line.
                        text += "\r\n";
                        textHTML += "<br>";
                    }
                    else if (f > height)
                    {
                        // Any larger drop counts as a paragraph gap and adds two line breaks; a
                        // run above the previous one by more than the half-height gets no
                        // separator.
                        text += "\r\n\r\n";
                        textHTML += "<br><br>";
                    }
                }

                if (font != null)
                {
                    if (font.Bold)
                    {
                        textHTML += "<b>";
                    }
                    if (font.Italic)
                    {
                        textHTML += "<i>";
                    }
                }

                // Rounds FontSize * 0.75 to the nearest half point: FontSize 13 gives (int)(19.5 +
                // 0.5) = 20, then 10.
                float twips = (int)( FontSize * 0.75 * 2.0 + 0.5);
                twips /= 2;


                textHTML += "<span style=\"font-family:" + HtmlEncode(name) + ";"
                            + "font-size:" + twips.ToString( System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + "pt;\">";
                // A fully selected run is appended whole without scanning positions.
                if (m_SelectionRect == m_Rect)
                {
                    text += m_Text;
                    textHTML += HtmlEncode(m_Text);
                }
                else
                {
                    // Recovers character indexes by matching the truncated positions against the
                    // edges that ReCalcSelection copied from them, so the first boundary equal to
                    // the left edge becomes start.
                    int start = 0;
                    int end = 0;
                    int inx;
                    for (inx = 0; inx < positions.GetLength(0); inx++)
                    {
                        if ((int)positions[inx].X == m_SelectionRect.X)
                        {
                            start = inx;
                            break;
                        }
                    }

                    // The scan continues from the start index, so end can never be found before
                    // start.
                    for (; inx < positions.GetLength(0); inx++)
                    {
                        if ((int)positions[inx].X == (m_SelectionRect.X + m_SelectionRect.Width))
                        {
                            end = inx; break;
                        }
                    }

                    // If the right edge matches no position, end stays 0 and Substring gets a
                    // negative length.
                    text += m_Text.Substring(start, end - start);
                    textHTML += HtmlEncode(m_Text.Substring(start, end - start));
                }
                textHTML += "</span>";

                if (font != null)
                {
                    if (font.Bold)
                    {
                        textHTML += "</b>";

                    }
                    if (font.Italic)
                    {
                        textHTML += "</i>";
                    }
                }


                return true;
            }

            return false;
        }

        /// <summary>
        /// Comparison for List.Sort that orders runs top to bottom and then left to right; it never
        /// returns 0, and equal X yields 1.
        /// </summary>
        internal static int SortTextViewBase(TextViewBase obj1, TextViewBase obj2)
        {
            float delta = Math.Max(obj1.Pos.Height, obj2.Pos.Height) / 2.0f;
            // Equals the difference of the vertical centres, since (y1 - y2) + (h1 - h2) / 2 = (y1
            // + h1/2) - (y2 + h2/2).
            float yDiff = (obj1.Pos.Y - obj2.Pos.Y) + (obj1.Pos.Height - obj2.Pos.Height) / 2.0f;
            if (Math.Abs(yDiff) > delta)
            {
                return (yDiff < 0) ? -1 : 1;
            }
            else if (obj1.Pos.X < obj2.Pos.X)
            {
                return -1;
            }
            // Runs whose centres are within half the taller height are treated as one line and
            // ordered by X.
            return 1;
        }

        /// <summary>
        /// Fills the selected part with the viewer's selection brush and returns true when
        /// ReCalcSelection finds the run involved.
        /// </summary>
        internal bool PaintSelection(Graphics graphics, PageCanvas pageCanvas)
        {
            if (ReCalcSelection(pageCanvas.Viewer, pageCanvas.PageNr))
            {
                graphics.FillRectangle(pageCanvas.Viewer.textSelectionBrush, m_SelectionRect);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws up to length characters from offset with their stored positions and subtracts the
        /// drawn count from length, so a caller can continue the same highlight in the next run.
        /// </summary>
        internal bool DrawSearchText(Graphics g, int offset, Brush textBrush, ref int length)
        {
            int tmpLength = length;
            // Clips to the end of this run; e.g. 10 characters, offset 7, length 5 draw 3 and
            // leave length at 2.
            if ((length + offset) > m_Text.Length)
            {
                tmpLength = m_Text.Length - offset;
            }

            PointF[] pos = new PointF[tmpLength];

            for (int idx = 0; idx < tmpLength; idx++)
            {
                pos[idx] = this.positions[idx + offset];
            }

            // Runs without a font get a temporary Arial at FontSize, disposed straight after
            // drawing so font is null again.
            if (font == null)
            {
                font = new Font("Arial", FontSize);
                GdiplusMethods.DrawDriverString(g, m_Text.Substring(offset, tmpLength), font, textBrush, pos, null);
                font.Dispose();
                font = null;
            }
            else
            {
                GdiplusMethods.DrawDriverString(g, m_Text.Substring(offset, tmpLength), font, textBrush, pos,  null);
            }
            length = length - tmpLength;
            return true;
        }

        /// <summary>
        /// Recomputes m_SelectionRect and returns whether this run takes part in the selection; box
        /// mode uses the UpLeft/DownRight corners, otherwise a clicked point picks one word.
        /// </summary>
        protected bool ReCalcSelection(Viewer viewer, int page)
        {
            // Only X and Width are cleared, so an early false return leaves a zero-width rectangle
            // and the old Y and Height.
            m_SelectionRect.X = 0;
            m_SelectionRect.Width = 0;
            // A negative UpLeft Y means no box selection exists, and runs on pages outside the
            // selected page range are skipped.
            if (viewer.TextSelectionPointUpLeft.Y > -1 &&
                page >= viewer.textSelectionPageUpLeft &&
                page <= viewer.TextSelectionPageDownRight)
            {
                bool topLeftInside = false;
                bool bottomRightInside = false;

                // On the first selected page the run is rejected when it lies wholly above or left
                // of the top-left corner on its line; topLeftInside marks the corner falling
                // within its width.
                if (viewer.textSelectionPageUpLeft == page)
                {
                    if (viewer.TextSelectionPointUpLeft.Y > (m_Rect.Y + m_Rect.Height ))
                    {
                        return false;
                    }
                    if (viewer.TextSelectionPointUpLeft.Y > ( m_Rect.Y))
                    {
                        if (viewer.TextSelectionPointUpLeft.X > (m_Rect.X + m_Rect.Width ))
                        {
                            return false;
                        }
                        if (viewer.TextSelectionPointUpLeft.X > (m_Rect.X))
                        {
                            topLeftInside = true;
                        }
                    }
                }

                // Mirror test for the last selected page against the bottom-right corner, setting
                // bottomRightInside.
                if (viewer.TextSelectionPageDownRight == page)
                {
                    if (viewer.TextSelectionPointDownRight.Y < ( m_Rect.Y))
                    {
                        return false;
                    }
                    if (viewer.TextSelectionPointDownRight.Y < ( m_Rect.Y + m_Rect.Height ))
                    {
                        if (viewer.TextSelectionPointDownRight.X < ( m_Rect.X ))
                        {
                            return false;
                        }
                        if (viewer.TextSelectionPointDownRight.X < ( m_Rect.X + m_Rect.Width ))
                        {
                            bottomRightInside = true;
                        }
                    }
                }

                try
                {
                    bool midStart;

                    // midStart is the direction flag used below: it is false when start and end
                    // share this run's line with the end left of the start, or when the selection
                    // ends before this run.
                    if (( viewer.TextSelectionStartPage < page) ||
                         ( viewer.TextSelectionStartPoint.Y < ( m_Rect.Y + m_Rect.Height ) && viewer.TextSelectionStartPage == page ))
                    {
                        if (( viewer.TextSelectionEndPage > page) ||
                             ( viewer.TextSelectionEndPoint.Y >= ( m_Rect.Y ) && viewer.TextSelectionEndPage == page ))
                        {
                            // This detects a drag from right to left inside one line of the same
                            // page.
                            if ( viewer.TextSelectionEndPage == viewer.TextSelectionStartPage &&
                                 viewer.TextSelectionEndPoint.Y >= ( m_Rect.Y ) &&
                                 viewer.TextSelectionEndPoint.Y < ( m_Rect.Y + m_Rect.Height ) &&
                                 viewer.TextSelectionStartPoint.Y >= ( m_Rect.Y ) &&
                                 viewer.TextSelectionStartPoint.Y < ( m_Rect.Y + m_Rect.Height ) &&
                                 ( viewer.TextSelectionEndPoint.X ) < ( viewer.TextSelectionStartPoint.X ) )
                            {
                                midStart = false;
                            }
                            else
                            {
                                midStart = true;
                            }
                        }
                        else
                        {
                            midStart = false;
                        }
                    }
                    else
                    {
                        midStart = true;
                    }

                    bool midEnd;
                    // midEnd is true when the end point lies in this run's box, edges included.
                    if ( viewer.TextSelectionEndPage == page &&
                         viewer.TextSelectionEndPoint.Y >= ( m_Rect.Y ) &&
                         viewer.TextSelectionEndPoint.Y <= ( m_Rect.Y + m_Rect.Height ) &&
                         viewer.TextSelectionEndPoint.X >= ( m_Rect.X ) &&
                         viewer.TextSelectionEndPoint.X <= ( m_Rect.X + m_Rect.Width ))
                    {
                        midEnd = true;
                    }
                    else
                    {
                        midEnd = false;
                    }

                    // midUpLeft is true when the drag start point lies inside this run's box on
                    // its page.
                    bool midUpLeft = (viewer.TextSelectionStartPage == page && (m_Rect.Contains(viewer.TextSelectionStartPoint)));
    
                    // On the end point's line the run is dropped when the end lies past the last
                    // position while midStart is set, or before the first position while it is
                    // not.
                    if ( viewer.TextSelectionEndPage == page &&
                         viewer.TextSelectionEndPoint.Y >= m_Rect.Y &&
                         viewer.TextSelectionEndPoint.Y < ( m_Rect.Y + m_Rect.Height ) &&
                         (( midStart && viewer.TextSelectionEndPoint.X > positions[positions.GetLength(0) - 1].X) ||
                          ( !midStart && (viewer.TextSelectionEndPoint.X < positions[0].X))))
                    {
                        return false;
                    }
                    // Same test for the start point, with the directions swapped.
                    if ( viewer.TextSelectionStartPage == page &&
                         viewer.TextSelectionStartPoint.Y >= ( m_Rect.Y ) &&
                         viewer.TextSelectionStartPoint.Y < ( m_Rect.Y + m_Rect.Height ) &&
                         (( midStart && viewer.TextSelectionStartPoint.X < positions[0].X) ||
                         ( !midStart && (viewer.TextSelectionStartPoint.X  > positions[positions.GetLength(0) - 1].X ))))
                    {
                        return false;
                    }

                    // Both box corners fall in this run, so the selection is cut out of it by
                    // character positions.
                    if (topLeftInside && bottomRightInside)
                    {
                        int i = 0;
                        int x = 0;

                        m_SelectionRect.Y = m_Rect.Y;
                        m_SelectionRect.Height = m_Rect.Height;

                        bool spaceFound = false;

                        if (topLeftInside && bottomRightInside)
                        {
                            // Finds the first position at or right of the top-left X and may step
                            // back one after comparing the distances to it and to the previous
                            // position; x keeps the start index.
                            for (; i < positions.GetLength(0); i++)
                            {
                                if ((viewer.TextSelectionPointUpLeft.X) <= (int)positions[i].X)
                                {
                                    if (i <= 0)
                                        break;
                                    if ((int)(positions[i].X - viewer.TextSelectionPointUpLeft.X) >= (int)(viewer.TextSelectionPointUpLeft.X - positions[i - 1].X))
                                        break;
                                    i--;
                                    break;
                                }
                            }

                            x = i;

                            // Clearing these makes the later topLeftInside && bottomRightInside
                            // test false, so spaceFound depends only on the scan below.
                            bottomRightInside = midEnd = false;
                        }

                        // Continues from the start index to the bottom-right corner, noting
                        // whether a space is passed on the way.
                        for (; i < positions.GetLength(0); i++)
                        {
                            if (spaces[i])
                            {
                                spaceFound = true;
                            }
                            if ((viewer.TextSelectionPointDownRight.X) <= (int)positions[i].X)
                            {
                                if (i <= 0)
                                    break;
                                if ((int)(positions[i].X - viewer.TextSelectionPointDownRight.X) >= (int)(viewer.TextSelectionPointDownRight.X - positions[i - 1].X))
                                    break;
                                i--;
                                break;
                            }
                        }

                        if (topLeftInside && bottomRightInside)
                            spaceFound = true;

                        // Once a space was passed, the end is moved on to the next space and the
                        // start back to the first letter after a space, so a selection across
                        // words snaps to whole words.
                        if (spaceFound == true)
                        {
                            while (i < positions.GetLength(0) - 1 && !spaces[i])
                            {
                                i++;
                            }
                            
                            while (x > 0 && !spaces[x])
                            {
                                x--;
                            }
                            if (spaces[x])
                            {
                                x++;
                            }
                        }

                        m_SelectionRect.X = (int)positions[x].X;
                        m_SelectionRect.Width = (int)positions[i].X - m_SelectionRect.X;
                    }
                    else if (midUpLeft)
                    {
                        // The start point is inside this run; the selected part reaches from the
                        // start point's word to one end of the run.
                        int i = 1;
                        int maxX = 0;
                        int minX = 0;

                        m_SelectionRect.Y = m_Rect.Y;
                        m_SelectionRect.Height = m_Rect.Height;

                        // With midStart set, the part runs from the first position to the space
                        // ending the word under the start point.
                        if (midStart)
                        {
                            for ( i = 1; i < positions.GetLength(0); i++)
                            {
                                if (viewer.TextSelectionStartPoint.X < (int)positions[i].X)
                                {
                                    i--; break;
                                }
                            }
                            while ((i < (positions.GetLength(0) - 1)) && !spaces[i])
                            {
                                i++;
                            }
                            minX = 0; maxX = i;
                        }
                        else
                        {
                            // Otherwise it runs from the space before the word under the start
                            // point to the last position.
                            for ( i = 0; i < positions.GetLength(0); i++)
                            {
                                if (viewer.TextSelectionStartPoint.X < (int)positions[i].X)
                                {
                                    i--;
                                    break;
                                }
                            }
                            while (( i > 0 ) && !spaces[i])
                            {
                                i--;
                            }
                            minX = i;
                            maxX = positions.GetLength(0) - 1;
                        }
                        m_SelectionRect.X = (int)positions[minX].X;
                        m_SelectionRect.Width = (int)positions[maxX].X - m_SelectionRect.X;
                    }
                    else if (midEnd)
                    {
                        // The end point is inside this run; same pattern as above with the start
                        // and end sides swapped.
                        int i = 0;
                        int maxX = 0;
                        int minX = 0;

                        m_SelectionRect.Y = m_Rect.Y;
                        m_SelectionRect.Height = m_Rect.Height;

                        // With midStart set, the part runs from the space before the word under
                        // the end point to the last position.
                        if (midStart)
                        {
                            for (i = 0; i < positions.GetLength(0); i++)
                            {
                                if (viewer.TextSelectionEndPoint.X < (int)(positions[i].X))
                                {
                                    i--;
                                    break;
                                }
                            }
                            while ((i > 0) && !spaces[i])
                            {
                                i--;
                            }
                            minX = i; maxX = positions.GetLength(0) - 1;
                        }
                        else
                        {
                            for (i = 1; i < positions.GetLength(0); i++)
                            {
                                if (viewer.TextSelectionEndPoint.X < (int)positions[i].X)
                                {
                                    i--;
                                    break;
                                }
                            }
                            while ((i < (positions.GetLength(0) - 1)) && (!spaces[i]))
                            {
                                i++;
                            }
                            minX = 0; maxX = i;
                        }
                        m_SelectionRect.X = (int)positions[minX].X;
                        m_SelectionRect.Width = (int)positions[maxX].X - m_SelectionRect.X;
                    }
                    else
                    {
                        // Neither point touches this run, so a run inside the selection range is
                        // selected whole.
                        m_SelectionRect = m_Rect;
                    }
                }
                catch (System.Exception exp)
                {
                    // Any exception, such as an index past the arrays, is only written to debug
                    // output; the rectangle keeps what was set before it and true is returned.
                    System.Diagnostics.Debug.WriteLine("PageCanvas PaintSelections exp " + exp.Message);
                }
            }
            else if (viewer.TextHotSpot.Y != -1 &&
                     page >= viewer.textSelectionPageUpLeft &&
                     page <= viewer.TextSelectionPageDownRight)
            {
                if (( viewer.TextHotSpot.Y >= m_Rect.Y ) &&
                     ( viewer.TextHotSpot.Y < (m_Rect.Y + m_Rect.Height )) &&
                     ( viewer.TextHotSpot.X >= m_Rect.X ) &&
                     ( viewer.TextHotSpot.X < (m_Rect.X + m_Rect.Width )))
                {
                    // Finds the character under the hot spot: the loop stops at the first boundary
                    // right of the point and steps back one.
                    int i = 1;

                    for (; i < positions.GetLength(0); i++)
                    {
                        if (viewer.TextHotSpot.X < (int)(positions[i].X))
                        {
                            i--; break;
                        }
                    }
                    // Word limits: e.g. "ab cd" with positions 0,10,20,30,40,50 and hot spot X 35
                    // gives i = 3; minX backs to the space at 2, then moves to 3, and maxX runs to
                    // 5, selecting "cd" from 30 to 50.
                    int minX = i; int maxX = i + 1;

                    while (minX > 0 && !spaces[minX]) minX--;
                    // Moves the start past the space so the selection starts on the word's first
                    // letter, unless the word begins the run.
                    if (spaces[minX]) minX++;

                    while ((maxX < positions.Length - 1) && !spaces[maxX]) maxX++;


                    // The selection takes the full run height; a hot spot outside this run still
                    // returns true with zero width.
                    m_SelectionRect.Y = m_Rect.Y;
                    m_SelectionRect.Height = m_Rect.Height;
                    m_SelectionRect.X = (int)positions[minX].X;
                    m_SelectionRect.Width = (int)positions[maxX].X - m_SelectionRect.X;
                }
            }
            else
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Advances textMatched and searchMatched through this run and returns the covered
        /// rectangle for a full match or for a match reaching the run's end, or an empty RectangleF
        /// for no match.
        /// </summary>
        internal RectangleF Search(string search, ref int searchMatched, ref int textMatched
            , bool matchCase, ref int spacingLetters)
        {
            int oldTextMatched = textMatched;
            int oldSearchMatched = searchMatched;

            // oldTextMatched marks where the current try started in this run; searchMatched above
            // zero on entry means a match carried over from the previous run.
            while (textMatched < m_Text.Length)
            {
                // Without matchCase only the text character is upper-cased, so the caller must
                // pass the search string in upper case.
                if ((matchCase && search[searchMatched] == m_Text[textMatched]) ||
                     (!matchCase && (search[searchMatched]) == char.ToUpper( m_Text[textMatched])))
                {
                    searchMatched++; textMatched++;
                    // The match reached the end of this run; the partial rectangle is returned and
                    // searchMatched keeps its count for the next run, even when the search is
                    // already complete.
                    if (textMatched == m_Text.Length)
                    {
                         RectangleF rect = new RectangleF(positions[oldTextMatched].X, m_Rect.Y,
                            positions[textMatched].X - positions[oldTextMatched].X, m_Rect.Height);

                        return rect;
                    }
                    if (searchMatched == search.Length)
                    {
                        // Match found


                        RectangleF rect = new RectangleF(positions[oldTextMatched].X, m_Rect.Y,
                            positions[textMatched].X - positions[oldTextMatched].X, m_Rect.Height);


                        return rect;
                    }
                }
                else
                {
                    // A mismatch on the last character is accepted when that character is a hyphen
                    // or space, so words split across runs still match; spacingLetters is
                    // decreased for it.
                    if (textMatched == m_Text.Length - 1)
                    {
                        if (m_Text[m_Text.Length - 1] == '-' || m_Text[m_Text.Length - 1] == ' ')
                        {
                            spacingLetters--;
                            textMatched++;
                            RectangleF rect = new RectangleF(positions[oldTextMatched].X, m_Rect.Y,
                                positions[textMatched].X - positions[oldTextMatched].X, m_Rect.Height);

                            return rect;
                        }
                    }

                    // Restore the state from the start of this try before deciding what to do
                    // next.
                    textMatched = oldTextMatched;
                    searchMatched = oldSearchMatched;

                    // A match carried over from the previous run cannot restart here, so it is
                    // abandoned with an empty rectangle.
                    if (searchMatched > 0)
                    {
                        searchMatched = 0;
                         return new RectangleF();
                    }
                    // Slides the start one character right and retries; e.g. "hello" with search
                    // "LL" fails at 0 and 1, then matches 2 and 3, returning positions[2] to
                    // positions[4].
                    oldTextMatched++;
                    searchMatched = 0;
                    textMatched = oldTextMatched;
                }
            }

            // The run ended with no match, so the next run starts a fresh search.
            searchMatched = 0;

             return new RectangleF();
        }

        /// <summary>
        /// Ampersands are replaced first so the entities added by the later replacements are not
        /// escaped again.
        /// </summary>
        private static string HtmlEncode(string s)
        {
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Reads m_Text[0], so the text must not be empty.
        /// </summary>
        internal bool StartsWithSpace()
        {
            return m_Text[0] == ' ';
        }

        internal bool StartsWithMinus()
        {
            return m_Text[0] == '-';
        }

    }


    /// <summary>
    /// Builds a command string for a page overlay; each call appends one or more commands that
    /// start with POS:Top| and end with a semicolon, and ToString returns everything gathered so
    /// far.
    /// </summary>
    public class OverlayStringFormatter : System.IDisposable 
    {
        /// <summary>
        /// Inches per millimetre, so dividing a per-pixel inch size by it gives millimetres.
        /// </summary>
        internal const float INCHTOMMFACTOR = 0.03937008f;
        /// <summary>
        /// Converts pixels to millimetres: at 96 DPI, 1 / 96 / 0.03937008 is about 0.2646 mm per
        /// pixel; a zero DPI leaves coordinates unscaled.
        /// </summary>
        private float m_xFactor = Global.X_DPI != 0f ? 1 / Global.X_DPI / INCHTOMMFACTOR : 1f;
        private float m_yFactor = Global.Y_DPI != 0f ? 1 / Global.Y_DPI / INCHTOMMFACTOR : 1f;
        /// <summary>
        /// Target page text written into every command; the Page setter replaces it with a number.
        /// </summary>
        private string m_page = "ALL"; //Page number or ALL
        /// <summary>
        /// Accumulated commands; only grows, since nothing here clears it.
        /// </summary>
        private string m_buffer = "";
        /// <summary>
        /// Image files written by Image, kept so they can be deleted when the formatter is disposed
        /// or finalized.
        /// </summary>
        private List<string> m_tempfiles = new List<string>();

        /// <summary>
        /// Setters override the DPI-derived scale factors; they only affect commands added
        /// afterwards.
        /// </summary>
        internal float X_FACTOR
        {
            set { m_xFactor = value; }
        }
        internal float Y_FACTOR
        {
            set { m_yFactor = value; }
        }
        internal int Page
        {
            set { m_page = value.ToString(); }
        }

        public override string ToString()
        {
            return m_buffer;
        }

        #region helper classes
        #region IDisposable Members

        /// <summary>
        /// Deletes the image files and suppresses the finalizer, since there is nothing left for it
        /// to clean up.
        /// </summary>
        public void Dispose()
        {
            DeleteTemporaryFiles();
            GC.SuppressFinalize(this);
        }
        #endregion
     
        /// <summary>
        /// Fallback cleanup for formatters that are never disposed.
        /// </summary>
        ~OverlayStringFormatter() { DeleteTemporaryFiles(); }

        #endregion

        #region private functions

        /// <summary>
        /// Saves the bitmap to a new temporary file and appends a command naming that file; a null
        /// bitmap adds nothing.
        /// </summary>
        internal void Image(Bitmap bitmap, Point position)
        {
            if (bitmap == null)
                return;
            string tfile = Path.GetTempFileName();
            bitmap.Save(tfile);
            // Layout is x,width;y,height;page;file with x values scaled by m_xFactor and y values
            // by m_yFactor.
            m_buffer += string.Format(System.Globalization.CultureInfo.InvariantCulture, "POS:Top|{0},{1};{2},{3};{4};{5};", m_xFactor * position.X,m_xFactor * bitmap.Width,
            m_yFactor * position.Y,m_yFactor * bitmap.Height,m_page,tfile);
            // The file must outlive this call because the command only refers to it by path, so it
            // is deleted later, not here.
            m_tempfiles.Add(tfile);
        }

        internal void Text(string text, int rotation, Color colour, Font font, Point pos)
        {

            // The numbers are formatted with the invariant culture, so no comma decimal separator
            // clashes with the ',' and ';' separators in the command.
            m_buffer += string.Format(System.Globalization.CultureInfo.InvariantCulture, "POS:Top|{0};{1};{2};FONT:{3};{4};{5};{6}.{7}.{8};{9};{10};",
              m_xFactor * pos.X, m_yFactor * pos.Y, m_page, font.Name, font.Size, font.Style,
              colour.R, colour.G, colour.B, rotation, text);
        }

        /// <summary>
        /// Box form of Text: same FONT fields as the point form, but the position is given as
        /// x,width;y,height like Image and FillRectangle.
        /// </summary>
        internal void Text(string text, int rotation, Color colour, Font font, Rectangle rect)
        {
            m_buffer += string.Format(System.Globalization.CultureInfo.InvariantCulture, "POS:Top|{0},{1};{2},{3};{4};FONT:{5};{6};{7};{8}.{9}.{10};{11};{12};",
                m_xFactor * rect.X, m_xFactor * rect.Width, m_yFactor * rect.Y, m_yFactor * rect.Height, m_page,
                font.Name, font.Size, font.Style, colour.R, colour.G, colour.B, rotation, text);
        }

        /// <summary>
        /// Draws only the outline as a closed five-point path, which becomes four LINETO commands
        /// through Line.
        /// </summary>
        internal void Rectangle(Color colour, Rectangle rect)
        {
            Point[] pts = new Point[] {    
                rect.Location, 
                new Point(rect.Right, rect.Top),
                new Point(rect.Right, rect.Bottom),
                new Point(rect.Left, rect.Bottom),
                rect.Location
            };

            this.Line(colour, pts);
        }

        /// <summary>
        /// Filled box with colour, rotation and transparency; the box uses the same
        /// x,width;y,height layout as Image.
        /// </summary>
        internal void FillRectangle(Color colour, int transparency, Rectangle rect, int rotation)
        {
            //POS:Top|220,100;50,50;2;RECT:255.0.255;0;50
            m_buffer += string.Format(System.Globalization.CultureInfo.InvariantCulture, "POS:Top|{0},{1};{2},{3};{4};RECT:{5}.{6}.{7};{8};{9};",
                m_xFactor * rect.X, m_xFactor * rect.Width, m_yFactor * rect.Y, m_yFactor * rect.Height, m_page,
                 colour.R, colour.G, colour.B, rotation, transparency);
        }

        /// <summary>
        /// One LINETO command per segment; both end points are scaled to millimetres.
        /// </summary>
        internal void Line(Color colour, PointF point1, PointF point2)
        {
            m_buffer += string.Format(System.Globalization.CultureInfo.InvariantCulture, "POS:Top|{0};{1};{2};LINETO:{3}.{4}.{5};{6},{7};",
            m_xFactor * point1.X, m_yFactor * point1.Y, m_page, colour.R, colour.G, colour.B,
            m_xFactor * point2.X, m_yFactor * point2.Y);
        }

        /// <summary>
        /// Emits one segment per consecutive pair of points, so a path of n points gives n - 1
        /// commands and fewer than two points give none.
        /// </summary>
        internal void Line(Color colour, Point[] pts)
        {
            for (int ptsInx = 1; ptsInx < pts.Length; ptsInx++)
            {
                this.Line(colour, (PointF)pts[ptsInx - 1], (PointF)pts[ptsInx]);
            }
        }

        internal void Line(Color colour, PointF[] pts)
        {
            for (int ptsInx = 1; ptsInx < pts.Length; ptsInx++)
            {
                this.Line(colour, pts[ptsInx - 1], pts[ptsInx]);
            }
        }

        /// <summary>
        /// A file that cannot be deleted is logged and skipped so the remaining files are still
        /// tried.
        /// </summary>
        private void DeleteTemporaryFiles()
        {
            foreach (string file in m_tempfiles)
            {
                try { File.Delete(file); }
                catch (Exception exp) { Logger.GetGUILogger().Error("OverlayStringFormatter.DeleteTemporaryFiles",exp); }
            }
            // Clearing the list means a second call does not try to delete the same files again.
            m_tempfiles.Clear();
        }
        #endregion
    }
}
