/*
 * Adapts the control's NC communication object to the IController interfaces: each method either
 * forwards to one call on that object or returns a fixed answer where the control has nothing to
 * read. No method here opens the connection, so calls only succeed while the owner of the object
 * keeps it connected. The axis-map methods walk the map and the value array in step and skip
 * unmapped slots. If any mapped axis fails they return false, but they still try the remaining
 * axes.
 */
using System;
using Utilities;
using Utilities.SupportInterface;
using CtrlrInterface.Interfaces.Controller;

namespace CtrlrInterface.Interfaces.Mitsubishi
{
    /// <summary>
    /// The controller view (IController) of a Mitsubishi control, through its NC communication
    /// object. Axis numbers in axes maps are 1-based control axis numbers; 0 or less is unmapped.
    /// </summary>
    public class MitsubishiController : IController
    {
        #region Fields
        /// <summary>
        /// The same object that IMitsubishi holds in controller, so the driver and this view share
        /// one connection.
        /// </summary>
        private readonly MitsubishiAPI.NCCommunication m_nc;
        /// <summary>
        /// Never reassigned in this class, so GetToolOffsetMemoryType always reports A.
        /// </summary>
        private MemoryType m_memoryType = MemoryType.A;
        #endregion

        public MitsubishiController(MitsubishiAPI.NCCommunication nc)
        {
            m_nc = nc;
        }

        #region ICommonVariables
        public bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            return m_nc.ReadVariable(macNumber, ref val);
        }

