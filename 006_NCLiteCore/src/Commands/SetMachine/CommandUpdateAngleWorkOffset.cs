/*
 * Sets a named work offset from up to three measured features, one each for X, Y and Z, and can
 * put the previous offset back. m_Features always has exactly three slots in X, Y, Z order, and
 * any slot may be null. Construct, which Execute calls, needs every assigned feature to be
 * executed. It snapshots the current machine offset and computes each axis as measured point minus
 * user offset plus the current work offset. It then writes the result to the machine, the program
 * and, if that offset is active, the global active offset. Abort writes the snapshot back after a
 * successful run. Save and Load persist the offset name, the three feature names and the per-axis
 * offsets.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Utilities;
using Utilities.Kinematics;

namespace NCLiteCore.Commands.SetMachine
{
    public class CommandUpdateAngleWorkOffset : NCLiteCore.Commands.ConstructedFeature.ConstructCommand
    {   
        /// <summary>
        /// Marks an axis as not set in the values passed to SetMachineWorkOffset.
        /// </summary>
        private const double UndefinedValue = -1e+20;

        /// <summary>
        /// Holds the computed axis values. It is null until Construct runs and is set back to null
        /// by a successful Abort.
        /// </summary>
        private defdouble[] m_values;
        /// <summary>
        /// Holds the machine's offset values captured before Construct writes, and is cleared once
        /// Abort has restored them.
        /// </summary>
        private WorkOffsets _recoveryWko;
        private List<Command> m_cmds = new List<Command>(3);
        /// <summary>
        /// Per-axis user offsets subtracted from the measured points, in X, Y, Z order.
        /// </summary>
        private defdouble[] m_offsetValue = new defdouble[]
            {
                new defdouble(),
                new defdouble(),
                new defdouble()
            };
        private WorkOffsets _updatedWko = new WorkOffsets();

        public string UpdatedWkoName
        {
            get { return _updatedWko.gName; }
            set { _updatedWko.gName = value; }
        }

        public defdouble[] Offset
        {
            get
            {
                // Returns a fresh array, so assigning elements in the result does not change the
                // stored offsets.
                defdouble[] retDef = new defdouble[3];
                m_offsetValue.CopyTo(retDef, 0);
                return retDef;
            }
            // Copies into the existing three-slot array, and a longer value makes CopyTo throw.
            set { value.CopyTo(m_offsetValue, 0); }
        }

        public defdouble[] Location
        {
            get
            {
                // Returns null before Construct has run or after a successful Abort.
                if (m_values == null)
                    return m_values;

                defdouble[] retDef = new defdouble[3];
                m_values.CopyTo(retDef, 0);
                return retDef;
            }

            set
            {
                value.CopyTo(m_values, 0);
            }
        }

        public double LocationX
        {
            get
            {
                // Before the feature is executed the nominal point is reported, afterwards the
                // actual one. The X slot must be assigned.
                if (XCommand.IsExecuted == false)
                    return XCommand.NominalMeasurePoint[0];
                return XCommand.ActualMeasurePoint[0]; ;
            }
        }

        public double LocationY
        {
            get
            {
                if (YCommand.IsExecuted == false)
                    return YCommand.NominalMeasurePoint[1];
                return YCommand.ActualMeasurePoint[1]; ;
            }
        }

        public double LocationZ
        {
            get
            {
                if (ZCommand.IsExecuted == false)
                    return ZCommand.NominalMeasurePoint[2];
                return ZCommand.ActualMeasurePoint[2]; ;
            }
        }

        public Command XCommand
        {
            // The slot can be null when no X feature is assigned.
            get { return m_Features[0]; }
        }

        public Command YCommand
        {
            get { return m_Features[1]; }
        }

        public Command ZCommand
        {
            get { return m_Features[2]; }
        }

        /// <summary>
        /// Always adds three entries, including null for unknown or empty names, so the X, Y and Z
        /// slot indices stay fixed.
        /// </summary>
        public void AddTargetFeatures(string xCommand, string yCommand, string zCommand)
        {
            m_Features.Clear();
            Program program = ProgramsManager.GetCurrentProgram();
            Command cmd = program.GetCommand(xCommand);
            m_Features.Add(cmd);

            cmd = program.GetCommand(yCommand);
            m_Features.Add(cmd);

            cmd = program.GetCommand(zCommand);
            m_Features.Add(cmd);
        }

        public bool UpdateWorkOffset(string gName, defdouble[] wof)
        {
            // Only entries flagged Used are copied, at positions m_major, m_minor and m_third.
            // Every other axis keeps the sentinel.
            double[] temp = new double[3] { UndefinedValue, UndefinedValue, UndefinedValue };
            if (wof[m_major].Used)
            {
                temp[m_major] = wof[m_major].Val;
            }
            if (wof[m_minor].Used)
            {
                temp[m_minor] = wof[m_minor].Val;
            }
            if (wof[m_third].Used)
            {
                temp[m_third] = wof[m_third].Val;
            }

            // All nine axes start as the sentinel, and only X, Y and Z are then filled from temp.
            MachineAxes axes = new MachineAxes(UndefinedValue, UndefinedValue, UndefinedValue, UndefinedValue, UndefinedValue, UndefinedValue, UndefinedValue, UndefinedValue, UndefinedValue);
            axes.X = temp[0];
            axes.Y = temp[1];
            axes.Z = temp[2];

            ErrorCode err = Core.MachineManager.SetMachineWorkOffset(gName, axes);
            // The program's copy and the active offset change only after the machine accepts the
            // write. A rejected write changes nothing and returns false.
            if (err == ErrorCode.ok)
            {
                WorkOffsets wko = new WorkOffsets();
                wko.gName = gName;
                wko.gAxes = axes;
                ProgramsManager.GetCurrentProgram().UpdateWorkOffset(wko);

                GlobalManager globalM = Core.GlobalManager;
                // The global active offset is replaced only when it has the same name as the
                // updated one.
                if (globalM.ActiveWorkOffset != null && gName == globalM.ActiveWorkOffset.gName)
                {
                    globalM.ChangeActiveWorkOffset(wko);
                }
                return true;
            }
            return false;
        }

        public CommandUpdateAngleWorkOffset(int commandID, NCLiteCore.TipObject tip)
        : base(commandID, tip)
        {
            m_commandType = CommandType.UpdateAngleWorkOffset;
            // Three null placeholders let XCommand, YCommand and ZCommand index safely before any
            // feature is assigned.
            m_Features = new List<Command>(3);
            m_Features.Add(null);
            m_Features.Add(null);
            m_Features.Add(null);
        }

        public bool FeatureOK()
        {
            // Returns true when at least one axis has a feature.
            bool retFlag = false;
            foreach (Command cmd in m_Features)
            {
                if (cmd != null)
                {
                    retFlag = true;
                    break;
                }
            }
            return retFlag;
        }

        public bool FeaturesMeasured()
        {
            // Null slots are ignored, so a command with no features counts as measured.
            bool retflag = true;
            foreach (Command cmd in m_Features)
            {
                if (cmd != null && cmd.IsExecuted == false)
                {
                    retflag = false;
                    break;
                }
            }
            return retflag;
        }

        public override void CopyTo(ref Command featCmd)
        {
            // Features are re-resolved by display name in the current program, and a null slot
            // passes an empty name, which resolves to a null slot.
            if (featCmd != null && featCmd is CommandUpdateAngleWorkOffset)
            {
                CommandUpdateAngleWorkOffset temp = featCmd as CommandUpdateAngleWorkOffset;
                temp.ClearFeatures();
                temp.UpdatedWkoName = this._updatedWko.gName;
                string xCommand = XCommand != null ? XCommand.DisplayName : string.Empty;
                string yCommand = YCommand != null ? YCommand.DisplayName : string.Empty;
                string zCommand = ZCommand != null ? ZCommand.DisplayName : string.Empty;
                temp.AddTargetFeatures(xCommand, yCommand, zCommand);
                // Offsets are copied element by element into the target's own array through the
                // Offset setter.
                temp.Offset = this.m_offsetValue;
                base.CopyTo(ref featCmd);
            }
        }

        public override Command Clone()
        {
            CommandUpdateAngleWorkOffset updateCmd = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandUpdateAngleWorkOffset;
            // Comment is copied here because CopyTo does not set it.
            updateCmd.Comment = this.Comment;
            Command temp = updateCmd;
            CopyTo(ref temp);
            return updateCmd;
        }

        public override bool IsExecuted
        {
            get
            {
                bool execFlag = true;
                foreach (Command cmd in m_Features)
                {
                    if (cmd != null && cmd.IsExecuted == false)
                    {
                        execFlag = false;
                        break;
                    }
                }
                // All assigned features must be executed and this command's own status must be
                // Success.
                if (execFlag == true && m_status != CommandStatus.Done)
                    execFlag = false;
                return execFlag;
            }
        }

        public override bool Construct(bool overrideNominal)
        {
            bool result = false;

            foreach (Command cmd in m_Features)
            {
                // Fails before anything is read from or written to the machine, so no snapshot is
                // taken.
                if (cmd != null && cmd.IsExecuted == false)
                {
                    m_status = CommandStatus.Failure;
                    this.AddError(ErrorLevel.Warning, FailureReason.FR_MEASUREMENT_COMMAND_NOT_MEASURED);
                    return result;
                }
            }

            _recoveryWko = new WorkOffsets();
            _recoveryWko.gName = _updatedWko.gName;
            MachineManager manager = Core.MachineManager;
            MachineAxes axes = new MachineAxes();
            // The snapshot taken here is what Abort writes back.
            manager.GetMachineWorkOffset(_updatedWko.gName, ref _recoveryWko.gAxes);

            // An axis whose slot is null keeps a default defdouble.
            m_values = new defdouble[] { new defdouble(), new defdouble(), new defdouble() };
            if (XCommand != null)
            {
                // For example, a measured X of 52.0 with a user offset of 2.0 and a current work
                // offset X of 100.0 gives 52.0 - 2.0 + 100.0 = 150.0.
                m_values[0] = new defdouble(XCommand.ActualMeasurePoint[0]);
                if(m_offsetValue[0].Used)
                    m_values[0].Val -= m_offsetValue[0].Val;
                m_values[0].Val += m_workOffset.gAxes.X;
            }
            if (YCommand != null)
            {
                m_values[1] = new defdouble(YCommand.ActualMeasurePoint[1]);
                if (m_offsetValue[1].Used)
                    m_values[1].Val -= m_offsetValue[1].Val;
                m_values[1].Val += m_workOffset.gAxes.Y;
            }
            if (ZCommand != null)
            {
                m_values[2] = new defdouble(ZCommand.ActualMeasurePoint[2]);
                if (m_offsetValue[2].Used)
                    m_values[2].Val -= m_offsetValue[2].Val;
                m_values[2].Val += m_workOffset.gAxes.Z;
            }

            result = UpdateWorkOffset(this._updatedWko.gName, m_values);
            // Status becomes Success even if the machine rejected the update, so a later Abort
            // still writes the snapshot back.
            m_status = CommandStatus.Done;
            return result;
        }

        public override void Abort()
        {
            // Only a successful run is rolled back, and the status change to Stopped prevents a
            // second restore.
            if(m_status == CommandStatus.Done)
            {
                m_status = CommandStatus.Stopped;
                if (_recoveryWko != null)
                {
                    defdouble[] values = new defdouble[3];
                    values[0] = new defdouble(_recoveryWko.gAxes.X);
                    values[1] = new defdouble(_recoveryWko.gAxes.Y);
                    values[2] = new defdouble(_recoveryWko.gAxes.Z);
                    // The snapshot values go through the same update path as the computed ones.
                    UpdateWorkOffset(_recoveryWko.gName, values);
                    _recoveryWko = null;
                }
                m_values = null;
            }

            // Creation is marked incomplete on every abort, whatever the status was.
            m_isCreationCompleted = false;
        }
        
        public override bool Execute(bool suspendAfter)
        {
            return Construct(false);
        }
        
        public override CommandTestFailure TestParameters(CommandTestStage stage)
        {
            return CommandTestFailure.OK;
        }

        public override string ReportCommandName
        {
            get { return DisplayName; }
        }

        protected override void BuildReportParameters()
        {
            
        }

        public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
        {
            XmlElement workE = null;

            SaveCommons(xmlDoc, xmlParent);

            workE = xmlDoc.CreateElement("WorkOffset");
            xmlParent.AppendChild(workE);
            XMLUtilities.AddAttribute(xmlDoc, workE, "Name", _updatedWko.gName);

            workE = xmlDoc.CreateElement("X");
            xmlParent.AppendChild(workE);
            XMLUtilities.AddAttribute(xmlDoc, workE, "Feature", XCommand == null ? "" : XCommand.DisplayName);
            // An offset that is not Used is saved as 0.
            XMLUtilities.AddAttribute(xmlDoc, workE, "Offset",  this.m_offsetValue[0] != null && this.m_offsetValue[0].Used ? this.m_offsetValue[0].Val : 0 );


            workE = xmlDoc.CreateElement("Y");
            xmlParent.AppendChild(workE);
            XMLUtilities.AddAttribute(xmlDoc, workE, "Feature", YCommand == null ? "" : YCommand.DisplayName);
            XMLUtilities.AddAttribute(xmlDoc, workE, "Offset", this.m_offsetValue[1] != null && this.m_offsetValue[1].Used ? this.m_offsetValue[1].Val : 0);

            workE = xmlDoc.CreateElement("Z");
            xmlParent.AppendChild(workE);
            XMLUtilities.AddAttribute(xmlDoc, workE, "Feature", ZCommand == null ? "" : ZCommand.DisplayName);
            XMLUtilities.AddAttribute(xmlDoc, workE, "Offset", this.m_offsetValue[2] != null && this.m_offsetValue[2].Used ? this.m_offsetValue[2].Val : 0);


        }

        public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
        {
            double val = 0;
            // The offsets are reset before reading, so values from a previous load do not carry
            // over.
            m_offsetValue = new defdouble[]
            {
                new defdouble(),
                new defdouble(),
                new defdouble()
            };

            LoadCommons(xmlDoc, xmlParent);

            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "WorkOffset", "Name", out _updatedWko.gName);

            string xCommand;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "X", "Feature", out xCommand);
            // An axis offset is read only when that axis has a feature name, so offsets saved for
            // empty axes are ignored.
            if (string.IsNullOrEmpty(xCommand) == false)
            {
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "X", "Offset", out val))
                    m_offsetValue[0].Val = val;
            }
            string yCommand;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Y", "Feature", out yCommand);
            if (string.IsNullOrEmpty(yCommand) == false)
            {
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Y", "Offset", out val))
                    m_offsetValue[1].Val = val;
            }
            string zCommand;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Z", "Feature", out zCommand);
            if (string.IsNullOrEmpty(zCommand) == false)
            {
                if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Z", "Offset", out val))
                    m_offsetValue[2].Val = val;
            }

            // Features are resolved last, by name, against the current program.
            AddTargetFeatures(xCommand, yCommand, zCommand);
        }

        public override bool IsReportOK()
        {
            return false;
        }
    }
}
