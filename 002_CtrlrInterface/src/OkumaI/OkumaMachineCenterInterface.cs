/*
 * Connects to a machining-center controller through an OspApiData reader and an OspApiCmd command
 * object, both created and connected in the constructor, and implements the BaseMachine operations
 * on top of them. Nearly every read or write is one keyed call built from short index values, and
 * exceptions are caught, logged and turned into a false return. Most public operations check
 * m_bConnected first, so Connect must run after a successful constructor before anything is read.
 * Positions and work offsets are handled as X, Y, Z plus up to three rotary axes taken from the
 * machine definition, converted through UnitsToMM or MMToUnits. GetMachineSettings chains the
 * unit, work offset count, tool count, name, rotary center and version reads into one
 * MachineSysInfo.
 */
#region Namespace

using CtrlrInterface.Interfaces;
using GlobalResource;
using Utilities.LogFileOutput;
using Utilities.Kinematics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Utilities;
using Utilities.EventArgs;
using static Utilities.NCGUtility;
using Utilities.SupportInterface;

#endregion Namespace

namespace CtrlrInterface.OkumaI
{
    /// <summary>
    /// Builds on BaseMachine and uses its inherited fields, such as m_ipaddr, m_monitorMacro,
    /// m_bConnected, m_axesMap and m_InteractiveVariablesBase, which are not declared in this
    /// class.
    /// </summary>
    public class OkumaMachineCenterInterface : BaseMachine
    {

        #region Constructor

        /// <summary>
        /// Opens both channels at construction time, so a failure here lasts for the life of the
        /// instance: m_bAPIInitOK stays false and every later Connect reports not connected. The
        /// exception is logged and posted to InfoManager rather than rethrown, so the constructor
        /// itself never fails.
        /// </summary>
        public OkumaMachineCenterInterface()
        {
            OspApiBase.NCTYPE ncType;
            ncType = OspApiBase.NCTYPE.TYPE_MC;
            // Field initializers run before this body, so the "O7000" initializer is always
            // replaced by "O" plus the monitor macro number; for example a monitor macro of 7000
            // gives "O7000".
            m_programName = "O" + m_monitorMacro.ToString();

            try
            {
                m_ospApiData = new OspApiData();
                m_ospApiCmd = new OspApiCmd();
                // The data channel is connected before the command channel; if ConnectData throws,
                // ConnectCommand is never attempted and the flag below is not set.
                m_ospApiData.ConnectData(m_ipaddr, ncType);
                m_ospApiCmd.ConnectCommand(m_ipaddr, ncType);
                Bugout.WriteFile(DebugLevels.test, "Machine Center Interface Init OK");
                // Reached only after both connect calls return, so true means both channels are
                // up.
                m_bAPIInitOK = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
                InfoManager.AddInformation(GlobalResource.StringRes.MSG_FAILED_TO_CONNECT + " : " + ex.Message);
            }
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Copies into the existing three-element array instead of keeping the caller's array. A
        /// source longer than three makes CopyTo throw; a shorter one overwrites only its own count
        /// of entries and leaves the rest unchanged.
        /// </summary>
        public double[] ReferenceZeroOffset { set { value.CopyTo(m_referenceZeroOffset, 0); } }

        #endregion Properties

        #region Class Variable

        /// <summary>
        /// Data channel used for almost every value read and write in this class, including macro
        /// variables, positions and offsets.
        /// </summary>
        private OspApiData m_ospApiData;
        /// <summary>
        /// Command channel; in this class only LoadMonitorProgram uses it, to select the monitor
        /// program.
        /// </summary>
        private OspApiCmd m_ospApiCmd;

        /// <summary>
        /// Records whether the constructor connected both channels; Connect reads this flag instead
        /// of connecting again.
        /// </summary>
        protected bool m_bAPIInitOK;

        /// <summary>
        /// CheckMonitorProgram compares the controller's trimmed, lower-cased program name with
        /// this value by exact equality, so it must stay lower case to ever match.
        /// </summary>
        protected string m_programFileName = "okumamonitor.min";//OKuma 5Axes Monitor program
        protected string m_subProgramFileName = "okumamonitor.ssb"; //Okuma 5Axes Monitor program
        protected string m_programName = "O7000";
        /// <summary>
        /// Cache of boxed KeyValuePair&lt;MachineAxesEnum, int&gt; entries, created on first use by
        /// CheckDegreeIndex and searched by FindAxis.
        /// </summary>
        ArrayList _RotaryAxesDegreeList = null;

        /// <summary>
        /// X, Y and Z offsets subtracted from every position read by ReadPosition_XYZABC; all three
        /// are zero until ReferenceZeroOffset is set.
        /// </summary>
        protected double[] m_referenceZeroOffset = new double[3];

        #endregion Class Variable

        #region Public Method

        /// <summary>
        /// Ignores its connection string, vendor code and password, because the connection was
        /// already made in the constructor. It copies the init result into m_bConnected and starts
        /// the DRO thread only on success.
        /// </summary>
        public override bool Connect(string cstr, string venderCode = "", string userPwd = "")
        {
            if (m_bAPIInitOK)
            {
                m_bConnected = true;
                InitDROThread();
            }
            else
            {
                m_bConnected = false;
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("Machine Center Interface::Connected? :{0} ", m_bConnected));
            // Returns through GetConnected, so the connected state is logged a second time on the
            // way out.
            return GetConnected();
        }

        /// <summary>
        /// Leaves m_bConnected and both API objects as they are and reports success.
        /// </summary>
        public override bool Disconnect()
        {
            return true;
        }

        public override bool GetConnected()
        {
            Bugout.WriteFile(DebugLevels.test, string.Format("Machine Center Interface::GetConnected? :{0} ", m_bConnected));
            return m_bConnected;
        }

        public override bool Destroy()
        {
            return true;
        }

        /// <summary>
        /// Reads one numeric value from the controller and casts it directly to MeasurementUnits,
        /// so the controller's number must match the enum's underlying values. The factor is always
        /// 1.0. When not connected, unit is left as the caller passed it; on a read failure unit is
        /// still filled with mm and factor 1.0 but false is returned, which makes
        /// GetMachineSettings stop.
        /// </summary>
        public override bool GetUnit(ref MeasurementUnit unit)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;

            unit = new MeasurementUnit();

            double unitFactor = 1.0;

            MeasurementUnits tempUnit = MeasurementUnits.mm;

            double value = 0;

            try
            {
                //1300050011000800000
                short dictionary = 3;
                short dummy = 0;
                short maxLineLen = 2; //收到回覆資料最大長度
                short retry = 0;
                short waitTimeMs = 8;

                // Arguments go to GetByStringToDouble by position, so their meaning comes from its
                // parameter order and not from these local names.
                value = m_ospApiData.GetByStringToDouble(dummy, dictionary, maxLineLen, retry, waitTimeMs);
                // The cast truncates toward zero, so 1.9 maps to the member whose value is 1; a
                // number with no matching member still casts without an error.
                tempUnit = (MeasurementUnits)value;

                Bugout.WriteFile(DebugLevels.test, string.Format("GetOptionalParameter unit : {0}  {1} ", value, tempUnit.ToString()));
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "GetOptionalParameter unit " + ex.Message);
                bRet = false;
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("GetOptionalParameter unit : {0}", bRet));
            unit = new MeasurementUnit(tempUnit, unitFactor);
            Bugout.WriteFile(DebugLevels.test, string.Format("Interfacel::GetUnit ret= [{0}] unit [{1}] factor [{2}]", bRet, unit.unit, unit.unitFactor));

