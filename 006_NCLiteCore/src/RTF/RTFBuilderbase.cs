/*
 * Base of the RTF report writer. A builder collects the body of an RTF document: text runs,
 * line, paragraph and page breaks, pictures and table rows. Font, size, colours and style are
 * gathered by the chaining calls (Font, FontSize, ForeColor, BackColor, FontStyle) and apply to
 * the next Append or AppendLine only; the run is written as its own RTF group, so the next run
 * starts plain again. Fonts and colours are written into the body as placeholders and get their
 * table numbers only when RTFBuilder.WritetoRTF builds the font and colour tables, so bodies of
 * different builders can be joined with AppendRTFBuilder. EnumerateCells writes one table row
 * and hands out one builder per cell, each writing into the same body.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace RTF
{
    public abstract class RTFBuilderbase
    {
        #region Placeholders
        /// <summary>
        /// Starts and ends a font or colour placeholder in the body. Text never contains these
        /// characters, because Escape writes control characters as \u codes.
        /// </summary>
        internal const char TOKEN_START = '\u0001';
        internal const char TOKEN_END = '\u0002';
        internal const char TOKEN_FONT = 'F';
        internal const char TOKEN_COLOR = 'C';
        #endregion

        #region Page
        /// <summary>
        /// A4 paper in twips; row and cell widths are percents of PAPER_WIDTH.
        /// </summary>
        internal const int PAPER_WIDTH = 11906;
        internal const int PAPER_HEIGHT = 16838;
        /// <summary>
        /// 2.5 cm margins, leaving 76 percent of the paper width for text.
        /// </summary>
        internal const int PAGE_MARGIN = 1417;
        #endregion

        /// <summary>
        /// The document body; cell builders share the body of the builder that made them.
        /// </summary>
        internal StringBuilder m_body;

        #region Pending run format
        private RTFFont? m_font;
        private float m_fontSize;
        private Color m_foreColor = Color.Empty;
        private Color m_backColor = Color.Empty;
        private System.Drawing.FontStyle m_fontStyle = System.Drawing.FontStyle.Regular;
        #endregion

        protected RTFBuilderbase(StringBuilder body)
        {
            m_body = body;
        }

        #region Format of the next run
        /// <summary>
        /// Sets the font of the next run.
        /// </summary>
        public RTFBuilderbase Font(RTFFont font)
        {
            m_font = font;
            return this;
        }

        /// <summary>
        /// Sets the size in points of the next run.
        /// </summary>
        public RTFBuilderbase FontSize(float size)
        {
            m_fontSize = size;
            return this;
        }

        /// <summary>
        /// Sets the text colour of the next run.
        /// </summary>
        public RTFBuilderbase ForeColor(Color color)
        {
            m_foreColor = color;
            return this;
        }

        /// <summary>
        /// Sets the text colour of the next run from a known colour.
        /// </summary>
        public RTFBuilderbase ForeColor(KnownColor color)
        {
            m_foreColor = Color.FromKnownColor(color);
            return this;
        }

        /// <summary>
        /// Sets the background (highlight) colour of the next run.
        /// </summary>
        public RTFBuilderbase BackColor(Color color)
        {
            m_backColor = color;
            return this;
        }

        /// <summary>
        /// Sets bold, italic, underline and strikeout of the next run.
        /// </summary>
        public RTFBuilderbase FontStyle(System.Drawing.FontStyle style)
        {
            m_fontStyle = style;
            return this;
        }
        #endregion

        #region Content
        /// <summary>
        /// Writes the text as one run in the pending format, then clears the format.
        /// </summary>
        public RTFBuilderbase Append(string text)
        {
            m_body.Append('{');
            WriteRunFormat();
            m_body.Append(' ');
            m_body.Append(Escape(text));
            m_body.Append('}');
            ClearFormat();
            return this;
        }

        /// <summary>
        /// Writes a line break.
        /// </summary>
        public RTFBuilderbase AppendLine()
        {
            m_body.Append("\\line ");
            return this;
        }

        /// <summary>
        /// Writes the text as one run in the pending format, followed by a line break.
        /// </summary>
        public RTFBuilderbase AppendLine(string text)
        {
            Append(text);
            return AppendLine();
        }

        /// <summary>
        /// Ends the current paragraph.
        /// </summary>
        public RTFBuilderbase AppendPara()
        {
            m_body.Append("\\par ");
            return this;
        }

        /// <summary>
        /// Starts a new page.
        /// </summary>
        public RTFBuilderbase AppendPage()
        {
            m_body.Append("\\page ");
            return this;
        }

        /// <summary>
        /// Restores the default paragraph and character format, which also leaves a table, and
        /// clears the pending run format.
        /// </summary>
        public RTFBuilderbase Reset()
        {
            m_body.Append("\\pard\\plain ");
            ClearFormat();
            return this;
        }

        /// <summary>
        /// Writes the image as a PNG picture at its own size; a null image writes nothing.
        /// </summary>
        public RTFBuilderbase InsertImage(Image image)
        {
            if (image == null)
            {
                return this;
            }

            byte[] png;
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }

            float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
            float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
            int goalWidth = (int)Math.Round(image.Width * 1440.0 / dpiX);
            int goalHeight = (int)Math.Round(image.Height * 1440.0 / dpiY);

            m_body.AppendFormat(CultureInfo.InvariantCulture, "{{\\pict\\pngblip\\picw{0}\\pich{1}\\picwgoal{2}\\pichgoal{3} ",
                image.Width, image.Height, goalWidth, goalHeight);
            for (int i = 0; i < png.Length; i++)
            {
                m_body.Append(png[i].ToString("x2"));
                if (i % 64 == 63)
                {
                    m_body.Append("\r\n");
                }
            }
            m_body.Append('}');
            return this;
        }

        /// <summary>
        /// Appends the whole body of another builder.
        /// </summary>
        public RTFBuilderbase AppendRTFBuilder(RTFBuilder builder)
        {
            if (builder != null)
            {
                m_body.Append(builder.m_body.ToString());
            }
            return this;
        }
        #endregion

        #region Tables
        /// <summary>
        /// Writes one table row with the given cells. Each returned builder writes the content of
        /// one cell, in order; the row is closed after the last cell has been handed out and
        /// filled, so the enumeration has to run to its end.
        /// </summary>
        public IEnumerable<RTFBuilderbase> EnumerateCells(RTFRowDefinition row, RTFCellDefinition[] cells)
        {
            ClearFormat();
            WriteRowDefinition(row, cells);

            for (int i = 0; i < cells.Length; i++)
            {
                m_body.Append("\\pard\\intbl");
                m_body.Append(cells[i].Alignment == RTFAlignment.HorizontalCenter ? "\\qc " : "\\ql ");

                RTFCellBuilder cell = new RTFCellBuilder(m_body);
                yield return cell;

                m_body.Append("\\cell ");
            }
            m_body.Append("\\row ");
        }

        /// <summary>
        /// Writes \trowd with the row settings and, per cell, its vertical alignment, borders,
        /// padding and right edge.
        /// </summary>
        private void WriteRowDefinition(RTFRowDefinition row, RTFCellDefinition[] cells)
        {
            m_body.Append("\\trowd\\trgaph0");
            m_body.Append(row.Alignment == RTFAlignment.HorizontalCenter ? "\\trqc" : "\\trql");
            if (row.RowHeight > 0)
            {
                m_body.Append("\\trrh").Append(row.RowHeight.ToString(CultureInfo.InvariantCulture));
            }
            Padding p = row.Padding;
            AppendPadding("\\trpadd", p.Left, p.Top, p.Right, p.Bottom);
            WriteBorders("\\trbrdr", row.BorderSide, row.BorderWidth, row.BorderColor);

            int edgePercent = 0;
            for (int i = 0; i < cells.Length; i++)
            {
                RTFCellDefinition cell = cells[i];
                if (cell.Alignment == RTFAlignment.VerticalCenter || row.Alignment == RTFAlignment.VerticalCenter)
                {
                    m_body.Append("\\clvertalc");
                }
                else
                {
                    m_body.Append("\\clvertalt");
                }
                WriteBorders("\\clbrdr", cell.BorderSide, cell.BorderWidth, cell.BorderColor);
                Padding cp = cell.Padding;
                AppendPadding("\\clpad", cp.Left, cp.Top, cp.Right, cp.Bottom);

                edgePercent += cell.Width;
                int edge = (int)((long)edgePercent * PAPER_WIDTH / 100);
                m_body.Append("\\cellx").Append(edge.ToString(CultureInfo.InvariantCulture));
            }
            m_body.Append(' ');
        }

        /// <summary>
        /// Writes the paddings that are not zero, each with its unit word set to twips (3).
        /// </summary>
        private void AppendPadding(string prefix, int left, int top, int right, int bottom)
        {
            int[] values = new int[] { left, top, right, bottom };
            string[] sides = new string[] { "l", "t", "r", "b" };
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] > 0)
                {
                    m_body.Append(prefix).Append(sides[i]).Append(values[i].ToString(CultureInfo.InvariantCulture));
                    m_body.Append(prefix).Append('f').Append(sides[i]).Append('3');
                }
            }
        }

        /// <summary>
        /// Writes a single-line border of the given width (twips) and colour on each chosen side.
        /// </summary>
        private void WriteBorders(string prefix, RTFBorderSide sides, int width, Color color)
        {
            RTFBorderSide[] order = new RTFBorderSide[] { RTFBorderSide.Top, RTFBorderSide.Left, RTFBorderSide.Bottom, RTFBorderSide.Right };
            string[] names = new string[] { "t", "l", "b", "r" };
            for (int i = 0; i < order.Length; i++)
            {
                if ((sides & order[i]) == order[i])
                {
                    m_body.Append(prefix).Append(names[i]).Append("\\brdrs\\brdrw").Append(width.ToString(CultureInfo.InvariantCulture));
                    if (!color.IsEmpty)
                    {
                        m_body.Append("\\brdrcf").Append(ColorToken(color));
                    }
                }
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Writes the control words of the pending run format.
        /// </summary>
        private void WriteRunFormat()
        {
            if (m_font.HasValue)
            {
                m_body.Append("\\f").Append(FontToken(m_font.Value));
            }
            if (m_fontSize > 0)
            {
                // RTF sizes are half points.
                m_body.Append("\\fs").Append(((int)Math.Round(m_fontSize * 2)).ToString(CultureInfo.InvariantCulture));
            }
            if (!m_foreColor.IsEmpty)
            {
                m_body.Append("\\cf").Append(ColorToken(m_foreColor));
            }
            if (!m_backColor.IsEmpty)
            {
                m_body.Append("\\highlight").Append(ColorToken(m_backColor));
            }
            if ((m_fontStyle & System.Drawing.FontStyle.Bold) != 0)
            {
                m_body.Append("\\b");
            }
            if ((m_fontStyle & System.Drawing.FontStyle.Italic) != 0)
            {
                m_body.Append("\\i");
            }
            if ((m_fontStyle & System.Drawing.FontStyle.Underline) != 0)
            {
                m_body.Append("\\ul");
            }
            if ((m_fontStyle & System.Drawing.FontStyle.Strikeout) != 0)
            {
                m_body.Append("\\strike");
            }
        }

        private void ClearFormat()
        {
            m_font = null;
            m_fontSize = 0;
            m_foreColor = Color.Empty;
            m_backColor = Color.Empty;
            m_fontStyle = System.Drawing.FontStyle.Regular;
        }

        private static string FontToken(RTFFont font)
        {
            return string.Concat(TOKEN_START, TOKEN_FONT, ((int)font).ToString(CultureInfo.InvariantCulture), TOKEN_END);
        }

        private static string ColorToken(Color color)
        {
            int rgb = (color.R << 16) | (color.G << 8) | color.B;
            return string.Concat(TOKEN_START, TOKEN_COLOR, rgb.ToString(CultureInfo.InvariantCulture), TOKEN_END);
        }

        /// <summary>
        /// Escapes RTF special characters; characters outside ASCII and control characters are
        /// written as \u codes with '?' as the fallback, line feeds as \line and tabs as \tab.
        /// </summary>
        internal static string Escape(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\':
                    case '{':
                    case '}':
                        sb.Append('\\').Append(c);
                        break;
                    case '\r':
                        break;
                    case '\n':
                        sb.Append("\\line ");
                        break;
                    case '\t':
                        sb.Append("\\tab ");
                        break;
                    default:
                        if (c < 0x20 || c > 0x7e)
                        {
                            sb.Append("\\u").Append(((short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Builder for one table cell; it writes into the body of the builder whose EnumerateCells
    /// made it.
    /// </summary>
    internal class RTFCellBuilder : RTFBuilderbase
    {
        internal RTFCellBuilder(StringBuilder body)
            : base(body)
        {
        }
    }
}
