using System;
using Utilities;
using Utilities.LogFileOutput;
using Utilities.SupportInterface;

namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// Monitor program download and tool detail data through the Pelvavel API.
    /// </summary>
    public partial class NTIF
    {
        /// <summary>
        /// Downloads the monitor macro program with the given number to the control. The program
        /// file is named after its number ("O" and four digits) and is taken from the macros
        /// folder of the data folder.
        /// </summary>
        public bool LoadMonitorProgram(int progno)
        {
            string folder = NCGUtility.PublicDocPath + GlobalResource.ConstantDef.PCD_MACROS_FOLDER;
            string fileName = "O" + progno.ToString("0000");
            R ret = UploadProgram(folder, fileName, true);
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("NTIF LoadMonitorProgram {0}: {1}", fileName, ret.IsSuccess), false);
            return ret.IsSuccess;
        }

        /// <summary>
        /// Reads the detail data (lengths, diameter, wear, tool-set position) of one tool entry
        /// into item.
        /// </summary>
        private bool GetToolData(int toolOffsetNumber, ref MazatrolToolDataItem item, short turret)
        {
            double lengthA = 0.0, lengthB = 0.0, diam = 0.0, wearX = 0.0, wearY = 0.0, wearZ = 0.0, toolsetX = 0.0, toolsetZ = 0.0;

            int retVal = Get_Tool_Data(this.hPelvavelApi, turret, this.m_unit, toolOffsetNumber, item.ToolEntryNumber,
                ref lengthA, ref lengthB, ref diam, ref wearX, ref wearY, ref wearZ, ref toolsetX, ref toolsetZ);
            m_apiError.ExaminekMazReturn(retVal, "MazGetToolData");
            if (retVal != 0)
                return false;

            item.ToolLength = lengthA;
            item.ToolLengthB = lengthB;
            item.Diameter = diam;
            item.WearCompX = wearX;
            item.WearCompY = wearY;
            item.WearCompZ = wearZ;
            item.ToolSetX = toolsetX;
            item.ToolSetZ = toolsetZ;
            return true;
        }
    }
}
