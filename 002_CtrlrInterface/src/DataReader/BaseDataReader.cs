/*
 * Runs one session with a machine controller at a time. A reader gets a fresh interrogator from
 * its GetInterrogate hook and connects it. It then either sends files one by one or reads machine
 * settings into a list of string key/value pairs, and disconnects. The outcome comes back as a
 * bool plus a resource status string. The interrogator owns the IMachine handle, which it creates
 * inside Connect through InitializeInterface, and the IsConnected flag that gates uploads.
 * Controller families change behaviour by overriding hooks on both classes: which interrogator to
 * build, how files are chosen, how the handle is made, released and used, how the control name is
 * decoded and how axis entries are listed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Utilities;
using GlobalResource;
using Utilities.LogFileOutput;

namespace CtrlrInterface.DataReader
{
    /// <summary>
    /// Each public operation builds its own interrogator through GetInterrogate, so no connection
    /// carries over from one call to the next.
    /// </summary>
    public class BaseDataReader
    {
        /// <summary>
        /// Starts as none; the base reader never reads it, but a subclass can hand it to the
        /// interrogator it creates.
        /// </summary>
        private Utilities.tagControllerType m_ControlType = Utilities.tagControllerType.none;
        public Utilities.tagControllerType ControlType
        {
            get { return m_ControlType; }
            set { m_ControlType = value; }
        }

        /// <summary>
        /// Connects without a vendor code or password, then sends each (local file, control path)
        /// pair from GetFiles in turn. A connect failure skips the upload loop and skips
        /// Disconnect.
        /// </summary>
        public virtual bool Upload(string ctrlname, string cnntext, out string status, string filename = "", 
                                Utilities.eCommType commType = Utilities.eCommType.Ethernet, string path = "", 
                                int prognum = 0)
        {
            BaseInterrogate inter = GetInterrogate();
            // Starts true, so an empty file list still ends with success and CONFIG_UPLOADOK.
            bool res = true;
            status = "";
            if (inter.Connect(ctrlname, cnntext, commType))
            {
                foreach (KeyValuePair<string, string> item in GetFiles(filename, prognum, path))
                {
                    if (!inter.Upload(item.Key, item.Value))
                    {
                        res = false;
                        status = GlobalResource.StringRes.CONFIG_UPLOADFAILED;
                        // Files after the first failure are not tried, but the session is still
                        // closed below.
                        break;
                    }
                }

                if (res)
                {
                    status = GlobalResource.StringRes.CONFIG_UPLOADOK;
                }

                // Runs after any successful connect, whatever the uploads did; its own result is
                // not checked.
                inter.Disconnect();
            }
            else
            {
                res = false;
                status = GlobalResource.StringRes.CONFIG_CONTROLLER_CONNECT_FAILED;
            }

            return res;
        }

        /// <summary>
        /// A non-empty filename wins over path. With both empty the result is an empty dictionary
        /// and Upload reports success without sending anything. Example: filename "" and path
        /// "D:\progs\" with prognum 100 selects the (prognum, path) overload.
        /// </summary>
        protected Dictionary<string, string> GetFiles(string filename, int prognum, string path)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            if (filename != "")
            {
                files = GetFiles(filename);
            }
            else if(path != "")
            {
                files = GetFiles(prognum, path);
            }

            return files;
        }

        /// <summary>
        /// The base has no rule for turning a program number into files, so readers that don't
        /// override this send nothing for path-based uploads.
        /// </summary>
        protected virtual Dictionary<string, string> GetFiles(int prognum, string path)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Keys are local file names and values are the target path on the control; the base leaves
        /// that path empty.
        /// </summary>
        protected virtual Dictionary<string, string> GetFiles(string filename)
        {
            return new Dictionary<string, string>() { { filename, "" } };
        }

        /// <summary>
        /// On a connect failure or a failed read, ctrlparams is an empty list rather than null.
        /// Otherwise it holds the KeyValuePair entries that GetParameters appends.
        /// </summary>
        public virtual bool ReadMachine(string ctrlname, eCommType commType, string machineReadData, string cnntext, out ArrayList ctrlparams, out string status)
        {
            bool res = false;
            // Out parameters must be set on every path, so the list exists before any controller
            // call.
            ctrlparams = new ArrayList(1);
            status = "";

            BaseInterrogate inter = GetInterrogate();
            if (inter.Connect(ctrlname, cnntext, commType))
            {
                if (!inter.GetParameters(ctrlparams))
                {
                    status = GlobalResource.StringRes.CONFIG_CONTROLLER_READFAILED;
                }
                else
                {
                    res = true;
                    status = GlobalResource.StringRes.CONFIG_CONTROLLER_READOK;
                }
                inter.Disconnect();
            }
            else
            {
                status = GlobalResource.StringRes.CONFIG_CONTROLLER_CONNECT_FAILED;
            }

            return res;
        }

        /// <summary>
        /// The base version reads the full parameter set the same way as ReadMachine. Only the
        /// Pelvavel reader overrides it with a real conflict check.
        /// </summary>
        public virtual bool ReadMacroConflict(string ctrlname, eCommType commType, string machineReadData, string cnntext, out ArrayList ctrlparams, out string status)
        {
            bool res = false;
            ctrlparams = new ArrayList(1);
            status = "";

            // Calls GetParameters, which never consults the macro-conflict flag.
            BaseInterrogate inter = GetInterrogate();
            if (inter.Connect(ctrlname, cnntext, commType))
            {
                if (!inter.GetParameters(ctrlparams))
                {
                    status = GlobalResource.StringRes.CONFIG_CONTROLLER_READFAILED;
                }
                else
                {
                    res = true;
                    status = GlobalResource.StringRes.CONFIG_CONTROLLER_READOK;
                }
                inter.Disconnect();
            }
            else
            {
                status = GlobalResource.StringRes.CONFIG_CONTROLLER_CONNECT_FAILED;
            }
            return res;
        }

        /// <summary>
        /// The base interrogator leaves its handle null, so a plain BaseDataReader reports
        /// CONFIG_CONTROLLER_CONNECT_FAILED from every operation.
        /// </summary>
        protected virtual BaseInterrogate GetInterrogate()
        {
            return new BaseInterrogate();
        }
    }

    /// <summary>
    /// One instance serves one session: Connect must succeed before GetParameters,
    /// GetMacroParameter, Upload or ReadAxisDegreeIndex. Disconnect ends the session.
    /// </summary>
    public class BaseInterrogate
    {
        /// <summary>
        /// Created by InitializeInterface during Connect and null before that. The other members
        /// use it directly, which is why they rely on a prior successful Connect.
        /// </summary>
        protected IMachine ictrl;
        /// <summary>
        /// Set only by a successful Connect and recomputed by Disconnect; Upload refuses to run
        /// while it is false.
        /// </summary>
        protected bool IsConnected = false;
        private Utilities.tagControllerType m_controlType = Utilities.tagControllerType.none;
        public Utilities.tagControllerType ControlType
        {
            get { return m_controlType; }
            set { m_controlType = value; }
        }
        /// <summary>
        /// Prefix that the controller type name must start with. It is empty here, and an empty
        /// prefix matches any name.
        /// </summary>
        protected string ctrlrTypeString = "";

        /// <summary>
        /// Hook that must assign ictrl for the given type and link; the base does nothing.
        /// </summary>
        protected virtual void InitializeInterface(string ctrlrType, Utilities.eCommType commType)
        {
        }

        public bool isConnected
        {
            get { return IsConnected; }
        }

        /// <summary>
        /// Example: an interrogator with prefix "mitsubishi" rejects "fanuc16im" at once, without
        /// logging. The vendor code and password are passed untouched to the handle's Connect.
        /// </summary>
        public bool Connect(string ctrlrType, string connect, Utilities.eCommType commType = Utilities.eCommType.Ethernet, string vendorCode = "", string userPwd = "")
        {
            bool res = false;

            // String.StartsWith compares case-sensitively, so "Mitsubishi..." does not match
            // "mitsubishi".
            if(!ctrlrType.StartsWith(ctrlrTypeString))
            {
                return false;
            }

            InitializeInterface(ctrlrType, commType);

            // A type or link the subclass cannot map leaves ictrl null; res stays false and the
            // failure is logged below.
            if (ictrl != null)
            {
                res = ictrl.Connect(connect, vendorCode, userPwd);
            }
            if (res)
            {
                IsConnected = true;
            }
            else
            {
                Bugout.WriteFile(DebugLevels.Error, "Interrogate Connect Failed");
            }

            return res;
        }

        /// <summary>
        /// Clears the shared NCGUtility.ApplicationRunning flag before tearing down the handle.
        /// </summary>
        public bool Disconnect()
        {
            NCGUtility.ApplicationRunning = false;

            bool res = TryDisconnect();
            // A failed teardown leaves the session marked as connected.
            IsConnected = !res;
            return res;
        }

        protected virtual bool TryDisconnect()
        {
            return ictrl.Disconnect();
        }

        /// <summary>
        /// Makes a single GetMachineSettings call and appends a fixed sequence of entries; flags
        /// are written as "1"/"0" strings. If the read fails, vals is left untouched and false is
        /// returned. A true result does not depend on how AddAxisEnableLetters did.
        /// </summary>
        public bool GetParameters(ArrayList vals)
        {
            Utilities.EventArgs.MachineSysInfo info = new Utilities.EventArgs.MachineSysInfo();
            bool res = ictrl.GetMachineSettings(ref info);
            if (res)
            {
                AddVal("toolOffsetType", info.toolOffsetMemoryType.ToString(), vals);
                AddVal("inches", info.unit == MeasurementUnits.Inch ? "0" : "1", vals);
                AddVal("CONTROLNAME", DecodeControl(ref info), vals);
                AddVal(eMachineSettingsItems.IsSpindleOrientationNeeded.ToString(), info.LoadProbeWithM423 ? "1" : "0", vals);
                AddVal(eMachineSettingsItems.HasSubSpindle.ToString(), info.HasSubSpindle ? "0" : "1", vals);
                AddVal(eMachineSettingsItems.IsTwoTurrets.ToString(), info.IsTwoTurrets ? "1" : "0", vals);
                AddVal(eMachineSettingsItems.HasSameSpindleID.ToString(), info.HasSameSpindleID ? "1" : "0", vals);
                AddVal(eMachineSettingsItems.IsAxisXRadius.ToString(), info.isAxisXRadius? "1" : "0", vals);

                // Array values become one space-separated string (see AddArray).
                AddArray(eMachineSettingsItems.RefZeroOffsets.ToString(), info.RefZeroOffsets, vals);
                AddArray(eMachineSettingsItems.SubRefZeroOffsets.ToString(), info.SubRefZeroOffsets, vals);

                AddArray(eMachineSettingsItems.RefZeroOffsetABC.ToString(), info.RefZeroOffsetABC, vals);
                AddArray(eMachineSettingsItems.SubRefZeroOffsetABC.ToString(), info.SubRefZeroOffsetABC, vals);

                AddVal(eMachineSettingsItems.PivotLength.ToString(), info.pivotLength.ToString(), vals);
                AddArray(eMachineSettingsItems.RotCenterVals.ToString(), info.RotationSettings.rotCenter, vals);
                AddVal(eMachineSettingsItems.IsReadCenterOK.ToString(), info.RotationSettings.ReadOKFromController ? "1" : "0", vals);
                AddArray(eMachineSettingsItems.OffsetRotCenter.ToString(), info.RotationSettings.rotCenterOffset, vals);
                AddArray(eMachineSettingsItems.RotCenterValsSubSpindle.ToString(), info.RotationSettings.rotCenterSubSpindle, vals);
                AddVal(eMachineSettingsItems.MachineName.ToString(), info.machineName, vals);
                AddVal(eMachineSettingsItems.DecimalPlaces.ToString(), info.decimalPlaces.ToString(), vals);
                AddVal(eMachineSettingsItems.UseMacroVariables.ToString(), info.UseMacroVariablesForMachineMaker ? "1" : "0", vals);

                // Subclass keys go after the common keys and before the per-axis entries.
                AddControllerSpecificSettings(vals, info);

                // Axis entries come last; the bool this returns is not used.
                AddAxisEnableLetters(ref vals);
            }

            return res;
        }

        /// <summary>
        /// Returns false only when the settings read fails and IsMacroConflict is set. A successful
        /// read returns true whatever the flag says. vals is never filled.
        /// </summary>
        public bool GetMacroParameter(ArrayList vals)
        {
            Utilities.EventArgs.MachineSysInfo info = new Utilities.EventArgs.MachineSysInfo();
            bool res = ictrl.GetMachineSettings(ref info);
            if (!res && info.IsMacroConflict)
            {
                return false;
            }
            return true;
		}

        protected virtual void AddControllerSpecificSettings(ArrayList vals, Utilities.EventArgs.MachineSysInfo sysinfo)
        {
        }

        /// <summary>
        /// Example: {1.5, 0, -2} gives "1.5 0 -2", and an empty array gives "". double.ToString
        /// follows the current culture, so the decimal separator can vary.
        /// </summary>
        protected bool AddArray(string varName, double[] varray, ArrayList vals)
        {
            string val = "";
            int counter = 0;
            foreach (double item in varray)
            {
                val += item.ToString();
                if (++counter < varray.Length)
                {
                    val += " ";
                }
            }

            return AddVal(varName, val, vals);
        }

        /// <summary>
        /// Uses the first three elements of each array, so both must hold at least three values.
        /// </summary>
        protected bool AddRotTableCenterSettings(double[] center, double[] offset, ref ArrayList vals)
        {
            AddVal("RotCenterVals", center[0] + " " + center[1] + " " + center[2], vals);
            return AddVal("OffsetRotCenter", offset[0] + " " + offset[1] + " " + offset[2], vals);
        }

        /// <summary>
        /// Without a connected session this returns false and never calls TryUpload.
        /// </summary>
        public bool Upload(string filename, string controlPath)
        {
            bool res = false;
            if(IsConnected)
            {
                res = TryUpload(filename, controlPath);
            }
            return res;
        }

        /// <summary>
        /// The base sends nothing and reports success.
        /// </summary>
        protected virtual bool TryUpload(string filename, string controlPath)
        {
            return true;
        }
        
        /// <summary>
        /// Always returns true. Entries are boxed KeyValuePair values appended in call order, and
        /// repeated keys are kept.
        /// </summary>
        protected bool AddVal(string param, string val, ArrayList vals)
        {
            bool res = true;
            KeyValuePair<string, string> thisItem = new KeyValuePair<string, string>(param, val);
            vals.Add(thisItem);
            return res;
        }

        protected virtual string DecodeControl(ref Utilities.EventArgs.MachineSysInfo info)
        {
            return info.cnctype;
        }

        /// <summary>
        /// Reads max_axis from the handle, which must therefore be an Interfaces.BaseMachine. It
        /// then asks CheckAxisName for each index and stops at the first miss. Example: max_axis 3
        /// and names X, Y, Z give axisEnable0="1", axisLetter0="X" through axisLetter2="Z". Entries
        /// added before a miss stay in vals. With the base CheckAxisName nothing is added and false
        /// is returned.
        /// </summary>
        protected virtual bool AddAxisEnableLetters(ref ArrayList vals)
        {
            bool res = false;
            int max_axis = (ictrl as Interfaces.BaseMachine).GetMySysInfo().max_axis;
            string axname = "";

            for (int i = 0; i < max_axis; i++)
            {
                res = CheckAxisName(ref axname, i);
                if (!res)
                {
                    break;
                }
                
                AddVal("axisEnable" + i, "1", vals);
                AddVal("axisLetter" + i, axname, vals);
            }

            return res;
        }

        /// <summary>
        /// The base knows no axis names, so it always reports a miss.
        /// </summary>
        protected virtual bool CheckAxisName(ref string axName, int i)
        {
            return false;
        }

        /// <summary>
        /// degreeIndex carries whatever CheckDegreeIndex returned, but the base result is always
        /// false.
        /// </summary>
        public virtual bool ReadAxisDegreeIndex(MachineAxesEnum axis, out int degreeIndex)
        {
            degreeIndex = ictrl.CheckDegreeIndex(axis);
            return false;
        }
    }

}
