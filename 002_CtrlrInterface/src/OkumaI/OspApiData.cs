/*
 * Opens a data object on the controller and reads, writes, adds to or recalculates single values.
 * Each value is addressed by subsystem, major index, subscript, minor index and style, and is
 * always passed as a string. ConnectData must run first: it stores the controller type in
 * m_NcType, and every later method branches on that field to cast m_obj to DataM for TYPE_MC or to
 * DataL for every other type. Each call clears the error state, records MethodLog and stores a
 * status in Result; when the status is nonzero, it fills ErrMsg, ErrData and ErrStr from the
 * object's error lookups for that subsystem. The methods ending in 2 take int indices; on the
 * DataL path they narrow those indices to short and call the plain methods. Write paths that
 * convert separators swap the local decimal separator to a period, and reads of doubles swap it
 * back.
 */
using System;
using System.Globalization;

namespace CtrlrInterface.OkumaI
{
    internal class OspApiData : OspApiBase
    {
        public OspApiData()
        {
            m_obj = null;
        }

        /// <summary>
        /// The finalizer hands the held object to Disconnect, covering an instance that is
        /// collected without the caller disconnecting it.
        /// </summary>
        ~OspApiData()
        {
            Disconnect();
        }

        public void ConnectData(string Remote, NCTYPE NcType)
        {
            try
            {
                m_NcType = NcType;
                // Disconnect runs before CreateObject, so an object from an earlier connect is
                // handed to it before m_obj is replaced.
                Disconnect();

                string progID = "";
                // TYPE_MC picks DATAM, and every other type falls to DATAL. m_NcType is set in the
                // same call, so the later DataM or DataL casts agree with the object created here.
                if (m_NcType == NCTYPE.TYPE_MC)
                    progID = "RXOSPAPI.DATAM";
                else
                    progID = "RXOSPAPI.DATAL";

                MethodLog = "CreateObject(" + progID + "," + Remote + ")";
                m_obj = CreateObject(progID, Remote);
            }
            catch (Exception ex)
            {
                ErrMsg = "CreateObject() FAILED. " + ex.Message + "\n";
                throw;
            }
        }

        //
        // GetByString
        //

        public int GetByStringToInteger(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style)
        {
            // This reads the value as text through GetByString and converts it with
            // NCConvert.StringToInt. A read that ends with a nonzero Result still returns its
            // string, and that string is converted without Result being checked.
            return Utilities.NCConvert.StringToInt(GetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style));
        }