        public bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            return m_nc.WriteVariable(macNumber, dval);
        }
        #endregion

        #region IKinematics
        /// <summary>
        /// A Mitsubishi control keeps no pivot length for the measuring program.
        /// </summary>
        public bool GetPivotLength(ref double pivotLength)
        {
            return false;
        }

        public bool GetKinematicCenter(double[] xyz, double[] offsets)
        {
            return false;
        }
        #endregion

        #region IMacroProgram
        public bool CheckMonitorProgram(int progno)
        {
            string program = string.Empty;
            bool running = false;
            // True only when the read works, a program is running and its name matches. For
            // example, progno 12 gives "O0012"; progno 12345 gives "O12345", because the "0000"
            // format pads but does not truncate.
            return m_nc.GetProgram(ref program, ref running) && running && program == "O" + progno.ToString("0000");
        }

        public bool IsApplicationRunning()
        {
            string program = string.Empty;
            bool running = false;
            return m_nc.GetProgram(ref program, ref running) && running;
        }

        public bool LoadMonitorProgram(int progno)
        {
            // Built the same way as in CheckMonitorProgram, so a loaded program is later
            // recognised by that check.
            string program = "O" + progno.ToString("0000");
            m_nc.CloseFile();
            // The source is the macros folder plus the bare program name with no extension, and
            // that same name is the target on the control.
            return m_nc.WriteFile(NCGUtility.PublicDocPath + GlobalResource.ConstantDef.PCD_MACROS_FOLDER + program, program);
        }

        public bool GetCurrentProgram(out string programNumber)
        {
            programNumber = string.Empty;
            bool running = false;
            // Returns the name even when nothing is running; GetRunningProgram is the variant that
            // also requires a run.
            return m_nc.GetProgram(ref programNumber, ref running);
        }

        public bool GetRunningProgram(out string progNumber)
        {
            progNumber = string.Empty;
            bool running = false;
            bool bRet = m_nc.GetProgram(ref progNumber, ref running) && running;
            // When the read fails or no program runs, any name that was read is dropped, so
            // callers see an empty string on false.
            if (!bRet)
                progNumber = string.Empty;
            return bRet;
        }
        #endregion

        #region INCU
        public bool GetAxisName(Int32 iAxis, ref string name)
        {
            return m_nc.GetAxisName(iAxis, ref name);
        }

        public bool GetControllerType(ref string ctrlrType)
        {
            ctrlrType = "mitsubishi";
            return true;
        }

        public bool GetMachineType(ref string MorT)
        {
            MorT = "M";
            return true;
        }

        public bool GetNcAxes(ref Int32 NcAxes)
        {
            // Reports the same count as GetTotalNumberOfAxes; this view makes no distinction
            // between the two.
            NcAxes = m_nc.GetAxisCount();
            return true;
        }

        public bool GetTotalNumberOfAxes(ref Int32 totalAxes)
        {
            totalAxes = m_nc.GetAxisCount();
            return true;
        }

        public bool GetUnit(ref bool isInch)
        {
            return m_nc.GetUnit(ref isInch);
        }

        public bool ReadPosition(Int16[] axesMap, double[] counters)
        {
            bool bRet = true;
            // The loop stops at the shorter array, and entries past it are left untouched.
            for (int i = 0; i < axesMap.Length && i < counters.Length; i++)
            {
                // Slots mapped to 0 or less keep their old value. For example, map {1,0,3} fills
                // counters[0] and counters[2] from axes 1 and 3 and leaves counters[1] as it was.
                // The &= does not short-circuit, so one failed axis does not skip the others.
                if (axesMap[i] > 0)
                    bRet &= m_nc.GetPosition(axesMap[i], ref counters[i]);
            }
            return bRet;
        }
        #endregion

        #region IToolOffsets
        public bool GetCurrentTool(ref int toolnumber)
        {
            return m_nc.GetCurrentTool(ref toolnumber);
        }

        public bool GetToolOffset(MemoryType mt, ref ToolOffsetData tofsData)
        {
            double value = 0.0;
            // tofsData is dereferenced without a null check, and mt is not used.
            bool bRet = m_nc.GetToolOffset(tofsData.toolOffsetNumber, ref value);
            if (bRet)
                tofsData.Value = value;
            return bRet;
        }

        public bool SetToolOffset(MemoryType mt, int pocketNumber, ToolOffsetType toolOffsetType, double value, int turret = 0)
        {
            // mt, toolOffsetType and turret are ignored; pocketNumber is passed as the offset
            // number.
            return m_nc.SetToolOffset(pocketNumber, value);
        }

        public bool GetToolOffsetMemoryType(ref MemoryType mt)
        {
            mt = m_memoryType;
            return true;
        }

        public int Convert(ToolOffsetType offsetType)
        {
            return (int)offsetType;
        }

        public int Convert(MemoryType memType)
        {
            return (int)memType;
        }

        public MemoryType Convert(int memtype)
        {
            // A plain cast: an int with no named member still yields a MemoryType value.
            return (MemoryType)memtype;
        }

        public short GetToolEntryCount()
        {
            return 1;
        }
        #endregion

        #region IWorkOffsets
        /// <summary>
        /// G54 to G59 only; the control's extended offsets are not used.
        /// </summary>
        public bool GetNumWorkOffsets(ref Int32 numOffsets)
        {
            numOffsets = 0;
            return true;
        }

        /// <summary>
        /// IsExtended is ignored, and wofsNum goes to the control unchanged.
        /// </summary>
        public bool GetWorkOffset(Int16[] axesMap, Int16 wofsNum, bool IsExtended, double[] workvals)
        {
            bool bRet = true;
            for (int i = 0; i < axesMap.Length && i < workvals.Length; i++)
            {
                if (axesMap[i] > 0)
                    bRet &= m_nc.GetWorkOffset(wofsNum, axesMap[i], ref workvals[i]);
            }
            return bRet;
        }

        public bool SetWorkOffset(Int16[] axesMap, Int16 wofsNum, bool IsExtended, double[] workvals)
        {
            bool bRet = true;
            for (int i = 0; i < axesMap.Length && i < workvals.Length; i++)
            {
                if (axesMap[i] > 0)
                    bRet &= m_nc.SetWorkOffset(wofsNum, axesMap[i], workvals[i]);
            }
            return bRet;
        }

        public bool GetActiveWorkOffset(ref Int16 wofsNum, ref bool IsExtended)
        {
            int number = 0;
            bool bRet = m_nc.GetActiveWorkOffset(ref number);
            // Assigned even when the read fails. The cast is unchecked by default, so a number
            // above short range wraps.
            wofsNum = (short)number;
            // Always false, to match GetNumWorkOffsets reporting no extended offsets.
            IsExtended = false;
            return bRet;
        }
        #endregion
    }
}
