/*
 * Turns the current probing program's commands into report content and writes it as an RTF file.
 * GenerateRTFReport picks a font and header logo, then runs BuildReportData, which refills
 * gItemList, counts commands with tolerance failures and widens gSegCount. It divides the
 * page-width percentage by gSegCount to get m_ColumnWidth, and BuildTextReport then writes the
 * header lines and every command's lines before the file is saved to the path from
 * GetCurrentReportName. A separate table path, BuildGridReport, sets rows out in RTF cells and
 * starts a new page when the remaining height budget runs out. Page sizes come from the default
 * printer with fixed fallbacks, and the path helpers create the report and statistics folders and
 * build time-stamped or fixed file names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Imaging;
using System.ComponentModel.Design.Serialization;

using Utilities.LogFileOutput;
using RTF;
using NCLiteCore.Commands;
using Utilities;

namespace NCLiteCore
{
    /// <summary>
    /// Holds per-report state that its methods share: the out-of-tolerance count, column width,
    /// segment count, item list, page settings and template. Calls on one instance are therefore
    /// not independent; for example, GenerateCommandText with width 0 reads m_ColumnWidth, and only
    /// GenerateRTFReport sets that field.
    /// </summary>
    public class ReportManager
    {
        #region MemberVariables

        /// <summary>
        /// Assigned only by LoadTemplate and read by getFeatureNode, so LoadTemplate has to run
        /// before BuildGridReport or BuildCommandReport is called.
        /// </summary>
        private System.Xml.XmlDocument m_templateDoc;

        #endregion
        #region report variables
        /// <summary>
        /// ResetReportParameters sets this to zero at the start of each build. BuildReportData and
        /// BuildGridReport add one for each command whose NumTolFailed is above zero, while
        /// BuildTextReport resets it and does not count again.
        /// </summary>
        private int m_numberFeatureOutOfTolerance;
        private LineInfo[] m_report_text = new LineInfo[500];
        #endregion
        #region PrintingDetails
        /// <summary>
        /// Printable height as a whole percent of the paper height, stored by the grid build and
        /// scaled into a per-page budget as _pageHeight * 16840 / 100; e.g. 82 gives 82 * 16840 /
        /// 100 = 13808.
        /// </summary>
        private int _pageHeight;// in %

        
        /// <summary>
        /// Border width passed to every row and cell that the grid helpers build; AddRow1 passes 15
        /// instead.
        /// </summary>
        private const int cons_borderWidth = 1;

        /// <summary>
        /// Printable area filled by PageSize while _pd is still null or this size is still empty,
        /// either from the default printer or from the 827 by 1169 fallback. PageSizePercent also
        /// assigns _pd, which does not keep PageSize from filling this.
        /// </summary>
        Size _ConsPaperSize;
        /// <summary>
        /// Default printer page settings, assigned by both PageSize and PageSizePercent; a null
        /// value here, or an empty _ConsPaperSize, makes PageSize query the printer.
        /// </summary>
        System.Drawing.Printing.PageSettings _pd;
        /// <summary>
        /// Base name set through SetNakedReportName. In File save mode it follows the M- or D-
        /// prefix, and while it is null or empty GetTimeStampedName returns an empty string.
        /// </summary>
        private string _reportName;
        /// <summary>
        /// True after PageSize read the printer settings without an exception, false if that
        /// attempt threw; it keeps its default of false until PageSize is first evaluated.
        /// </summary>
        private bool _bIsPrinterOK;
        private bool _bGenAsFile;

        /// <summary>
        /// Border color for the grid rows and cells.
        /// </summary>
        private System.Drawing.Color _LineColor = Color.Gray;
        /// <summary>
        /// Page-width percent divided by gSegCount in GenerateRTFReport, using integer division;
        /// e.g. 76 / 4 = 19. GenerateCommandText uses it whenever the caller passes a width of 0.
        /// </summary>
        private int m_ColumnWidth;

        /// <summary>
        /// 設定當前指令 Ex:手動指令
        /// </summary>
        private Command m_CurrentCommand;
        /// <summary>
        /// Write-only; BuildCommandData reads the stored command and returns an empty list while it
        /// is null.
        /// </summary>
        public Command CurrentCommand
        {
            set { m_CurrentCommand = value; }
        }
        
        // Report Head
        public ReportHeader gReportHeader;

        #endregion

        /// <summary>
        /// One ItemInfo for each command that produced report lines. BuildReportData replaces the
        /// list with a fresh one, while BuildCommandData clears it and leaves only the current
        /// command's entry.
        /// </summary>
        public List<ItemInfo> gItemList = new List<ItemInfo> ();
        /// <summary>
        /// Largest SegCount seen in the report lines. It starts at 1, so the division in
        /// GenerateRTFReport has a non-zero divisor, and nothing in this class lowers it between
        /// builds.
        /// </summary>
        public int gSegCount = 1 ;


        public bool AsFile
        {
            get { return _bGenAsFile;}
            set { _bGenAsFile = value; }
        }

        /// <summary>
        /// Reflects the last printer query made by PageSize; it reads false until PageSize has been
        /// evaluated.
        /// </summary>
        public bool IsPrinterAvailable
        {
            get { return _bIsPrinterOK; }
        }
        // 設定報告表OEM公司Logo
        public System.Drawing.Image OEMReportLogo;

        public ReportManager()
        {
        }
       
        /// <summary>  
        /// Query how many features are out of tolerances.  
        /// </summary>  
        public int OutOfToleranceFeatureNumbers
        {
            get
            {
                // Holds whatever the last build left: BuildReportData and BuildGridReport count
                // failures, while BuildTextReport only resets the value to zero.
                return this.m_numberFeatureOutOfTolerance;
            }
        }

        /// <summary>  
        /// Boolean value shows whether all feature commands are in tolerances.  
        /// </summary>  
        public Boolean AllCommandsExecuted
        {
            get
            {
                // Starts as true, so a program with no feature commands, or none that fail
                // IsReportOK, reports true; the first feature whose IsReportOK is false ends the
                // scan.
                Boolean isAllCommandExecuted = true;
                Program pro = ProgramsManager.GetCurrentProgram();
                for (int p = 0; p < pro.CommandsCount; p++)
                {
                    Command cmd = pro.GetCommand(p);
                    // Non-feature commands are skipped and never change the result.
                    if (cmd.IsFeature())
                    {
                        if (!cmd.IsReportOK())
                        {
                            isAllCommandExecuted = false;
                            break;
                        }
                    }
                }

                return isAllCommandExecuted;
            }
        }

        /// <summary>  
        /// Generate command text result (not include coordinates date)  
        /// </summary>  
        /// <param name="cmd">command</param>  
        /// <param name="columnWidth">column width</param>
        /// <returns>report lines of the command</returns>  
        public LineInfo[] GenerateCommandText(Command cmd, int columnWidth)
        {
            LineInfo[] result = new LineInfo[1];
            // A width of 0 means the width that the last GenerateRTFReport computed.
            // BuildTextReport always passes 0, so it relies on m_ColumnWidth being set just before
            // it runs.
            if (columnWidth == 0)
            {
                columnWidth = this.m_ColumnWidth;
            }

            cmd.GenerateReportLines(out result, columnWidth);


            return result;
        }

        /// <summary>
        /// Draws the first image at the left edge and the OEM report logo (passed as second) at the
        /// right edge of a canvas totalWidth wide, each centred vertically in the taller of the two
        /// heights. If either input is null, or the two widths together exceed totalWidth, first is
        /// returned unchanged.
        /// </summary>
        private Image MergeImage(Image first, Image second, int totalWidth)
        {
            if (first == null || second == null)
            {
                return first;
            }

            int width_first = first.Width;
            int height_first = first.Height;
            int width_second = second.Width;
            int height_second = second.Height;

            int maxHeight = height_first > height_second ? height_first : height_second;
            // The images are merged only when both fit side by side; otherwise nothing is scaled
            // and the OEM logo is left out of the header.
            if ((width_first + width_second) <= totalWidth)
            {
                // Vertical centring offset; e.g. heights 40 and 60 give a 60-high canvas, with the
                // shorter image drawn (60 - 40) / 2 = 10 down and the taller one at 0.
                int offset_first = height_first < maxHeight ? (maxHeight - height_first) / 2 : 0;
                int offset_second = height_second < maxHeight ? (maxHeight - height_second) / 2 : 0;
                // The canvas is totalWidth wide rather than the sum of the two widths, so any
                // spare width falls between the two images.
                Image result = new Bitmap(totalWidth, maxHeight);
                using (Graphics g = Graphics.FromImage(result))
                {
                    g.DrawImage(first, 0, offset_first);
                    g.DrawImage(this.OEMReportLogo, totalWidth - width_second, offset_second);
                }
                return result;
            }
            else
            {
                return first;
            }
        }

        /// <param name="fileName">Path of the generated report file</param>
        /// <param name="isDemo">True: print trial version</param>
        public string GenerateRTFReport(out string fileName, bool isDemo)
        {
            // Returns whatever WritetoRTF returns on success, or the exception message on failure.
            // fileName stays empty when the failure comes before the path is built.
            string result = string.Empty;
            fileName = string.Empty;
            try
            {
                // A Japanese UI switches to Arial Unicode MS; every other language keeps Courier
                // New.
                Language lang = Language.GetLanguageByCode(Core.GlobalManager.CurrentUICulture.Name);
                RTFFont font = RTFFont.Courier_New;
                if (lang.Name == GlobalResource.StringRes.LANGUAGE_JA)
                {
                    font = RTFFont.Arial_Unicode_MS;
                }
                
                float fsize = 18f;
                string logoImagePath = NCGUtility.LogoImagePath;

                RTFBuilder rb;
                Image logoImg = null;
                // For one OEM type, the logo file and OEMReportLogo are combined into a single
                // header image. Every other OEM type ignores the logo file and uses OEMReportLogo
                // alone, which may be null.
                if (NCGUtility.OEM == eOEMType.eOEMBBT)
                {
                    if (File.Exists(logoImagePath))
                    {
                        // Loaded only when the file exists, so a missing file leaves logoImg null
                        // and that OEM type then gets no header logo at all.
                        logoImg = Image.FromFile(logoImagePath);
                    }
                    if (logoImg != null && this.OEMReportLogo != null)
                    {
                        int headerWidth = 0;
                        // Fixed merge width in bitmap pixels; when the two logos together are
                        // wider, MergeImage keeps only the file logo.
                        headerWidth = (595);
                        Image mergedImg = MergeImage(logoImg, this.OEMReportLogo, headerWidth);
                        if (mergedImg != logoImg)
                        {
                            logoImg.Dispose();
                            logoImg = mergedImg;
                        }
                    }
                }
                else
                {
                    if (this.OEMReportLogo != null)
                    {
                        logoImg = this.OEMReportLogo;
                    }
                }


                // Has to run before the column width is computed, because it refreshes gItemList,
                // the failure count and gSegCount, and gSegCount is the divisor used next.
                BuildReportData(isDemo);


                // The width of each cell should be fixed
                m_ColumnWidth = this.PageSizePercent.Width / gSegCount;
           

                // A fresh builder for each report. GetCurrentReportName can throw when the report
                // drive is missing, and that exception lands in the catch below, so no file is
                // written.
                rb = new RTFBuilder();
                int failedCount = m_numberFeatureOutOfTolerance;
                BuildTextReport(rb, font, fsize, logoImg);
                m_numberFeatureOutOfTolerance = failedCount;
                fileName = GetCurrentReportName();
                result = rb.WritetoRTF(fileName);
                if (logoImg != null && logoImg != this.OEMReportLogo)
                {
                    logoImg.Dispose();
                }

            }
            catch (Exception e)
            {
                // Errors are passed back through the return value and CreateException rather than
                // rethrown, so callers must inspect the returned string.
                result = e.Message;
                Bugout.CreateException(e);
            }
            return result;
        }

        #region report variables and functions
        /// <summary>
        /// Called at the start of every build so that a count never carries over from an earlier
        /// report.
        /// </summary>
        private void ResetReportParameters()
        {
            m_numberFeatureOutOfTolerance = 0;
        }

        // 以下開始為連貫RTF Report內容
        public void BuildTextReport(RTFBuilder rb, RTFFont font, float fontsize, Image logo)
        {
            // Clears the out-of-tolerance count; nothing in this text build increments it again.
            ResetReportParameters();
            
            Program pro = ProgramsManager.GetCurrentProgram();

            int nCommands = pro.CommandsCount;

            // Uses MeasurementUnit, whereas BuildReportData and the grid build use ReportUnit.
            string measureUnit = Core.GlobalManager.MeasurementUnit.ToString();

            #region Report Header
            // Header order is logo, program name, last execute time, unit, spindle, optional
            // comment, then a blank line; BuildReportData produces the same sequence as LineData
            // items.
            AddHeaderImage(rb, logo);

            string value;
            value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_STRING_PROGRAM_NAME, pro.Name);
            rb.Font(font).FontSize(fontsize).AppendLine(value);

            value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_STRING_MEASUREMENT_TIME, pro.LastExecuteTime);
            rb.Font(font).FontSize(fontsize).AppendLine(value);

            // The unit resource string is used as the format string itself, with the unit as its
            // only argument, so no separate title is added.
            value = string.Format(GlobalResource.StringRes.PCD_REPORT_UNIT_INFO, measureUnit);
            rb.Font(font).FontSize(fontsize).AppendLine(value);

            value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_STRING_SPINDLE_TYPE, Core.GlobalManager.GetCurrentSpindleString());
            rb.Font(font).FontSize(fontsize).AppendLine(value);

            if (!String.IsNullOrEmpty(pro.Comment))
            {
                rb.Font(font).FontSize(fontsize).AppendLine(pro.Comment);
            }

            rb.AppendLine();

            #endregion


            // Every command is passed to GenerateCommandText; a command that yields an empty array
            // adds nothing, because AddLine loops over zero lines.
            for (int j = 0; j < nCommands; j++)
            {
                Command cmd = pro.GetCommand(j);

                LineInfo [] newlines = this.GenerateCommandText(cmd, 0);
                AddLine(rb, font, fontsize, newlines);
            }
        }

        /// <summary>
        /// Writes lines that the caller has already built, using the same red-line and null-skip
        /// rules as the main report, with no header and no counter reset.
        /// </summary>
        public void BuildRunoutTextReport(RTFBuilder rb, RTFFont font, float fontsize, List<LineInfo> lineInfoList)
        {
            AddLine(rb, font, fontsize, lineInfoList.ToArray());
        }

        /// <summary>
        /// Blank lines on both sides put the logo in its own paragraph above the text header.
        /// </summary>
        private void AddHeaderImage(RTFBuilder rb, Image logo)
        {
            rb.AppendLine();
            rb.InsertImage(logo);
            rb.AppendLine();
        }

        private void AddLine(RTFBuilder rb, RTFFont font, float fontsize, LineInfo[] txt)
        {
            for (int i = 0; i < txt.Length; i++)
            {
                
                // A clrLevel of 1 turns the builder's text red before the line; this is the only
                // color change made here, and no other level sets a color.
                if (txt[i].clrLevel == 1)
                {
                    rb.ForeColor(Color.Red);
                }
                string value = txt[i].LineText;
                // Null lines are skipped outright rather than written as blank lines, so they take
                // up no space in the document.
                if (value != null)
                {
                    rb.Font(font).FontSize(fontsize).AppendLine(value);
                }
            }
        }
        #endregion

        /// <summary>
        /// Derives the font size from the printer's printable width, loads the logo file if it
        /// exists, and passes the page width and height percents to the grid builder; the logo is
        /// disposed once the build returns.
        /// </summary>
        public void BuildGridReport(RTFBuilder rb, out RTFFont font, out float fsize)
        {
            double printableRatioWidth = 0.3022974607013301;
            double printableRatioHeight = 0.1710863986313088;
            int nWidth = this.PageSize.Width;
            int nHeight = this.PageSize.Height;
          
            // Font size scales with the printable width using integer math before the conversion
            // to float; e.g. a width of 827 gives 827 * 5 / 210 = 19.
            fsize = nWidth * 5 / 210;
            Image logo = null;
            Size logoSize = new Size(nWidth * 3 / 5, nHeight * 4 / 50);
            
            // Due to the fixedsystem and the logo customization for logo path and logo height, all of Image and logHight should be got by the new getting method.
            if (File.Exists(NCGUtility.LogoImagePath))
            {
                logo = Image.FromFile(NCGUtility.LogoImagePath);
            }
            else
            {
                // A missing logo file shows a modal message box that blocks until it is dismissed,
                // after which the grid build goes on without a logo.
                MessageBox.Show(GlobalResource.StringRes.MSG_LOGO_MISSING);
            }
            font = RTFFont.Microsoft_Sans_Serif;
            // Width and height arrive as whole percents, and the grid cells and the height budget
            // are sized in those same percent units.
            Size size = this.PageSizePercent;
            BuildGridReport(rb, font, fsize, size.Width, size.Height, logo);

            if (logo != null)
            {
                logo.Dispose();
            }
        }

        /// <summary>
        /// Keeps the aspect ratio while scaling to NewWidth, then shrinks the width if the height
        /// would pass MaxHeight; e.g. 400x200 at width 300 with a maximum height of 100 gives a
        /// height of 150, so the width becomes 400 * 100 / 200 = 200 and the height 100. With
        /// OnlyResizeIfWider set, an image that is already narrower keeps its own width.
        /// </summary>
        private System.Drawing.Image ResizeImage(System.Drawing.Image FullsizeImage, int NewWidth, int MaxHeight, bool OnlyResizeIfWider)
        {
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
              //rotate twice , because of dopplegang                      
            if (OnlyResizeIfWider)
            {
                if (FullsizeImage.Width <= NewWidth)
                {
                    NewWidth = FullsizeImage.Width;
                }
            }
                         
            int NewHeight = FullsizeImage.Height * NewWidth / FullsizeImage.Width;
            if (NewHeight > MaxHeight)
            {
                NewWidth = FullsizeImage.Width * MaxHeight / FullsizeImage.Height;
                NewHeight = MaxHeight;
            }
            
            System.Drawing.Image NewImage = FullsizeImage.GetThumbnailImage(NewWidth, NewHeight, null, System.IntPtr.Zero);
            // The input image is disposed here, so callers must not use it after the call and must
            // keep only the returned thumbnail.
            FullsizeImage.Dispose();
            return NewImage;
        }       

        /// <summary>
        /// Writes a header row and a unit/comment row, then one block per command, subtracting each
        /// row's twip-scaled height from a page budget. When a block is estimated not to fit, a
        /// page break comes before the block.
        /// </summary>
        public void BuildGridReport(RTFBuilderbase rb, RTFFont font, float fontsize, int nWidth, int nHeight, Image logo)
        {
            ResetReportParameters();
            _pageHeight = nHeight;

            Program pro = ProgramsManager.GetCurrentProgram();
            int nCommands = pro.CommandsCount;
            // Full-page budget; e.g. a height percent of 82 allows 82 * 16840 / 100 = 13808 before
            // a page break.
            int nHeightleft = _pageHeight * 16840 / 100;
          
            string measureUnit = Core.GlobalManager.ReportUnit.ToString();

            // feature block
            nHeightleft -= AddReportHeader(rb, logo, nWidth, font, fontsize, string.Empty, ProgramsManager.GetCurrentProgram().Name);
            nHeightleft -= AddGridRow(rb, SystemColors.WindowText, nWidth, font, fontsize, measureUnit, ProgramsManager.GetCurrentProgram().Comment);
            // Reset followed by a new paragraph ends the header table, so command tables start
            // apart from it.
            rb.Reset();
            rb.AppendPara();

            for (int i = 0; i < nCommands; i++)
            {
                RTFBuilder sbb = new RTFBuilder();
                Command cmd = pro.GetCommand(i);

                int rowHeight = 0;
                List<Utilities.ReportLine> rpList = new List<Utilities.ReportLine>();
                cmd.Report(out rpList);


                // Only commands that map to a template node are counted as out of tolerance here,
                // and this lookup needs LoadTemplate to have run first.
                if (getFeatureNode(cmd.Type) != null)
                {
                    if (cmd.NumTolFailed > 0)
                    {
                        m_numberFeatureOutOfTolerance++;
                    }

                }



                // The block height is estimated before anything is written, so the page-break
                // decision comes before the real rows.
                if (rpList.Count > 0)
                    rowHeight = TestCommandHeight(rpList, font, fontsize);
                nHeightleft -= rowHeight;

                if (nHeightleft >= 0)
                {
                    if (rpList.Count > 0)
                    {    
                        rowHeight = AddCommandBlock(rb, rpList, nWidth, font, fontsize);
                    }

                    if (rowHeight > 0)
                    {
                        rb.AppendRTFBuilder(sbb);
                        rb.Reset();
                    }
                }
                else
                {
                    // The block does not fit: break the page, open a new paragraph, restore the
                    // full budget, then write the block and charge its actual height against the
                    // new page.
                    rb.AppendPage();
                    rb.Reset();
                    rb.AppendPara();

                    rb.AppendRTFBuilder(sbb);
                    nHeightleft = _pageHeight * 16840 / 100;

                    if (rpList.Count > 0)
                        rowHeight = AddCommandBlock(rb, rpList, nWidth, font, fontsize);

                    nHeightleft -= rowHeight;
                }

            }
            
        }

        /// <summary>
        /// Build the report block of one command
        /// </summary>
        public int BuildCommandReport(RTFBuilderbase rb, Command cmd, RTFFont font, float fontsize, int nWidth)
        {

            // Returns 0 when there are no report lines; otherwise it returns the height written by
            // AddCommandBlock, including that method's trailing spacer row.
            int cmdHeight = 0;
            List<Utilities.ReportLine> rpList = new List<Utilities.ReportLine>();

            getFeatureNode(cmd.Type);
            cmd.Report(out rpList);

            if (rpList.Count > 0)
                cmdHeight = AddCommandBlock(rb, rpList, nWidth, font, fontsize);

            return cmdHeight;
        }
        #region Table Functions
        /// <summary>
        /// Measures one space in the given font with TextRenderer, takes 70 percent of its pixel
        /// height and scales the result by 14.4; e.g. a 20-pixel height gives 20 * 0.7 = 14, and 14
        /// * 14.4 = 201 after truncation.
        /// </summary>
        private int DefineRowHeight(RTFFont font, float size)
        {
            using (Font fontStyle = new Font(font.ToString(), size, FontStyle.Regular))
            {
                return ConvertToTWIPS(TextRenderer.MeasureText(" ", fontStyle).Height * .7);
            }

        }

        /// <summary>
        /// Returns the raw pixel width from TextRenderer, not scaled by 14.4, so it is in different
        /// units from the row heights.
        /// </summary>
        private int GetRowTextWidth(RTFFont font, float size, string text)
        {
            using (Font fontStyle = new Font(font.ToString(), size, FontStyle.Regular))
            {
                return TextRenderer.MeasureText(text, fontStyle).Width;
            }
        }

        /// <summary>
        /// Greedy word wrap. Words split on space, comma or newline are added one at a time, each
        /// with a leading space, and the separators themselves are not kept in the output. When the
        /// measured width reaches fixedLen + 250, the last word is dropped and the line is emitted.
        /// </summary>
        private List<string> SplitString(RTFFont font, float size, int strLen, int fixedLen, string text)
        {
            List<string> str_array = new List<string>();
            int i = 0;
            string[] blackspace = text.Split(new char[3] { ' ', ',', '\n' });
            string tmp_s = "", tmp_t = "";
            for (; i < blackspace.Length; i++)
            {
                tmp_t = tmp_s;
                tmp_s += " " + blackspace[i];
                // Restores the line without the overflowing word, and decrements i so that the
                // loop's i++ revisits that word as the start of the next line.
                if (this.GetRowTextWidth(font, size, tmp_s) >= fixedLen + 250)
                {
                    tmp_s = tmp_t;
                    i -= 1;
                    str_array.Add(tmp_s);
                    tmp_s = " ";
                }
                else if (i >= blackspace.Length - 1)
                {
                    str_array.Add(tmp_s);
                    tmp_s = " ";
                }

            }
            return str_array;
        }

        #region Convert Units
        /// <summary>
        /// Multiplies by 14.4 and truncates toward zero; e.g. 50 gives 720.
        /// </summary>
        private int ConvertToTWIPS(int value)
        {
            return (int)((value * 14.4));
        }

        /// <summary>
        /// Same scale for fractional inputs; DefineRowHeight's 0.7 factor produces a double, so it
        /// lands in this overload.
        /// </summary>
        private int ConvertToTWIPS(double value)
        {
            return (int)((value * 14.4));
        }
        #endregion
        #endregion
        #region 在RTF Report上表現相關的語法
        // 更新: 1.適用於自動量測與PC-DMIS量測  2.調整單位的表示方式(RTF固定語法規則)
        /// <summary>  
        /// Build report header line 
        /// </summary>  
        private int AddReportHeader(RTFBuilderbase sb, Image logo, int _pageWidth, RTFFont _rtfFont, float _fontSize, params string[] cellContents)
        {
            // The header row height is capped at three fiftieths of the page height; e.g. a
            // 1169-high page allows 1169 * 3 / 50 = 70, so a taller logo gives ConvertToTWIPS(70)
            // = 1008 and a shorter logo uses its own height.
            int logoImgHeight = this.PageSize.Height * 3 / 50;

            Padding cellPadding = new Padding();
            cellPadding.Top = cellPadding.Right = cellPadding.Left = cellPadding.Bottom = 50;
            RTFRowDefinition row = new RTFRowDefinition(_pageWidth, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth,
                _LineColor, cellPadding);
            if (logo != null)
            {
                if (logo.Height < logoImgHeight)
                    row.RowHeight = ConvertToTWIPS(logo.Height);
                else
                    row.RowHeight = ConvertToTWIPS(logoImgHeight);
            }
            else
            {
                row.RowHeight = DefineRowHeight(_rtfFont, _fontSize);
            }

            RTFCellDefinition[] cells = new RTFCellDefinition[2];
            int LeftCellWidthPercent = 0;

            if (logo != null)
            {
                // The left cell's share is the logo width as a percent of the page width; e.g. a
                // 300-wide logo on an 827-wide page gives 300 * 100 / 827 = 36.
                LeftCellWidthPercent = logo.Width * 100 / this.PageSize.Width;
            }

            // Capped at two thirds of the row's percent width; e.g. with 76 the cap is 76 * 2 / 3
            // = 50, and the right cell takes the rest.
            if (LeftCellWidthPercent > _pageWidth * 2 / 3)
            {
                LeftCellWidthPercent = _pageWidth * 2 / 3;
            }
            // With no logo, the left cell gets 0 percent and the right cell the whole width.
            cells[0] = new RTFCellDefinition((int)(LeftCellWidthPercent), RTFAlignment.HorizontalCenter, RTFBorderSide.All, cons_borderWidth,
                _LineColor, Padding.Empty);
            cells[1] = new RTFCellDefinition(_pageWidth - LeftCellWidthPercent, RTFAlignment.HorizontalCenter, RTFBorderSide.All, cons_borderWidth,
                _LineColor, Padding.Empty);


            int i = 0;
            // cellContents supplies one string per cell, in order, so callers must pass at least
            // two; the grid build passes an empty string for the logo cell and the program name
            // for the right cell.
            foreach (RTFBuilderbase cell in sb.EnumerateCells(row, cells))
            {
                if (i == 0 && logo != null)
                {
                    cell.InsertImage(logo);
                }
                cell.ForeColor(SystemColors.WindowText).FontStyle(FontStyle.Regular);
                cell.Font(_rtfFont)
                    .FontSize(_fontSize);

                cell.Append(cellContents[i++]);
            }
            // The logo is disposed here, so the caller must not draw it again after this row.
            if (logo != null)
            {
                logo.Dispose();
            }
            // Returned in twip-scaled units so the caller can subtract it from the page budget.
            return row.RowHeight;
        }

        /// <summary>  
        /// 增加一行並在表格紀錄  
        /// </summary>  
        /// <param name="sb">Report對應的StringBuilder</param>  
        /// <param name="cellContents">字串陣列,分別塡入各個欄位表格中的內容</param>  
        /// <returns>列高</returns>  
        private int AddGridRow(RTFBuilderbase sb, Color fontColor, int _pageWidth, RTFFont _rtfFont, float _fontSize, params string[] cellContents)
        {
            // Every cell gets pageWidth / cellContents.Length by integer division; e.g. 76 over 2
            // cells gives 38 each, and any remainder is left out of the row.
            Padding cellPadding = new Padding();
            cellPadding.Top = cellPadding.Right = cellPadding.Left = cellPadding.Bottom = 50;
            RTFRowDefinition row = new RTFRowDefinition(_pageWidth, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth, _LineColor, cellPadding);
            row.RowHeight = DefineRowHeight(_rtfFont, _fontSize);

            RTFCellDefinition[] cells = new RTFCellDefinition[cellContents.Length];
            for (int i = 0; i < cellContents.Length; i++)
            {
                cells[i] = new RTFCellDefinition(_pageWidth / cellContents.Length, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth,
                    _LineColor, Padding.Empty);
            }

            int j = 0;
            foreach (RTFBuilderbase cell in sb.EnumerateCells(row, cells))
            {
                cell.ForeColor(fontColor).FontStyle(FontStyle.Regular);
                cell.Font(_rtfFont)
                    .FontSize(_fontSize);
                cell.Append(cellContents[j++]);
            }

            return row.RowHeight;
        }

        /// <summary>  
        /// Add one row to table  
        /// </summary>  
        /// <param name="sb">StringBuilder</param>  
        /// <param name="line">report line content</param>  
        /// <param name="maxCells">Report column width = Max column number</param>
        /// <returns>row height</returns>  
        private int AddGridRow(RTFBuilderbase sb, Utilities.ReportLine line, int _pageWidth, RTFFont _rtfFont, float _fontSize, int maxCells)
        {
            Padding cellPadding = new Padding();
            cellPadding.Top = cellPadding.Right = cellPadding.Left = cellPadding.Bottom = 50;

            RTFRowDefinition row = new RTFRowDefinition(_pageWidth, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth, _LineColor, cellPadding);
            row.RowHeight = DefineRowHeight(_rtfFont, _fontSize);

            RTFCellDefinition[] cells = new RTFCellDefinition[maxCells];

            int widthUsed = 0;
            // Every cell except the last gets the same share, and the last cell takes what
            // remains, so the row always totals _pageWidth; e.g. 76 over 3 cells gives 25, 25 and
            // 26.
            int widthPortion = _pageWidth / maxCells;
            for (int i = 0; i < maxCells; i++)
            {
                if (i + 1 < maxCells)
                {
                    if (i == 0)
                    {
                        cells[i] = new RTFCellDefinition(widthPortion, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth,
                           _LineColor, Padding.Empty);
                    }
                    else
                    {
                        cells[i] = new RTFCellDefinition(widthPortion, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth,
                             _LineColor, Padding.Empty);
                    }
                    widthUsed += widthPortion;
                }
                else
                {
                    // Only the last cell is centred horizontally; the cells before it use vertical
                    // centring.
                    cells[i] = new RTFCellDefinition(_pageWidth - widthUsed, RTFAlignment.HorizontalCenter, RTFBorderSide.All, cons_borderWidth,
                        _LineColor, Padding.Empty);
                }
            }
            int count = 0;
            foreach (RTFBuilderbase cell in sb.EnumerateCells(row, cells))
            {
                cell.Font(_rtfFont).FontSize(_fontSize);
                // Column header lines are bold dark gray, and every other line uses its own
                // FontColor.
                if (line.LineType == Utilities.FeatureReportLineType.HeaderItem)
                {

                    cell.ForeColor(Color.DarkGray).FontStyle(FontStyle.Bold);

                }
                else
                {
                    cell.ForeColor(line.FontColor).FontStyle(FontStyle.Regular);

                }
                // Segments are taken by position, one per cell, so Segment is called with every
                // index up to maxCells - 1, even for lines that have fewer segments.
                cell.Append(line.Segment(count++));

            }
            return row.RowHeight;
        }

        /// <summary>
        /// Writes a single bold cell, five column shares wide, holding segment 0; e.g. a width of
        /// 76 over 10 columns gives a share of 7 and a 35-wide cell.
        /// </summary>
        private int AddName(RTFBuilderbase sb, Utilities.ReportLine line, int _pageWidth, RTFFont _rtfFont, float _fontSize, int maxCelles)
        {
            sb.Reset();
            Padding cellPadding = new Padding();
            cellPadding.Top = cellPadding.Right = cellPadding.Left = cellPadding.Bottom = 50;
            RTFRowDefinition row = new RTFRowDefinition(_pageWidth, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth, Color.Gray, cellPadding);
            row.RowHeight = DefineRowHeight(_rtfFont, _fontSize);

            RTFCellDefinition[] cells = new RTFCellDefinition[1];
            int width_portion = _pageWidth / maxCelles;
            cells[0] = new RTFCellDefinition((int)(width_portion * 5), RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth,
               _LineColor, Padding.Empty);
            int count = 0;
            foreach (RTFBuilderbase cell in sb.EnumerateCells(row, cells))
            {
                cell.FontStyle(FontStyle.Bold);
                cell.Font(_rtfFont).FontSize(_fontSize);
                cell.Append(line.Segment(count++));
            }

            return row.RowHeight;
        }

        /// <summary>
        /// Comment lines span the full width in one cell, whatever the column count, and show only
        /// segment 0 in the line's own color.
        /// </summary>
        private int AddComment(RTFBuilderbase sb, Utilities.ReportLine line, int _pageWidth, RTFFont _rtfFont, float _fontSize, int maxCelles)
        {

            int rowHeight = 0;
            Padding cellPadding = new Padding();
            cellPadding.Top = cellPadding.Right = cellPadding.Left = cellPadding.Bottom = 50;
            string text = string.Format("{0}", line.Segment(0));
            RTFRowDefinition row = new RTFRowDefinition(_pageWidth, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth, _LineColor, cellPadding);
            row.RowHeight = DefineRowHeight(_rtfFont, _fontSize);

            RTFCellDefinition[] cells = new RTFCellDefinition[1];
            cells[0] = new RTFCellDefinition(_pageWidth, RTFAlignment.VerticalCenter, RTFBorderSide.All, cons_borderWidth,
               _LineColor, Padding.Empty);
            foreach (RTFBuilderbase cell in sb.EnumerateCells(row, cells))
            {
                cell.ForeColor(line.FontColor).FontStyle(FontStyle.Regular);
                cell.Font(_rtfFont).FontSize(_fontSize);
                cell.Append(text);
            }
            rowHeight += row.RowHeight;
            return rowHeight;
        }


        /// <summary>
        /// Sends each line by LineType to AddName, AddComment or AddGridRow and sums the heights
        /// they return. Every grid row in the block uses the widest SegCount of the whole list, so
        /// all of one command's rows share one column layout.
        /// </summary>
        private int AddCommandBlock(RTFBuilderbase sb, List<Utilities.ReportLine> rpList, int _pageWidth, RTFFont _rtfFont, float _fontSize)
        {
            int rowHeight = 0;
            if (rpList.Count > 0)
            {
                foreach (Utilities.ReportLine lineItem in rpList)
                {
                    //Name_Block
                    if (lineItem.LineType == Utilities.FeatureReportLineType.FeatureName)
                    {
                        // GetMaxLine is recomputed for each line, but the list does not change
                        // inside the loop, so every call returns the same value.
                        rowHeight += AddName(sb, lineItem, _pageWidth, _rtfFont, _fontSize, GetMaxLine(rpList));
                    }
                    //Comment_Block
                    else if (lineItem.LineType == Utilities.FeatureReportLineType.Comment)
                    {
                        rowHeight += AddComment(sb, lineItem, _pageWidth, _rtfFont, _fontSize, GetMaxLine(rpList));
                    }
                    //Feature_Block
                    else if (lineItem.LineType == Utilities.FeatureReportLineType.HeaderItem)//feature result header
                    {
                        rowHeight += AddGridRow(sb, lineItem, _pageWidth, _rtfFont, _fontSize, GetMaxLine(rpList));
                    }
                    else if (lineItem.LineType == Utilities.FeatureReportLineType.Item)// feature result item
                    {
                        rowHeight += AddGridRow(sb, lineItem, _pageWidth, _rtfFont, _fontSize, GetMaxLine(rpList));
                    }
                    else//common line
                    {
                        rowHeight += AddGridRow(sb, lineItem, _pageWidth, _rtfFont, _fontSize, GetMaxLine(rpList));
                    }
                }
                // Reset followed by a new paragraph closes this command's table before the next
                // one starts.
                sb.Reset();
                sb.AppendPara();
            }
            // One extra row height is always added as spacing, so an empty list still returns a
            // single row height; TestCommandHeight's +1 matches this.
            return rowHeight + DefineRowHeight(_rtfFont, _fontSize);
        }

        /// <summary>
        /// Writes bold, underlined blue text on yellow in equal cells of an 88-wide row with a
        /// border of 15, independent of the page width and the shared colors.
        /// </summary>
        private void AddRow1(RTFBuilderbase sb, params string[] cellContents)
        {
            Padding cellPadding = new Padding();
            cellPadding.All = 50;
            RTFRowDefinition row = new RTFRowDefinition(88, RTFAlignment.Left,
                RTFBorderSide.All, 15, SystemColors.WindowText, cellPadding);
            RTFCellDefinition[] cells = new RTFCellDefinition[cellContents.Length];
            for (int i = 0; i < cellContents.Length; i++)
            {
                cells[i] = new RTFCellDefinition(88 / cellContents.Length, RTFAlignment.Left,
                    RTFBorderSide.All, 15, Color.Blue, Padding.Empty);
            }

            int j = 0;
            foreach (RTFBuilderbase cell in sb.EnumerateCells(row, cells))
            {
                cell.ForeColor(KnownColor.Blue).FontStyle(FontStyle.Bold |
                    FontStyle.Underline);
                cell.BackColor(Color.Yellow);
                cell.Append(cellContents[j++]);
            }
        }

        /// <summary>
        /// Estimates a block as one row per line plus one spacer row; e.g. 6 lines at 201 each give
        /// 7 * 201 = 1407.
        /// </summary>
        private int TestCommandHeight(List<Utilities.ReportLine> rpList, RTFFont _rtfFont, float _fontSize)
        {
            return DefineRowHeight(_rtfFont, _fontSize) * (rpList.Count + 1);
        }

        /// <summary>
        /// Widest SegCount in the list, or 0 for an empty list; AddCommandBlock only calls it from
        /// inside its loop over a non-empty list.
        /// </summary>
        private int GetMaxLine(List<Utilities.ReportLine> rpList)
        {
            int count = 0;
            foreach (Utilities.ReportLine l in rpList)
            {
                if (l.SegCount > count)
                    count = l.SegCount;
            }
            return count;
        }
        #endregion

        #region file and directory function and attribute

        /// <summary>
        /// Generate name of report without the extension String.
        /// </summary>
        /// <param name="nameWithoutExtension"></param>
        public void SetNakedReportName(string nameWithoutExtension)
        {
            // Must be set before timestamp-mode names are built, because GetTimeStampedName
            // returns an empty string while this is null or empty.
            _reportName = nameWithoutExtension;
        }

        /// <summary>  
        /// Read report template from report template file  
        /// </summary>  
        /// <param name="fileName">file path</param>  
        public void LoadTemplate(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                m_templateDoc = new XmlDocument();
                // With a null resolver, external resources referenced by the template, such as a DTD,
                // are not fetched while it loads.
                m_templateDoc.XmlResolver = null;
                m_templateDoc.Load(fs);
                fs.Close();
            }
        }

        /// <summary>  
        /// Get XML xode according to command type  
        /// </summary>  
        /// <param name="cmdType">command type</param>  
        /// <returns>node in template</returns>  
        private XmlNode getFeatureNode(Utilities.CommandType cmdType)
        {
            // Several probing variants of one shape share a single template entry. Command types
            // without a case return null, and BuildGridReport takes that as "not a counted
            // feature".
            XmlNodeList list = m_templateDoc.GetElementsByTagName("Template");
            XmlNode fNode = null;

            switch (cmdType)
            {
                case Utilities.CommandType.PCD_Circle_Bore: //0
                case Utilities.CommandType.PCD_Circle_Boss: //1
                case Utilities.CommandType.FEAT_ONPCIRCLE: //19
                case Utilities.CommandType.PCD_Circle_Shaft: //21
                case Utilities.CommandType.PCD_Construct_Circle: //235
                    fNode = getNode(Constant.FEAT_CIR, list);
                    break;

                case Utilities.CommandType.PCD_Cone_Inside: //7
                case Utilities.CommandType.PCD_Cone_Outside: //8
                    fNode = getNode(Constant.FEAT_CONE, list);
                    break;

                case Utilities.CommandType.PCD_Corner_Inside: //11
                case Utilities.CommandType.PCD_Corner_Outside: //12
                    fNode = getNode(Constant.FEAT_CORNER, list);
                    break;

                case Utilities.CommandType.PCD_Cylinder_Bore: //5
                case Utilities.CommandType.PCD_Cylinder_Boss: //6
                case Utilities.CommandType.PCD_Construct_Cylinder: //243
                    fNode = getNode(Constant.FEAT_CYN, list);
                    break;

                case Utilities.CommandType.PCD_Line: //LIN=4
                case Utilities.CommandType.PCD_Construct_Line: //234
                    fNode = getNode(Constant.FEAT_LIN, list);
                    break;

                case Utilities.CommandType.PCD_Plane: //2
                    fNode = getNode(Constant.FEAT_PLN, list);
                    break;

                case Utilities.CommandType.PCD_Pocket: //10
                    fNode = getNode(Constant.FEAT_POCKET, list);
                    break;

                case Utilities.CommandType.PCD_Point: //3
                case Utilities.CommandType.PCD_Skewed_Point: //14
                case Utilities.CommandType.PCD_Construct_Point: //233
                    fNode = getNode(Constant.FEAT_PNT, list);
                    break;

                case Utilities.CommandType.PCD_Sphere_Outside: //13
                    fNode = getNode(Constant.FEAT_SPH, list);
                    break;

                case Utilities.CommandType.PCD_Web: //9
                    fNode = getNode(Constant.FEAT_WEB, list);
                    break;

                case Utilities.CommandType.PCD_Dimension_Angle: // 236
                    fNode = getNode(Constant.DIM_ANGLEBETWEEN, list);
                    break;

                case Utilities.CommandType.PCD_Dimension_Distance:// 237
                    fNode = getNode(Constant.DIM_DISTBETWEEN, list);
                    break;

                case Utilities.CommandType.PCD_Keyway:
                    fNode = getNode(Constant.FEAT_KEYWAY, list);
                    break;

                case Utilities.CommandType.PCD_Key:
                    fNode = getNode(Constant.FEAT_KEY, list);
                    break;

                case Utilities.CommandType.PCD_Flat:
                    fNode = getNode(Constant.FEAT_FLAT, list);
                    break;

                default:
                    fNode = null;
                    break;
            }
            return fNode;
        }

        /// <summary>  
        /// Look for node with specific name  
        /// </summary>  
        /// <param name="pName">node name</param>  
        /// <param name="pList">node list</param>  
        /// <returns>XML node</returns>  
        private XmlNode getNode(string pName, XmlNodeList pList)
        {
            // The first loop stops at the first element named Template; a list from
            // GetElementsByTagName("Template") can only contain such elements, so el ends up as
            // its first entry.
            XmlNode resultNode = null;
            XmlElement el = null;
            foreach (XmlNode x in pList)
            {
                el = (XmlElement)x;
                //查詢Template
                if (el.Name == "Template")
                {
                    break;
                }
            }
            // The XPath is absolute, so it is evaluated from the document root, not from el; the
            // result is the first /Template/FEATURE whose Type attribute equals pName, or null if
            // none does.
            foreach (XmlNode x in el.SelectNodes("/Template/FEATURE"))
            {
                el = (XmlElement)x;

                string tmpFeat = "";
                XMLUtilities.GetAttribute(m_templateDoc, el, "Type", out tmpFeat);

                //查詢Template中的Feature
                if (tmpFeat == pName)
                {
                    resultNode = x;
                    break;
                }
            }
            return resultNode;
        }



        /// <summary>
        /// Test if any command is measured
        /// </summary>
        public bool ReportAvailable
        {
            get
            {
                // False when there is no current program. Only CommandFeature instances are
                // checked, and the first one with IsMeasured set makes the result true.
                bool result = false;
                Program pro = ProgramsManager.GetCurrentProgram();
                if (pro != null)
                {
                    for (int k = 0; k < pro.CommandsCount; k++)
                    {
                        Command cmd = pro.GetCommand(k);

                        if (cmd is CommandFeature && (cmd as CommandFeature).IsMeasured)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
        }

        #region Path Name And Time Stamp
        /// <summary>
        /// Returns "M-" for a report or "D-" for statistics, followed by a 14-digit yyyyMMddHHmmss
        /// local-time stamp. The base name itself is not part of the result, and two calls within
        /// the same second give the same name.
        /// </summary>
        private string GetTimeStampedName(bool isReport)
        {
            string fileName = string.Empty;

            if (!string.IsNullOrEmpty(_reportName))
            {
                if (isReport)
                {
                    fileName = string.Format("{0}-{1}", "M", DateTime.Now.ToString("yyyyMMddHHmmss"));
                }
                else
                {
                    fileName = string.Format("{0}-{1}", "D", DateTime.Now.ToString("yyyyMMddHHmmss"));
                }
            }
            // Empty when _reportName is unset, so callers then get a path made of the folder and
            // the extension only.
            return fileName;
        }
        #endregion
        /// <summary>  
        /// Get report path and file name  
        /// </summary>  
        /// <returns>name</returns>  
        public string GetCurrentReportName()
        {
            // Resolves the report folder, throws when its drive is missing, creates the folder if
            // needed and adds a trailing backslash, so the file name can be appended directly.
            GlobalManager gm = Core.GlobalManager;
            string reportDrive = gm.ReportPath;
            
            // The USB check may rewrite reportDrive through ref, so the drive test and the folder
            // creation use the rewritten path.
            USBUtility.CheckLorvelioUSB(ref reportDrive);
            if (!DriveUtility.IsDriveExist(reportDrive))
            {
                // Only the first character of the path goes into the message, which fits a
                // drive-letter path such as D:\Reports.
                throw new DriveNotFoundException(string.Format(GlobalResource.StringRes.MSG_DRIVE_NOT_FOUND, reportDrive.Substring(0, 1)));
            }
            if (!Directory.Exists(reportDrive))
            {
                Directory.CreateDirectory(reportDrive);
            }

            // A separator is added only when the path does not already end in one, so D:\Reports
            // becomes D:\Reports\ and D:\Reports\ stays as it is.
            if (reportDrive.LastIndexOf("\\") != reportDrive.Length - 1)
            {
                reportDrive += @"\";
            }

            string result;
            // Any save mode other than Overwrite gets a time-stamped name. Overwrite uses "M-" plus the
            // base name, so repeated saves target the same path.
            if (gm.AutoSaveTypeReport != AutoSaveType.Overwrite)
            {
                result = string.Format("{0}{1}.rtf", reportDrive,GetTimeStampedName(true));
            }
            else
            {
                result = string.Format("{0}M-{1}.rtf", reportDrive, _reportName);
                
            }
            return result;
        }

        #endregion



        #region Build Report Data
        /// <summary>
        /// Builds report data for the single command set through CurrentCommand. gItemList ends up
        /// holding only that command, and gSegCount may grow from its lines but is never lowered
        /// here.
        /// </summary>
        public List<LineData> BuildCommandData()
        {
            List<LineData> ItemList = new List<LineData>();

            if (m_CurrentCommand != null)
            {
                Command cmd = m_CurrentCommand;
                List<Utilities.ReportLine> rpList = new List<Utilities.ReportLine> ();



                cmd.Report(out rpList);

                // add segment count to define width
                for (int j = 0; j < rpList.Count; j++)
                {
                    Utilities.ReportLine lineItem = rpList[j];
                    // Keeps the running maximum; e.g. lines with SegCount 2, 5 and 3 raise a
                    // gSegCount of 1 to 5.
                    this.gSegCount =
                        (lineItem.SegCount > this.gSegCount) ? lineItem.SegCount : this.gSegCount;
                }


                if (rpList.Count > 0)
                {
                    ItemInfo itmInfo;
                    itmInfo = new ItemInfo();
                    itmInfo.reportLine = new List<Utilities.ReportLine> (rpList);
                    // Clears the list when it exists, or creates one if a caller set it to null,
                    // so exactly one item remains after the Add below.
                    if (this.gItemList != null)
                    {
                        this.gItemList.Clear ();
                    }
                    else
                    {
                        this.gItemList = new List<ItemInfo>(); 
                    }
                    this.gItemList.Add(itmInfo);

                    LineData Line = new LineData(eDataType.eCommandItem, rpList, rpList.Count);
                    ItemList.Add(Line);
                }

            }



            return ItemList;
        }

        /// <summary>
        /// Produces the ordered LineData list: logo, optional trial notice, program name, time,
        /// unit, spindle, optional comment, a spacer item with a count of 2, then each command's
        /// lines followed by a spacer with a count of 1. It also rebuilds gItemList and recounts
        /// commands that have tolerance failures.
        /// </summary>
        public List<LineData> BuildReportData(bool isDemo)
        {
            ResetReportParameters();
            string measureUnit = Core.GlobalManager.ReportUnit.ToString();



            List<LineData> ItemList = new List<LineData>();
            
            this.gItemList.Clear();


            string value;

            Program pro = ProgramsManager.GetCurrentProgram();

            LineData line;
            // The logo entry's count argument is 4 for the generic OEM type and 6 for every other
            // type.
            int min = NCGUtility.OEM == eOEMType.eOEMGeneric ? 4 : 6;
            line = new LineData(eDataType.eLogo, NCGUtility.LogoImagePath, min);
            ItemList.Add(line);

            // In demo mode the trial notice is placed straight after the logo, ahead of the
            // program name.
            if (isDemo)
            {
                value = string.Format("{0}", GlobalResource.StringRes.MSG_USE_TRIAL_VERSION_REPORT);
                line = new LineData(eDataType.eName, value, 1);
                ItemList.Add(line);
            }




            value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_STRING_PROGRAM_NAME, pro.Name);
            line = new LineData(eDataType.eName, value, 1);
            ItemList.Add(line);

            value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_STRING_MEASUREMENT_TIME, pro.LastExecuteTime);
            line = new LineData(eDataType.eDateTime, value, 1);
            ItemList.Add(line);

            // Unit Of Measure 已經有key值，故不再增加Title描述，只列出Value。
            value = string.Format(GlobalResource.StringRes.PCD_REPORT_UNIT_INFO, measureUnit);
            line = new LineData(eDataType.eUnit, value, 1);

            ItemList.Add(line);

            value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_STRING_SPINDLE_TYPE, Core.GlobalManager.GetCurrentSpindleString());
            line = new LineData(eDataType.eSpindle, value, 1);
            ItemList.Add(line);

            if (!String.IsNullOrEmpty(pro.Comment))
            {
                int numLinesCmt = 1;
                value = string.Format("{0}: {1}", GlobalResource.StringRes.PCD_COMMENT, pro.Comment);
                // The test is for the two-character sequence backslash plus n typed into the
                // comment, not for a real newline, because the pattern is a verbatim string; e.g.
                // a comment of A\nB gives a count of 2, and empty pieces are dropped.
                if (value.Contains(@"\n"))//for comment showing "\n", need words dived into several lines.
                {
                    string[] stringSeparators = new string[] { @"\n" };
                    numLinesCmt = value.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries).Length;
                }

                // The item stores the raw comment, without the label that was only added for
                // counting.
                line = new LineData(eDataType.eComment, pro.Comment, numLinesCmt);
                ItemList.Add(line);
            }


            line = new LineData(eDataType.eSpaceLine, 2);
            ItemList.Add(line);

            this.gItemList = new List<ItemInfo>();
            
            int nCommands = pro.CommandsCount;
            for (int i = 0; i < nCommands; i++)
            {
                Command cmd = pro.GetCommand(i);

                
                List<Utilities.ReportLine> rpList = new List<Utilities.ReportLine>();

                cmd.Report(out rpList);

                // Every command with failures is counted, whatever its type, while the grid build
                // counts only commands that map to a template node.
                if (cmd.NumTolFailed > 0)
                {
                    m_numberFeatureOutOfTolerance++;
                }
                           
                // add segment count to define width
                for (int j = 0; j < rpList.Count; j++)
                {
                    Utilities.ReportLine lineItem = rpList[j];
                    this.gSegCount =
                        (lineItem.SegCount > this.gSegCount) ? lineItem.SegCount : this.gSegCount;
                }
                

                // A command with no report lines adds neither an item nor a spacer, so gItemList
                // and the LineData list skip it.
                if (rpList.Count > 0)
                {
                    ItemInfo itmInfo;
                    itmInfo = new ItemInfo();

                    itmInfo.reportLine = new List<Utilities.ReportLine>(rpList);
                    this.gItemList.Add(itmInfo);

                    line = new LineData(eDataType.eCommandItem, rpList, rpList.Count);
                    ItemList.Add(line);
                    line = new LineData(eDataType.eSpaceLine, 1);
                    ItemList.Add(line);

                }
            }

            return ItemList;
        }
        #endregion

        #region STAT file
        /// <summary>
        /// 取得統計檔(EX: ASQ tool特徵資訊)路徑
        /// </summary>
        /// <returns></returns>
        public string get_StatFolder()
        {
            // Applies the same drive check, folder creation and trailing separator as
            // GetCurrentReportName, but to StatSavePath. If the folder lacks the XSLT file named
            // in ConstantDef, it copies that file from the XSLT folder beside the entry assembly.
            GlobalManager gm = Core.GlobalManager;
            //工具機要自動抓路徑
            var program = ProgramsManager.GetCurrentProgram();
            string statDrive = gm.StatSavePath;

            // The USB check may rewrite statDrive through ref before the drive test.
            USBUtility.CheckLorvelioUSB(ref statDrive);
            if (!DriveUtility.IsDriveExist(statDrive))
            {
                throw new DriveNotFoundException(string.Format(GlobalResource.StringRes.MSG_DRIVE_NOT_FOUND, statDrive.Substring(0, 1)));
            }
            if (!Directory.Exists(statDrive))
            {
                Directory.CreateDirectory(statDrive);
            }

            if (statDrive.LastIndexOf("\\") != statDrive.Length - 1)
            {
                statDrive += @"\";
            }

            // File.Copy throws if the source file is missing, and nothing in this method catches
            // that exception, so callers of every stat path helper can see it.
            if (!File.Exists(statDrive + GlobalResource.ConstantDef.PCD_QDAS_ASQDEF_XSLT))
            {
                string strSourceFile = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\XSLT\" + GlobalResource.ConstantDef.PCD_QDAS_ASQDEF_XSLT;
                string strDestFile = statDrive + GlobalResource.ConstantDef.PCD_QDAS_ASQDEF_XSLT;
                File.Copy(strSourceFile, strDestFile);
            }
            
            return statDrive;
        }
        /// <summary>
        /// 取得校正檔路徑與檔名
        /// </summary>
        /// <param name="probeName"></param>
        /// <returns></returns>
        public string get_StatCalibrationFilePath(string probeName)
        {
            #region Error Checking
            // An empty probe name would produce a file named only by its timestamp or by ".xml",
            // so it is rejected here.
            if (string.IsNullOrEmpty(probeName))
            {
                throw new ArgumentException("Probe Name Can't be Empty");
            }

            #endregion

            GlobalManager gm = Core.GlobalManager;

            string driveAndFolder = get_StatFolder();

            string fileName = string.Empty;
            // driveAndFolder already ends in a backslash from get_StatFolder, so Calibration
            // becomes a direct subfolder of the statistics folder.
            string calibrationPath = driveAndFolder + "Calibration" + @"\";

            if (!Directory.Exists(calibrationPath))
            {
                Directory.CreateDirectory(calibrationPath);
            }

            if (calibrationPath.LastIndexOf("\\") != calibrationPath.Length - 1)
            {
                calibrationPath += @"\";
            }

            // Only the file name without its extension is kept; e.g. C:\Probes\P1.prb gives P1.
            string prName = Path.GetFileNameWithoutExtension(probeName);

            // Modes other than Overwrite add a timestamp, so every calibration file is kept; Overwrite
            // mode writes P1.xml each time.
            if (gm.AutoSaveTypeStat != AutoSaveType.Overwrite)
            {
                fileName = string.Format("{0}{1}_{2}.xml", calibrationPath, prName, DateTime.Now.ToString("yyyyMMddHHmmss"));
            }
            else
            {
                fileName = string.Format("{0}{1}.xml", calibrationPath, prName);
            }
            return fileName;
        }

        /// <summary>
        /// 取得統計檔(EX: ASQ tool特徵資訊)路徑與檔名
        /// </summary>
        /// <returns></returns>
        public string get_StatFilePath()
        {
            // Counterpart of GetCurrentReportName for .xml statistics files, using the "D-"
            // prefix, the statistics folder and AutoSaveTypeStat instead of the report settings.
            GlobalManager gm = Core.GlobalManager;
            string driveAndFolder = get_StatFolder();
                 
            string fileName = string.Empty;

            // With _reportName unset, timestamp mode gives a file named only ".xml" in the
            // statistics folder.
            if (gm.AutoSaveTypeStat != AutoSaveType.Overwrite)
            {
                fileName = string.Format("{0}{1}.xml", driveAndFolder, GetTimeStampedName(false));
            }
            else
            {
                fileName = string.Format("{0}D-{1}.xml", driveAndFolder, _reportName);
            }

            return fileName;
        }
        #endregion
#region Property
        /// <summary>
        /// Queries the default printer once and keeps its printable area; any exception switches to
        /// the fixed 827 by 1169 size and marks the printer as unavailable.
        /// </summary>
        public Size PageSize
        {
            get
            {
                
                if (_pd == null || _ConsPaperSize.IsEmpty)
                {
                    try
                    {
                        PrintDialog MainInstruction = new PrintDialog();
                        _pd = MainInstruction.PrinterSettings.DefaultPageSettings;
                        // PrintableArea is a float rectangle, so the casts truncate any fractions.
                        _ConsPaperSize = new Size((int)_pd.PrintableArea.Width, (int)_pd.PrintableArea.Height);
                        _bIsPrinterOK = true;
                    }
                    catch (Exception exc)
                    {
                        _bIsPrinterOK = false;

                        // Fallback used when the printer query throws; the grid font size and the
                        // header logo cap are then based on it.
                        _ConsPaperSize = new Size(827, 1169);

                        Bugout.CreateException(exc);
                    }
                }
                return _ConsPaperSize;
            }

        }

        /// <summary>
        /// Queries the printer on every read, with no caching, and returns the printable width and
        /// height as whole percents of the paper; e.g. paper 827 wide with margins of 100 on each
        /// side gives (827 - 200) * 100 / 827 = 75.
        /// </summary>
        public Size PageSizePercent
        {
            get
            {
                int width = 0;
                int height = 0;
                try
                {
                    PrintDialog MainInstruction = new PrintDialog();
                    // PageSize still queries the printer itself while its own size is unset.
                    _pd = MainInstruction.PrinterSettings.DefaultPageSettings;

                    width = (_pd.PaperSize.Width - _pd.Margins.Left - _pd.Margins.Right) * 100 / _pd.PaperSize.Width;
                    height = (_pd.PaperSize.Height - _pd.Margins.Top - _pd.Margins.Bottom) * 100 / _pd.PaperSize.Height;
                }
                catch (Exception exc)
                {
                    // Fallback percents used when the printer query throws, so GenerateRTFReport
                    // then divides 76 by gSegCount for the column width.
                    width = 76;
                    height = 82;
                    Bugout.CreateException(exc);
                }
                return new Size( width, height);
            }

        }
#endregion
        #region ReportColumns
        /// <summary>
        /// Widths of the report columns, one per used title, set by GlobalUtility.analysisFormat
        /// from the report format; null until a format has been analysed.
        /// </summary>
        private int[] m_columWidth;

        /// <summary>
        /// Total width shared by the report columns: the printable page width in percent of the
        /// paper width, the same unit GenerateRTFReport divides into m_ColumnWidth.
        /// </summary>
        public int ReportWidth
        {
            get { return this.PageSizePercent.Width; }
        }

        /// <summary>
        /// Width of each report column, in the unit of ReportWidth.
        /// </summary>
        public int[] ColumWidth
        {
            get { return m_columWidth; }
            set { m_columWidth = value; }
        }
#endregion
    }
}
