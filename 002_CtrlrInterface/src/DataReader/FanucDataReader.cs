/*
 * Serves Fanuc-style controllers that speak FOCAS. FanucControl turns a controller type and link
 * type into a concrete FOCAS handle. FanucReader supplies a FanucInterrogate, which parses the
 * type name into that enum during Connect and asks FanucControl for the handle. It also adds
 * Fanuc-specific settings, builds the control name from series and M/T type, pairs axis names with
 * parameter values, and uploads macro programs. Disconnect releases the per-thread library handle
 * and destroys the FOCAS handle.
 */
using System;
using System.Collections;
using Utilities;
using CtrlrInterface.Focas;
using System.IO;
using Utilities.LogFileOutput;

namespace CtrlrInterface.DataReader
{
    /// <summary>
    /// Maps a controller type and link type to a FOCAS or Pelvavel handle. It returns null for an
    /// unlisted pair, and Connect then fails.
    /// </summary>
    public class FanucControl
    {
        /// <summary>
        /// Only Ethernet and HSSB are handled. Any other link type returns null without a log
        /// entry, so Connect fails. Every handle is built with the argument false.
        /// </summary>
        public IMachine CreateControlHandle(tagControllerType ctlrtype, eCommType commType)
        {
            IMachine res = null;
            if (commType == eCommType.Ethernet)
            {
                switch (ctlrtype)
                {
                    case tagControllerType.fanuc15im:
                        {
                            res = new CtrlrInterface.Focas.Focas15i(false);
                        }
                        break;
		            case tagControllerType.fanuc15m_24axes:
                        res = new CtrlrInterface.Focas.Focas15_24AXES(false);
                        break;
                    case tagControllerType.fanuc0im:
                    case tagControllerType.fanuc0it:
                    case tagControllerType.fanuc16m:
                        {
                            res = new CtrlrInterface.Focas.Focas(false);
                        }
                        break;

                    case tagControllerType.fanuc16im:
                    case tagControllerType.fanuc16it:
                        {
                            res = new CtrlrInterface.Focas.Focas16(false);
                        }
                        break;

                    case tagControllerType.fanuc30im:
                    case tagControllerType.fanuc30it:
                    case tagControllerType.fanuc30iL:
                        {
                            res = new CtrlrInterface.Focas.Focas30ie(false);
                        }
                        break;
                    case tagControllerType.fanuc31it:
                        {
                            res = new CtrlrInterface.Focas.Focas31it(false);
                        }
                        break;

				    // Test types get a test handle that is also told which type it stands for.
				    case tagControllerType.fanucTest:
                    case tagControllerType.fanuc15mTest:
                        {
                            res = new CtrlrInterface.Focas.FocasTest(false, ctlrtype);
                        }
                        break;

					// The demo Pelvavel type gets its own test handle from this factory under
					// either link.
					case tagControllerType.pelvavelDemo:
						{
							res = new CtrlrInterface.Interfaces.Pelvavel.PelvavelTest(false, ctlrtype);
						}
						break;
					// Unmapped types are logged at ProgramDebug level and leave the result null.
					default:
                        Bugout.WriteFile(DebugLevels.ProgramDebug, string.Format("FanucDataReader.FanucControl.CreateControlHandle Error. The type is {0}", ctlrtype));
                        break;
                }
            }
            else if (commType == eCommType.HSSB)
            {
                switch (ctlrtype)
                {
                    case tagControllerType.fanuc15im:
                        {
                            res = new CtrlrInterface.Focas.Focas15i_HSSB(false);
                        }
                        break;
                    case tagControllerType.fanuc15m_24axes:
                        res = new CtrlrInterface.Focas.Focas15_HSSB(false);
                        break;
                    case tagControllerType.fanuc0im:
                    case tagControllerType.fanuc0it:
                    case tagControllerType.fanuc16m:
                        {
                            res = new CtrlrInterface.Focas.Focas_HSSB(false);
                        }
                        break;

                    case tagControllerType.fanuc16im:
                    case tagControllerType.fanuc16it:
                        {
                            res = new CtrlrInterface.Focas.Focas16_HSSB(false);
                        }
                        break;

                    // Under HSSB the 30i M and T, 31i T and 30i L types all share Focas30i_HSSB,
                    // while Ethernet splits them into Focas30ie and Focas31it.
                    case tagControllerType.fanuc30im:
                    case tagControllerType.fanuc30it:
                        {
                            res = new CtrlrInterface.Focas.Focas30i_HSSB(false);
                        }
                        break;

                    case tagControllerType.fanuc31it:
                        {
                            res = new CtrlrInterface.Focas.Focas30i_HSSB(false);
                        }
                        break;

                    case tagControllerType.fanuc30iL:
                        {
                            res = new CtrlrInterface.Focas.Focas30i_HSSB(false);
                        }
                        break;

					case tagControllerType.fanucTest:
                    case tagControllerType.fanuc15mTest:
                        {
                            res = new CtrlrInterface.Focas.FocasTest(false, ctlrtype);
                        }
                        break;

					case tagControllerType.pelvavelDemo:
						{
							res = new CtrlrInterface.Interfaces.Pelvavel.PelvavelTest(false, ctlrtype);
						}
						break;
				
					default:
                        Bugout.WriteFile(DebugLevels.ProgramDebug, string.Format("FanucDataReader.FanucControl.CreateControlHandle Error. The type is {0}", ctlrtype));
                        break;
                }
            }
            return res;
        }
    }
    /// <summary>
    /// Only the interrogator changes; Upload and ReadMachine come from the base, so no vendor code
    /// or password is sent.
    /// </summary>
    public class FanucReader : BaseDataReader
    {
        protected override BaseInterrogate GetInterrogate()
        {
            return new FanucInterrogate();
        }
    }

