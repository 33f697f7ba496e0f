using System;

using Utilities.LogFileOutput;
using Utilities.Kinematics;
using Utilities;
using Utilities.SupportInterface;

namespace CtrlrInterface.Interfaces
{
	/// <summary>
	/// Base machine object holding unit conversions, axis mapping and tool checks
	/// </summary>
	public abstract class AbstractMachine
	{
		#region Data

		protected const int NMAP		= 9;

		protected	MeasurementUnit		m_droUnit	= new MeasurementUnit ();
		protected	short		[]		m_axesMap	= new short[NMAP];

		protected	short				m_toolMaxNumber;
		protected	uint				m_lastUnit;

		protected	double				m_lastMoveSpeed			= -100.0;
		protected	double				m_lastMeasureSpeed		= -100.0;
		protected	MemoryType			m_memoryType			= MemoryType.None;

		protected	bool				m_bConnected;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		protected AbstractMachine ()
		{
		}

        #region Conversions and Checks

        /// <summary>
        /// Convert a single value from present units to mm
        /// </summary>
        /// <param name="value">out quantity</param>
        protected virtual void UnitsToMM(ref double value)
        {
            if (m_droUnit.unit == MeasurementUnits.Inch)
            {
                value *= 25.4;
            }

            // Applied for every unit, after any inch step; a factor of 1 leaves mm values as they
            // are, e.g. 2 inch with factor 1 gives 50.8.
            value *= m_droUnit.unitFactor;
        }

        /// <summary>
        /// Convert a single value from mm to present units
        /// </summary>
        /// <param name="value">out quantity</param>
        protected virtual void MMToUnits(ref double value)
        {
            // The value -1e+20 is passed through the inch step unchanged, though it is still
            // divided by unitFactor below.
            if (m_droUnit.unit == MeasurementUnits.Inch &&
                value != -1e+20)
            {
                value /= 25.4;
            }

            // Inverse of UnitsToMM: the inch division and then the unitFactor division, e.g. 50.8
            // with factor 1 in inch gives 2.
            value /= m_droUnit.unitFactor;
        }

        /// <summary>
        /// Convert a tool offset from present units to mm
        /// </summary>
        /// <param name="value">out quantity</param>
        protected void UnitsToMM(ref ToolOffsetData value)
        {
            // The converter is built from the current DRO unit, so the result follows whatever
            // unit is set at the time of the call.
            ToolOffsetDataConverter converter = new ToolOffsetDataConverter(
                this.m_droUnit.unit);

            converter.InchToMM(ref value);
        }

        /// <summary>
        /// Convert a MachineAxes from present units to mm
        /// </summary>
        /// <param name="axes">out axes</param>
        protected virtual void UnitsToMM(ref MachineAxes axes)
        {
            // Copied to locals because the components cannot be passed by ref directly; the
            // converted values are written back afterwards.
            double X = 0.0, Y = 0.0, Z = 0.0;
            X = axes.X;
            Y = axes.Y;
            Z = axes.Z;

            UnitsToMM(ref X);
            UnitsToMM(ref Y);
            UnitsToMM(ref Z);
            axes.X = X;
            axes.Y = Y;
            axes.Z = Z;
        }

        /// <summary>
        /// Convert a KinematicsMachineAxes from present units to mm
        /// </summary>
        /// <param name="axes">out axes</param>
        protected virtual void UnitsToMM(KinematicsMachineAxes axes)
        {
            // A null axes object is ignored rather than raising an error.
            if (axes == null)
            {
                return;
            }

            foreach (AxesItem axesItem in axes.AxesItems)
            {
                double value = axesItem.Value;

                // Only linear axes carry lengths; other axis types keep their value unchanged.
                if (axesItem.Axis.KinematicsType == AxisType.linear)
                {
                    this.UnitsToMM(ref value);
                }

                axesItem.Value = value;
            }
        }

        /// <summary>
        /// Convert a MachineAxes from mm to present units
        /// </summary>
        /// <param name="axes">out axes</param>
        protected virtual void MMToUnits(ref MachineAxes axes)
        {
            double X = 0.0, Y = 0.0, Z = 0.0;

            X = axes.X;
            Y = axes.Y;
            Z = axes.Z;

            MMToUnits(ref X);
            MMToUnits(ref Y);
            MMToUnits(ref Z);
            axes.X = X;
            axes.Y = Y;
            axes.Z = Z;
        }