            return bRet;
        }

        /// <summary>
        /// Only updates the inherited DRO unit locally; nothing is sent to the controller, and it
        /// returns true even when not connected.
        /// </summary>
        public override bool SetUnit(MeasurementUnits unit)
        {
            m_droUnit.unit = unit;
            return true;
        }

        /// <summary>
        /// Fills sysInfo in a fixed order and stops at the first failed step, leaving later fields
        /// as they were: unit, work offset count, then tool count. The name, rotary center and
        /// version reads that follow cannot fail the call. If the name read fails, machineName can
        /// be left empty, and IsHoriSpindleDirection then takes the vertical rotary path.
        /// </summary>
        public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
        {
            if (!m_bConnected)
            {
                return false;
            }
            sysInfo.cnctype = "OKUMA";
            MeasurementUnit mu = new MeasurementUnit();
            if (!GetUnit(ref mu))
            {
                return false;
            }

            sysInfo.unit = mu.unit;

            double[] newArray = new double[3];
            // Copying a new zero array sets the first three reference zero offsets in sysInfo to
            // zero; RefZeroOffsets must have at least three entries or CopyTo throws.
            newArray.CopyTo(sysInfo.RefZeroOffsets, 0);
            int tempInt = 0;

            // tempInt is reused for both counts, so each read overwrites the value left by the one
            // before.
            if (!GetNumWorkOffsets(ref tempInt))
            {
                return false;
            }
            sysInfo.exgNumber = tempInt;

            if (!GetToolNumber(ref tempInt))
            {
                return false;
            }
            sysInfo.toolOffsetnumber = tempInt;

            // The tool count is also kept in the inherited m_toolMaxNumber, narrowed to short; in
            // the default unchecked context a count above 32767 wraps.
            m_toolMaxNumber = (short)tempInt;

            GetMachineName(out sysInfo.machineName);

            sysInfo.toolOffsetMemoryType = MemoryType.File;

            ReadRotTableCenter(ref sysInfo);    //will read rotational center and offsets.
            string tempVersion;
            // Only a successful read assigns version, so a failure leaves sysInfo.version
            // unchanged.
            if (GetVersion(out tempVersion))
            {
                sysInfo.version = tempVersion;
            }
            return true;
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// 寫巨集變數為字串，第一筆索引為1 (使用於G65指令下)
        /// </summary>
        /// <param name="macNumber">索引號碼，第一筆為1</param>
        /// <param name="strval">數值</param>
        /// <returns></returns>
        protected override bool WriteMacroVariableString(short macNumber, string strval)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                short dummy = 0;
                short subScript = 4001;
                // Callers count variables from 1 while the controller index starts at 0, so
                // macNumber 1 becomes minor index 0 and 1000 becomes 999; a macNumber of 0 gives
                // -1.
                short minorIndex = (short)(macNumber - 1);
                short giveUpTimes = 0;
                short specificationStyle = 14;  // Written in string.
                m_ospApiData.SetByString(dummy, subScript, minorIndex, giveUpTimes, specificationStyle, strval);
                // Success only means SetByString did not throw; the value is not read back.
                bRet = true;
                Bugout.WriteFile(DebugLevels.test, string.Format(" Machine Center WriteMacroVariable index={0} string={1} workDone={2}", macNumber, strval, bRet));
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// 讀巨集變數為字串，第一筆索引為1
        /// </summary>
        /// <param name="macNumber"></param>
        /// <param name="strval"></param>
        /// <returns></returns>
        protected override bool ReadMacroVariableString(short macNumber, ref string strval)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                short dummy = 0;
                short subScript = 4001;
                // Uses the same subscript, index shift and style as WriteMacroVariableString, so a
                // value written there reads back from the same macNumber.
                short minorIndex = (short)(macNumber - 1);
                short giveUpTimes = 0;
                short specificationStyle = 14;  // Written in string.
                // If the read throws, strval keeps whatever the caller passed in and false is
                // returned.
                strval = m_ospApiData.GetByString(dummy, subScript, minorIndex, giveUpTimes, specificationStyle);
                bRet = true;
                Bugout.WriteFile(DebugLevels.test, string.Format("Machine Center ReadMacroVariableiable index={0} string={1} workDone={2}", macNumber, strval, bRet));
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            return bRet;
        }

        protected override bool WriteMacroVariableDbl(short macNumber, double dval)
        {
            // The double is written through the string path using the invariant culture's ToString.
            // The decimal separator is always a point, so 1.5 is written as "1.5".
            return WriteMacroVariableString(macNumber, dval.ToString(CultureInfo.InvariantCulture));
        }

        protected override bool ReadMacroVariableDbl(short macNumber, ref double val)
        {
            string buf = string.Empty;
            bool bRet = ReadMacroVariableString(macNumber, ref buf);
            // val is assigned from buf even when the read failed and buf is still empty, so
            // callers should check the returned flag before trusting val.
            val = NCConvert.StringToDouble(buf);

            return bRet;
        }

        /// <summary>
        /// Only wraps ReadPosition_XYZABC and logs its result; the return value and axes come from
        /// there unchanged.
        /// </summary>
        public override bool ReadPosition(ref MachineAxes axes)
        {
            bool ret = false;

            ret = ReadPosition_XYZABC(ref axes);

            Bugout.WriteFile(DebugLevels.test, string.Format("Get Position succeed: {0} and returning {1}", ret, axes.AxesString));

            return ret;
        }