    /// <summary>
    /// ctrlrTypeString stays empty, so the prefix check accepts any name; the name is validated by
    /// Enum.Parse in InitializeInterface instead.
    /// </summary>
    public class FanucInterrogate : BaseInterrogate
    {
        public FanucInterrogate()
        {
        }

        protected override void InitializeInterface(string ctrlrType, Utilities.eCommType commType)
        {
            FanucControl fc = new FanucControl();
            // Enum.Parse is case-sensitive and throws for a name that is not a tagControllerType
            // member, and that exception leaves Connect. Example: "fanuc16it" over Ethernet yields
            // a Focas16 handle.
            Utilities.tagControllerType ctrltype = (Utilities.tagControllerType)Enum.Parse(typeof(Utilities.tagControllerType), ctrlrType);
            ictrl = fc.CreateControlHandle(ctrltype, commType);
        }

        /// <summary>
        /// The handle must be a FocasInterface. The per-thread library handle is released before
        /// Destroy, and ictrl is cleared so the handle is not reused. With no handle this returns
        /// false, which leaves the session marked connected.
        /// </summary>
        protected override bool TryDisconnect()
        {
            bool res = false;

            if (ictrl != null)
            {
                (ictrl as FocasInterface).ReleaseCtrlrLibHandleForCurrentThread();
                res = (ictrl as FocasInterface).Destroy();
                ictrl = null;
            }

            return res;
        }

        /// <summary>
        /// Fanuc-only keys, appended after the common settings.
        /// </summary>
        protected override void AddControllerSpecificSettings(ArrayList vals, Utilities.EventArgs.MachineSysInfo sysinfo)
        {
            AddVal("GSystemType", sysinfo.gSystemType.ToString(), vals);
            AddVal("ShiftAxisValue", sysinfo.shiftAxisValue.ToString(), vals);
            AddVal(Utilities.eMachineSettingsItems.MachineType.ToString(), sysinfo.machineType.ToString(), vals);
        }

        /// <summary>
        /// The handle must be a FocasInterface. Example: "C:\macros\O9000.nc" is sent as directory
        /// "C:\macros" and file "O9000.nc". SelectMonitorMacro runs whether or not the upload
        /// succeeded.
        /// </summary>
        protected override bool TryUpload(string filename, string controlPath)
        {
            FocasInterface ctrlr = ictrl as FocasInterface;
            bool res = ctrlr.UploadMacroProgram(Path.GetDirectoryName(filename), Path.GetFileName(filename), controlPath, true).IsSuccess;

            ctrlr.SelectMonitorMacro();
            return res;
        }

		/// <summary>
		/// Example: cnctype "16", is_iSeries true and mttype " MM" give "16im". Types other than M,
		/// MM, T and TT are appended trimmed but otherwise unchanged.
		/// </summary>
		protected override string DecodeControl(ref Utilities.EventArgs.MachineSysInfo info)
        {
            string mmtttype = info.mttype.Trim();
            if(mmtttype == "M" || mmtttype == "MM")
            {
                mmtttype = "m";
            }
            else if(mmtttype == "T" || mmtttype == "TT")
            {
                mmtttype = "t";
            }
            return info.cnctype + (info.is_iSeries? "i":"") + mmtttype;
        }

        /// <summary>
        /// GetAxisMap fills the axis count and names, using a 32-slot name buffer.
        /// ReadParameter(1006) fills one integer per axis, and its result is not checked. Each axis
        /// is listed as "name-value"; for example, name "X" with value 0 gives axisLetter0="X-0".
        /// Nothing is added when GetAxisMap fails.
        /// </summary>
        protected override bool AddAxisEnableLetters(ref ArrayList vals)
        {
            bool res = false;

            short max_axis = 0;
            string[] axis_name = new string[32];
            res = (ictrl as FocasInterface).GetAxisMap(ref max_axis, ref axis_name);
            int[] no = new int[max_axis];
            (ictrl as FocasInterface).ReadParameter(1006, ref no);

            if (res)
            {
                for (short i = 0; i < max_axis; i++)
                {
                    AddVal("axisEnable" + i, "1", vals);
                    string val = string.Format("{0}-{1}", axis_name[i], no[i]);
                    AddVal("axisLetter" + i, val, vals);
                }
            }

            return res;
        }
    }
}
