/*
 * Opens a command object on the controller and asks it to select the programs to run, with one
 * select method for each controller type. ConnectCommand must run first. It stores the controller
 * type and puts the created object in the inherited m_obj, which each select method then casts to
 * its own command interface. Each select clears the inherited error state, records the call text
 * in MethodLog and stores the returned status in Result. On a nonzero status it copies the
 * object's last error message, data and string into ErrMsg, ErrData and ErrStr. An exception sets
 * ErrMsg and is rethrown unchanged.
 */
using System;
using System.Text;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.OkumaI
{
    internal class OspApiCmd : OspApiBase
    {
        public OspApiCmd()
        {
            m_obj = null;
        }

        /// <summary>
        /// The finalizer also hands the held object to Disconnect, for an instance that is
        /// collected without the caller disconnecting it.
        /// </summary>
        ~OspApiCmd()
        {
            Disconnect();
        }

        public void ConnectCommand(string Remote, NCTYPE NcType)
        {
            try
            {
                m_NcType = NcType;
                // Disconnect runs before the new object is created, so an object left from an
                // earlier connect is handed to it before m_obj is replaced.
                Disconnect();

                string progID = "";
                // TYPE_MC picks CMDM, and every other type falls to CMDL. That choice decides
                // which of SelectMainProgramM and SelectMainProgramL matches the held object.
                if (m_NcType == NCTYPE.TYPE_MC)
                    progID = "RXOSPAPI.CMDM";
                else
                    progID = "RXOSPAPI.CMDL";

                MethodLog = "CreateObject(" + progID + "," + Remote + ")";
                m_obj = CreateObject(progID, Remote);
            }
            catch (Exception ex)
            {
                ErrMsg = "CreateObject() FAILED. " + ex.Message + "\n";
                throw;
            }
        }

        /// <summary>
        /// Intended for the CMDL object made for non-MC types. The method does not check m_NcType
        /// itself, so the caller must pick the matching select.
        /// </summary>
        public int SelectMainProgramL(string MainProg, string SubProg,
                                      string SSBProg, string ProgName, short Spindle)
        {
            // The log pieces are appended with no separator. For example, MainProg A and SubProg B
            // give "<Input>MainProg ASubProg B" and so on.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Input>");
            sb.Append(string.Format("MainProg {0}", MainProg));
            sb.Append(string.Format("SubProg {0}", SubProg));
            sb.Append(string.Format("SSBProg {0}", SSBProg));
            sb.Append(string.Format("ProgName {0}", ProgName));
            sb.Append(string.Format("Spindle {0}", Spindle));
            try
            {
                ClearError();
                MethodLog = "SelectMainProgram(" + MainProg + "," + SubProg + "," + SSBProg + "," + ProgName + "," + Spindle.ToString() + ")";
                // If ConnectCommand has not run, m_obj is null and the as-cast gives null. The
                // call then throws, and the catch sets ErrMsg and rethrows.
                Result = (m_obj as RXOSPAPILib.CmdL).SelectMainProgram(MainProg, SubProg, SSBProg, ProgName, Spindle);
                sb.Append("<Output>");
                sb.Append(string.Format("The Result of SelectMainProgram is  {0}", Result));
                if (Result != 0)
                {
                    ErrMsg = (m_obj as RXOSPAPILib.CmdL).GetLastErrorMsg();
                    ErrData = (m_obj as RXOSPAPILib.CmdL).GetLastErrorData();
                    ErrStr = (m_obj as RXOSPAPILib.CmdL).GetLastErrorStr();
                }
            }
            catch (Exception ex)
            {
                ErrMsg = "SelectMainProgramL() FAILED. " + ex.Message;
                throw;
            }
            finally
            {
                // This runs on success, on a nonzero status and on an exception alike. After an
                // exception the log holds only the input part, because "<Output>" is appended only
                // once the call returns.
                Bugout.WriteFile(DebugLevels.Record_Interface, sb.ToString(), false);
            }
            return Result;
        }
        /// <summary>
        /// Same steps as SelectMainProgramL, for the CMDM object made for TYPE_MC, with Mode in
        /// place of SSBProg and Spindle.
        /// </summary>
        public int SelectMainProgramM(string MainProg, string SubProg,
                                                string ProgName, short Mode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<Input>");
            sb.Append(string.Format("MainProg {0}", MainProg));
            sb.Append(string.Format("SubProg {0}", SubProg));
            sb.Append(string.Format("ProgName {0}", ProgName));
            sb.Append(string.Format("Mode {0}", Mode));
            try
            {
                ClearError();
                MethodLog = "SelectMainProgram(" + MainProg + "," + SubProg + "," + ProgName + "," + Mode.ToString() + ")";
                Result = (m_obj as RXOSPAPILib.CmdM).SelectMainProgram(MainProg, SubProg, ProgName, Mode);
                sb.Append("<Output>");
                sb.Append(string.Format("The Result of SelectMainProgram is  {0}", Result));
                if (Result != 0)
                {
                    ErrMsg = (m_obj as RXOSPAPILib.CmdM).GetLastErrorMsg();
                    ErrData = (m_obj as RXOSPAPILib.CmdM).GetLastErrorData();
                    ErrStr = (m_obj as RXOSPAPILib.CmdM).GetLastErrorStr();
                }
            }
            catch (Exception ex)
            {
                ErrMsg = "SelectMainProgramM() FAILED. " + ex.Message;
                throw;
            }
            finally
            {
                Bugout.WriteFile(DebugLevels.Record_Interface, sb.ToString(), false);
            }
            return Result;
        }
    }
}