        /// <summary>
        /// Reads X, Y and Z from positions 0 to 2 of one keyed value, then positions 3 to 5 for
        /// enabled rotary axes in the machine definition, converts with UnitsToMM, and subtracts
        /// m_referenceZeroOffset from X, Y and Z only. The reading order matters: conversion runs
        /// before the subtraction.
        /// </summary>
        private bool ReadPosition_XYZABC(ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                // A new object is assigned before any read, so after a failed read the caller gets
                // a partly filled axes instead of its previous value.
                axes = new MachineAxes();

                short dummy = 0;
                short subScript = 3005;
                short minorIndex = 0;
                short giveUpTimes = 1;      // stop if the host PC sends NAK to spindle control unit for 10 times successively

                axes.X = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 0, giveUpTimes);
                axes.Y = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 1, giveUpTimes);
                axes.Z = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 2, giveUpTimes);

                // Without a machine definition only X, Y and Z are read, and the rotary axes keep
                // the defaults of a new MachineAxes.
                MachineDef currentMachine = MachineAPI.MachineDef;
                if (currentMachine != null)
                {
                    AxisDef[] axisDefs = currentMachine.Axes;
                    if (axisDefs.Length > 3)
                    {
                        if (axisDefs[3].AxisEnabled)
                        {
                            // Only mapped ids of 6 or more are read as rotary axes. The controller
                            // position follows the definition slot while the value is stored under
                            // the mapped id; for example if slot 3 maps to id 8, controller
                            // position 3 is stored under id 8.
                            if ((int)axisDefs[3].MaptoNCGAxisID - 6 >= 0)
                            {
                                double ang = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 3, giveUpTimes);
                                axes.SetAxis((int)axisDefs[3].MaptoNCGAxisID, ang);
                            }
                        }
                    }

                    if (axisDefs.Length > 4)
                    {
                        if (axisDefs[4].AxisEnabled)
                        {
                            if ((int)axisDefs[4].MaptoNCGAxisID - 6 >= 0)
                            {
                                double ang = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 4, giveUpTimes);
                                axes.SetAxis((int)axisDefs[4].MaptoNCGAxisID, ang);
                            }
                        }
                    }

                    if (axisDefs.Length > 5)
                    {
                        if (axisDefs[5].AxisEnabled)
                        {
                            if ((int)axisDefs[5].MaptoNCGAxisID - 6 >= 0)
                            {
                                double ang = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 5, giveUpTimes);
                                axes.SetAxis((int)axisDefs[5].MaptoNCGAxisID, ang);
                            }
                        }
                    }
                }

                // The subtraction below works on converted values, so m_referenceZeroOffset must
                // be in the same units UnitsToMM produces.
                UnitsToMM(ref axes);

                //only valid for first 3 axes
                double[] vOffsetXYZ = new double[3];
                m_referenceZeroOffset.CopyTo(vOffsetXYZ, 0);
                // For example, X read as 100.0 with a reference offset of 10.5 gives 89.5.
                axes.X -= vOffsetXYZ[0];
                axes.Y -= vOffsetXYZ[1];
                axes.Z -= vOffsetXYZ[2];

                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("ReadPosition_XYZBC succeed: {0} and returning {1}", bRet, axes.XYZDisplayString));

            return bRet;
        }

        /// <summary>
        /// Reads three values from positions 0, 1 and 2 of one key into a new array that replaces
        /// the caller's.
        /// </summary>
        private bool ReadZeroOffSet_XYZ(ref double[] xyz)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                //1300000300430000800000

                short subScript = 3043;
                short minorIndex = 0;
                short giveUpTimes = 0;       // Do not give up.
                short specificationStyle = 2;

                // xyz is replaced inside the try, so if a later read throws, the caller gets the
                // new array with the unread entries still zero.
                xyz = new double[3];
                xyz[0] = m_ospApiData.GetByStringToDouble(0, subScript, minorIndex, 0, specificationStyle);
                xyz[1] = m_ospApiData.GetByStringToDouble(0, subScript, minorIndex, 1, specificationStyle);
                xyz[2] = m_ospApiData.GetByStringToDouble(0, subScript, minorIndex, 2, specificationStyle);

                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("ReadZeroOffSet_XYZ succeed: {0} and returning {1}, {2}, {3}",
                bRet, xyz[0], xyz[1], xyz[2]));

            return bRet;
        }

        /// <summary>
        /// This always returns true. A read failure leaves RotationSettings as it was, not marked
        /// as read from the controller.
        /// </summary>
        protected override bool ReadRotTableCenter(ref MachineSysInfo sysInfo)
        {
            try
            {
                Bugout.WriteFile(DebugLevels.test, "ReadRotTableCenter machine name is : " + sysInfo.machineName);

                // Models in the horizontal list read only the table center; every other name,
                // including an unknown or empty one, takes the vertical path, which reads both
                // center and offset.
                if (IsHoriSpindleDirection(sysInfo.machineName))
                {
                    ReadRotTableCenterHorizontal(ref sysInfo);
                }
                else
                {
                    ReadRotTableCenterVertical(ref sysInfo);
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "ReadRotTableCenter Read First/Second Rotary Axis Fail : " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Reads the center from minor index 1 of key 3477 and stores the offset as the minor index
        /// 0 value minus the center, axis by axis. For example, a center X of 200.0 and a minor
        /// index 0 X of 215.5 give an offset X of 15.5.
        /// </summary>
        private bool ReadRotTableCenterVertical(ref MachineSysInfo sysInfo)
        {
            double[] rotCenter = new double[3];
            double[] rotCenterOffset = new double[3];
            try
            {
                short subSystem = 0;
                short subScript = 3477;
                short specificationStyle = 2;

                rotCenter[0] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 1, 0, specificationStyle);
                rotCenter[1] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 1, 1, specificationStyle);
                rotCenter[2] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 1, 2, specificationStyle);
                Bugout.WriteFile(DebugLevels.test, string.Format("ReadRotTableCenterVertical rotCenter returning {0}, {1}, {2}",
                                        rotCenter[0], rotCenter[1], rotCenter[2]));

                rotCenterOffset[0] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 0, 0, specificationStyle) - rotCenter[0];
                rotCenterOffset[1] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 0, 1, specificationStyle) - rotCenter[1];
                rotCenterOffset[2] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 0, 2, specificationStyle) - rotCenter[2];
                Bugout.WriteFile(DebugLevels.test, string.Format("ReadRotTableCenterVertical rotCenterOffset returning {0}, {1}, {2}",
                                        rotCenterOffset[0], rotCenterOffset[1], rotCenterOffset[2]));
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "ReadRotTableCenterVertical Read First/Second Rotary Axis Fail : " + ex.Message);
                // The false return is ignored by ReadRotTableCenter, which reports success anyway.
                return false;
            }

            // RotationSettings is set only when every value was read.
            sysInfo.RotationSettings = new RotationSettings(true, rotCenter, rotCenterOffset);
            return true;
        }

        /// <summary>
        /// Reads only the center, from minor index 0 of key 3050, and passes rotCenterOffset on as
        /// three zeros. A failed read leaves sysInfo.RotationSettings unchanged.
        /// </summary>
        private bool ReadRotTableCenterHorizontal(ref MachineSysInfo sysInfo)
        {
            double[] rotCenter = new double[3];
            double[] rotCenterOffset = new double[3];
            try
            {
                short subSystem = 0;
                short subScript = 3050;
                short specificationStyle = 2;

                //19 Rotary Table 1 Current Center 3050 0 0 2 〔mm 〕
                rotCenter[0] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 0, 0, specificationStyle);
                rotCenter[1] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 0, 1, specificationStyle);
                rotCenter[2] = m_ospApiData.GetByStringToDouble(subSystem, subScript, 0, 2, specificationStyle);
                Bugout.WriteFile(DebugLevels.test, string.Format("ReadRotTableCenterHorizontal rotCenter returning {0}, {1}, {2}",
                                        rotCenter[0], rotCenter[1], rotCenter[2]));
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "ReadRotTableCenterHorizontal Read First/Second Rotary Axis Fail : " + ex.Message);
                return false;
            }

            // Built with the same flag and argument order as the vertical path.
            sysInfo.RotationSettings = new RotationSettings(true, rotCenter, rotCenterOffset);
            return true;
        }

        /// <summary>
        /// Compares the name with two fixed lists of model names using exact, case-sensitive
        /// Equals. Names in the first list give false, names in the second give true, and any other
        /// name, including an empty one, also gives false, so only the second list changes the
        /// result. A null name throws, which ReadRotTableCenter catches.
        /// </summary>
        private bool IsHoriSpindleDirection(string machineName)
        {
            bool isHorizontal = false;
            if (machineName.Equals("MU-5000V") ||
                    machineName.Equals("MU-6300V") ||
                    machineName.Equals("MU-8000V") ||
                    machineName.Equals("MU-4000V") ||
                    machineName.Equals("MU-S600V") ||
                    machineName.Equals("M-800VH") ||
                    machineName.Equals("M-1000VH") ||
                    machineName.Equals("MU-400VII"))
            {
                isHorizontal = false;
                Bugout.WriteFile(DebugLevels.test, "IsHoriSpindleDirection machineName is : " + machineName);
            }
            else if (machineName.Equals("MA-400HA") || machineName.Equals("MA-500HII") ||
                machineName.Equals("MA-600HII") || machineName.Equals("MA-800HB") ||
                machineName.Equals("MA-12500H") ||
                machineName.Equals("MB-4000H") ||
                machineName.Equals("MB-5000H") ||
                machineName.Equals("MB-5000HII") ||
                machineName.Equals("MB-8000H") || machineName.Equals("MB-10000H") ||
                machineName.Equals("M-44HII") || machineName.Equals("M-55HII"))
            {
                isHorizontal = true;
            }
            Bugout.WriteFile(DebugLevels.test, "IsHoriSpindleDirection isHorizontal is : " + isHorizontal.ToString());

            return isHorizontal;
        }

        /// <summary>
        /// Probes four option flags from the largest count down and returns the first count whose
        /// flag reads 1: 400, 200, 100, then 50, with 20 when none is set. For example, if the
        /// first reply is "0" and the second "1", the result is 200 and the last two reads are
        /// skipped. A non-numeric reply makes Convert.ToInt32 throw, so false is returned and
        /// number keeps its earlier value.
        /// </summary>
        private bool GetNumWorkOffsets(ref int number)
        {
            bool ret = false;
            try
            {
                short dummy = 0;
                short subSystem = 901;
                short subScript = 0;
                short minorIndex = 3;
                short style = 8;
                string buf = m_ospApiData.GetByString(dummy, subSystem, subScript, minorIndex, style);
                // A null or empty reply counts as not set and moves on to the next probe instead
                // of failing.
                if (string.IsNullOrEmpty(buf) == false && Convert.ToInt32(buf) == 1)
                {
                    number = 400;
                    Bugout.WriteFile(DebugLevels.test, string.Format("Okuma interface Get work offset number {0}", number));
                    return true;
                }

                //1200014260002800800000
                dummy = 14;
                subSystem = 2;
                subScript = 28;
                minorIndex = 3;
                style = 8;
                buf = m_ospApiData.GetByString(dummy, subSystem, subScript, minorIndex, style);
                if (string.IsNullOrEmpty(buf) == false && Convert.ToInt32(buf) == 1)
                {
                    number = 200;
                    Bugout.WriteFile(DebugLevels.test, string.Format("Okuma interface Get work offset number {0}", number));
                    return true;
                }

                //1200014260002700800000
                dummy = 14;
                subSystem = 2;
                subScript = 27;
                minorIndex = 6;
                style = 8;
                buf = m_ospApiData.GetByString(dummy, subSystem, subScript, minorIndex, style);
                if (string.IsNullOrEmpty(buf) == false && Convert.ToInt32(buf) == 1)
                {
                    number = 100;
                    Bugout.WriteFile(DebugLevels.test, string.Format("Okuma interface Get work offset number {0}", number));
                    return true;
                }

                //1200014260000100800000

                dummy = 14;
                subSystem = 2;
                subScript = 1;
                minorIndex = 4;
                style = 8;
                buf = m_ospApiData.GetByString(dummy, subSystem, subScript, minorIndex, style);
                if (string.IsNullOrEmpty(buf) == false && Convert.ToInt32(buf) == 1)
                {
                    number = 50;
                    Bugout.WriteFile(DebugLevels.test, string.Format("Okuma interface Get work offset number {0}", number));
                    return true;
                }

                // Reached when no probe reads 1; the smallest count is the fallback.
                number = 20;

                ret = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("Okuma interface Get work offset number {0}", number));
            return ret;
        }

        /// <summary>
        /// Returns the active offset number as plain digits, for example 5 becomes "5", with no
        /// prefix; SetActiveWorkOffset accepts this form because removing "H" then changes nothing.
        /// </summary>
        public override bool GetActiveWorkOffset(ref string gcode)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                int TempNumber = -1;

                short dummy = 0;
                short subScript = 2061;
                short minorIndex = 0;
                short style = 8;
                // TempNumber is only replaced when the read succeeds, so the -1 start value never
                // reaches gcode: a failed read throws and gcode is left unchanged.
                TempNumber = m_ospApiData.GetByStringToInteger(dummy, subScript, minorIndex, 0, style);
                Bugout.WriteFile(DebugLevels.test, "Okuma MC - Active work offset No. - {0}", TempNumber);
                gcode = TempNumber.ToString();
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Changes the active offset through interactive macro variables rather than the offset
        /// table: the number goes into base+8, then 30 goes into base+7. For example "H12" becomes
        /// 12. There is no connection check here, but the first write returns false when not
        /// connected, so nothing is sent.
        /// </summary>
        public override bool SetActiveWorkOffset(string gcode)
        {
            bool bRet = false;
            Bugout.WriteFile(DebugLevels.test, string.Format("Active Work offset {0}", gcode));

            bool bResult;
            // A leading "H" is removed. If parsing fails, nothing is sent and false is returned.
            int istart = NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out bResult);
            if (!bResult)
            {
                return false;
            }
            Bugout.WriteFile(DebugLevels.test, string.Format("Active Work offset {0}", istart));
            // The int is passed as a double, so 12 is sent as the invariant-culture string "12".
            bRet = WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 8), istart);
            if (bRet)
            {
                // base+7 is written only after base+8 holds the requested number, and it is left
                // untouched if that first write failed.
                bRet = WriteMacroVariable((short)(m_InteractiveVariablesBase + 7), 30);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("Active Work offset Request: H{0}", istart));
            return bRet;
        }

        /// <summary>
        /// Expects one leading character followed by the offset number, for example "H3" gives 3
        /// and minor index 2; the first character is dropped without checking what it is, and an
        /// empty gcode throws so false is returned. Axes are read the same way as in
        /// ReadPosition_XYZABC but without subtracting the reference offset.
        /// </summary>
        public override bool GetWorkOffset(string gcode, ref MachineAxes axes)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                //1200010000275600800000
                axes = new MachineAxes();
                short dummy = 0;
                short subScript = 3027;
                short minorIndex = (short)(NCConvert.StringToInt(gcode.Substring(1)) - 1);
                short giveUpDefaultNumber = 2;

                axes.X = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 0, giveUpDefaultNumber);
                axes.Y = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 1, giveUpDefaultNumber);
                axes.Z = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 2, giveUpDefaultNumber);

                MachineDef currentMachine = MachineAPI.MachineDef;
                if (currentMachine != null)
                {
                    AxisDef[] axisDefs = currentMachine.Axes;
                    if (axisDefs.Length > 3)
                    {
                        if (axisDefs[3].AxisEnabled)
                        {
                            if ((int)axisDefs[3].MaptoNCGAxisID - 6 >= 0)
                            {
                                double ang = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 3, giveUpDefaultNumber);
                                axes.SetAxis((int)axisDefs[3].MaptoNCGAxisID, ang);
                            }
                        }
                    }

                    if (axisDefs.Length > 4)
                    {
                        if (axisDefs[4].AxisEnabled)
                        {
                            if ((int)axisDefs[4].MaptoNCGAxisID - 6 >= 0)
                            {
                                double ang = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 4, giveUpDefaultNumber);
                                axes.SetAxis((int)axisDefs[4].MaptoNCGAxisID, ang);
                            }
                        }
                    }

                    if (axisDefs.Length > 5)
                    {
                        if (axisDefs[5].AxisEnabled)
                        {
                            if ((int)axisDefs[5].MaptoNCGAxisID - 6 >= 0)
                            {
                                double ang = m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 5, giveUpDefaultNumber);
                                axes.SetAxis((int)axisDefs[5].MaptoNCGAxisID, ang);
                            }
                        }
                    }
                }

                UnitsToMM(ref axes);

                Bugout.WriteFile(DebugLevels.test, string.Format("MC Get work offset {0} succeed: {1} and returning {2}", gcode, bRet, axes.AxesString));
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Converts axes with MMToUnits, then writes each axis only when its converted value is
        /// above -100000000 and the inherited m_axesMap marks it with a value above 0. Rotary axes
        /// go to controller positions 3 to 5 by definition slot. Axes that fail either test are
        /// simply skipped.
        /// </summary>
        public override bool SetWorkOffset(string gcode, MachineAxes axes)//if the workoffset was not belong to current try to active it first then setting the value
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                bool bool_Result;
                NCConvert.StringToInt(gcode.Replace("H", "").Trim(), out bool_Result);

                // Conversion runs before the skip tests below, so the -100000000 bound is checked
                // against converted values.
                MMToUnits(ref axes);

                //1400053000270000800000G10L2P1X10.3

                short dummy = 0;
                short subScript = 3027;
                // Same index mapping as GetWorkOffset, so "H1" writes minor index 0; the first
                // character is dropped unchecked.
                short minorIndex = (short)(NCConvert.StringToInt(gcode.Substring(1)) - 1);
                short giveUpTimes = 2;
                //1200073300001001800005

                Bugout.WriteFile(DebugLevels.test, "<Okuma MC OSP Interface> Set work offset - target XYZ values {0}", axes.XYZ);
                Bugout.WriteFile(DebugLevels.test, "<Okuma MC OSP Interface> Set work offset - target ABC values {0}", axes.ABC);

                // m_axesMap entries 0, 1 and 2 gate X, Y and Z here; a value of 0 or less leaves
                // that axis unwritten.
                if (axes.X > -100000000 && m_axesMap[0] > 0)
                {
                    m_ospApiData.SetByStringByDouble(dummy, subScript, minorIndex, 0, giveUpTimes, axes.X);
                }
                if (axes.Y > -100000000 && m_axesMap[1] > 0)
                {
                    m_ospApiData.SetByStringByDouble(dummy, subScript, minorIndex, 1, giveUpTimes, axes.Y);
                }
                if (axes.Z > -100000000 && m_axesMap[2] > 0)
                {
                    m_ospApiData.SetByStringByDouble(dummy, subScript, minorIndex, 2, giveUpTimes, axes.Z);
                }

                MachineDef currentMachine = MachineAPI.MachineDef;
                if (currentMachine != null)
                {
                    AxisDef[] axisDefs = currentMachine.Axes;
                    if (axisDefs.Length > 3)
                    {
                        if (axisDefs[3].AxisEnabled)
                        {
                            double ang = 0;
                            axes.GetAxis(axisDefs[3].MaptoNCGAxisID, ref ang);
                            // rotindex is the mapped id minus 6, so id 7 gives rotindex 1 and is
                            // gated by m_axesMap[7]; ids below 6 are never written.
                            int rotindex = (int)axisDefs[3].MaptoNCGAxisID - 6;
                            if (ang > -100000000 && rotindex >= 0 && m_axesMap[6 + rotindex] > 0)
                            {
                                m_ospApiData.SetByStringByDouble(dummy, subScript, minorIndex, 3, giveUpTimes, ang);
                            }
                        }
                    }

                    if (axisDefs.Length > 4)
                    {
                        if (axisDefs[4].AxisEnabled)
                        {
                            double ang = 0;
                            axes.GetAxis(axisDefs[4].MaptoNCGAxisID, ref ang);
                            int rotindex = (int)axisDefs[4].MaptoNCGAxisID - 6;
                            if (ang > -100000000 && rotindex >= 0 && m_axesMap[6 + rotindex] > 0)
                            {
                                m_ospApiData.SetByStringByDouble(dummy, subScript, minorIndex, 4, giveUpTimes, ang);
                            }
                        }
                    }

                    if (axisDefs.Length > 5)
                    {
                        if (axisDefs[5].AxisEnabled)
                        {
                            double ang = 0;
                            axes.GetAxis(axisDefs[5].MaptoNCGAxisID, ref ang);
                            int rotindex = (int)axisDefs[5].MaptoNCGAxisID - 6;
                            if (ang > -100000000 && rotindex >= 0 && m_axesMap[6 + rotindex] > 0)
                            {
                                m_ospApiData.SetByStringByDouble(dummy, subScript, minorIndex, 5, giveUpTimes, ang);
                            }
                        }
                    }
                }

                // Success only means no call threw; skipped axes do not make the result false.
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("MC SetWorkOffset succeed: {0} ", bRet));
            return bRet;
        }

        /// <summary>
        /// Reads a mode value first; 0 or less reads one key and parses the whole reply, while
        /// anything above reads another key and parses only its last four characters, for example a
        /// reply ending in "0052" gives pocket 52. A reply shorter than four characters or a
        /// non-numeric one throws, so false is returned and pocketNumber keeps its old value.
        /// </summary>
        public override bool GetCurrentTool(ref int pocketNumber)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                // These first values are all overwritten before use; only subScript 0 carries into
                // the mode read.
                short dummy = 0;
                short subSystem = 2034;
                short subScript = 0;
                short minorIndex = 0;
                short style = 9;

                //Check if the intouch mode is in ATC mode.
                dummy = 14;
                subSystem = 2;
                minorIndex = 4;
                style = 8;
                string TmpString = m_ospApiData.GetByString2(dummy, subSystem, subScript, minorIndex, style);
                // A non-numeric mode reply throws here and ends the call with false.
                int intTmp = Convert.ToInt32(TmpString);

                if (intTmp <= 0)
                {
                    //In other mode.
                    //1200013200200001900002
                    dummy = 0;
                    subSystem = 2034;
                    subScript = 0;
                    minorIndex = 0;
                    style = 9;
                    string buf = m_ospApiData.GetByString2(dummy, subSystem, subScript, minorIndex, style);    //DCZZZZ  ex. H52
                    pocketNumber = Convert.ToInt32(buf);

                }
                else
                {
                    //In ATC mode.
                    dummy = 32;
                    subSystem = 5072;
                    subScript = 0;
                    minorIndex = 0;
                    style = 0;
                    string buf = m_ospApiData.GetByString2(dummy, subSystem, subScript, minorIndex, style);    //DCZZZZ  ex. H52
                    string buf2 = buf.Substring(buf.Length - 4, 4);

                    pocketNumber = Convert.ToInt32(buf2);
                    Bugout.WriteFile(DebugLevels.test, "[Okuma MC] GetCurrentTool - pocket Number is {0}", pocketNumber);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("Machine Center Get Current Tool succeed: {0} and returning pocket number {1}", bRet, pocketNumber));
            return bRet;
        }

        /// <summary>
        /// Reads one value as a double and truncates it to int, for example 120.0 gives 120.
        /// GetMachineSettings uses it for both sysInfo.toolOffsetnumber and m_toolMaxNumber.
        /// </summary>
        protected bool GetToolNumber(ref int num)
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                //1210010002268000800000
                short dummy = 0;
                short subScript = 2268;
                short minorIndex = 0;
                short givupTime = 2;
                short specificationStyle = 8;

                num = (int)m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, givupTime, specificationStyle);

                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("Get Tool number succeed: {0} and returning tool number {1}", bRet, num));
            return bRet;
        }

        /// <summary>
        /// Tool offsets are not read by this interface; it returns false without touching tofsData
        /// or the controller.
        /// </summary>
        public override bool GetToolOffset(eToolTableType tableType, ref ToolOffsetData tofsData)
        {
            return false;
        }

        /// <summary>
        /// Tool offsets are not written by this interface; it returns false without sending
        /// anything.
        /// </summary>
        public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType type, ToolOffsetData tofsData)
        {
            return false;
        }

        /// <summary>
        /// Sends nothing to the controller; it only sets the inherited last move and measure speeds
        /// to -100 and reports success whenever connected.
        /// </summary>
        public override bool ResetCnc()
        {
            if (!m_bConnected)
            {
                return false;
            }

            m_lastMoveSpeed = -100;
            m_lastMeasureSpeed = -100;
            bool bRet = true;

            Bugout.WriteFile(DebugLevels.test, string.Format("Reset cnc succeed: {0} ", bRet));
            return bRet;
        }

        /// <summary>
        /// Prefixes each file name with "MD1:" unless it already starts with MD1 in any case, then
        /// asks the command channel to select both files along with m_programName. For example
        /// "okumamonitor.min" becomes "MD1:okumamonitor.min", while "md1:x.min" is kept as it is.
        /// </summary>
        public override bool LoadMonitorProgram()
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                string masterPgmName = m_programFileName;
                string slavePgmName = m_subProgramFileName;
                if (!masterPgmName.ToUpper().StartsWith("MD1"))
                {
                    masterPgmName = "MD1:" + m_programFileName;

                }

                if (!slavePgmName.ToUpper().StartsWith("MD1"))
                {
                    slavePgmName = "MD1:" + m_subProgramFileName;
                }

                m_ospApiCmd.SelectMainProgramM(masterPgmName, slavePgmName, m_programName, 0);
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("Load Monitor succeed: {0}", bRet));
            return bRet;
        }

        /// <summary>
        /// True only when the value at key 1004 truncates to exactly 1; for example 1.0 gives true
        /// while 0.0 or 2.0 gives false, and a read failure also gives false.
        /// </summary>
        public override bool IsMonitorRunning()
        {
            if (!m_bConnected)
            {
                return false;
            }

            bool bRet = false;
            try
            {
                //Check if other program is running.
                short dummy = 14;
                short subScript = 1004;
                short minorIndex = 0;
                short style = 8;
                bRet = ((int)m_ospApiData.GetByStringToDouble(dummy, subScript, minorIndex, 0, style)) == 1;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "IsMonitorRunning Exception" + ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, "IsMonitorRunning : " + bRet.ToString());
            return bRet;
        }

        /// <summary>
        /// In slave mode the check is skipped and reports true. Otherwise it reads the selected
        /// program name, trims and lower-cases it, and requires exact equality with
        /// m_programFileName; for example " OKUMAMONITOR.MIN " matches, but a name with any extra
        /// prefix does not.
        /// </summary>
        public override bool CheckMonitorProgram()
        {
            if (m_slaveMode)
            {
                return true; //non monitor program
            }

            bool bRet = false;
            string programName = string.Empty;
            try
            {
                //1200011305010000800003
                short dummy = 14;
                short subSystem = 5010;
                short subScript = 0;
                short minorIndex = 0;
                short style = 9;
                // A null reply makes Trim throw below, which is caught and gives false.
                programName = m_ospApiData.GetByString(dummy, subSystem, subScript, minorIndex, style);
                StringBuilder sb = new StringBuilder();
                sb.Append("<Input>");
                sb.Append(string.Format("majorIndex {0}", subSystem));
                sb.Append(string.Format("subSystem {0}", dummy));
                sb.Append(string.Format("subScript {0}", subScript));
                sb.Append(string.Format("minorIndex {0}", minorIndex));
                sb.Append(string.Format("style {0}", style));
                sb.Append("<Output>");
                sb.Append(string.Format("CheckMonitorProgram ProgramName {0}", programName));
                Bugout.WriteFile(DebugLevels.test, sb.ToString());
                bRet = programName.Trim().ToLower().Equals(m_programFileName);
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "CheckMonitorProgram " + ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("CheckMonitorProgram : {0}", bRet));
            return bRet;
        }

        /// <summary>
        /// Hands each DRO cycle to the inherited DROLoop; nothing is read from the controller here
        /// directly.
        /// </summary>
        public override void DoDRO()
        {
            DROLoop();
        }

        #region CheckProbeSeated

        //cm/cm300 only
        public override bool CheckProbeSeated(string ProbeBitString, ref bool seated)
        {
            // Not supported here; it returns false and leaves seated unchanged.
            return false;
        }

        #endregion CheckProbeSeated

        #region Machine Info

        /// <summary>
        /// Returns the raw id reply without catching exceptions; callers catch them and split the
        /// reply on single spaces, taking word 0 as the name and word 1 as the serial number. For
        /// example a reply "AAA 123" gives name "AAA" and serial "123".
        /// </summary>
        private string GetMachineID()
        {
            //1200029165916000800000

            short dummy = 14;
            short subSystem = 5916;
            short subScript = 0;
            short giveupTimes = 0;
            short style = 9;
            return m_ospApiData.GetByString(dummy, subSystem, subScript, giveupTimes, style);
        }

        public override bool GetMachineSerialNumber(out string serialnumber)
        {
            bool bRet = false;
            serialnumber = "";
            try
            {
                //1200029165916000800000
                serialnumber = GetMachineID();
                // A reply with no space makes index 1 throw, so false is returned while
                // serialnumber still holds the full unsplit reply; two spaces in a row make word 1
                // empty.
                serialnumber = serialnumber.Split(' ')[1];
                Bugout.WriteFile(DebugLevels.test, string.Format("GetMachineSerialNumber : {0} ", serialnumber));
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "GetMachineSerialNumber " + ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("GetMachineSerialNumber : {0}", bRet));
            return bRet;
        }

        protected override bool GetMachineName(out string name)
        {
            bool bRet = false;
            name = string.Empty;
            try
            {
                name = GetMachineID();
                // Split on a reply with no space returns the whole string, so a one-word reply
                // becomes the name unchanged.
                name = name.Split(' ')[0];
                Bugout.WriteFile(DebugLevels.test, string.Format("GetMachineName : {0} ", name));
                bRet = true;
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "GetMachineName " + ex.Message);
            }

            Bugout.WriteFile(DebugLevels.test, string.Format("GetMachineName : {0}", bRet));
            return bRet;
        }

        /// <summary>
        /// Asks the data channel for its version without checking m_bConnected; on any exception
        /// version is set to empty and false is returned.
        /// </summary>
        public override bool GetVersion(out string version)
        {
            try
            {
                version = m_ospApiData.GetVersion();
                Bugout.WriteFile(DebugLevels.test, string.Format("API Version : {0} ", version));
                return true;
            }
            catch (Exception ex)
            {
                version = string.Empty;
                Bugout.WriteFile(DebugLevels.test, string.Format("Fail to Get API Version : {0} ", ex.Message));
            }
            return false;
        }

        #endregion Machine Info

        #region Okuma MC macro function

        /// <summary>
        /// Maps A, B and C to subscripts 2, 3 and 4; any other axis keeps the starting value 2 and
        /// so reads the same as A. All other arguments are fixed. On failure degreeIndex stays 0
        /// and false is returned.
        /// </summary>
        public bool ReadDegreeIndex(MachineAxesEnum axis, out int degreeIndex)
        {
            degreeIndex = 0;
            bool bRet = false;
            try
            {
                //1200021520000201800002  78=Rotary Table XX Angle Degree Index
                short subSystem = 14;
                short majorIndex = 2;
                short minorIndex = 15;
                short subScript = 2;
                short specificationStyle = 8;

                //For 4-Axis Rotary Tables the Rotary Table angle degree index advances successively from 18 to 21.These numbers are decimal.
                //Therefore if you want to specify only C-axis use variable 80.

                //18. Rot table1 A-degree index	1215020000780100800000
                //19. Rot table1 C-degree index	1215020000780200800000 (for 4 axis C axis)
                //20. Rot table2 A-degree index	1215020000780300800000
                //21. Rot table3 C-degree index	1215020000780400800000 (for 4 axis C axis)
                //78 = Rotary Table XX Angle Degree Index
                switch (axis)
                {
                    case MachineAxesEnum.A:
                        subScript = 2;
                        break;
                    case MachineAxesEnum.B:
                        subScript = 3;
                        break;
                    case MachineAxesEnum.C:
                        subScript = 4;
                        break;
                }

                degreeIndex = m_ospApiData.GetByStringToInteger(subSystem, majorIndex, minorIndex, subScript, specificationStyle);

                bRet = true;
                Bugout.WriteFile(DebugLevels.test, string.Format("Machine Center rotary axis id={0}, [Angle degree index]={1}", axis.ToString(), degreeIndex));
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Reads the degree index of an axis once and then serves it from the cache. A failed read
        /// stores 0 for that axis, so it is not retried, and the cache is never cleared in this
        /// class. There is no connection check.
        /// </summary>
        public override int CheckDegreeIndex(MachineAxesEnum axis)
        {
            int axisValue = 0;
            // The null test short-circuits, so FindAxis runs only once the list exists; on a miss
            // FindAxis sets axisValue to -1, which ReadDegreeIndex then overwrites.
            if (_RotaryAxesDegreeList == null || !FindAxis(axis, out axisValue))
            {
                if (_RotaryAxesDegreeList == null)
                {
                    _RotaryAxesDegreeList = new ArrayList();
                }

                ReadDegreeIndex(axis, out axisValue);
                KeyValuePair<MachineAxesEnum, int> axisKeyValue = new KeyValuePair<MachineAxesEnum, int>(axis, axisValue);
                _RotaryAxesDegreeList.Add(axisKeyValue);
            }
            return axisValue;
        }

        /// <summary>
        /// Linear search that returns the first stored pair for the axis; every element must be a
        /// boxed KeyValuePair&lt;MachineAxesEnum, int&gt;, or the unboxing cast throws.
        /// </summary>
        private bool FindAxis(MachineAxesEnum axis, out int axisValue)
        {
            axisValue = -1;
            if (_RotaryAxesDegreeList != null && _RotaryAxesDegreeList.Count > 0)
            {
                IEnumerator ienumrator = _RotaryAxesDegreeList.GetEnumerator();
                while (ienumrator.MoveNext())
                {
                    KeyValuePair<MachineAxesEnum, int> axisKeyValue = (KeyValuePair<MachineAxesEnum, int>)ienumrator.Current;
                    if (axisKeyValue.Key == axis)
                    {
                        axisValue = axisKeyValue.Value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies a local file into a folder on this computer's file system; no controller call is
        /// made. The target is the embedded macro folder, a subfolder of it when controlPath is
        /// relative, or controlPath itself when rooted, and missing folders are created. The copy
        /// runs only when the target is missing or overwrite is set, so an existing file without
        /// overwrite still returns success.
        /// </summary>
        public override R UploadMacroProgram(string filepath, string filename, string controlPath, bool overwrite)
        {
            try
            {
                string destinationPath = ConstantDef.EMBEDDED_INSTALL_PATH + ConstantDef.EMBEDDED_MACRO_FOLDER;
                string src = Path.Combine(filepath, filename);

                Bugout.WriteFile(DebugLevels.test, "UploadMacroProgram Start COPY： " + src + " to " + destinationPath + " ", true);

                if (!string.IsNullOrWhiteSpace(controlPath))
                {
                    // For example a relative controlPath "sub" becomes the macro folder combined
                    // with "sub", while a rooted path replaces the macro folder entirely.
                    if (!Path.IsPathRooted(controlPath))
                    {
                        destinationPath = Path.Combine(destinationPath, controlPath);
                        if (!Directory.Exists(destinationPath))
                        {
                            Bugout.WriteFile(DebugLevels.test, "destinationPath " + destinationPath + "  not found.", true);
                            DirectoryUtils.CreateDirectoryRecursive(destinationPath);
                        }
                    }
                    else
                    {
                        destinationPath = controlPath;
                        if (!Directory.Exists(destinationPath))
                        {
                            Bugout.WriteFile(DebugLevels.test, "destinationPath " + destinationPath + "  not found.", true);
                            DirectoryUtils.CreateDirectoryRecursive(destinationPath);
                        }
                    }
                }

                string dest = Path.Combine(destinationPath, filename);


                Bugout.WriteFile(DebugLevels.test, "UploadMacroProgram " + src + " to " + dest, true);


                // This check runs after the destination folder may already have been created, so a
                // missing source can leave an empty folder behind.
                if (!File.Exists(src))
                {
                    Bugout.WriteFile(DebugLevels.test, src + " no found.", true);
                    return R.Fail(src + " no found.");
                }
                // The copy is skipped, not failed, when the target exists and overwrite is false.
                if (!File.Exists(dest) || overwrite)
                {
                    var directoryPath = Path.GetDirectoryName(dest);

                    if (!Directory.Exists(directoryPath))
                    {
                        DirectoryUtils.CreateDirectoryRecursive(directoryPath);
                    }

                    // Always passes true because the overwrite decision was already made by the
                    // condition above.
                    File.Copy(src, dest, true);
                    // A missing file after the copy is only logged; the method still goes on to
                    // return success.
                    if (!File.Exists(dest))
                    {
                        Bugout.WriteFile(DebugLevels.test, "UploadMacroProgram copy ERROR： " + src + " to " + dest + " ", true);
                    }
                    Bugout.WriteFile(DebugLevels.test, "UploadMacroProgram successfully " + src + " to " + dest + " ", true);
                }
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.test, "UploadMacroProgram  ERROR： " + ex.Message + " ", true);
                Bugout.WriteException(ex);
                // Any exception from the folder or copy steps ends here as R.Fail with its
                // message, after being logged twice.
                return R.Fail("ERROR： " + ex.Message);
            }
            return R.Success();
        }
        #endregion Okuma MC macro function

        #endregion Private Method
    }
}