        /// <summary>
        /// Convert a KinematicsMachineAxes from mm to present units
        /// </summary>
        /// <param name="axes">out axes</param>
        protected virtual void MMToUnits(KinematicsMachineAxes axes)
        {
            if (axes == null)
            {
                return;
            }

            foreach (AxesItem axesItem in axes.AxesItems)
            {
                double value = axesItem.Value;

                if (axesItem.Axis.KinematicsType == AxisType.linear)
                {
                    this.MMToUnits(ref value);
                }

                axesItem.Value = value;
            }
        }

        #endregion

        #region Set and Get (no control command involvement)

        /// <summary>
        /// Set the number of axes, and which are in which axis position
        /// </summary>
        /// <param name="cAxes">number of real axes</param>
        /// <param name="axes">numbers referring to the real axes</param>
        public virtual bool SetAxesMap(short cAxes, short [] axes)
		{
			// At least three axes are required and at most NMAP; on rejection the existing map is
			// left untouched and false is returned.
			if (cAxes < 3 || 
				cAxes > NMAP)
			{
				return false;
			}

			for (short i=0; i<NMAP; i++)
			{
				if (i < cAxes)
				{
					// The caller's array must hold at least cAxes entries, or this index throws.
					short a = axes[i];
					this.m_axesMap[i] = a;
				}
				else
				{
					// Entries beyond cAxes are cleared to 0 so no axis from an earlier, larger map
					// remains.
					this.m_axesMap[i] = 0;
				}
			}
			return true;
		}

        #endregion

		#region Utilities

		/// <summary>
		/// Check if tool number is within the range of the machine's tools
		/// </summary>
		/// <param name="toolNum">tool number</param>
		/// <returns>true if the tool number is valid, false if not</returns>
		protected bool ToolNumberOK (ushort toolNum)
		{
			bool ret = true;

			// Tool numbers run from 1 to m_toolMaxNumber inclusive; 0 is never valid.
			if (toolNum < 1 || toolNum > m_toolMaxNumber)
			{
				ret = false;
				Bugout.WriteFile (DebugLevels.Error,
					string.Format ("GetToolOffset: tool number{0} is out of range {1}", toolNum, m_toolMaxNumber), false);
			}
			return ret;
		}

		/// <returns>get the gcode number from a string.</returns>
		public bool GetOffsetNumber(string gcode, ref bool IsExtended, ref short index)
		{
			int i = -1;
			// Upper-casing lets lower-case input such as "g54.1 p3" match.
			gcode = gcode.ToUpper();
			bool bInteger = false;
			// Extended offsets such as "G54.1 P12" are accepted only for P1 to P300; outside that
			// range false is returned and index is left unchanged.
			if (gcode.IndexOf("G54.1") != -1)
			{
				i = NCConvert.StringToInt(gcode.Replace("G54.1",
										string.Empty).Replace('P', ' ').Trim(),
										out bInteger );
				if (bInteger && i >= 1 && i <= 300)
				{
					index = (short)i;							
					IsExtended = true;
				}
				else
				{
					bInteger = false;
				}
			}
			else if (gcode.ToUpper() == GlobalConstParameters.CounterName.ToUpper())
			{
				// The counter name is not an offset number, so false is returned and index and
				// IsExtended are left unchanged.
				bInteger = false;
			}
			else 
			{
				// Standard offsets drop the first character, so "G55" yields 55; the result is
				// truncated to short without a range check.
				i = NCConvert.StringToInt(gcode.Substring(1).Trim(),out bInteger );
				if (bInteger)
				{
					index = (short)i;
					IsExtended = false;
				}
			}
			return bInteger;
		}
        #endregion

        #region Conversions

        public void ToMM(ref double value)
        {
            this.UnitsToMM(ref value);
        }

        public void ToInch(ref double value)
        {
            this.MMToUnits(ref value);
        }

        public void MachineAxesToMM(ref MachineAxes axes)
        {
            this.UnitsToMM (ref axes);
        }
        public void MachineAxesToInch(ref MachineAxes axes)
        {
            this.MMToUnits(ref axes);
        }
        #endregion
    }
}
