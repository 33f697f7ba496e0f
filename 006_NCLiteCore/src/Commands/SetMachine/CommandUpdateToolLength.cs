/*
 * Adds the deviation measured by an earlier command to one tool offset entry in the machine's
 * offset table. The target command is kept as the only entry of m_Features, looked up by display
 * name in the current program. When Execute runs, GetMeasureDev reads that command's deviation,
 * converts it between radius and diameter and applies the sign rules. Then, depending on the OEM
 * setting and the controller maker, a ToolManager reads the current offset, the deviation is added
 * to it and the sum is written back. The tool settings are copied on clone and are written to and
 * read from XML by Save and Load.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using Utilities;
using Utilities.SupportInterface;
using NCLiteCore.Commands;
using NCLiteCore.Machine;
using NCLiteCore.Machine.ToolOffset;
using NCLiteCore.Commands.ConstructedFeature;

namespace NCLiteCore.Commands.SetMachine
{
    public class CommandUpdateToolLength : ConstructCommand
    {
        #region Members
        /// <summary>
        /// Set and read only through SetToolManager and GetToolManager; both offset update paths
        /// build their own ToolManager for ToolNumber instead of using this one.
        /// </summary>
        ToolManager _toolmgr;
        #endregion

        #region Properties
        /// <summary>
        /// When true, GetMeasureDev negates the deviation as its last step, just before it is added
        /// to the stored offset; it is saved as PlusDiff.
        /// </summary>
        private bool m_isPlusDiff;
        public bool IsPlusDif
        {
            get { return m_isPlusDiff; }
            set { m_isPlusDiff = value; }
        }

        public int TurretIndex { get; set; }

        public int ToolNumber { get; set; }

        public eToolTableType ToolTableType { get; set; }

        public ToolOffsetType OffsetType { get; set; }

        public int ToolEntryIndex { get; set; }

        public bool IsDiameterOn { get; set; }

        /// <summary>
        /// AddFeature clears the list before adding and adds only a found command, so this is
        /// either the single target or null.
        /// </summary>
        public Command SelectedCommand
        {
            get
            {
                if (m_Features.Count > 0)
                {
                    return m_Features[0];
                }
                return null;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Diameter mode starts off, so a diameter measurement is halved by default, and the
        /// Mazatrol entry index starts at 0.
        /// </summary>
        public CommandUpdateToolLength(int commandID, TipObject tip) : base( commandID, tip)
        {
            m_commandType = CommandType.PCD_Update_Tool_Length;

            this.ToolEntryIndex = 0;
            this.IsDiameterOn = false;
        }
        #endregion

        #region Methods
        public void SetToolManager(ref ToolManager tmgr)
        {
            this._toolmgr = tmgr;
        }

        public ToolManager GetToolManager()
        {
            return this._toolmgr;
        }
        #endregion

        #region Feature Interface
        public override void AddFeature(string dispName)
        {
            // The target is resolved by display name in the current program, so Load and CopyTo
            // only reconnect it if a command with that name exists there.
            Command cmd = ProgramsManager.GetCurrentProgram().GetCommand(dispName);
            m_Features.Clear();
            if (cmd != null && cmd != null)
            {
                m_Features.Add(cmd);
            }
        }

        /// <summary>
        /// Example: a diameter measurement of 0.04 with diameter mode off becomes 0.02. For a
        /// MAZATROL table with EXT_MEASUREMENT it becomes -0.02, and with isReversed it goes back
        /// to 0.02. A non-diameter X or Y measurement of 0.03 with diameter mode on becomes 0.06. A
        /// null target gives 0, which leaves the offset unchanged.
        /// </summary>
        public double GetMeasureDev(Command targetCmd, eToolTableType tableType, ToolOffsetType toolOffsetType,
            bool isDiameterOn, bool isReversed)
        {
            double ret = 0;

            //1. CmdTarget 값 얻어옴.
            if (targetCmd != null)
            {
                ret = targetCmd.GetDeviationInNormalForUpdateTool();

                //일단 Cmd에서 Measuring을 진행했기 때문에 직경인지에 따라서 값 계산
                if (targetCmd.CategoryType == CommandType.DiamAndRad
                    || targetCmd.Type == CommandType.TURNINGDIAMETER
                    || targetCmd.Type == CommandType.BORINGDIAMETER)
                {
                    ret = isDiameterOn ? ret : ret / 2.0;
                }
                else
                {
                    //Y, X좌표 측정.
                    ret = isDiameterOn ? ret * 2.0 : ret;
                }
            }

            //2.  Mazatrol의 보정 테이블에 Measurement Offset이 존재한다면 그 값에 따라서 값을
            //    재계산함.
            if (tableType == eToolTableType.MazatrolToolData)
            {
                // These three Mazatrol offset kinds take the deviation with the opposite sign. Any
                // other offset type or table type skips this flip.
                if (toolOffsetType == ToolOffsetType.EXT_MEASUREMENT
                    || toolOffsetType == ToolOffsetType.EXT_ABRASION
                    || toolOffsetType == ToolOffsetType.EXT3_MEAS)
                {
                    ret *= -1;
                }
            }

            //4. Tool Length가 Reverse 되어 있는 경우 결과값을 Reverse 시킴.
            if (isReversed)
            {
                ret *= -1;
            }

            return ret;
        }
        /// <summary>
        /// Used by the Fanuc path. It has the same radius and diameter scaling as the other
        /// overload, but no Mazatrol sign rule.
        /// </summary>
        public double GetMeasureDev(Command targetCmd, bool isDiameterOn, bool isReversed)
        {
            double ret = 0;

            //1. CmdTarget 값 얻어옴.
            if (targetCmd != null)
            {
                ret = targetCmd.GetDeviationInNormalForUpdateTool();

                //일단 Cmd에서 Measuring을 진행했기 때문에 직경인지에 따라서 값 계산
                if (targetCmd.CategoryType == CommandType.DiamAndRad
                    || targetCmd.Type == CommandType.TURNINGDIAMETER
                    || targetCmd.Type == CommandType.BORINGDIAMETER)
                {
                    ret = isDiameterOn ? ret : ret / 2.0;
                }
                else
                {
                    //Y, X좌표 측정.
                    ret = isDiameterOn ? ret * 2.0 : ret;
                }
            }

            // The value is passed through FormatValue and the returned text is parsed back, so the
            // deviation takes the precision of that formatted text before the sign flip.
            ret = double.Parse(Core.GlobalManager.FormatValue(ret, true, default(Utilities.ConvertType)));
            //4. Tool Length가 Reverse 되어 있는 경우 결과값을 Reverse 시킴.
            if (isReversed)
            {
                ret *= -1;
            }

            return ret;
        }

        /// <summary>
        /// True with one target set, false with none. AddFeature never stores a null, so a single
        /// entry always marks creation as complete.
        /// </summary>
        public override bool Construct(bool overrideNominal)
        {
            if (m_Features.Count == 1)
            {
                if (SelectedCommand != null)
                {
                    m_isCreationCompleted = true;
                    return true;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public override void Abort()
        {
            m_status = CommandStatus.Empty;
        }

        public override bool Execute(bool suspend)
        {
            // If the target has not run yet, nothing is written: the status becomes NOT_EXECUTED
            // and the call still reports success.
            if (m_Features.Count == 1 && SelectedCommand != null && !SelectedCommand.IsExecuted)
            {
                m_status = CommandStatus.NOT_EXECUTED;
                return true;
            }

            MachineManager mmgr = Core.MachineManager;

            // The Pelvavel check uses the OEM setting and the Fanuc check uses the controller maker.
            // The two checks are independent, so when both hold, both updates run in this order.
            if (Utilities.NCGUtility.OEM == Utilities.eOEMType.MAZATROL)
            {
                this.UpdatePelvavelToolByDifference();
            }

            if (mmgr.CtrlManufacturer == Utilities.eControlModel.Fanuc)
            {
                this.UpdateFanucToolByDifference();
            }

            m_status = CommandStatus.Done;
            return true;
        }

        /// <summary>
        /// The offset container is picked by table type. A STANDARD table uses the controller's
        /// memory type A, B or CD/CD_PLUS, and a MAZATROL table uses ToolEntryIndex as the active
        /// entry. The container is filled from the machine, and the value for OffsetType is read.
        /// The deviation is added and the container is written back. Example: a stored 10.000 with
        /// a deviation of -0.020 is written as 9.980.
        /// </summary>
        private void UpdatePelvavelToolByDifference()
        {
            ToolManager tmgr = new ToolManager(this.ToolNumber);
            ToolOffsetData offsetData = null;

            if (ToolTableType == eToolTableType.EIAToolOffset)
            {
                if (tmgr.OffsetMemoryType == Utilities.MemoryType.A)
                {
                    offsetData = new ToolOffsetTypeA(this.ToolNumber);
                }
                else if (tmgr.OffsetMemoryType == Utilities.MemoryType.B)
                {
                    offsetData = new ToolOffsetTypeB(this.ToolNumber);
                }
                else if (tmgr.OffsetMemoryType == Utilities.MemoryType.CD
                    || tmgr.OffsetMemoryType == Utilities.MemoryType.CD_PLUS)
                {
                    offsetData = new ToolOffsetTypeCD(this.ToolNumber);
                }
            }
            else if (ToolTableType == eToolTableType.MazatrolToolData)
            {
                offsetData = new MazatrolToolData(this.ToolNumber);
                (offsetData as MazatrolToolData).ActiveIndex = this.ToolEntryIndex;
            }

            // The turret index must be set before GetToolOffset, so the read and the write address
            // the same turret.
            offsetData.PelvavelTurretIndex = this.TurretIndex;

            tmgr.GetToolOffset(this.ToolTableType, ref offsetData);
            object retValue = null;

            offsetData.GetValueByType(this.OffsetType, out retValue);

            double olddif = 0.0;

            // If no value comes back for this offset type, the old value counts as 0 and the
            // offset is set to the deviation alone.
            if (retValue != null)
            {
                olddif = double.Parse(retValue.ToString());
            }


            double diff = this.GetMeasureDev(this.SelectedCommand, this.ToolTableType, this.OffsetType,
                this.IsDiameterOn, this.IsPlusDif);

            offsetData.Value = olddif + diff;
            tmgr.SetToolOffset(this.ToolTableType, this.OffsetType, offsetData);
        }

        /// <summary>
        /// Mirrors the Pelvavel path with Fanuc memory types A, B and C. It sets no turret index or
        /// entry index, and it uses the GetMeasureDev overload without the Mazatrol sign rule.
        /// </summary>
        private void UpdateFanucToolByDifference()
        {
            ToolManager tmgr = new ToolManager(this.ToolNumber);
            ToolOffsetData offsetData = null;

            if (tmgr.OffsetMemoryType == Utilities.MemoryType.A)
            {
                offsetData = new FanucToolOffsetTypeA(this.ToolNumber);
            }
            else if (tmgr.OffsetMemoryType == Utilities.MemoryType.B)
            {
                offsetData = new FanucToolOffsetTypeB(this.ToolNumber);
            }
            else if (tmgr.OffsetMemoryType == Utilities.MemoryType.C)
            {
                offsetData = new FanucToolOffsetTypeC(this.ToolNumber);
            }

            tmgr.GetToolOffset(this.ToolTableType, ref offsetData);
            object retValue = null;

            offsetData.GetValueByType(this.OffsetType, out retValue);

            double olddif = 0.0;

            if (retValue != null)
            {
                // The stored value is formatted and parsed the same way as the deviation, so both
                // addends have the same precision before they are summed.
                olddif = double.Parse(Core.GlobalManager.FormatValue(double.Parse(retValue.ToString()), true, default(Utilities.ConvertType)));
            }


            double diff = this.GetMeasureDev(this.SelectedCommand, this.IsDiameterOn, this.IsPlusDif);

            offsetData.Value = olddif + diff;
            tmgr.SetToolOffset(this.ToolTableType, this.OffsetType, offsetData);
        }

        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        /// <summary>
        /// The target is copied by display name and looked up again in the current program, not
        /// shared by reference. The report and all tool settings are copied as well.
        /// </summary>
        public override void CopyTo(ref Command featCmd)
        {
            if(featCmd != null && featCmd is CommandUpdateToolLength)
            {
                CommandUpdateToolLength tool = featCmd as CommandUpdateToolLength;

                base.CopyTo(ref featCmd);

                tool.ClearFeatures();
                if (SelectedCommand != null)
                {
                    tool.AddFeature(SelectedCommand.DisplayName);
                }

                tool.CloneReport(m_report);

                tool.ToolNumber = this.ToolNumber;
                tool.ToolTableType = this.ToolTableType;
                tool.OffsetType = this.OffsetType;
                tool.ToolEntryIndex = this.ToolEntryIndex;
                tool.IsDiameterOn = this.IsDiameterOn;
                tool.TurretIndex = this.TurretIndex;
                tool.IsPlusDif = this.IsPlusDif;
            }
        }

        public override Command Clone()
        {
            // A new command of the same type is created first. CloneCommand and CopyTo then fill
            // it, so the clone gets both the shared command data and this class's settings.
            CommandUpdateToolLength ret = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandUpdateToolLength;

            this.CloneCommand(ret);

            Command fr = ret as Command;
            this.CopyTo(ref fr);

            return ret;
        }

        public override bool IsFeature()
        {
            return false;
        }

        #endregion

        #region Report Interface
        public override string ReportCommandName
        {
            get
            {
                return this.DisplayName;
            }
        }

        protected override void BuildReportParameters()
        {

        }
        #endregion

        #region Save
        /// <summary>
        /// The element names and the string form of the enums must match what Load reads. Enums are
        /// written by name, so Load can turn them back with Enum.Parse.
        /// </summary>
        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            this.SaveCommons(xmlDoc, xmlParent);

            if (this.SelectedCommand != null)
            {
                XMLUtilities.CreateElement(xmlDoc, xmlParent, "TargetCommand", "Value", this.SelectedCommand.DisplayName);
            }

            XmlElement toolInfo = XMLUtilities.CreateElement(xmlDoc, xmlParent, "ToolInfo");
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "ToolNumber", "Value", this.ToolNumber);
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "TableType", "Value", this.ToolTableType.ToString());
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "ToolEntryForMazatrol", "Value", this.ToolEntryIndex);
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "OffsetType", "Value", this.OffsetType.ToString());
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "DiameterMode", "Value", this.IsDiameterOn);
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "Turret", "Value", this.TurretIndex);
            XMLUtilities.CreateElement(xmlDoc, toolInfo, "PlusDiff", "Value", this.m_isPlusDiff);
        }
        #endregion

        #region Load
        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            this.LoadCommons(xmlDoc, xmlParent);

            string cmdName = string.Empty;
            // If TargetCommand is missing, AddFeature is not called and the current target list is
            // left as it is.
            if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "TargetCommand", "Value", out cmdName))
            {
                this.AddFeature(cmdName);
            }

            string strValue = string.Empty;
            int intValue = -1;
            XmlElement toolInfo = XMLUtilities.GetElement(xmlDoc, xmlParent, "ToolInfo");
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "ToolNumber", "Value", out intValue);
            // The value read from the file goes through ushort before it is stored, so it ends up
            // between 0 and 65535.
            ToolNumber = (ushort)intValue;
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "TableType", "Value", out strValue);
            // The file holds the enum names written by Save, and Enum.Parse turns them back into
            // values. A name that is not defined makes the parse throw.
            ToolTableType = (Utilities.eToolTableType)Enum.Parse(typeof(Utilities.eToolTableType), strValue);
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "ToolEntryForMazatrol", "Value", out intValue);
            ToolEntryIndex = intValue;
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "OffsetType", "Value", out strValue);
            OffsetType = (Utilities.ToolOffsetType)Enum.Parse(typeof(Utilities.ToolOffsetType), strValue);
            bool isDiamterOn;
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "DiameterMode", "Value", out isDiamterOn);
            IsDiameterOn = isDiamterOn;
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "Turret", "Value", out intValue);
            TurretIndex = intValue;
            // Reads straight into the backing field of IsPlusDif, the same field that Save wrote
            // as PlusDiff.
            XMLUtilities.GetElementValue(xmlDoc, toolInfo, "PlusDiff", "Value", out m_isPlusDiff);
        }
        #endregion

        #region Report
        /// <summary>
        /// Always false, whatever offset was written.
        /// </summary>
        public override bool IsReportOK()
        {
            return false;
        }
        #endregion
    }
}
