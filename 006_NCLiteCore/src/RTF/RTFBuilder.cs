/*
 * An RTF document. The body is collected through the RTFBuilderbase calls; WritetoRTF builds the
 * font and colour tables from the fonts and colours the body uses, replaces their placeholders
 * with table numbers and writes the complete document (A4, 2.5 cm margins) to a file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace RTF
{
    public class RTFBuilder : RTFBuilderbase
    {
        /// <summary>
        /// Font of runs that name none; it is always entry 0 of the font table.
        /// </summary>
        private const string DEFAULT_FONT = "Microsoft Sans Serif";

        public RTFBuilder()
            : base(new StringBuilder())
        {
        }

        /// <summary>
        /// Writes the document to the file, replacing an existing one. Returns an empty string
        /// when the file was written, otherwise the message of the error.
        /// </summary>
        public string WritetoRTF(string fileName)
        {
            try
            {
                File.WriteAllText(fileName, ToString(), Encoding.ASCII);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns the complete RTF document.
        /// </summary>
        public override string ToString()
        {
            List<string> fonts = new List<string>();
            fonts.Add(DEFAULT_FONT);
            List<int> colors = new List<int>();

            string body = m_body.ToString();
            StringBuilder resolved = new StringBuilder(body.Length);
            int pos = 0;
            while (pos < body.Length)
            {
                int start = body.IndexOf(TOKEN_START, pos);
                if (start < 0)
                {
                    resolved.Append(body, pos, body.Length - pos);
                    break;
                }
                int end = body.IndexOf(TOKEN_END, start);
                resolved.Append(body, pos, start - pos);

                char kind = body[start + 1];
                int value = int.Parse(body.Substring(start + 2, end - start - 2), CultureInfo.InvariantCulture);
                if (kind == TOKEN_FONT)
                {
                    string name = ((RTFFont)value).ToString().Replace('_', ' ');
                    int index = fonts.IndexOf(name);
                    if (index < 0)
                    {
                        fonts.Add(name);
                        index = fonts.Count - 1;
                    }
                    resolved.Append(index.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    int index = colors.IndexOf(value);
                    if (index < 0)
                    {
                        colors.Add(value);
                        index = colors.Count - 1;
                    }
                    // Entry 0 of the colour table is the automatic colour.
                    resolved.Append((index + 1).ToString(CultureInfo.InvariantCulture));
                }
                pos = end + 1;
            }

            StringBuilder doc = new StringBuilder();
            doc.Append("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\\uc1\r\n");

            doc.Append("{\\fonttbl");
            for (int i = 0; i < fonts.Count; i++)
            {
                doc.AppendFormat(CultureInfo.InvariantCulture, "{{\\f{0}\\fnil\\fcharset0 {1};}}", i, fonts[i]);
            }
            doc.Append("}\r\n");

            doc.Append("{\\colortbl ;");
            foreach (int rgb in colors)
            {
                doc.AppendFormat(CultureInfo.InvariantCulture, "\\red{0}\\green{1}\\blue{2};", (rgb >> 16) & 0xff, (rgb >> 8) & 0xff, rgb & 0xff);
            }
            doc.Append("}\r\n");

            doc.AppendFormat(CultureInfo.InvariantCulture, "\\paperw{0}\\paperh{1}\\margl{2}\\margr{2}\\margt{2}\\margb{2}\r\n",
                PAPER_WIDTH, PAPER_HEIGHT, PAGE_MARGIN);
            doc.Append("\\pard\\plain ");
            doc.Append(resolved.ToString());
            doc.Append("\\par\r\n}");
            return doc.ToString();
        }
    }
}
