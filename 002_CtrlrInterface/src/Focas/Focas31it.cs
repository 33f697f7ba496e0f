/*  
 * note: this class inherits Focas30ie because the two controls are very similar.
 */

using System;

using Utilities.LogFileOutput;
using Utilities;
using Utilities.Kinematics;


namespace CtrlrInterface.Focas
{
    /// <summary>
    /// Extends Focas30ie with lathe-style handling of the X axis. X coordinates read from the
    /// controller's macro variables have the configured shift from GetAxisOffset removed and are
    /// then halved, while X work-offset values being written have half the shift removed and are
    /// then doubled. MoveAxis, ReadPosition and GetActiveWorkOffset read current coordinates at
    /// FocasUtility.MacCoordAddress plus each axis's entry in m_axesMap, and GetWorkOffset and
    /// SetWorkOffset address the work-offset tables instead. Linear values are converted with
    /// MMToUnits on the way out and UnitsToMM on the way in, while A, B and C pass through
    /// unchanged. Every method reports failure through its bool result, and GetAxisOffset is
    /// queried again on each call, so a change to the machine definition applies on the next
    /// operation.
    /// </summary>
    class Focas31it : Focas30ie
    {
        /// <summary>
        /// Fanuc Focas 31it
        /// </summary>
        public Focas31it()
        {
        }

        /// <summary>
        /// Fanuc Focas 31it, Adjust controller configuration if not using DRO
        /// </summary>
        /// <param name="needDRO"></param>
        public Focas31it(bool needDRO) : base(needDRO)
        {
        }

        /// <summary>
        /// Last shift copied from the machine definition by GetAxisOffset. It is written only
        /// there, and only when UseShiftAxis is set. No other method reads it.
        /// </summary>
        private double m_OffsetDistance;

        /// <summary>
        /// Moves one of X, Y or Z by writing a complete three-axis target. The requested axis gets
        /// value, and the other two are filled from their current coordinates so they stay where
        /// they are. Any other axis id returns false before anything is written. Returns true only
        /// if the speed, all three targets and the final command variable were written.
        /// </summary>
        public override bool MoveAxis(MachineAxesEnum axisId, double value, double speed)
        {
            bool ret = true;
            // value arrives in millimetres and is converted to controller units once, before any
            // branch uses it.
            MMToUnits(ref value);

            // Speed is set before any target is written, so a failure here leaves every target
            // variable untouched.
            ret = this.SetMoveSpeed(speed);

            if (ret == false)
                return false;
            double offset = 0.0;
            // The result is ignored. When the shift is disabled or zero, offset stays 0.0 and the
            // X arithmetic below becomes a plain halving.
            this.GetAxisOffset(out offset);


            double newxvalue = 0.0;
            double newyvalue = 0.0;
            double newzvalue = 0.0;

            // For an X move, value is used exactly as converted above. Only Y and Z are read back,
            // from MacCoordAddress plus their axis-map entries.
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
                // Turns the raw X reading into the X target by removing the shift and halving.
                // Example: a reading of 50.0 with an offset of 4.0 gives (50 - 4) / 2 = 23.0. The
                // reading stays in controller units; UnitsToMM is not applied here.
                newxvalue = (newxvalue - offset) / 2.0;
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
                // Same X conversion as in the Y branch. It runs before ret is checked, but a
                // failed read still ends in a false return below.
                newxvalue = (newxvalue - offset) / 2.0;
            }
            else
                return false;

            // A failed read in the chosen branch aborts before any target variable is written.
            if (ret == false)
                return false;

