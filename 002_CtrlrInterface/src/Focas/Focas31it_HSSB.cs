/*  
 * note: this class inherits Focas30i_HSSB because the two controls are very similar.
 */

using System;

using Utilities.LogFileOutput;
using Utilities;
using Utilities.Kinematics;


namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Extends Focas30i_HSSB with single-axis moves, position reads and work-offset reads and
    /// writes that treat X as a doubled axis without any configured shift. X readings from the
    /// controller's macro variables are halved, and work-offset X values are doubled before they are
    /// written. Current coordinates come from FocasUtility.MacCoordAddress plus each axis's entry
    /// in m_axesMap, and stored work offsets come from banks chosen by the G-code's offset index.
    /// Linear values go through MMToUnits on the way out and UnitsToMM on the way in, while A, B
    /// and C pass unchanged. Every method signals failure through its bool result.
    /// </summary>
    class Focas31it_HSSB : Focas30i_HSSB
    {
        /// <summary>
        /// Fanuc Focas 31it HSSB.
        /// </summary>
        public Focas31it_HSSB()
        {
        }

        /// <summary>
        /// Fanuc Focas 31it Hssb, adjust controller settings if not using DROs
        /// </summary>
        /// <param name="needDRO"></param>
        public Focas31it_HSSB(bool needDRO) : base(needDRO)
        {
        }

        /// <summary>
        /// Builds a full X, Y, Z target from value and the current positions of the two axes not
        /// being moved, then posts it through the interactive macro variables. Only X, Y and Z are
        /// accepted; any other axis id returns false before anything is written.
        /// </summary>
        public override bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            bool ret = true;
            // value is converted from millimetres to controller units once, before the branches
            // use it.
            MMToUnits(ref value);

            // A failed speed write aborts before any target is written.
            ret = this.SetMoveSpeed(speed);

            if (ret == false)
                return false;


            double newxvalue = 0.0;
            double newyvalue = 0.0;
            double newzvalue = 0.0;

            // For an X move, value is used unchanged. Only Y and Z are read back from
            // MacCoordAddress.
            if (axisId == MachineAxesEnum.X)
            {
                newxvalue = value;
                // ret is cleared so it turns true only when both reads of the other axes succeed.
                ret = false;
                if (this.ReadMacroVariableDbl((short)(FocasUtility.MacCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Y]), ref newyvalue))
                {
                    if (this.ReadMacroVariableDbl((short)(FocasUtility.MacCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Z]), ref newzvalue))
                        ret = true;
                }
            }
            else if (axisId == MachineAxesEnum.Y)
            {
                newyvalue = value;
                ret = false;
                if (this.ReadMacroVariableDbl((short)(FocasUtility.MacCoordAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref newxvalue))
                {
                    if (this.ReadMacroVariableDbl((short)(FocasUtility.MacCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Z]), ref newzvalue))
                        ret = true;
                }
                // The raw X reading is halved in controller units, with no shift. Example: a
                // reading of 50.0 becomes a target of 25.0.
                newxvalue /= 2.0;
            }
            else if (axisId == MachineAxesEnum.Z)
            {
                newzvalue = value;
                ret = false;
                if (this.ReadMacroVariableDbl((short)(FocasUtility.MacCoordAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref newxvalue))
                {
                    if (this.ReadMacroVariableDbl((short)(FocasUtility.MacCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Y]), ref newyvalue))
                        ret = true;
                }
                // Same halving as in the Y branch. A failed read still leads to a false return
                // below.
                newxvalue /= 2.0;
            }
            else
                return false;

            // Any failed read returns false before the target variables are touched.
            if (ret == false)
                return false;

            ret = false;
            Bugout.WriteFile(DebugLevels.Command, string.Format("MoveAxis {0},{1},{2}", newxvalue, newyvalue, newzvalue));
            // Targets go to m_InteractiveVariablesBase + 8, + 9 and + 10, each only after the
            // previous write succeeded. The value 26 is written to + 7 last, so that variable is
            // written only once all three targets are in place.
            if (WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 8), newxvalue))// Target X
            {
                if (WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 9), newyvalue))// Target Y
                {
                    if (WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 10), newzvalue))// Target Z
                    {
                        if ((WriteMacroVariable((short)(m_InteractiveVariablesBase + 7), 26)))
                        {
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes each axis of axes into the offset slot whose base GetOffsetBase derives from
        /// gcode, at that base plus the axis-map entry. A base below 1 returns false. An axis is
        /// skipped when its value is -1000000 or less or its map entry is not positive. Writing
        /// stops at the first failure, and axes already written keep their new values.
        /// </summary>
        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {

            short offsetNumber = (short)GetOffsetBase(gcode);
            if (offsetNumber < 1)
                return false;

            if (axes.X > -1000000 && this.m_axesMap[(int)MachineAxesEnum.X] > 0)
            {
                // X is doubled before unit conversion. Example: axes.X of 20.0 is written as 40.0,
                // which then goes through MMToUnits.
                double xvalue = axes.X * 2.0;
                MMToUnits(ref xvalue);
                if (!WriteMacroVariableDbl((short)(offsetNumber + this.m_axesMap[(int)MachineAxesEnum.X]), xvalue))
                    return false;
            }
            if (axes.Y > -1000000 && this.m_axesMap[(int)MachineAxesEnum.Y] > 0)
            {
                double yvalue = axes.Y;
                MMToUnits(ref yvalue);
                if (!WriteMacroVariableDbl((short)(offsetNumber + this.m_axesMap[(int)MachineAxesEnum.Y]), yvalue))
                    return false;
            }
            if (axes.Z > -1000000 && this.m_axesMap[(int)MachineAxesEnum.Z] > 0)
            {
                double zvalue = axes.Z;
                MMToUnits(ref zvalue);
                if (!WriteMacroVariableDbl((short)(offsetNumber + this.m_axesMap[(int)MachineAxesEnum.Z]), zvalue))
                    return false;
            }

            // A, B and C are written as given, without unit conversion.
            if (axes.A > -1000000 && this.m_axesMap[(int)MachineAxesEnum.A] > 0)
            {
                double avalue = axes.A;
                if (!WriteMacroVariableDbl((short)(offsetNumber + this.m_axesMap[(int)MachineAxesEnum.A]), avalue))
                    return false;
            }
            if (axes.B > -1000000 && this.m_axesMap[(int)MachineAxesEnum.B] > 0)
            {
                double bvalue = axes.B;
                if (!WriteMacroVariableDbl((short)(offsetNumber + this.m_axesMap[(int)MachineAxesEnum.B]), bvalue))
                    return false;
            }
            if (axes.C > -1000000 && this.m_axesMap[(int)MachineAxesEnum.C] > 0)
            {
                double cvalue = axes.C;
                if (!WriteMacroVariableDbl((short)(offsetNumber + this.m_axesMap[(int)MachineAxesEnum.C]), cvalue))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the stored work offset for gcode into axes, with X halved and linear axes in
        /// millimetres. Returns false when not connected, when the handle is 0, or when the offset
        /// index is outside 0 to 304. A gcode that is null, under three characters or not starting
        /// with 'G' is answered by GetActiveWorkOffset instead.
        /// </summary>
        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }

            Bugout.WriteFile(DebugLevels.Command, string.Format("CFocas GetWorkOffset {0}", gcode));

            UInt16 cnchandle;
            this.GetCtrlrLibHandle(out cnchandle);
            if (cnchandle == 0)
            {
                Bugout.WriteFile(DebugLevels.Command, "GetCtrlrLibHandle returned 0!!!");
                return false;
            }
            if (gcode == null || gcode.Length < 3 || gcode.IndexOf('G') != 0)
            {
                Bugout.WriteFile(DebugLevels.Command, "gcode wasn't valid, so calling GetActiveWorkOffset instead");
                return GetActiveWorkOffset(ref axes);
            }

            bool ret = false;
            // GetOffsetIndex maps gcode to the index that selects the bank below.
            short offsetNumber = GetOffsetIndex(gcode);
            Bugout.WriteFile(DebugLevels.Command, "offset Number is " + offsetNumber.ToString());

            double workXoffset=0, workZoffset=0, workYoffset=0;
            int memoryAddress = 0;
            // Three banks: indexes 0 to 5 from WOAddress, 6 to 53 from WOAddressExt1, and 54 to
            // 304 from WOAddressExt2, with each slot MaxNumberOfAxis variables long. Example:
            // index 2 starts at WOAddress + 2 * MaxNumberOfAxis.
            if (offsetNumber >= 0 && offsetNumber < 6)
            {
                memoryAddress=FocasUtility.WOAddress + (FocasUtility.MaxNumberOfAxis * offsetNumber);
            }
            else if(offsetNumber>=6 && offsetNumber<54)
            {
                memoryAddress=FocasUtility.WOAddressExt1 + (FocasUtility.MaxNumberOfAxis * (offsetNumber-6));
            }
            else if(offsetNumber>=54 && offsetNumber<305)
            {
                memoryAddress=FocasUtility.WOAddressExt2 + (FocasUtility.MaxNumberOfAxis * (offsetNumber-6));
            }
            else
                return false;
            // Only this read can first set ret, so Y and Z are read only when X is mapped and read
            // successfully.
            if (this.m_axesMap[(int)MachineAxesEnum.X] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref workXoffset);
                // Halved while still in controller units, before the UnitsToMM conversion below.
                workXoffset = workXoffset / 2.0;
            }

            if (this.m_axesMap[(int)MachineAxesEnum.Y] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.Y]), ref workYoffset);

            if (this.m_axesMap[(int)MachineAxesEnum.Z] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.Z]), ref workZoffset);

            // A new MachineAxes replaces axes only when X, Y and Z all succeeded. On failure the
            // remaining axes are stored into the caller's existing object.
            if (ret == true)
            {
                // These values come from the control in metric/English units so we need to convert to
                // default units (metric)
                UnitsToMM(ref workXoffset);
                UnitsToMM(ref workYoffset);
                UnitsToMM(ref workZoffset);
                Bugout.WriteFile(DebugLevels.Command, "X after UnitsToMM is " + workXoffset.ToString());
                Bugout.WriteFile(DebugLevels.Command, "Y after UnitsToMM is " + workYoffset.ToString());
                Bugout.WriteFile(DebugLevels.Command, "Z after UnitsToMM is " + workZoffset.ToString());
                axes = new MachineAxes(workXoffset, workYoffset, workZoffset);
            }
            bool linearRet = ret;

            // These reads run regardless of ret, and each overwrites it; the returned value needs
            // both X, Y and Z and the last mapped axis read to succeed. workXoffset is reused as
            // scratch. U, V and W are converted to millimetres; A, B and C are not.
            if(this.m_axesMap[(int)MachineAxesEnum.U]!=0)
            {
                ret=ReadMacroVariableDbl((short)(memoryAddress+this.m_axesMap[(int)MachineAxesEnum.U]),ref workXoffset);
                if (ret == true)
                {
                    UnitsToMM(ref workXoffset);
                    axes.U = workXoffset;
                }
            }

            if (this.m_axesMap[(int)MachineAxesEnum.V] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.V]), ref workXoffset);
                if (ret == true)
                {
                    UnitsToMM(ref workXoffset);
                    axes.V = workXoffset;
                }
            }
            if (this.m_axesMap[(int)MachineAxesEnum.W] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.W]), ref workXoffset);
                if (ret == true)
                {
                    UnitsToMM(ref workXoffset);
                    axes.W = workXoffset;
                }
            }
            if (this.m_axesMap[(int)MachineAxesEnum.A] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.A]), ref workXoffset);
                if (ret == true)
                {
                    axes.A = workXoffset;
                }
            }
            if (this.m_axesMap[(int)MachineAxesEnum.B] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.B]), ref workXoffset);
                if (ret == true)
                {
                    axes.B = workXoffset;
                }
            }
            if (this.m_axesMap[(int)MachineAxesEnum.C] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.C]), ref workXoffset);
                if (ret == true)
                {
                    axes.C = workXoffset;
                }
            }

            Bugout.WriteFile(DebugLevels.Command, string.Format("WorkOffset {0} ret {1} WorkOffset {2} {3} {4}",
                gcode, ret, workXoffset, workYoffset, workZoffset));
            return ret && linearRet;
        }
        /// <summary>
        /// Computes each mapped axis as its current coordinate at MacCoordAddress minus the active
        /// work offset at WorkCoordAddress, with X halved afterwards and no shift involved. Returns
        /// false when not connected, when the handle is 0, or when X, Y or Z fails.
        /// </summary>
        protected override bool GetActiveWorkOffset(ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }
            int macroCoordAddress = FocasUtility.MacCoordAddress;
            int iCurrentWorkOffset = FocasUtility.WorkCoordAddress;
            double xValue = 0, mValue = 0;

            UInt16 cnchandle;
            this.GetCtrlrLibHandle(out cnchandle);
            if (cnchandle == 0)
                return false;

            bool ret = false;
            if (this.m_axesMap[(int)MachineAxesEnum.X] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref xValue);
                // The work-offset read runs only after a successful coordinate read, so both
                // decide whether the axis is stored.
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.X]), ref mValue);

                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                // Example: coordinate 60.0 and work offset 20.0 give X = (60 - 20) / 2 = 20.0.
                if (ret == true)
                    axes.X = (xValue - mValue) / 2.0;
            }
            // Y and Z are attempted only while the earlier linear reads succeeded.
            if (this.m_axesMap[(int)MachineAxesEnum.Y] != 0 && ret)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Y]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.Y]), ref mValue);

                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                if (ret == true)
                    axes.Y = xValue - mValue;
            }
            if (this.m_axesMap[(int)MachineAxesEnum.Z] != 0 && ret)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Z]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.Z]), ref mValue);

                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                if (ret == true)
                    axes.Z = xValue - mValue;
            }
            // A failure among X, Y and Z returns false. The axes below are best-effort, and the
            // method returns true whatever their reads do.
            if (ret == false)
                return false;

            // Rotary values are subtracted without unit conversion.
            if (this.m_axesMap[(int)MachineAxesEnum.A] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.A]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.A]), ref mValue);

                if (ret == true)
                    axes.A = xValue - mValue;
            }
            if (this.m_axesMap[(int)MachineAxesEnum.B] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.B]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.B]), ref mValue);

                if (ret == true)
                    axes.B = xValue - mValue;
            }
            if (this.m_axesMap[(int)MachineAxesEnum.C] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.C]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.C]), ref mValue);

                if (ret == true)
                    axes.C = xValue - mValue;
            }

            // U, V and W are converted to millimetres before the subtraction.
            if (this.m_axesMap[(int)MachineAxesEnum.U] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.U]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.U]), ref mValue);

                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                if (ret == true)
                    axes.U = xValue - mValue;
            }
            if (this.m_axesMap[(int)MachineAxesEnum.V] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.V]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.V]), ref mValue);

                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                if (ret == true)
                    axes.V = xValue - mValue;
            }
            if (this.m_axesMap[(int)MachineAxesEnum.W] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.W]), ref xValue);
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.W]), ref mValue);

                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                if (ret == true)
                    axes.W = xValue - mValue;
            }
            return (true);
        }

        /// <summary>
        /// Reads the current coordinate of each mapped axis into a nine-slot array indexed by
        /// MachineAxesEnum and builds a new MachineAxes from it. Unmapped axes, and axes after the
        /// first failed read, remain 0.0. The result is the outcome of the last read attempted, and
        /// axes is replaced even when it is false.
        /// </summary>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            bool ret = false;
            int macroCoordAddress = FocasUtility.MacCoordAddress;
            const int maxAxes = 9;
            double[] posData = new double[maxAxes];
            if (this.m_axesMap[(int)MachineAxesEnum.X] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref posData[(int)MachineAxesEnum.X]);
                // Halved in controller units with no shift. Example: a reading of 50.0 gives 25.0
                // before UnitsToMM.
                posData[(int)MachineAxesEnum.X] /= 2.0;
            }
            if (this.m_axesMap[(int)MachineAxesEnum.Y] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Y]), ref posData[(int)MachineAxesEnum.Y]);
            if (this.m_axesMap[(int)MachineAxesEnum.Z] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.Z]), ref posData[(int)MachineAxesEnum.Z]);
            if (this.m_axesMap[(int)MachineAxesEnum.A] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.A]), ref posData[(int)MachineAxesEnum.A]);
            if (this.m_axesMap[(int)MachineAxesEnum.B] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.B]), ref posData[(int)MachineAxesEnum.B]);
            if (this.m_axesMap[(int)MachineAxesEnum.C] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.C]), ref posData[(int)MachineAxesEnum.C]);
            // U, V and W are converted immediately after each read; X, Y and Z are converted after
            // the chain, whether or not their reads ran.
            if (this.m_axesMap[(int)MachineAxesEnum.U] != 0 && ret)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.U]), ref posData[(int)MachineAxesEnum.U]);
                UnitsToMM(ref posData[(int)MachineAxesEnum.U]);
            }
            if (this.m_axesMap[(int)MachineAxesEnum.V] != 0 && ret)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.V]), ref posData[(int)MachineAxesEnum.V]);
                UnitsToMM(ref posData[(int)MachineAxesEnum.V]);
            }
            if (this.m_axesMap[(int)MachineAxesEnum.W] != 0 && ret)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.W]), ref posData[(int)MachineAxesEnum.W]);
                UnitsToMM(ref posData[(int)MachineAxesEnum.W]);
            }
            UnitsToMM(ref posData[(int)MachineAxesEnum.X]);
            UnitsToMM(ref posData[(int)MachineAxesEnum.Y]);
            UnitsToMM(ref posData[(int)MachineAxesEnum.Z]);
            axes = new MachineAxes(posData[(int)MachineAxesEnum.X],
                    posData[(int)MachineAxesEnum.Y],
                    posData[(int)MachineAxesEnum.Z],
                    posData[(int)MachineAxesEnum.A],
                    posData[(int)MachineAxesEnum.B],
                    posData[(int)MachineAxesEnum.C],
                    posData[(int)MachineAxesEnum.U],
                    posData[(int)MachineAxesEnum.V],
                    posData[(int)MachineAxesEnum.W]);

            return (ret);
        }
    }
}
