/*
 * Connects to an NTIF controller and maps the BaseMachine contract onto it: position, offset, tool
 * and status reads, plus commands to a monitor routine on the control that are sent as runs of
 * macro variables. Axis values come back in machine units and are converted to millimetres with
 * UnitsToMM; values being written go through MMToUnits first. Each monitor command puts a state
 * code in the variable at the interactive base plus 7, and its operands go in the variables that
 * follow. Position reads and the DRO queue share gMutex, and remaining-distance reads share one
 * static lock. A second session handle opens lazily for monitor variables and uploads, and
 * DisconnectMonitor closes it. GetMachineSettings must run before offset work, because it sets the
 * tool memory type and the count of extended work offsets that later calls use.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Threading;
using Utilities.Kinematics;
using Utilities;
using Utilities;
using Utilities.EventArgs;
using Utilities.MachineObject;
using Utilities.LogFileOutput;
using CtrlrInterface.Interfaces.Controller;
using SupportInterface = Utilities.SupportInterface;
using Settings = Utilities.Settings;

namespace CtrlrInterface.Interfaces.Pelvavel
{
	public class IPelvavel : BaseMachine
	{
		/// <summary>
		/// Controller type that means "take the type from the machine definition".
		/// </summary>
		public static readonly tagControllerType MAZATROL_AUTO_DETECT = tagControllerType.pelvavel;
		/// <summary>
		/// Partner E1/E2 controls connect with the process name and a password.
		/// </summary>
		public static readonly tagControllerType MAZATROL_PARTNER_E1 = tagControllerType.pelvavelPartnerE1;
		public static readonly tagControllerType MAZATROL_PARTNER_E2 = tagControllerType.pelvavelPartnerE2;
		/// <summary>
		/// Tolerance for comparing axis values.
		/// </summary>
		private const double DOUBLE_TOLERANCE = 0.0001;

		/// <summary>
		/// Static, so remaining-distance reads are serialized across every instance of this class,
		/// not only within one object.
		/// </summary>
		private static readonly object _lockReadRemainDist = new object();
		/// <summary>
		/// Handle of the second controller session used by the monitor-variable, monitor-write and
		/// upload calls; 0 means that session is not open, and the next such call opens it.
		/// </summary>
		private ushort hNCCollectPelvavelApi = 0;
		/// <summary>
		/// Count of extended work offsets. GetMachineSettings and SetNumberOfExtendedWorkoffset set
		/// it, and UpdateWorkOffset reads it to choose the base address of extended offsets.
		/// </summary>
		private int m_numofExtWorkoffset = 0;


		/// <summary>
		/// Passed by reference to the controller in AddErrorReportHandle, so the controller raises
		/// or attaches to this same event field.
		/// </summary>
		public event EventHandler hPelvavelErrorReport;

		/// <summary>
		/// Creates the NTIF controller from the two variable bases, sets the default endpoint and
		/// port 50000, and caches the controller's tool entry count as the tool maximum reported by
		/// GetMachineSettings.
		/// </summary>
		public IPelvavel(ushort varBase, ushort settingsBase)
			: base()
		{
			this.m_ctrlr = new NTIF(varBase, settingsBase);
			this.m_ipaddr = "172.21.252.164";
			this.m_iport = 50000;
			m_toolMaxNumber = m_ctrlr.GetToolEntryCount();
		}

		/// <summary>
		/// A null or empty string selects auto-detect, which Connect resolves later from the
		/// machine definition. Any other string must be an exact tagControllerType name, because
		/// Enum.Parse throws ArgumentException on an unknown name.
		/// </summary>
		public IPelvavel(string ctrlrString, ushort varBase, ushort settingsBase)
			: this(varBase, settingsBase)
		{
			m_ctrlrType = String.IsNullOrEmpty(ctrlrString) ? IPelvavel.MAZATROL_AUTO_DETECT : (tagControllerType)Enum.Parse(typeof(tagControllerType), ctrlrString);
		}

		public void AddErrorReportHandle()
		{
			this.controller.SetErrorReportHandler(ref hPelvavelErrorReport);
		}

		public NTIF controller
		{
			get
			{
				return this.m_ctrlr as NTIF;
			}
		}


		/// <summary>
		/// Resolves the auto-detect type from the machine definition first, so the partner check
		/// below compares the real type. The two partner types log in with the upper-cased process
		/// name and the stored password. Every other case uses the plain session call, and so does
		/// any case with no machine definition, whatever the type.
		/// </summary>
		protected override bool Connect()
		{
			MachineDef mcDef = MachineAPI.MachineDef;
			if (m_ctrlrType == IPelvavel.MAZATROL_AUTO_DETECT && mcDef != null)
			{
				m_ctrlrType = mcDef.CtrlrType;
			}

			if (mcDef != null)
			{
				if (m_ctrlrType == IPelvavel.MAZATROL_PARTNER_E1 || m_ctrlrType == IPelvavel.MAZATROL_PARTNER_E2)
				{
					Process P = Process.GetCurrentProcess();
					m_appName = P.ProcessName.ToUpper();
					Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Connect_s to Pelvavel controller. username:{0}", m_appName);
					return this.controller.Connect_s(m_ipaddr, (int)m_iport, m_vendorCode, m_appName, m_userPwd);
				}
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Connect_sp to Pelvavel controller. ");
			return this.controller.Connect_sp(m_ipaddr, (int)m_iport, m_vendorCode);
		}


		/// <summary>
		/// The connected flag is cleared only when the controller reports success, so after a
		/// failed disconnect this object still counts as connected.
		/// </summary>
		public override bool Disconnect()
		{
			bool bSuccess = controller.Disconnect();
			if (bSuccess)
				m_bConnected = false;
			return bSuccess;
		}

		/// <summary>
		/// Fails without asking the controller when no session is connected.
		/// </summary>
		public override bool GetCurrentTool(ref int pocketNumber)
		{
			if (!m_bConnected) 
				return false;
			else
				return m_ctrlr.GetCurrentTool(ref pocketNumber);
		}


		public override bool InitMacroVariables(short start, short end, double dval)
		{
			return controller.WriteMacroVariableDbl(start, end, dval);
		}

		public override bool GetPosition(ref MachineAxes axes)
		{
			return ReadPosition(ref axes);
		}

		/// <summary>
		/// Reads through a kinematics axes object created with 0 in every slot, then copies it back
		/// into the flat MachineAxes. On failure the caller's axes are left untouched.
		/// </summary>
		public override bool ReadPosition(ref MachineAxes axes)
		{
			KinematicsMachineAxes kmAxes = CreateKinematicsMachineAxes(0);
			if (ReadPosition(kmAxes))
			{
				axes = kmAxes.ToMachineAxes();
				return true;
			}
			return false;
		}

		public override bool GetPosition(KinematicsMachineAxes axes)
		{
			return ReadPosition(axes);
		}

		/// <summary>
		/// Reads only the axes whose indexes the object carries. It stores the values on success
		/// and then converts the object to millimetres either way, so on failure the existing
		/// values are scaled.
		/// </summary>
		public override bool ReadPosition(KinematicsMachineAxes axes)
		{
 			if (axes == null)
 			{
                return false;
			}

            short[] refArray = axes.GetAxisIndexes();
 			double[]	dists = new double[refArray.Length];

			bool bRet = ((this.m_ctrlr as NTIF).ReadPosition(refArray, dists));
			if (bRet)
				axes.SetValue(refArray, dists);

			UnitsToMM(axes);
			return bRet;
		}
		
		public override bool GetCounters( ref MachineAxes axes )
		{
			return ReadPosition( ref axes );
		}


		/// <summary>
		/// Only the last output array, the remaining distance, is kept; the same scratch array
		/// fills the other three position slots of the read.
		/// </summary>
		public override bool ReadRemainDistance(ref MachineAxes axes)
		{
            double[] dists = new double[(int)MachineAxesEnum.max_axis];
            double[] tmp = new double[(int)MachineAxesEnum.max_axis];

			bool bRet = ((this.m_ctrlr as NTIF).ReadPosition(m_axesMap, tmp, tmp, tmp, dists));
			if (bRet)
			{
				axes = new MachineAxes(dists);
			}
			UnitsToMM(ref axes);
			return bRet;
		}

		/// <summary>
		/// The arrays are sized from the caller's axis indexes, but the read and the store use the
		/// class axis map.
		/// </summary>
		public override bool ReadRemainDistance(KinematicsMachineAxes axes)
		{
			bool bRet = false;
			if (axes == null)
			{
				return false;
			}
			lock (_lockReadRemainDist)
			{
                int ArrLen = axes.GetAxisIndexes().Length;
				double[] dists = new double[ArrLen];
                double[] tmp = new double[ArrLen];
				// The lock keeps the reads going one at a time.
				{
					bRet = ((this.m_ctrlr as NTIF).ReadPosition(this.m_axesMap, tmp, tmp, tmp, dists));
					if (bRet)
					{
						axes.SetValue(this.m_axesMap, dists);
					}
					UnitsToMM(axes);

					// This wakes any thread waiting on the lock.
					Monitor.PulseAll(_lockReadRemainDist);
				}
			}
			return bRet;
		}

		/// <summary>
		/// gMutex covers only the controller read, so the DRO thread cannot run its own read in the
		/// middle of it; the building and conversion of the result happen outside the mutex.
		/// </summary>
		public override bool GetAllPositions(ref MachineAxes curpos, ref MachineAxes macpos,
											 ref MachineAxes buffer, ref MachineAxes remain)
		{
            double[] dists = new double[(int)MachineAxesEnum.max_axis];
            double[] tmps = new double[(int)MachineAxesEnum.max_axis];
            double[] tmpb = new double[(int)MachineAxesEnum.max_axis];
            double[] tmpr = new double[(int)MachineAxesEnum.max_axis];

			gMutex.WaitOne();
			bool bRet = (this.m_ctrlr as NTIF).ReadPosition(m_axesMap, dists, tmps, tmpb, tmpr);
			gMutex.ReleaseMutex();
			if (bRet)
			{
				curpos = new MachineAxes(dists);
				macpos = new MachineAxes(tmps);
				buffer = new MachineAxes(tmpb);
				remain = new MachineAxes(tmpr);
			}
			UnitsToMM(ref curpos);
			UnitsToMM(ref macpos);
			UnitsToMM(ref buffer);
			UnitsToMM(ref remain);
			return bRet;
		}

		/// <summary>
		/// All four objects must be non-null, and all four are indexed by the current-position
		/// object's axis indexes, so they should describe the same axes.
		/// </summary>
		public override bool GetAllPositions(   KinematicsMachineAxes curpos, 
                                                KinematicsMachineAxes macPos, 
                                                KinematicsMachineAxes buffer, 
                                                KinematicsMachineAxes remain)
		{
			if(curpos == null || macPos == null || buffer == null || remain == null)
			{
				return false;
			}
            short[] machaxesindex = curpos.GetAxisIndexes();
            int ArrLen = machaxesindex.Length;
            double[] dists = new double[ArrLen];
            double[] tmps = new double[ArrLen];
            double[] tmpb = new double[ArrLen];
            double[] tmpr = new double[ArrLen];

			gMutex.WaitOne();
			bool bRet = ((this.m_ctrlr as NTIF).ReadPosition(machaxesindex, dists, tmps, tmpb, tmpr));
			gMutex.ReleaseMutex();
			if (bRet)
			{
				curpos.SetValue(machaxesindex, dists);
				macPos.SetValue(machaxesindex, tmps);
				buffer.SetValue(machaxesindex, tmpb);
				remain.SetValue(machaxesindex, tmpr);
			}
			UnitsToMM(curpos);
			UnitsToMM(macPos);
			UnitsToMM(buffer);
			UnitsToMM(remain);
			return bRet;
		}

		/// <summary>
		/// Only two table types are handled; any other type returns false without reading. The EIA
		/// path reads from the memory type that GetMachineSettings stored, and both paths convert
		/// the returned data to millimetres.
		/// </summary>
		public override bool GetToolOffset(eToolTableType tableType, ref SupportInterface.ToolOffsetData tofsData)
		{
			bool bRet = false;

			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel GetToolOffset, Table type: {0}, Memory type: {1}, Offset number: {2}", tableType.ToString(), m_memoryType.ToString(), tofsData.toolOffsetNumber);
			if (tableType == eToolTableType.EIAToolOffset)
			{
				bRet = this.m_ctrlr.GetToolOffset(m_memoryType, ref tofsData);
				UnitsToMM(ref tofsData);
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "PelvavelInterface GetToolOffset, retval is : {0},Memory type: {1},ctrl:{2}", bRet, m_memoryType, m_ctrlr);
			}
			else if (tableType == eToolTableType.MazatrolToolData)
			{
				bRet = controller.GetToolList(ref tofsData);
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "PelvavelInterface GetToolOffset, MazatrolToolData retval is : {0}, offset number: {1},ctrl:{2}", bRet, tofsData.toolOffsetNumber, controller);
				UnitsToMM(ref tofsData);
			}

			return bRet;
		}

		/// <summary>
		/// The value is converted from millimetres to machine units before it is logged or sent.
		/// The tool-data path requires the object to be the tool-data subtype and writes to its
		/// active item's entry number, with the turret index narrowed to short.
		/// </summary>
		public override bool SetToolOffset(eToolTableType tableType, ToolOffsetType toolOffsetType, SupportInterface.ToolOffsetData tofsData)
		{
			bool bRet = false;

			double dVal = tofsData.Value;
			MMToUnits(ref dVal);
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel SetToolOffset, Table type: {0}, Memory type: {1}, Offset number: {2}, Target update Type: {3}, Target value: {4}, Turret: {5}", tableType.ToString(), m_memoryType.ToString(), tofsData.toolOffsetNumber, toolOffsetType.ToString(),dVal,tofsData.PelvavelTurretIndex);
			if (tableType == eToolTableType.EIAToolOffset)
			{
				bRet = ((m_ctrlr) as IToolOffsets).SetToolOffset(m_memoryType, tofsData.toolOffsetNumber, toolOffsetType, dVal, tofsData.PelvavelTurretIndex);
			}
			else if (tableType == eToolTableType.MazatrolToolData)
			{
				SupportInterface.MazatrolToolData td = (SupportInterface.MazatrolToolData)tofsData;
				SupportInterface.MazatrolToolDataItem di = td.ActiveDataItem;

				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel SetToolOffset MazatrolToolData tofsData is :{0}", dVal);
				bRet = controller.SetToolData(td.toolOffsetNumber, di.ToolEntryNumber, toolOffsetType, dVal, (short)td.PelvavelTurretIndex);
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel SetToolOffset, Target Update value: {0}, retval = {1}", dVal, bRet);
			return bRet;
		}
		
		/// <summary>
		/// Always reports 32 tools and returns their numbers as strings "1" to "32", whatever the
		/// controller holds.
		/// </summary>
		public override R<List<string>> GetToolSummary(ref int toolNumber)
		{
			toolNumber = 32;
			List<string> toolsummary = new List<string>();
			for ( int idx = 1; idx <= toolNumber; idx ++ )
			{
				toolsummary.Add(idx.ToString());
			}
			return ( R.Success(toolsummary) );
		}

		/// <summary>
		/// Returns false when not connected. Traced through the branches, a failed program check
		/// with an application running gives true, and a passed check with no application gives
		/// false, so the result always equals IsApplicationRunning; the program check only adds log
		/// lines.
		/// </summary>
		public override bool isSlaveMonitorRunning()
		{
			if ( !m_bConnected )
				return false;
			bool bRet = true;

			int iStatusNumber = 0;
			if (controller.GetRunningProgram(out iStatusNumber))
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Pelvavel Running Program Number is {0}", (double)iStatusNumber);
				if (!isSlaveApplicationRunning(iStatusNumber))
				{
					Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<Pelvavel>Slave monitor program is not current main program");
					bRet = false;	// This check will only succeed if the program is called through our
									// DCM monitor program execution process in EDUP (for Okuma and Fanuc machines).
				}
			}
			else
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<GetRunningProgram> --- Failed, program number is {0}", (double)iStatusNumber);
				    bRet = false;
			}

			bool bResult = controller.IsApplicationRunning();

			if (!bRet)
			{
				if (bResult) 
				bRet = true;	// Will now allow control to continue when we are running any application on EDUP (i.e. written with NCCollect).
								// This is because with MUP, we cannot control loading of the DCM monitor programs.
			}
			else
			{	
				if (!bResult)
				bRet = false;	// Returns false if there are no applications running.
								// Without this, MUP would be able to detect the DCM monitor program and think that is what is running
								// on the EDUP. Now it will check to see if the DCM monitor program is running indirectly (not as a main program).
			}

			return bRet;
		}

		/// <summary>
		/// Clears the slave program, then zeroes the interactive variables from base+6 to base+23,
		/// which covers the state code at +7, the operand slots and the probe-done flag at +22.
		/// </summary>
		public override bool ResetMonitorProgram()
		{
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<ResetMonitorProgram> initializes the variables for Pelvavel.");
			CleanSlaveProgram();
			return InitMacroVariables((short) (m_InteractiveVariablesBase + 6), 
									  (short) (m_InteractiveVariablesBase + 23), 
									  0.0);
		}

		public override bool LoadMonitorProgram()
		{
			return false;
		}

		/// <summary>
		/// Fails in slave mode or when disconnected. The last move and measure speeds are set to
		/// -100; selection is fixed at 1, so the reset line is always logged before ExitMonitor.
		/// </summary>
		public override bool ResetCnc()
		{
			if (!m_bConnected || m_slaveMode)
				return false;
			int selection = 1;
			m_lastMoveSpeed = -100;
			m_lastMeasureSpeed = -100;
			if (selection != 0)
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Cnc is reset.");
			}
			return ExitMonitor();
		}

		public override void DoDRO()
		{
			DROLoop();
		}

		/// <summary>
		/// Runs until the application stops, sampling positions about every 750 ms.
		/// </summary>
		protected override void DROLoop()
		{
			while (NCGUtility.ApplicationRunning)
			{
				UpdateDroFifo();

				Thread.Sleep(750);	//	TIMING_FIX (right balance. do not put too long)
			}
		}

		/// <summary>
		/// A sample is queued only when the read succeeded and no probe trigger is active. It is
		/// pushed at the front and the back is trimmed, so the queue keeps the 25 newest samples
		/// under gMutex.
		/// </summary>
		protected override bool UpdateDroFifo()
		{
			bool bSuccess = false;

			DroNProbe	values = new DroNProbe();

			MachineAxes axes = new MachineAxes();
			bSuccess = ReadPosition(ref axes);
			if (bSuccess) 
			{
				axes.CopyTo(ref values.axes);
			};

			if ( bSuccess )
			{
				if ( m_ProbeTriggerStatus == 0 )
				{
					gMutex.WaitOne();
					m_DroPoints.Push_front(values);
					while ( m_DroPoints.Count > 25 )
					m_DroPoints.Pop_back();
					gMutex.ReleaseMutex();
				}		
			}

			return bSuccess;
		}

		/// <summary>
		/// Writes the hit count and the range check into persisted settings +20 and +21 as one
		/// two-variable run.
		/// </summary>
		public override void SetProbing(uint numHits, double rangeCheck)
		{
			if ( !m_bConnected ) 
			return;

            double[] Val = new double[2];
            Val[0] = System.Convert.ToDouble((double)numHits);
            Val[1] = rangeCheck;
            controller.WriteMacroVariableDbl((short)(m_PersistedSettingsBase + 20), (short)(m_PersistedSettingsBase + 21), Val);
		}


		/// <summary>
		/// State code at +7 and the angle at +8.
		/// </summary>
		protected override bool WriteProbeRotationValues(double angle)
		{
			double[] Val = new double[2];
			Val[0] = System.Convert.ToDouble((short)(int)MachineStates.RotatePart);
			Val[1] = angle;
			return controller.WriteMacroVariableDbl((short) (m_InteractiveVariablesBase + 7), 
											 		(short) (m_InteractiveVariablesBase + 8), Val);

		}


		/// <summary>
		/// The signature takes P before M, but the layout is the state code at +7, MX, MY and MZ at
		/// +8 to +10, then PX, PY and PZ at +11 to +13.
		/// </summary>
		protected override bool WritePrehitMeasureValues(double PX, double PY, double PZ, 
							 			   double MX, double MY, double MZ)
		{
			if (!m_bConnected) 
				return false;

			double[] Val = new double[7];
			Val[0] = System.Convert.ToDouble((short)(int)MachineStates.PreMeasurePart);
			Val[1] = MX;
			Val[2] = MY;
			Val[3] = MZ;
			Val[4] = PX;
			Val[5] = PY;
			Val[6] = PZ;

			return controller.WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 7), 
									  		 		(short)(m_InteractiveVariablesBase + 13), Val);  
		}
		
		/// <summary>
		/// Same seven-variable layout as the prehit write, with the search state code at +7.
		/// </summary>
		protected override bool WriteSearchMeasureValues(double PX, double PY, double PZ, 
							 			   double MX, double MY, double MZ)
		{
			if (!m_bConnected) 
				return false;

			double[] Val = new double[7];
			Val[0] = System.Convert.ToDouble((short)(int)MachineStates.LaserSearch);
			Val[1] = MX;
			Val[2] = MY;
			Val[3] = MZ;
			Val[4] = PX;
			Val[5] = PY;
			Val[6] = PZ;

			return controller.WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 7), 
									  		 		(short)(m_InteractiveVariablesBase + 13), Val);  
		}
			

		/// <summary>
		/// State code at +7, with x, y and z at +8 to +10; the move and axis writes below use the
		/// same four-variable layout.
		/// </summary>
		protected override bool WriteMeasureValues(double x, double y, double z)
		{
			if (!m_bConnected) 
				return false;

			double[] Val = new double[4];
			Val[0] = System.Convert.ToDouble((short)(int)MachineStates.MeasureX);
			Val[1] = x;
			Val[2] = y;
			Val[3] = z;

			return controller.WriteMacroVariableDbl(  (short) (m_InteractiveVariablesBase + 7), 
										  			  (short) (m_InteractiveVariablesBase + 10), Val);
		}

		protected override bool WriteMoveValues(double x, double y, double z)
		{
			if (!m_bConnected) 
				return false;

			double[] Val = new double[4];
			Val[0] = System.Convert.ToDouble((short)(int)MachineStates.MoveXYZ);
			Val[1] = x;
			Val[2] = y;
			Val[3] = z;

			return controller.WriteMacroVariableDbl(  (short) (m_InteractiveVariablesBase + 7), 
										  			  (short) (m_InteractiveVariablesBase + 10), Val);
		}

		protected override bool WriteAxisValues(double x, double y, double z)
		{
			if (!m_bConnected) 
				return false;

			double[] Val = new double[4];
			Val[0] = System.Convert.ToDouble((short)(int)MachineStates.AxisXYZ);
			Val[1] = x;
			Val[2] = y;
			Val[3] = z;

			return controller.WriteMacroVariableDbl(  (short) (m_InteractiveVariablesBase + 7), 
										  			  (short) (m_InteractiveVariablesBase + 10), Val);
		}



		/// <summary>
		/// The two operands go to +8 and +9 first, and the state code at +7 is written only if that
		/// succeeded, so the routine never sees the command without its operands.
		/// </summary>
		protected override bool WriteSetActiveWorkOffsetValues(double rvg, double rvp)
		{
			double[] Val = new double[2];
			Val[0] = rvg;
			Val[1] = rvp;

			bool returnVal =	controller.WriteMacroVariableDbl(   (short) (m_InteractiveVariablesBase + 8), 
																		   (short) (m_InteractiveVariablesBase + 9), Val);
			if (returnVal)
				returnVal = WriteMacroVariable((short)(m_InteractiveVariablesBase + 7),
											   (double)MachineStates.SetWorkOffset);//This is where trigger is set.

			return returnVal;
		}


/// <summary>
/// Entries must be KeyValuePair&lt;int, double&gt; with keys rising by one each. For example, keys
/// 1000, 1001 and 1002 are written as one run 1000 to 1002, while 1000 followed by 1002 returns
/// false before anything is written. An empty list returns false.
/// </summary>
public override bool WriteMacroVariableBlock(System.Collections.ArrayList varList)
{
	bool writeSuccess = false;
	int startMac = 0;
	int endMac = 0;
	double[] vals = new double[varList.Count];

	if (varList.Count > 0)
	{
		startMac = ((KeyValuePair <int, double>)varList[0]).Key;
		endMac = ((KeyValuePair <int, double>)varList[vals.Length - 1]).Key;
		for (int i = 0; i < varList.Count; i++)
		{
			KeyValuePair<int, double> element = (KeyValuePair <int, double>)varList[i];
			vals[i] = element.Value;
			// If reach this piece of the code, then the variable list may have
			// some variable number missing (i.e VAR:1000, VAR:1002...)

			if (i > 0)
			{
				KeyValuePair<int, double> prevElement = (KeyValuePair<int, double>)varList[i - 1];
				if (element.Key != prevElement.Key + 1)
				{
					return false;
				}
			}
		}
		writeSuccess = controller.WriteMacroVariableDbl((short) startMac, (short) endMac, vals);

	}
	return writeSuccess;
}

		protected override bool WriteMacroVariableDbl(short macNumber, double dval)
		{
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[PelvavelInterface] WriteMacroVariableDbl - macNumber: {0}, dval: {1}", macNumber, dval);
			return controller.WriteMacroVariableDbl(macNumber, dval);
		}

		/// <summary>
		/// The caller's array must hold endAddress - startAddress + 1 values; both addresses are
		/// narrowed to short.
		/// </summary>
		public override bool ReadMacroVariableBlock(int startAddress, int endAddress, ref double[] values)
		{
			return controller.ReadMacroVariableDbl((short) startAddress, (short) endAddress, values);
		}
		
		public override bool ReadMacroVariableSingle(int startAddress, ref double value)
		{
			bool bret = controller.ReadMacroVariableDbl((short) startAddress, ref value);
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[PelvavelInterface] ReadMacroVariableSingle - macNumber: {0}, dval: {1} ret={2}", startAddress, value,bret);
			return bret;
		}

		/// <summary>
		/// Builds an object with 0 in every slot and copies it back only on success.
		/// </summary>
		public override bool GetWorkOffsetZero( ref MachineAxes axes )
		{
			KinematicsMachineAxes kaxes = CreateKinematicsMachineAxes(0.0);
			if (GetWorkOffsetZero(kaxes))
			{
				axes = kaxes.ToMachineAxes();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the offset registered under id -1 with the extended flag off. The log line reads
		/// entries 0 to 2, so the object must carry at least three axis indexes. The values are
		/// converted to millimetres even when the read failed.
		/// </summary>
		public override bool GetWorkOffsetZero(KinematicsMachineAxes axes)
		{
			bool bget = false;
			if (axes == null)
			{
				return false;
			}
            short[] machaxesindex = axes.GetAxisIndexes();
            double[] currworkoffset = new double[machaxesindex.Length];
			short offsetID = -1;
			bget = this.m_ctrlr.GetWorkOffset(machaxesindex, offsetID, false, currworkoffset);
			if (bget)
			{
				axes.SetValue(machaxesindex, currworkoffset);
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Workpiece Offset Zero: {0} {1} {2}", currworkoffset[0], currworkoffset[1], currworkoffset[2]);
			UnitsToMM(axes);
			return bget;
		}

		public override bool GetWorkOffset( string gcode, ref MachineAxes axes )
		{
			KinematicsMachineAxes kaxes = CreateKinematicsMachineAxes( 0 );
			if ( GetWorkOffset( gcode, kaxes ) )
			{
				axes = kaxes.ToMachineAxes();
				return true;
			}
			return false;
		}

		/// <summary>
		/// A machine work-offset query returns true without touching the axes, so the ref overload,
		/// which starts from zeros, reports all zeros. Any other code must decode through
		/// GetOffsetNumber into an index and an extended flag before the read.
		/// </summary>
		public override bool GetWorkOffset( string gcode, KinematicsMachineAxes axes )
		{
			if ( !m_bConnected || axes == null )
			{
				return false;
			}
			bool bget = false;

			bool isExtended = false;
			short idx = 0;
			
			if ( CheckIsMachineWorkOffsetQuery( gcode ))
			{
				Bugout.WriteFile( DebugLevels.CtrlrInterfaceLevel1, string.Format("All 0 value returned for machine work offset Query"));
				return true;
			}
			if ( !GetOffsetNumber( gcode, ref isExtended, ref idx ) )
			{
				Bugout.WriteFile( DebugLevels.CtrlrInterfaceLevel1, "Offset decode failed:offset is " + gcode );
				return false;
			}
			
            short[] machaxesindex = axes.GetAxisIndexes();
            double[] currworkoffset = new double[machaxesindex.Length];
			bget = this.m_ctrlr.GetWorkOffset( machaxesindex, idx, isExtended, currworkoffset);
			if ( bget )
			{
				axes.SetValue( machaxesindex, currworkoffset);
			}
            Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "GetWorkOffset {0} ret {1} WorkOffset {2} {3} {4}", gcode, bget, currworkoffset[0], currworkoffset[1], currworkoffset[2]);
			UnitsToMM(axes);
			return bget;
		}

		
		/// <summary>
		/// Decodes the offset code, subtracts the zero offset from every axis X to C that has a
		/// value, and marks unusable axes with 0 in the validity copy of the axis map. It converts
		/// to machine units and returns true whenever decoding succeeded, even if the zero read
		/// failed.
		/// </summary>
		private bool CalcWorkoffset( string gcode, ref MachineAxes axes, out bool isExt, out short idx, out short[] isValid  )
		{
			isExt = false;
			idx = 0;
			isValid = new short[m_axesMap.Length];
			m_axesMap.CopyTo(isValid, 0);

			if ( !GetOffsetNumber( gcode, ref isExt, ref idx ) )
			{
				return false;
			}

			MachineAxes zeroOffsets = new MachineAxes( );
			if (GetWorkOffsetZero(ref zeroOffsets))
			{
				for (int i = (int) MachineAxesEnum.X; i <= (int) MachineAxesEnum.C; i++)
				{
					double axesval = 0;
					if (axes.GetAxis(i, ref axesval))
					{
						double zeroval = 0;
						zeroOffsets.GetAxis(i, ref zeroval);
						axesval = axesval - zeroval;
						axes.SetAxis(i, axesval);
					}
				}
			}
			// FROM HERE APPLIES TO ANY MACHINE

			// Make an axes validity array to select the right machine variables to modify
			for (int i = (int) MachineAxesEnum.X; i <= (int) MachineAxesEnum.C; i++)
			{
				// If the system axes index is 0, the axes cannot be found
				// If the passed in value is this invalid flag, that axis has no measured value
				if (m_axesMap[i] <= 0 ||
					axes.All[i] == (double) MachineAxes.UNINIT)
					isValid[i] = 0;
			}
	
			// Convert buffer values to machine units
			MMToUnits(ref axes);

				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<Pelvavel Interface> Set work offset - target XYZ values {0}", axes.XYZ);
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<Pelvavel Interface> Set work offset - target ABC values {0}", axes.ABC);

			return true;
		}

		/// <summary>
		/// The validity array starts as a copy of the axis indexes. An entry becomes -1 when its
		/// control index is negative or its value is within 0.0001 of UNINIT. Every other axis has
		/// its zero offset subtracted when that offset was read and describes the same axis. The
		/// result is the zero-read result, so a failed zero read stops the caller after the offset
		/// has decoded.
		/// </summary>
		private bool CalcWorkoffset( string gCode, KinematicsMachineAxes axes, out bool isExt, out short idx, out short[] isValid   )
		{
			isExt = false;
			idx = 0;
			int arrLen = axes.Length;	 //Gets how many axes are in the axes object?
			isValid = new short[arrLen]; //find out how many axes ar ein the edited axes
			axes.GetAxisIndexes().CopyTo(isValid, 0); //copies the axes from the save values into the edited ones

			if ( !GetOffsetNumber( gCode, ref isExt, ref idx ) )
			{
				return false;
			}

			// FROM HERE APPLIES TO ANY MACHINE
			KinematicsMachineAxes zeroOffsets = CreateKinematicsMachineAxes( 0 );
			bool ret = GetWorkOffsetZero(zeroOffsets);
			for(int i=0; i<arrLen; ++i)
			{
                AxesItem item = axes.AxesItems[i];
				AxesItem zerovalueitem = zeroOffsets.AxesItems[i];

				// Make an axes validity array to select the right machine variables to modify
				// If the axes index less than 0, the axes cannot be found
				// If the passed in value is this invalid flag, that axis has no measured value
                if ((item.Axis.ControlAxisIndex < 0) || Math.Abs(item.Value - MachineAxes.UNINIT) < DOUBLE_TOLERANCE)
				{
					isValid[i] = -1;
				}
				else
				{
					if ( ret && item.Axis.Equals(zerovalueitem.Axis))
					{
						item.Value -= zerovalueitem.Value;
					}
				}
			}
	
			// Convert buffer values to machine units
			MMToUnits(axes);
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "<Pelvavel Interface> Set work offset - {0}", axes.DisplayString);
		return ret;

		}
		
		/// <summary>
		/// Replaced by GetMachineSettings with the controller's own count.
		/// </summary>
		protected override void SetNumberOfExtendedWorkoffset(int numOfext)	
		{
			m_numofExtWorkoffset = numOfext;
		}


		/// <summary>
		/// Writes a work offset through the monitor routine instead of setting it directly. The
		/// axes start at UNINIT so that only supplied values count, and CalcWorkoffset subtracts
		/// the zero offset and marks unusable axes with -1. Up to five address and value pairs are
		/// then written, with the command code last.
		/// </summary>
		public override bool UpdateWorkOffset(string gCode, MachineAxes axes)
		{
     		if (controller == null)
				return false;

			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel] - Update work offset Beginning.");
			KinematicsMachineAxes kaxes = CreateKinematicsMachineAxes( MachineAxes.UNINIT);
			kaxes.SetValue( axes );
			bool bget, ret;
			short idx;
			short[] machaxesindex = new short[kaxes.Length];
			
			// Note that the axes with reference to their positions on the kinegeom image
			// Let's turn that into something that can be written to the machine via offsets
			ret = CalcWorkoffset( gCode, kaxes, out bget, out idx, out machaxesindex );
			if ( !ret )
			{
				return ret;
			}

			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel] - Update work offset - Complete CalcWorkoffset.");

			// Non-extended codes count from 54 in steps of 20: idx 55 gives 5220 + 1*20 = 5240.
			// Extended codes count from 1: with 48 or fewer extended offsets, idx 3 gives 7000 +
			// 2*20 = 7040, and with 49 or more the base is 70000. When the code is extended but
			// the count is 0, the address stays 0.
			int baseAddress = 5220;
			int workOffsetAddress = 0;
			if (!bget)
				workOffsetAddress = baseAddress + ((int)idx -54) * 20;
			else if ( m_numofExtWorkoffset > 0 )//In case of machine without extended work offsets, we can get out of this loop
			{
				//48 work offsets is the limit for both controls, the other work offsets are treated as independant variablesextra work offsets are treated as independant variables.
				baseAddress = ( m_numofExtWorkoffset > 48 ) ? 70000 : 7000;
				workOffsetAddress = baseAddress + ((int)idx -1) * 20;
			}
			
			eMechanicalUnitType mType;
			bool hasSubSpindle;
			bool bLowerTurret;
			bool isSameSpindleID;
			ret = GetMixedAxesStatus(out mType, out hasSubSpindle, out bLowerTurret, out isSameSpindleID);
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Pelvavel] - Update work offset - GetMixedAxesStatus - ret={0}, etype={1}, hasSubspindle={2}, bLowerTurret={3}, bSameId={4}",
				ret, mType.ToString(), hasSubSpindle, bLowerTurret, isSameSpindleID);
			//The for loop is to discard the invalid values and write the variables
			int variableAdd = 0;
			// Unused slots keep -1.0e10, which the routine can tell apart from any real position.
			double tmpPosVal = 0;
			int wVarCnt = 0;
			double invalidPosVal = -1.0e10;
			// valid position Val should not be more then -0.9999e10
			var wVar = new double[] { invalidPosVal, invalidPosVal, invalidPosVal, invalidPosVal, invalidPosVal };
			var wAddr = new double[] { invalidPosVal, invalidPosVal, invalidPosVal, invalidPosVal, invalidPosVal };
			for(int i = 0; i < kaxes.Length; ++i)
			{
				if (machaxesindex[i] != -1)
				{
					tmpPosVal = kaxes.AxesItems[i].Value;
					// Skips axes still at UNINIT, which the caller never supplied.
					if (tmpPosVal > MachineAxes.UNINIT)
					{
						// The routine on the machine takes five slots; more axes than that cannot
						// be passed, so the update fails before the slots are written.
						if (wVarCnt == wVar.Length)
							return false;
						var okumaAxis = kaxes.AxesItems[i].Axis;
						// The address is the offset block start plus the axis's own offset within
						// the block.
						variableAdd = workOffsetAddress + okumaAxis.AddressOffset;
						
						// When both spindles share an axis name, the real address of the
						// sub-spindle axis goes to +13 and its slot carries 1 instead, so the
						// routine looks up the address from +13.
						if (hasSubSpindle && isSameSpindleID)
						{
							// Set work offset for Subspindle(B axes) when both spindles share the same axis name.
							if (okumaAxis.GroupedPart == eConnectType.SubSpindle2 &&
								okumaAxis.KinematicsType == AxisType.Any)
							{
								ret = controller.WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 13), variableAdd);
								variableAdd = 1;//set address 1
							}
						}
						Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Update Work Offset] {0} -- Axis Index: {1} -- System Address: {2} -- Axis Value: {3}", gCode, i, variableAdd, tmpPosVal);
						wVar[wVarCnt] = variableAdd;
						wAddr[wVarCnt] = tmpPosVal;
						wVarCnt++;
					}
				}
			}
			// Addresses go to +8 to +12 and values to +16 to +20. The command code goes to +7 only
			// after both runs, so the routine starts once its slots are filled.
			ret = controller.WriteMacroVariableDbl((short) (m_InteractiveVariablesBase + 8), (short)(m_InteractiveVariablesBase + 12), wVar);
			ret = controller.WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 16), (short)(m_InteractiveVariablesBase + 20), wAddr);
			ret = controller.WriteMacroVariableDbl((short)(m_InteractiveVariablesBase + 7), 35.0);
			return ret;
		}

		public override bool SetWorkOffset(string gCode, MachineAxes axes)
		{
			KinematicsMachineAxes kaxes = CreateKinematicsMachineAxes( MachineAxes.UNINIT);
			kaxes.SetValue( axes );
			return SetWorkOffset(gCode,kaxes);
		}

		/// <summary>
		/// The axes object is handed to the controller before the write, and the validity array
		/// from CalcWorkoffset selects which of the converted values the controller sets.
		/// </summary>
		public override bool SetWorkOffset(string gCode, KinematicsMachineAxes axes)
		{
			if (m_ctrlr == null || axes == null)
				return false;

			bool bget, ret;
			short idx;
			short[] machaxesindex = new short[axes.Length];
			
			// Let's turn that into something that can be written to the machine via offsets
			ret = CalcWorkoffset( gCode, axes, out bget, out idx, out machaxesindex );
			if ( !ret )
			{
				return ret;
			}
			(this.m_ctrlr as NTIF).KineAxes = axes;
			return this.m_ctrlr.SetWorkOffset(machaxesindex, idx, bget, axes.GetAllValues());
		}

		/// <summary>
		/// True when the two values differ by no more than 0.0001.
		/// </summary>
		bool IsDoubleSame(double v1, double v2)
		{
			double DOUBLE_TOLERANCE = 0.0001;
			if (Math.Abs(v1-v2)>DOUBLE_TOLERANCE)
				return false;
			return true;
		}

		public override bool GetMachineSerialNumber(out string serialnumber)
		{
			return ((m_ctrlr as NTIF).ReadMachineSerialNumber(out serialnumber));
		}


		/// <summary>
		/// Writes the measuring rotary speed to persisted settings +24.
		/// </summary>
		protected override bool SetMeasureRotarySpeed(double MeasureSpeed)
		{
			bool bRet = WriteMacroVariableDbl((short) (m_PersistedSettingsBase + 24), MeasureSpeed);

			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("[Pelvavel]  SetMeasureRotarySpeed {0}={1}", (m_PersistedSettingsBase + 24), MeasureSpeed));
			return bRet;
		}

		/// <summary>
		/// Writes the rotary speed to persisted settings +6.
		/// </summary>
		protected override bool SetRotarySpeed(double AngularSpeed)
		{
			bool bRet = WriteMacroVariableDbl((short) (m_PersistedSettingsBase + 6), AngularSpeed);

			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("[Pelvavel]  SetRotarySpeed {0}={1}", (m_PersistedSettingsBase + 6), AngularSpeed));
			return bRet;
		}

		/// <summary>
		/// Runs a fixed sequence of controller queries and fills sysInfo only at the end, so an
		/// early false leaves the caller's object mostly unfilled. The unit and the memory type are
		/// stored on this object as they are read. The result is true only when the extended-offset
		/// count was read and every later required step passed.
		/// </summary>
		public override bool GetMachineSettings(ref MachineSysInfo sysInfo)
		{
			bool ret = false;

			MeasurementUnit mu = new MeasurementUnit();
			if ( !GetUnit(ref mu) )
			{
				return false;
			}
			m_droUnit = mu;
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Machine Unit: {0}", mu.ToString());

			ArrayList temp = new ArrayList();
			temp.Clear();
			// Lists G54 to G59, then one "G54.1 Pn" entry per extended offset; three extended
			// offsets add P1 to P3.
			for ( int i = 54; i < 60 ; i ++ )
			{
				temp.Add("G" + i.ToString());
			}
			int exod = 0;
			if ( m_ctrlr.GetNumWorkOffsets(ref exod ) )
			{
				for ( int i = 1; i <= exod ; i ++ )
				{
					temp.Add("G54.1 P" + i.ToString());
				}
				ret = true;
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Number Of Extended Workoffset: {0}", (double)exod);


			MemoryType mtype = MemoryType.None;
			GetToolSettings(ref mtype);
			m_memoryType = mtype;
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Pelvavel Tool Settings MemoryType: {0}", mtype.ToString());

			if (!controller.GetMachineInfo())
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Pelvavel GetMachineInfo is failed, please check and fix it.");
				return false;
			}

			double[] kcenter = new double[3];
			double[] kcenterOff = new double[3];
			if ( controller.GetKinematicCenter(kcenter, kcenterOff) )
			{
				sysInfo.RotationSettings = new RotationSettings(true,kcenter,kcenterOff);
				// The same rotation center is copied into the sub-spindle center.
				kcenter.CopyTo(sysInfo.RotationSettings.rotCenterSubSpindle, 0);
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Kinematics Center: {0}", kcenter);
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Kinematics Offset Center: {0}", kcenterOff);
			}
			else
			{
				return false;
			}

			double pivotLen = 0;
			if (controller.GetPivotLength(ref pivotLen))
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Pivot Length: {0}", pivotLen);
				sysInfo.pivotLength = pivotLen;
			}
			else
			{
				return false;
			}
			int numAxes = 0;
			int numControlAxes = 0;
			if (!controller.GetTotalNumberOfAxes(ref numAxes))
			{
				return false;
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Total Number of Axes: {0}", (double)numAxes);
			if (!controller.GetNcAxes(ref numControlAxes))
			{
				return false;
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - NC Axes: {0}",(double)numControlAxes);

			string sMachType = "";
			if (!controller.GetMachineType(ref sMachType))
			{
				return false;
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Machine Type: {0}",sMachType);

			string sControlType = "";
			if (!controller.GetControllerType(ref sControlType))
			{
				return false;
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings] - Controller Type: {0}", sControlType);

			string sVersion = string.Empty;
			GetVersion(out sVersion);
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("[Machine settings] - API Version : {0} ", sVersion));

			eMechanicalUnitType machineType;
			GetMixedAxesStatus(out machineType, out sysInfo.HasSubSpindle, out sysInfo.IsTwoTurrets, out sysInfo.HasSameSpindleID);

			double macVal = 0.0;
			// This flag records only whether the read succeeded; the value read is not used.
			sysInfo.UseMacroVariablesForMachineMaker = ReadMacroVariableSingle(Settings.NTIFSettings.MKLclAddress, ref macVal);
			// A failed read at the interactive base marks a macro conflict but does not stop the
			// method.
			if (!ReadMacroVariableSingle(m_InteractiveVariablesBase, ref macVal))
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[Machine settings ReadMacroVariableSingle] - Base Address: {0}", (double)m_InteractiveVariablesBase);
				sysInfo.IsMacroConflict = true;
			}

			sysInfo.cnctype = sControlType;
			// The extended count is stored here for UpdateWorkOffset as well as reported.
			sysInfo.exgNumber = m_numofExtWorkoffset = exod;
			sysInfo.toolOffsetnumber = m_toolMaxNumber;
			sysInfo.toolOffsetMemoryType = m_memoryType;
			sysInfo.unit = mu.unit;
			sysInfo.mttype = sMachType; 
			sysInfo.machineType = machineType;
			sysInfo.max_axis = numAxes;
			sysInfo.control_axes = numControlAxes;
			sysInfo.is_iSeries = false;
			sysInfo.directory = "No Directory";
			sysInfo.version = sVersion;
			MysysInfo = sysInfo;

			return ret;
		}

		/// <summary>
		/// Appends only the axes marked valid and does not clear the caller's list first.
		/// </summary>
		public bool GetMachineControlledAxes(ref List<Maz_Axis> controlledAxes)
		{
			eMechanicalUnitType machineType;
			List<Maz_Axis> machineAxes = new List<Maz_Axis>();
			if (controller.GetControlledAxes(out machineType, ref machineAxes))
			{
				foreach(Maz_Axis ax in machineAxes)
				{
					if(ax.IsMazValid)
					{
						controlledAxes.Add(ax);
					}
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Reports true only for a WristTable machine with more than five controlled axes; in every
		/// other case the three flags stay false. Axes are classed by the first letter of their
		/// name. For example, X1, X2, Z1, Z2, C1 and C2 give two X and two Z axes, so a lower
		/// turret, and two rotaries starting with C, so a sub-spindle with the same ID.
		/// </summary>
		public bool GetMixedAxesStatus(out eMechanicalUnitType machineType, out bool hasSubspindle, out bool hasLowerTurret, out bool isSubspindleIDSame)
		{
			hasSubspindle = hasLowerTurret = isSubspindleIDSame = false;
			List<Maz_Axis> machineAxes = new List<Maz_Axis>();
			if (controller.GetControlledAxes(out machineType, ref machineAxes))
			{
				if (machineType == eMechanicalUnitType.WristTable && machineAxes.Count > 5)
				{
					string axisName = string.Empty;
					int pCount = 0;
					int qCount = 0;
					List<Maz_Axis> rotaryAxes = new List<Maz_Axis>();
					foreach(Maz_Axis ax in machineAxes)
					{
						if(!string.IsNullOrEmpty(ax.MazAxisName))
						{
							Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "[TEST] GetMixedAxesStatus- Axis name: {0}", ax.MazAxisName);
							axisName = ax.MazAxisName.Substring(0,1);
							if (Enum.IsDefined(typeof(MachineAxesEnum),axisName))
							{
								MachineAxesEnum ax_enm = (MachineAxesEnum)(Enum.Parse(typeof(MachineAxesEnum), axisName));
								if (ax_enm == MachineAxesEnum.X)
									pCount++;
								else if (ax_enm == MachineAxesEnum.Z)
									qCount++;
							}
							if (ax.MazAxisType == Maz_AxisType.Rotary)
								rotaryAxes.Add(ax);
						}
					}
					if (rotaryAxes.Count > 1)	// Makes no sense if this were to be false.
					{
						hasSubspindle = true;
						axisName = rotaryAxes[0].MazAxisName.Trim().Substring(0,1);
						string axisName2 = rotaryAxes[1].MazAxisName.Trim().Substring(0,1);
						if (axisName == axisName2) 
							isSubspindleIDSame = true;
					}
					if (pCount > 1 && qCount > 1)	// This will mean we can have 2 spindles
						hasLowerTurret = true;

					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Sets fallback values first, then passes the out parameters straight to the controller.
		/// </summary>
		public bool GetRotaryAxisIndex(out Maz_ttpcMacType mazMachineType, out Maz_tableType tableType, out int firstRotary, out int secondRotary)
		{
			firstRotary = secondRotary = 0;
			mazMachineType = Maz_ttpcMacType.Mixture;
			tableType = Maz_tableType.RotaryTable;
			return controller.GetMazMachine(out mazMachineType, out tableType, out firstRotary, out secondRotary);			
		}
		
		/// <summary>
		/// Writes 0 for the main spindle and 1 for any other spindle to persisted settings +25.
		/// </summary>
		public override bool WriteActiveSpindleToMonitor(eSpindleType spindle)
		{
			bool bRet = WriteMacroVariableDbl((short)(m_PersistedSettingsBase + 25), (spindle == eSpindleType.Main) ? 0 : 1);

			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("Write Active Spindle {0} : {1}", 
													m_PersistedSettingsBase + 25, spindle.ToString()));
			return bRet;
		}

		/// <summary>
		/// Makes up to three tries to write a random sentry between 1 and 9999 to persisted
		/// settings +14. A failed write resets the value to 0, so the next try draws a new one.
		/// When a sentry is already set at entry, nothing is written and the result is false.
		/// </summary>
		public override bool WriteSentryToMonitor()
		{
			bool ret = false;
			for (short i = 0; i < 3; i++)
			{
				if ( m_sentryValue == 0 )
				{
					Random rand = new Random();
					m_sentryValue = rand.Next(1, 10000);
					if ( ! WriteMacroVariable((short) (m_PersistedSettingsBase + 14), m_sentryValue) )
					{
						Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "PelvavelInterface Writing Sentry Value failed");
						m_sentryValue = 0;
						ret = false;
					}
					else
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Reads the single stroke-end axis from the machine definition and converts it to
		/// millimetres. With no definition or no such axis, the result is false and the position is
		/// 0.
		/// </summary>
		public override bool GetCurrentStrokeEndPosition(out double strokeEndPosition)
		{
			strokeEndPosition = 0.0;
			bool bRet = false;
	
			MachineDef md = MachineAPI.MachineDef;
			if (md != null)
			{
				AxisDef strkEndAxis = md.GetStrokeEndAxis();
				if (strkEndAxis != null)
				{
					short[] arrmask = { strkEndAxis.GetAxisIndex() };
					double[] dists = new double[1];
					bRet = ((this.m_ctrlr as NTIF).ReadPosition(arrmask, dists));
					if (bRet)
						strokeEndPosition = dists[0];
					UnitsToMM(ref strokeEndPosition);
				}
			}

			return bRet;
		}

		/// <summary>
		/// Always reports 0 as the expected position, with success.
		/// </summary>
		public override bool GetExpectedStrokeEndPosition(out double strokeEndPosition)
		{
			strokeEndPosition = 0.0;
			return true;

		}

		public override bool GetVersion(out string version)
		{
			return ((m_ctrlr as NTIF).GetVersion(out version));
		}

		/// <summary>
		/// Writes nothing; the result only reflects whether a session is connected.
		/// </summary>
		public override bool ChangeSlaveStateVariableValue(SlaveState state)
		{
			if (!m_bConnected)
				return false;

			return true;
		}

		public override bool CheckExecuteProgramForSlaveMode(ref string programName)
		{
			if (!m_bConnected)
				return false;

			programName = string.Empty;
			bool bret = GetSlaveProgram(ref programName);
			// The machine may return "0" as program name; treat it as no target program.
			if (programName == "0" || string.IsNullOrEmpty(programName))
				bret = false; 
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("<Pelvavel>Target Program Name of DCM Mode - {0}", programName));
			return bret;		
		}

		/// <summary>
		/// The operation mode is set only on a successful read. The running status falls back to
		/// Unknown, and the returned value reflects only the status read. Any exception is logged
		/// and returns false.
		/// </summary>
		public override bool GetMachineState(ref MachineState state)
		{
			bool bret = false;

			try
			{
                Utilities.MachineData.Pelvavel.OperationMode runmode;
                bret = controller.GetRunningMode(out runmode);
				if (bret)
					state.operationMode = (eMachineOperationMode)EnumTypeConvert.MazOpMode_To_eMachineOperationMode(runmode);

                Utilities.MachineData.Pelvavel.RunStatus runstatus;
                bret = controller.GetRunningStatus(out runstatus);
				if (bret)
					state.runningStatus = EnumTypeConvert.MazRunStatus_To_eRunningStatus(runstatus);
				else
					state.runningStatus = eRunningStatus.Unknown;

				state.DetermineMachineState();

			}
			catch (Exception ex)
			{
				Bugout.CreateException(ex);
				bret = false;
			}

			return bret;
		}

		/// <summary>
		/// Each name is stored only when its own read succeeded, but the result reflects only the
		/// running-program read.
		/// </summary>
		public override bool GetCNCProgramStatus(ref CNCProgram programObj)
		{
			bool bret = false;

			try
			{		
				string mainProgram;
				bret = m_ctrlr.GetCurrentProgram(out mainProgram);
				if (bret)
					programObj.MainProgram = mainProgram;
				
				string runningProgram;
				bret = m_ctrlr.GetRunningProgram(out runningProgram);
				if (bret)
					programObj.RunningProgram = runningProgram;

			}
			catch (Exception ex)
			{
				Bugout.CreateException(ex);
				bret = false;
			}
			return bret;		
		}

		public override bool GetWorkOffsetStatus(ref CNCWorkoffset workoffset)
		{
			bool bret = false;

			try
			{	
				string wrkOffset = string.Empty;
				bret = this.GetActiveWorkOffset(ref wrkOffset);
				if (bret)
					workoffset.CurrentWorkoffset = wrkOffset;

			}
			catch (Exception ex)
			{
				Bugout.CreateException(ex);
				bret = false;
			}

			return bret;		
		}

		public override bool GetCurrentToolStatus(ref CNCToolInfo ti)
		{
			bool bret = false;

			try
			{
				int pocketNum = 0;

				bret = this.m_ctrlr.GetCurrentTool(ref pocketNum);
				if (bret)
					ti.PocketNo = pocketNum.ToString();
		
			}
			catch (Exception ex)
			{
				Bugout.CreateException(ex);
				bret = false;
			}

			return bret;		
		}

		/// <summary>
		/// The result is true whenever the read of base+22 succeeds, and also when a positive value
		/// comes back.
		/// </summary>
		public override bool GetProbingDone()
		{
			if (!m_bConnected)
				return false;

			bool bret = false;
			int probevalue = 0;

			bret = ReadMacroVariable((int)(m_InteractiveVariablesBase + 22), ref probevalue);
			if (probevalue > 0)
				bret = true;

			return bret;
		}

		/// <summary>
		/// The flag is written inverted: done writes 0 and not done writes 1.
		/// </summary>
		public override bool SetProbingDone(bool bDone)
		{
			if (!m_bConnected)
				return false;
			return WriteMacroVariable((short)(m_InteractiveVariablesBase + 22), (bDone) ? 0 : 1);
		}

		/// <summary>
		/// Both bounds are narrowed to short without a range check.
		/// </summary>
		public override bool InitializeData(long start, long end)
		{
			return InitMacroVariables((short)start, (short)end, 0.0);
		}

		/// <summary>
		/// Reads through the second session, opening it if needed. The range defaults to persisted
		/// settings +27 to +28; otherwise it runs from the first to the last entry, which must be
		/// ControlVariable objects. For example, 100 to 104 reads five values. On success, the list
		/// is replaced by one ControlVariable per address.
		/// </summary>
		public override bool GetMonitorVariableStatus(ref ArrayList values)
		{		
			if (this.hNCCollectPelvavelApi == 0)
			{
				CreateNewConnection(ref this.hNCCollectPelvavelApi);
			}

			bool bret = false;
			int startMacAddr = m_PersistedSettingsBase + 27;
			int endMacAddr = m_PersistedSettingsBase + 28;
			if (values.Count > 0)
			{
				startMacAddr = (values[0] as ControlVariable).Variable;
				endMacAddr = (values[values.Count - 1] as ControlVariable).Variable;
			}

			double[] rvals = new double[System.Math.Abs(endMacAddr - startMacAddr) + 1];
			bret = controller.ReadMacroVariableDbl(ref hNCCollectPelvavelApi, (short)startMacAddr, (short)endMacAddr, rvals);
			if (bret)
			{
				values.Clear();
				for (int i = 0; i < rvals.Length; i++)
				{
					ControlVariable cvar = new ControlVariable(startMacAddr + i, rvals[i]);
					values.Add(cvar);
				}
			}

			return bret;		
		}
		

		/// <summary>
		/// Uses the same login choice as Connect, but stores the new session in the given handle
		/// rather than the primary one.
		/// </summary>
		private bool CreateNewConnection(ref ushort handle)
		{
			if (m_ctrlrType == IPelvavel.MAZATROL_PARTNER_E1 || m_ctrlrType == IPelvavel.MAZATROL_PARTNER_E2)
			{
				Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Create new Connect_s to Pelvavel controller. username:{0}", m_appName);
				return this.controller.Connect_s(ref handle, m_ipaddr, (int)m_iport, m_vendorCode, m_appName, m_userPwd);
			}
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, "Create new Connect_sp to Pelvavel controller. ");
			return this.controller.Connect_sp(ref handle, m_ipaddr, (int)m_iport, m_vendorCode);
		}

		/// <summary>
		/// Resetting the handle to 0 makes the next monitor call open a fresh session.
		/// </summary>
		public override bool DisconnectMonitor()
		{
			if (this.hNCCollectPelvavelApi == 0)
				return false;
			controller.Disconnect(this.hNCCollectPelvavelApi);
			this.hNCCollectPelvavelApi = 0;
			return true;		
		}

		/// <summary>
		/// Writes through the second session, opening it on first use.
		/// </summary>
		public override bool WriteMonitorControlVariable(short macNumber, double val)
		{
			if (this.hNCCollectPelvavelApi == 0)
			{
				CreateNewConnection(ref this.hNCCollectPelvavelApi);
			}

			bool bwrite = controller.WriteMacroVariableDbl(ref this.hNCCollectPelvavelApi, macNumber, val);
			Bugout.WriteFile(DebugLevels.CtrlrInterfaceLevel1, string.Format("[PelvavelInterface]- WriteMonitorControlVariable var={0} double={1} ", macNumber, val ));
			return bwrite;		
		}
		
		/// <summary>
		/// Uploads through the second session, opening it on first use.
		/// </summary>
		public override R UploadMacroProgram(string filepath, string filename,string controlPath, bool overwrite)
		{
			if (this.hNCCollectPelvavelApi == 0)
			{
				CreateNewConnection(ref this.hNCCollectPelvavelApi);
			}
			return controller.UploadProgram(ref this.hNCCollectPelvavelApi, filepath, filename, overwrite);
		}
	}
}