            ret = false;
            Bugout.WriteFile(DebugLevels.Command, string.Format("MoveAxis {0},{1},{2}", newxvalue, newyvalue, newzvalue));
            // Targets go to m_InteractiveVariablesBase + 8, + 9 and + 10, each only if the
            // previous write succeeded. The value 26 goes to + 7 last, so + 7 is written only once
            // all three targets are in place.
            if (WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 8), newxvalue))// Target X
            {
                if (WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 9), newyvalue))// Target Y
                {
                    if (WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 10), newzvalue))// Target Z
                    {
                        // This final write is the only step that sets ret back to true.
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
        /// Writes axes into the work-offset slot that gcode names. GetOffsetBase supplies the base
        /// variable number, and each axis goes to that base plus its m_axesMap entry. A base below
        /// 1 returns false with nothing written. An axis is skipped when its value is -1000000 or
        /// lower or its map entry is not positive, so a caller can pass that sentinel to leave an
        /// axis alone. Writing stops at the first failure, and axes written before it keep their
        /// new values.
        /// </summary>
        public override bool SetWorkOffset(string gcode, MachineAxes axes)
        {
            short offsetNumber = (short)GetOffsetBase(gcode);
            if (offsetNumber < 1)
                return false;
            double offset;
            GetAxisOffset(out offset);


            if (axes.X > -1000000 && this.m_axesMap[(int)MachineAxesEnum.X] > 0)
            {
                // Inverse of the read path: the value is doubled before unit conversion, and the
                // shift is not applied. Example: axes.X of 10.0 gives 10 * 2 = 20.0, which then
                // goes through MMToUnits.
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

            // Rotary A, B and C are written as given, with no unit conversion.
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
        /// millimetres. Returns false when not connected, when the library handle is 0, or when the
        /// offset index is outside 0 to 304. A gcode that is null, shorter than three characters or
        /// not starting with 'G' is handed to GetActiveWorkOffset instead.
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
            // GetOffsetIndex turns gcode into the index that picks one of the three banks below.
            short offsetNumber = GetOffsetIndex(gcode);
            Bugout.WriteFile(DebugLevels.Command, "offset Number is " + offsetNumber.ToString());

            double workXoffset=0, workZoffset=0, workYoffset=0;
            int memoryAddress = 0;
            // Indexes 0 to 5 use the base bank, 6 to 53 the first extension and 54 to 304 the
            // second. Each slot spans FocasUtility.MaxNumberOfAxis consecutive variables. Example:
            // index 7 starts at WOAddressExt1 + MaxNumberOfAxis * 1.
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
            // ret starts false and can first become true only here. If X is unmapped, Y and Z are
            // never read, and axes keeps its incoming X, Y and Z.
            if (this.m_axesMap[(int)MachineAxesEnum.X] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref workXoffset);
                // X is halved while still in controller units, before the UnitsToMM call below.
                // The shift from GetAxisOffset is not applied on this path.
                workXoffset = workXoffset / 2.0;
            }

            if (this.m_axesMap[(int)MachineAxesEnum.Y] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.Y]), ref workYoffset);

            if (this.m_axesMap[(int)MachineAxesEnum.Z] != 0 && ret)
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.Z]), ref workZoffset);

            // axes is replaced by a new MachineAxes only when X, Y and Z all read successfully.
            // Otherwise the U to C values below are stored into the caller's existing object.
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

            // The remaining axes are read whether or not X, Y and Z succeeded. Each read reuses
            // workXoffset as scratch and overwrites ret; the method's result needs both X, Y and Z
            // and the last mapped axis read to succeed. U, V and W are converted to millimetres;
            // A, B and C below are not.
            if (this.m_axesMap[(int)MachineAxesEnum.U] != 0)
            {
                ret = ReadMacroVariableDbl((short)(memoryAddress + this.m_axesMap[(int)MachineAxesEnum.U]), ref workXoffset);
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
        /// Derives the active work position of each mapped axis as its current coordinate at
        /// MacCoordAddress minus the active work-offset value at WorkCoordAddress, both found
        /// through the axis map. Only mapped axes are written into the caller's axes; the others
        /// keep their values. Returns false when not connected or when the handle is 0.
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
            {
                return false;
            }
            double offset = 0.0;
            // Shift from the machine definition, 0.0 when disabled. Only X uses it.
            this.GetAxisOffset(out offset);

            bool ret = false;
            if (this.m_axesMap[(int)MachineAxesEnum.X] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref xValue);
                // Both reads share ret, so the axis is stored only when both reads succeed.
                ret = ret && ReadMacroVariableDbl((short)(iCurrentWorkOffset + this.m_axesMap[(int)MachineAxesEnum.X]), ref mValue);

                // Both readings are converted to millimetres before the subtraction.
                UnitsToMM(ref xValue);
                UnitsToMM(ref mValue);

                // Example: coordinate 60.0, offset 4.0 and work offset 20.0 give X = (60 - 4 - 20)
                // / 2 = 18.0.
                if (ret == true)
                    axes.X = (xValue - offset - mValue) / 2.0;
            }
            // Y and Z are attempted only while the chain so far has succeeded. An unmapped X
            // leaves ret false, so neither is read.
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
            // A failure among X, Y and Z returns false. Failures among the axes below are not
            // reported, because the method ends by returning true.
            if (ret == false)
                return false;

            // Rotary axes are subtracted in the controller's own units, without conversion.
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

            // U, V and W are converted to millimetres before the subtraction, like the main linear
            // axes.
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
        /// Reads the current coordinate of every mapped axis from MacCoordAddress into a nine-slot
        /// array indexed by MachineAxesEnum, so each enum value used must be below 9. Unmapped axes
        /// stay 0.0. Reading stops at the first failure, leaving later axes at 0.0. The result is
        /// that of the last read attempted, and axes is replaced even when it is false.
        /// </summary>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            bool ret = false;
            int macroCoordAddress = FocasUtility.MacCoordAddress;
            const int maxAxes = 9;
            double[] posData = new double[maxAxes];
            double offset = 0.0;
            GetAxisOffset(out offset);

            if (this.m_axesMap[(int)MachineAxesEnum.X] != 0)
            {
                ret = ReadMacroVariableDbl((short)(macroCoordAddress + this.m_axesMap[(int)MachineAxesEnum.X]), ref posData[(int)MachineAxesEnum.X]);
                // The shift is removed and the value halved in controller units, before the
                // UnitsToMM call further down. Example: a reading of 50.0 with an offset of 4.0
                // becomes 23.0.
                posData[(int)MachineAxesEnum.X] = (posData[(int)MachineAxesEnum.X] - offset) / 2.0;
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
            // U, V and W are converted as soon as they are read; X, Y and Z are converted after
            // the chain.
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
            // These conversions run whether or not the X, Y and Z reads took place. A, B and C are
            // never converted.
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

        /// <summary>
        /// Reports the configured axis shift from MachineAPI.MachineDef. Returns true with
        /// ShiftAxisValue only when UseShiftAxis is set and the value is non-zero. Otherwise
        /// offsetValue is 0.0 and the result is false, so callers that ignore the result get no
        /// shift.
        /// </summary>
        public override bool GetAxisOffset(out double offsetValue)
        {
            offsetValue = 0.0;
            bool ret = false;
            MachineDef md = MachineAPI.MachineDef;

            if (md.UseShiftAxis)
            {
                m_OffsetDistance = md.ShiftAxisValue;
                if (m_OffsetDistance != 0)
                {
                    offsetValue = m_OffsetDistance;
                    return true;
                }
            }
            return ret;
        }
    }
}
