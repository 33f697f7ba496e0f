/*
 * Plain data holders that describe rotary axis configurations for the Pelvavel interface.
 * MazRotaryAxisBase keeps the axis list, the G-code and table types given at construction, two
 * rotary index values and a table center. MazTableTilt, MazMixed and MazToolTilt each add offset
 * and center fields for their own kind of setup. None of the classes validates or computes
 * anything, and every array property stays null until a caller assigns it.
 */
using System.Collections.Generic;

namespace CtrlrInterface.Interfaces.Pelvavel
{
    public class Maz_Axis
    {
        public int MazAxisNo { get; set; }
        public bool IsMazValid { get; set; }
        public bool IsGageRequired { get; set; }
        public Maz_AxisType MazAxisType { get; set; }
        public string MazAxisName { get; set; }
        public double[] CenterOffset { get; set; }
        public double PiovtDistance { get; set; }
    }

    public class MazRotaryAxisBase
    {
        /// <summary>
        /// Besides the two types passed to the constructor, this list is the only member
        /// initialized at construction, and it starts empty.
        /// </summary>
        public List<Maz_Axis> MazAxisList = new List<Maz_Axis>();
        public Maz_gCodeType GCodeType { get; set; }
        public Maz_tableType TableType { get; set; }
        public int FirstRotaryIndex { get; set; }
        public int SecondRotaryIndex { get; set; }
        public double[] RotaryTableCenter { get; set; }
        public MazRotaryAxisBase(Maz_gCodeType gcode, Maz_tableType tabletype)
        {
            this.GCodeType = gcode;
            this.TableType = tabletype;
        }
    }
    public class MazTableTilt : MazRotaryAxisBase
    {
        public double[] RotaryCenterOffset_1stRotary { get; set; }
        public double[] AxisOffsetCompYZ_1stRotary { get; set; }
        public double[] TopSurfaceCenter_Table { get; set; }

        public double[] RotaryCenter_TiltingTable { get; set; }
        public double[] Compensation_MachineCoord { get; set; }
        public MazTableTilt(Maz_gCodeType gcode, Maz_tableType tabletype)
            : base(gcode, tabletype)
        {
        }
    }

    public class MazMixed : MazRotaryAxisBase
    {
        public double HeightAxisCenterOffset_1stRotary { get; set; }
        public double[] RotaryCenterXY_2ndRotary { get; set; }
        public double CompOffsetOfPivot { get; set; }
        public double BCenterShift { get; set; }
        public double BSpindleFaceOffset { get; set; }
        public double BCenterShiftComp { get; set; }
        public double BSpindleFaceOffsetComp { get; set; }
        public double[] RotaryCenter_2ndTable { get; set; }
        public string HeadAxisName { get; set; }
        /// <summary>
        /// headaxisname is optional, so a mixed setup can be created from the G-code and table
        /// types alone.
        /// </summary>
        public MazMixed(Maz_gCodeType gcode, Maz_tableType tabletype, string headaxisname = "")
            : base(gcode, tabletype)
        {
            HeadAxisName = headaxisname;
        }
    }

    public class MazToolTilt : MazRotaryAxisBase
    {
        public double HeightAxisOffset_2ndRotary { get; set; }
        public double[] AxisOffsetXY_1stRotary { get; set; }
        public MazToolTilt(Maz_gCodeType gcode, Maz_tableType tabletype)
            : base(gcode, tabletype)
        {
        }
    }
}
