/*
 * Test controller built on FocasTest that reads and writes tool offsets through the Pelvavel calls
 * on m_tcpMachine. Both directions first reject bad tool numbers with ToolNumberOK, then branch on
 * the table type. The EIA tool offset table uses the Pelvavel EIA calls, and any other table type
 * is handled as Mazatrol tool data. Reads convert results with UnitsToMM after filling the
 * caller's object, and writes convert the value with MMToUnits before sending it.
 */
using System.Collections.Generic;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Interfaces.Pelvavel
{
    /// <summary>
    /// Test controller variant that routes tool offset reads and writes through the Pelvavel calls on
    /// m_tcpMachine instead of the base FOCAS path.
    /// </summary>
    public class PelvavelTest : global::CtrlrInterface.Focas.FocasTest
    {
        public PelvavelTest(Utilities.tagControllerType type) : base(type)
        {
        }
        public PelvavelTest(bool needDRO, Utilities.tagControllerType type) : base(needDRO, type)
        {
        }

        /// <summary>
        /// Returns the value stored for offsetType, or 0.0 when the controller returned no entry
        /// for it, so a missing component reads as zero instead of throwing.
        /// </summary>
        private double GetToolOffset(Dictionary<Utilities.ToolOffsetType, double> values, Utilities.ToolOffsetType offsetType)
        {
            if (values.ContainsKey(offsetType))
            {
                return values[offsetType];
            }
            return 0.0;
        }

        /// <summary>
        /// Fills tofsData in place. For the EIA table the reply is a dictionary keyed by offset
        /// type, and the fields copied depend on the runtime class of tofsData. Type A gets only
        /// the geometric length, type B gets length and radius for both geometry and wear, and type
        /// C/D gets X, Y, Z and R for both geometry and wear. Any other class is logged and returns
        /// false without unit conversion.
        /// </summary>
        public override bool GetToolOffset(Utilities.eToolTableType tableType, ref Utilities.SupportInterface.ToolOffsetData tofsData)
        {
            Bugout.WriteFile(DebugLevels.Information, "Pelvavel GetToolOffset");
            bool retVar = false;
            if (!ToolNumberOK(tofsData.toolOffsetNumber))
                return false;

            int adr = tofsData.toolOffsetNumber;
            if (tableType == Utilities.eToolTableType.EIAToolOffset)
            {
                Dictionary<Utilities.ToolOffsetType, double> values;

                retVar = m_tcpMachine.GetPelvavelEIAToolOffset(-1, adr, out values) == Utilities.ErrorCode.ok;
                if (tofsData is Utilities.SupportInterface.ToolOffsetTypeA)
                {
                    (tofsData as Utilities.SupportInterface.ToolOffsetTypeA).offset = GetToolOffset(values, Utilities.ToolOffsetType.GeoLength);
                }
                else if (tofsData is Utilities.SupportInterface.ToolOffsetTypeB)
                {
                    Utilities.SupportInterface.ToolOffsetTypeB tfofsB = tofsData as Utilities.SupportInterface.ToolOffsetTypeB;
                    tfofsB.GeomLength = GetToolOffset(values, Utilities.ToolOffsetType.GeoLength);
                    tfofsB.GeomRadius = GetToolOffset(values, Utilities.ToolOffsetType.GeoRadius);
                    tfofsB.WearLength = GetToolOffset(values, Utilities.ToolOffsetType.WearLength);
                    tfofsB.WearRadius = GetToolOffset(values, Utilities.ToolOffsetType.WearRadius);
                }
                else if (tofsData is Utilities.SupportInterface.ToolOffsetTypeCD)
                {
                    Utilities.SupportInterface.ToolOffsetTypeCD tfofsCD = tofsData as Utilities.SupportInterface.ToolOffsetTypeCD;
                    tfofsCD.GeomOffsetX = GetToolOffset(values, Utilities.ToolOffsetType.GeoX);
                    tfofsCD.GeomOffsetY = GetToolOffset(values, Utilities.ToolOffsetType.GeoY);
                    tfofsCD.GeomOffsetZ = GetToolOffset(values, Utilities.ToolOffsetType.GeoZ);
                    tfofsCD.GeomOffsetR = GetToolOffset(values, Utilities.ToolOffsetType.GeoR);
                    tfofsCD.WearCompX = GetToolOffset(values, Utilities.ToolOffsetType.WearX);
                    tfofsCD.WearCompY = GetToolOffset(values, Utilities.ToolOffsetType.WearY);
                    tfofsCD.WearCompZ = GetToolOffset(values, Utilities.ToolOffsetType.WearZ);
                    tfofsCD.WearCompR = GetToolOffset(values, Utilities.ToolOffsetType.WearR);
                }
                else
                {
                    Bugout.WriteFile(DebugLevels.GageLogFile, "Error: NCGage Simulator Only support tool offset update for Type A/B/C/D.");
                    return false;
                }
                UnitsToMM(ref tofsData);
            }
            else
            {
                // Mazatrol items are appended to the existing ToolData list, which is not cleared
                // here.
                List<Utilities.SupportInterface.MazatrolToolDataItem> msd;
                retVar = (m_tcpMachine.GetMazatrolToolOffset(-1, adr, out msd) == Utilities.ErrorCode.ok);
                if (retVar)
                {
                    foreach (Utilities.SupportInterface.MazatrolToolDataItem item in msd)
                    {
                        (tofsData as Utilities.SupportInterface.MazatrolToolData).ToolData.Add(item);
                    }
                }
                // The conversion runs whether or not the read succeeded.
                UnitsToMM(ref tofsData);
            }
            return retVar;
        }

        /// <summary>
        /// Writes a single offset component, chosen by type, from tofsData.Value. The value is
        /// converted with MMToUnits first, so the controller receives the converted number while
        /// the final log line shows the unconverted one. For non-EIA tables tofsData must be a
        /// MazatrolToolData, whose ActiveDataItem supplies the tool entry number for the update.
        /// </summary>
        public override bool SetToolOffset(Utilities.eToolTableType tableType, Utilities.ToolOffsetType type, Utilities.SupportInterface.ToolOffsetData tofsData)
        {
            Bugout.WriteFile(DebugLevels.Information, "Pelvavel SetToolOffset");
            bool retVar = false;
            if (!ToolNumberOK(tofsData.toolOffsetNumber))
                return false;

            double offset = tofsData.Value;
            MMToUnits(ref offset);

            if (tableType == Utilities.eToolTableType.EIAToolOffset)
            {
                if (m_tcpMachine.UpdatePelvavelEIAToolOffset(-1, tofsData.toolOffsetNumber, type, offset) == Utilities.ErrorCode.ok)
                {
                    retVar = true;
                }
            }
            else
            {
                Utilities.SupportInterface.MazatrolToolDataItem mtdi = ((Utilities.SupportInterface.MazatrolToolData)tofsData).ActiveDataItem;
                Bugout.WriteFile(DebugLevels.Information, "Pelvavel SetToolOffset MazatrolToolData tofsData is :{0}", offset);
                retVar = m_tcpMachine.UpdateMazatrolToolOffset(-1, tofsData.toolOffsetNumber, type, offset, mtdi.ToolEntryNumber) == Utilities.ErrorCode.ok;
                Bugout.WriteFile(DebugLevels.Information, "Pelvavel SetToolOffset, Target Update value: {0}, retval = {1}", offset, retVar);

            }
            Bugout.WriteFile(DebugLevels.Information, string.Format("T{0}{1} toolOffset value={2} ret={3}", tofsData.toolOffsetNumber, type.ToString(), tofsData.Value, retVar));
            return retVar;
        }
    }
}