        // add to handle regional separatores
        public double GetByStringToDouble(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style)
        {
            // For example, under a regional culture whose decimal separator is a comma, a read of
            // "12.5" becomes "12,5" before NCConvert.StringToDouble receives it, which then parses
            // it in that culture. Under a period culture the string passes unchanged.
            string str = GetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style);
            HandleCommaSeparator(ref str);
            return Utilities.NCConvert.StringToDouble(str);
        }

        // add to handle regional separatores
        private void HandleCommaSeparator(ref string valstr)
        {
            string origStr = string.Empty;
            // The current (regional) culture's separator is consulted, the one that
            // NCConvert.StringToDouble falls back to. When it is a period nothing changes;
            // otherwise every period in the string is replaced, not only the first.
            if (!CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals("."))
            {
                if (valstr.Contains("."))
                {
                    origStr = valstr;
                    valstr = origStr.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
            }
        }

        public int SetByStringByDouble(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style, double data)
        {
            // The double is formatted with the invariant culture, so it always reaches the
            // controller with a period, whatever the regional and UI cultures are.
            return SetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, data.ToString(CultureInfo.InvariantCulture));
        }

        public string GetByString(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style)
        {
            try
            {
                string str = "";

                ClearError();
                SetMethodLog("GetByString", SubSystem, MajorIndex, SubScript, MinorIndex, Style);

                // StartUpdate(0, 1) is issued before the read only for subsystems 1, 33 and 34.
                // Reads from any other subsystem go straight to GetByString.
                if (SubSystem == 1 || SubSystem == 33 || SubSystem == 34)
                {
                    if (m_NcType == NCTYPE.TYPE_MC)
                        (m_obj as RXOSPAPILib.DataM).StartUpdate(0, 1);
                    else
                        (m_obj as RXOSPAPILib.DataL).StartUpdate(0, 1);
                }

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    str = (m_obj as RXOSPAPILib.DataM).GetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style);
                    // GetByString returns the value rather than a status, so the status is taken
                    // from GetByLastError immediately afterwards. The string is returned even when
                    // Result is nonzero, so callers must check Result or ErrMsg to know whether it
                    // holds a real value.
                    Result = (m_obj as RXOSPAPILib.DataM).GetByLastError();
                    if (Result != 0)
                    {
                        // The error text is looked up from the subsystem together with the status
                        // code that was just read.
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    str = (m_obj as RXOSPAPILib.DataL).GetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style);
                    Result = (m_obj as RXOSPAPILib.DataL).GetByLastError();
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return str;
            }
            catch (Exception ex)
            {
                // Every method here follows this pattern: it prefixes ErrMsg with its own name and
                // rethrows, so the caller sees the original exception. A null m_obj, because
                // ConnectData never ran, also ends up here.
                ErrMsg = "GetByString() FAILED. " + ex.Message;
                throw;
            }
        }

        public int SetByString(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style, string strData)
        {
            try
            {
                ClearError();
                SetMethodLog("SetByString", SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);

                // NcRunInterLockRelease(1) is sent before every write, add and calculate call in
                // this class, always ahead of the value call itself.
                if (m_NcType == NCTYPE.TYPE_MC)
                    (m_obj as RXOSPAPILib.DataM).NcRunInterLockRelease(1);
                else
                    (m_obj as RXOSPAPILib.DataL).NcRunInterLockRelease(1);

                // The separator is changed after the interlock call and before the write. For
                // example, "3,75" under a comma UI culture is sent as "3.75".
                SetSeparator2Period(MajorIndex, ref strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    // SetByString returns its status directly, so no GetByLastError call is needed
                    // on write paths.
                    Result = (m_obj as RXOSPAPILib.DataM).SetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    Result = (m_obj as RXOSPAPILib.DataL).SetByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                ErrMsg = "SetByString() FAILED. " + ex.Message;
                throw;
            }
        }

        private void SetSeparator2Period(int MajorIndex, ref string strData)
        {
            string origStr = string.Empty;
            // This replaces every occurrence of the UI culture's decimal separator with a period;
            // under a period culture the string is left untouched. For example, "1,25" becomes
            // "1.25".
            if (!CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Equals("."))
            {
                origStr = strData;
                strData = origStr.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator, ".");
            }
        }

        public int AddByString(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style, string strData)
        {
            try
            {
                ClearError();
                SetMethodLog("AddByString", SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);

                // Same interlock release as SetByString, followed by AddByString, whose return
                // value is the status stored in Result.
                if (m_NcType == NCTYPE.TYPE_MC)
                    (m_obj as RXOSPAPILib.DataM).NcRunInterLockRelease(1);
                else
                    (m_obj as RXOSPAPILib.DataL).NcRunInterLockRelease(1);

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    Result = (m_obj as RXOSPAPILib.DataM).AddByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    // Nonzero status fills the three error fields from the DataL lookups, matching
                    // the DataM branch above.
                    Result = (m_obj as RXOSPAPILib.DataL).AddByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                ErrMsg = "AddByString() FAILED. " + ex.Message;
                throw;
            }
        }

        //
        // CalByString
        //

        public int CalByString(short SubSystem, short MajorIndex, short SubScript, short MinorIndex, short Style, string strData)
        {
            // Same sequence as AddByString: clear the error state, log, release the interlock,
            // then call CalByString and keep its return as the status.
            try
            {
                ClearError();
                SetMethodLog("CalByString", SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                    (m_obj as RXOSPAPILib.DataM).NcRunInterLockRelease(1);
                else
                    (m_obj as RXOSPAPILib.DataL).NcRunInterLockRelease(1);

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    // CalByString's return is the status; a nonzero value triggers the three error
                    // lookups for this subsystem.
                    Result = (m_obj as RXOSPAPILib.DataM).CalByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    Result = (m_obj as RXOSPAPILib.DataL).CalByString(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                ErrMsg = "CalByString() FAILED. " + ex.Message;
                throw;
            }
        }

        //
        // GetByString2
        //

        /// <summary>
        /// データ取得
        /// </summary>
        public string GetByString2(short SubSystem, int MajorIndex, int SubScript, int MinorIndex, short Style)
        {
            // Same read as GetByString, including StartUpdate for subsystems 1, 33 and 34. On
            // DataM it calls GetByString2 with the int indices as they are; on DataL it casts each
            // index to short and calls GetByString, so on that path the indices must fit the short
            // range.
            try
            {
                string str = "";

                ClearError();
                SetMethodLog("GetByString2", SubSystem, MajorIndex, SubScript, MinorIndex, Style);

                if (SubSystem == 1 || SubSystem == 33 || SubSystem == 34)
                {
                    if (m_NcType == NCTYPE.TYPE_MC)
                        (m_obj as RXOSPAPILib.DataM).StartUpdate(0, 1);
                    else
                        (m_obj as RXOSPAPILib.DataL).StartUpdate(0, 1);
                }

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    str = (m_obj as RXOSPAPILib.DataM).GetByString2(SubSystem, MajorIndex, SubScript, MinorIndex, Style);
                    Result = (m_obj as RXOSPAPILib.DataM).GetByLastError();
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    // DataL has no int-index form here, so the indices are narrowed to short by
                    // cast before the call.
                    str = (m_obj as RXOSPAPILib.DataL).GetByString(SubSystem, (short)MajorIndex, (short)SubScript, (short)MinorIndex, Style);
                    Result = (m_obj as RXOSPAPILib.DataL).GetByLastError();
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return str;
            }
            catch (Exception ex)
            {
                ErrMsg = "GetByString2() FAILED. " + ex.Message;
                throw;
            }
        }

        //
        // SetByString2
        //

        /// <summary>
        /// データ設定
        /// </summary>
        public int SetByString2(short SubSystem, int MajorIndex, int SubScript, int MinorIndex, short Style, string strData)
        {
            // Write counterpart of GetByString2. It releases the interlock, converts the separator
            // to a period, then writes through SetByString2 on DataM or SetByString with
            // short-cast indices on DataL.
            try
            {
                ClearError();
                SetMethodLog("SetByString2", SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                    (m_obj as RXOSPAPILib.DataM).NcRunInterLockRelease(1);
                else
                    (m_obj as RXOSPAPILib.DataL).NcRunInterLockRelease(1);

                SetSeparator2Period(MajorIndex, ref strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    Result = (m_obj as RXOSPAPILib.DataM).SetByString2(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    // The DataL branch falls back to SetByString with the indices cast to short.
                    Result = (m_obj as RXOSPAPILib.DataL).SetByString(SubSystem, (short)MajorIndex, (short)SubScript, (short)MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                ErrMsg = "SetByString2() FAILED. " + ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Like AddByString, but with int indices and with the decimal separator converted to a
        /// period before the value is sent.
        /// </summary>
        public int AddByString2(short SubSystem, int MajorIndex, int SubScript, int MinorIndex, short Style, string strData)
        {
            try
            {
                ClearError();
                SetMethodLog("AddByString2", SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                    (m_obj as RXOSPAPILib.DataM).NcRunInterLockRelease(1);
                else
                    (m_obj as RXOSPAPILib.DataL).NcRunInterLockRelease(1);

                SetSeparator2Period(MajorIndex, ref strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    Result = (m_obj as RXOSPAPILib.DataM).AddByString2(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    // On DataL the add goes through AddByString with the indices cast to short.
                    Result = (m_obj as RXOSPAPILib.DataL).AddByString(SubSystem, (short)MajorIndex, (short)SubScript, (short)MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                ErrMsg = "AddByString2() FAILED. " + ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Like CalByString, but with int indices and with the separator converted to a period
        /// before sending.
        /// </summary>
        public int CalByString2(short SubSystem, int MajorIndex, int SubScript, int MinorIndex, short Style, string strData)
        {
            try
            {
                ClearError();
                SetMethodLog("CalByString2", SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                    (m_obj as RXOSPAPILib.DataM).NcRunInterLockRelease(1);
                else
                    (m_obj as RXOSPAPILib.DataL).NcRunInterLockRelease(1);

                SetSeparator2Period(MajorIndex, ref strData);

                if (m_NcType == NCTYPE.TYPE_MC)
                {
                    Result = (m_obj as RXOSPAPILib.DataM).CalByString2(SubSystem, MajorIndex, SubScript, MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataM).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataM).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataM).GetErrStr(SubSystem, Result, "");
                    }
                }
                else
                {
                    // On DataL the calculation goes through CalByString with the indices cast to
                    // short.
                    Result = (m_obj as RXOSPAPILib.DataL).CalByString(SubSystem, (short)MajorIndex, (short)SubScript, (short)MinorIndex, Style, strData);
                    if (Result != 0)
                    {
                        ErrMsg = (m_obj as RXOSPAPILib.DataL).GetErrMsg(SubSystem, Result, "");
                        ErrData = (m_obj as RXOSPAPILib.DataL).GetErrData(SubSystem, Result, "");
                        ErrStr = (m_obj as RXOSPAPILib.DataL).GetErrStr(SubSystem, Result, "");
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                ErrMsg = "CalByString2() FAILED. " + ex.Message;
                throw;
            }
        }

        /// <summary>
        /// GetVersion has no try block and does not call ClearError or set MethodLog. An exception
        /// here propagates with ErrMsg left as it was, and a null m_obj throws straight to the
        /// caller.
        /// </summary>
        public string GetVersion()
        {

            if (m_NcType == NCTYPE.TYPE_MC)
                return (m_obj as RXOSPAPILib.DataM).GetVersion();
            else
                return (m_obj as RXOSPAPILib.DataL).GetVersion();
        }

        /// <summary>
        /// Named values for the Style argument. The methods above take Style as short, so a member
        /// of this enum must be cast when it is passed.
        /// </summary>
        public enum Style: int
        {
            OperationUnitSystem = 1,
            SettingUnit = 2,
            mmUnitSystem = 3,
            inchUnitSystem = 6,
            DecimalInteger = 8,
            UnSignDecimalInteger = 9,
            DecimalRealNumber = 14,
            SettingUnitAngleA = 17,
            SettingUnitAngleB = 18,
            SettingUnitAngleD = 20,
            SettingUnitAngleE = 28,
        }

        /// <summary>
        /// Named values for the SubScript argument, which the methods take as short or int, so a
        /// cast is needed.
        /// </summary>
        public enum Subscript : int
        {
            Default = 0,
            PLC_G = 35,
        }

        /// <summary>
        /// Named values for the MinorIndex argument, cast to short or int when passed.
        /// </summary>
        public enum MinorIndex : int
        {
            Default = 0,
            PLC_G_11 = 11,
        }

        /// <summary>
        /// Two named states, with values 0 and 1.
        /// </summary>
        public enum RunningStatus : int
        {
            NotRunning = 0,
            Running = 1,
        }

    }


}
