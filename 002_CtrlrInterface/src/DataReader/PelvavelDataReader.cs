/*
 * Serves Pelvavel controllers. The reader repeats the base read and upload steps but sends its
 * stored vendor code and password with every Connect. It expands a program number into a set of
 * .eia files and adds a macro-conflict check. It also copies its ControlType into each
 * PelvavelInterrogate. The interrogator builds an IPelvavel handle from the type name and uploads
 * programs. It turns each valid controlled axis into a caret-separated description with
 * rotary-table layout, a milling-spindle check for some control types, and travel limits.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using GlobalResource;
using Utilities;
using CtrlrInterface.Interfaces.Pelvavel;
using Utilities.LogFileOutput;
using Utilities.Kinematics;

namespace CtrlrInterface.DataReader
{
    /// <summary>
    /// Pelvavel sessions need a vendor code and a user password in every Connect.
    /// </summary>
    public class PelvavelReader : BaseDataReader
    {
        /// <summary>
        /// Used whenever the constructor receives a null or empty vendor code.
        /// </summary>
        protected string m_vendorCode = "<PELVAVEL_VENDOR_CODE>";
        /// <summary>
        /// Stored as given, including null or empty.
        /// </summary>
        protected string m_userPwd;

        public PelvavelReader(string vendorCode, string userPwd)
        { 
            if(!string.IsNullOrEmpty(vendorCode))
            {
                m_vendorCode = vendorCode;
            }
            m_userPwd = userPwd;
        }

        /// <summary>
        /// Example: prognum 9000 and path "D:\p\" check 9000.eia, 9001.eia, 9002.eia and 9005.eia
        /// through 9008.eia; only files that exist are added. The path is joined by plain
        /// concatenation, so it needs a trailing separator. Each key is the bare file name and each
        /// value is the directory.
        /// </summary>
        protected override Dictionary<string, string> GetFiles(int prognum, string path)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            int[] offsetValues = { 0, 1, 2, 5, 6, 7, 8 };
            foreach (int offset in offsetValues)
            {
                string filename = (prognum + offset).ToString() + ".eia";
                if (File.Exists(path + filename))
                {
                    files.Add(filename, path);
                }
            }

            return files;
        }

        /// <summary>
        /// The outcome of GetMacroParameter picks the status; ctrlparams is always returned empty.
        /// </summary>
        public override bool ReadMacroConflict(string ctrlname, eCommType commType, string machineReadData, string cnntext, out ArrayList ctrlparams, out string status)
        {
            bool res = false;
            ctrlparams = new ArrayList(1);
            status = "";

            BaseInterrogate inter = GetInterrogate();
            if (inter.Connect(ctrlname, cnntext, commType, m_vendorCode, m_userPwd))
            {
                if (!inter.GetMacroParameter(ctrlparams))
                {
                    status = GlobalResource.StringRes.CONFIG_MACRO_CONFLICTED;
                }
                else
                {
                    res = true;
                    status = GlobalResource.StringRes.CONFIG_MACRO_ADDRESS_OK;
                }
                inter.Disconnect();
            }
            else
            {
                status = GlobalResource.StringRes.CONFIG_CONTROLLER_CONNECT_FAILED;
            }
            return res;
        }

        protected override BaseInterrogate GetInterrogate()
        {
            // The object initializer copies the reader's ControlType, which AddAxisEnableLetters
            // uses to decide on the milling-spindle check.
            return new PelvavelInterrogate() {ControlType = ControlType };
        }

        /// <summary>
        /// Same as the base ReadMachine except that the vendor code and password go with Connect.
        /// </summary>
        public override bool ReadMachine(string ctrlname, eCommType commType, string machineReadData, string cnntext, out ArrayList ctrlparams, out string status)
        {
            bool res = false;
            ctrlparams = new ArrayList(1);
            status = "";

            BaseInterrogate inter = GetInterrogate();
            if (inter.Connect(ctrlname, cnntext, commType, m_vendorCode, m_userPwd))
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
        /// Same as the base Upload except for the credentials. Path-based uploads here go through
        /// the .eia expansion above.
        /// </summary>
        public override bool Upload(string ctrlname, string cnntext, out string status, string filename = "", 
                                eCommType commType = eCommType.Ethernet, string path = "", int prognum = 0)
        {
            BaseInterrogate inter = GetInterrogate();
            bool res = true;
            status = "";
            if (inter.Connect(ctrlname, cnntext, commType, m_vendorCode, m_userPwd))
            {
                foreach (KeyValuePair<string, string> item in GetFiles(filename, prognum, path))
                {
                    if (!inter.Upload(item.Key, item.Value))
                    {
                        res = false;
                        status = GlobalResource.StringRes.CONFIG_UPLOADFAILED;
                        break;
                    }
                }

                if (res)
                {
                    status = GlobalResource.StringRes.CONFIG_UPLOADOK;
                }

                inter.Disconnect();
            }
            else
            {
                res = false;
                status = GlobalResource.StringRes.CONFIG_CONTROLLER_CONNECT_FAILED;
            }

            return res;
        }

    }
    /// <summary>
    /// The prefix check is case-sensitive, so the type string must start with lowercase "pelvavel".
    /// </summary>
    public class PelvavelInterrogate : BaseInterrogate
    {
        public PelvavelInterrogate()
        {
            ctrlrTypeString = "pelvavel";
        }

        /// <summary>
        /// The handle is built from the type name alone, for any link type.
        /// </summary>
        protected override void InitializeInterface(string ctrlrType, Utilities.eCommType commType)
        {
            ictrl = new IPelvavel( ctrlrType, 0, 0 );
        }
        protected override bool TryUpload(string filename, string controlPath)
        {
            // UploadProgram receives the directory first and the file name second.
            return (ictrl as IPelvavel).controller.UploadProgram(controlPath, filename, true).IsSuccess;
        }

        protected override bool CheckAxisName(ref string axName, int i)
        {
            // The zero-based index goes straight to the controller, unlike the Mitsubishi
            // interrogator.
            return (ictrl as IPelvavel).controller.GetAxisName(i, ref axName);
        }

		/// <summary>
		/// A plain "pelvavel" cnctype always maps to Pelvavel_M. Other types get the mttype expanded, for
		/// example "T" becomes "MultiTasking".
		/// </summary>
		protected override string DecodeControl(ref Utilities.EventArgs.MachineSysInfo info)
		{

			string mm_tt_type = "";
			string mmtttype = info.mttype.Trim();
			if (mmtttype == "M")
			{
				mmtttype = "MachiningCenter";
			}
			else if (mmtttype == "T")
			{
				mmtttype = "MultiTasking";
			}
			if (info.cnctype == "pelvavel")
			{
				mm_tt_type = Utilities.tagControllerType.pelvavelDemo.ToString();
			}
			else
			{
				// Example: cnctype "pelvavelSmooth" with mttype "M" gives
				// "pelvavelSmoothMachiningCenter".
				mm_tt_type = info.cnctype + mmtttype;
			}
			return mm_tt_type;
		}
		/// <summary>
		/// Returns false when the axis list or the rotary-index query fails; the second case adds
		/// no entries. A successful but empty axis list returns true with nothing added. Example
		/// for a rotary axis: "C^2^Rotary^3^1^-360^360^0*0*50", meaning name, one-based position
		/// among valid axes, axis type, MazAxisNo minus 1, rotary flag, low limit, high limit and
		/// center offsets. When tableType is TiltTable the table position follows after another
		/// caret.
		/// </summary>
		protected override bool AddAxisEnableLetters(ref ArrayList vals)
        {
            bool res = false;
            List<Maz_Axis> ctrlAxes = new List<Maz_Axis>();
            res = (ictrl as IPelvavel).GetMachineControlledAxes(ref ctrlAxes);
            Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel] - AddAxisEnableLetters, ctrl Handle = {0}, GetMachineControlledAxes = {1}", ictrl.ToString(), ctrlAxes.Count);

            if (res && ctrlAxes.Count > 0)
            {
                Maz_ttpcMacType maztype;
                Maz_tableType maztableType;
                int firstRotaryAxisIndex;
                int secondRotaryAxisIndex;
                res = (ictrl as IPelvavel).GetRotaryAxisIndex(out maztype, out maztableType, out firstRotaryAxisIndex, out secondRotaryAxisIndex);
                if (!res)
                {
                    return false;
                }
                Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel] - GetRotaryAxisIndex, machineType = {0}, tableType = {1}, firstRotary={2},secondRotary={3}",
                    maztype.ToString(), maztableType.ToString(), firstRotaryAxisIndex, secondRotaryAxisIndex);

                // Counts only valid axes. It is both the key suffix and, plus one, the position
                // compared with the rotary indexes.
                int axix = 0;
                // for table-table, use default value, master, table type
                eTablePosition tablePos = eTablePosition.Upper;
                // Once set to TiltTable, tableType and tablePos persist for every later axis,
                // including non-rotary ones, so those get the position suffix too.
                eTableType tableType = eTableType.StackedTable;

                // Changes only when a rotary axis is checked, and the last value carries into the
                // entries of later axes.
                int isValidRotary = 1;
                foreach (Maz_Axis axis in ctrlAxes)
                {
                    if (axis.IsMazValid)
                    {
                        string vval = String.Empty;
                        if (axis.MazAxisType == Maz_AxisType.Wrist)
                        {
                            vval = "" + axis.PiovtDistance;
                        }
                        else if (axis.MazAxisType == Maz_AxisType.Rotary)
                        {
                            vval = String.Format("{0}*{1}*{2}", axis.CenterOffset[0], axis.CenterOffset[1], axis.CenterOffset[2]);
                            if (maztype == Maz_ttpcMacType.TableTilt || maztableType == Maz_tableType.TiltTable)
                            {
                                // table table is the default, so only do this if it is tilt table
                                
                                tableType = eTableType.TiltTable;
                                if (axix + 1 == firstRotaryAxisIndex)
                                {
                                    tablePos = eTablePosition.Upper;
                                }
                                else if (axix + 1 == secondRotaryAxisIndex)
                                {
                                    tablePos = eTablePosition.Lower;
                                }
                            }
                            // only need for turn mill, but table tilt could be combined too
                            if ((ControlType == Utilities.tagControllerType.pelvavelSmoothMachiningCenterVTC ||
                                ControlType == Utilities.tagControllerType.pelvavelSmoothMultiTasking  ||
                                ControlType == Utilities.tagControllerType.pelvavelMATRIXMultiTasking )
                                && maztype != Maz_ttpcMacType.TableTilt)
                            {
                                Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel validate milling spindle] - control type ={0}, axis type = {1}, ttpcMacType = {2}", ControlType.ToString(), axis.MazAxisType.ToString(), maztype.ToString());
                                // Becomes 1 when the controller says the axis is not a C axis on
                                // the milling spindle, or when the check throws.
                                isValidRotary = ValidateRotaryAxisOnMillingSpindle(axix) ? 1 : 0;
                            }
                            else
                            {
                                Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel validate milling spindle] - skipped axis={0} because ControlType={1}, machineType={2}",
                                    axis.MazAxisName, ControlType.ToString(), maztype.ToString());
                            }

                        }
                        // Converts the controller's one-based axis number to zero-based.
                        int axisNoIdx = axis.MazAxisNo - 1;
                        double low_limit, high_limit;
                        // The success flag is not used; on failure both limits stay 0.
                        GetLimits((short)axix, out low_limit, out high_limit);

                        string val = String.Format(
                            "{0}^{1}^{2}^{3}^{4}^{5}^{6}^{7}",
                            axis.MazAxisName, axix + 1, axis.MazAxisType, axisNoIdx,
                            isValidRotary, low_limit, high_limit, vval
                            );
                        if (tableType == eTableType.TiltTable)
                        {
                            val = val + "^" + tablePos;
                        }
                        
                        Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel] - axisLetter no={0}, val = {1}", axix, val);
                        Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel  Add axis Enable] - MazAxisName={0}", axis.MazAxisName);
                        // A "SU" axis, in any letter case, is marked disabled but still gets an
                        // axisLetter entry and uses up an index.
                        if (axis.MazAxisName.ToUpper() == "SU")
                        {
                             AddVal("axisEnable" + axix, "0", vals); //not use this axis
                        }
                        else
                        {
                             AddVal("axisEnable" + axix, "1", vals);
                        }
                        
                        AddVal("axisLetter" + axix, val, vals);

                        axix++;
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// Returns the inverse of the controller's answer. A false return from the call is only
        /// logged and keeps isValidAxis false, so the method returns true; an exception is reported
        /// through Bugout and also returns true.
        /// </summary>
        private bool ValidateRotaryAxisOnMillingSpindle(int axisno)
        {
            bool isValidAxis = false;
            try
            {
                if (!(ictrl as IPelvavel).controller.CheckCAxisOnMillingSpindle(axisno, out isValidAxis))
                {
                    Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel interrogate]CheckCAxisOnMillingSpindle return false");
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
                isValidAxis = false;
            }

            return !isValidAxis;
        }
        /// <summary>
        /// Limits start at 0.0, so callers get zeros when the call fails or throws; exceptions are
        /// reported through Bugout and never rethrown.
        /// </summary>
        private bool GetLimits(short axisno, out double low, out double high)
        {
            bool ret = false;
            low = high = 0.0;
            try
            {
                ret = (ictrl as IPelvavel).controller.GetAxisLimits(axisno, out low, out high);
                if (!ret )
                {
                    Bugout.WriteFile(DebugLevels.ProgramDebug, "[Pelvavel interrogate]CheckCAxisOnMillingSpindle return false");
                }
            }
            catch (Exception ex)
            {
                Bugout.CreateException(ex);
            }
            return ret;
        }

		protected override void AddControllerSpecificSettings(ArrayList vals, Utilities.EventArgs.MachineSysInfo sysinfo)
		{
			// Only the machine type is added; the Fanuc-only GSystemType and ShiftAxisValue keys
			// are not.
			AddVal(Utilities.eMachineSettingsItems.MachineType.ToString(), sysinfo.machineType.ToString(), vals);
		}

	}
}
