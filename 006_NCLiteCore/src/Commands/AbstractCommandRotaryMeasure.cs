/*
 * Measures the angular position of a feature on a rotary table with a touch probe. The probe is
 * held at a fixed start point while the table turns until the feature touches it on each side, and
 * the two table readings give the feature's mid angle and angular span. The start point is stored
 * in machine coordinates and converted to part, feature or work-offset coordinates when it is
 * read. Learning runs as a step machine: Learn queues the motion for one step, and Compute, called
 * with that step's result, picks the next step until ComputeGeometry can run. An optional search
 * turns the table in half-span steps until the feature is hit, then hands the found angle to
 * BuildExecutionQueue, which builds the two-sided measuring run.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using NCLiteCore;
using Utilities;
using Utilities.Kinematics;
using Utilities.EventArgs;
using Utilities.LogFileOutput;
using NCLiteCore.Features;
using NCLiteCore.ExecuteManager;
using NCLiteCore.MathRoutines;

using NCGUtility = Utilities.NCGUtility;

namespace NCLiteCore.Commands
{
	/// <summary>
	/// Base class for commands which measure in the direction of a rotary table.
	/// </summary>
	public abstract class AbstractCommandRotaryMeasure : CommandFeature
	{
	    protected bool m_DebugOnSimulator = false;

		/// <summary>
		/// Table-axis angle that measuring rotations are planned from. It is set from the taught
		/// point, from the current axis value when a search starts, or from the nominal angle, and
		/// a successful search advances it by the angle searched.
		/// </summary>
		protected double m_startAngle;
		protected double m_lastAngle;

		/// <summary>
		/// Filled in the constructor by the machine manager; every rotary request in this class
		/// targets this axis.
		/// </summary>
		protected MachineAxesEnum m_rotaryTableAxis = MachineAxesEnum.NONE;

		/// <summary>
		/// Stored form of the start point, in machine coordinates; this is what Save writes, and
		/// m_startPosition and StartMeasurePosition are computed from it.
		/// </summary>
		protected double[] m_startPositionMCforDisp = VarUtility.NewDoubleArray(3); //save search start position with mathine coordinate system

		// 用于搜索的变量
        protected double m_includeAngle;			// 圆柱体所对应的2倍半角
		/// <summary>
		/// Angle that the probe radius subtends at the distance to the table center; it is added to
		/// the user prehit angle to place the start of each measuring rotation.
		/// </summary>
		protected double m_safePrehitAngle;			// 保证安全逼近时的夹角
		/// <summary>
		/// Search approach point in feature coordinates; XY comes from the start point, and Z is
		/// first set to the clearance height and then set to each touch height plus the linear
		/// prehit.
		/// </summary>
		protected double[] m_searchPrehitPoint = new double[3];
		/// <summary>
		/// Refilled by GetSafeMovePointInCLP before each search rotation.
		/// </summary>
		protected double[] m_searchSafeHeightPointCLP = new double[3]; // CLP means Clear plane coordinates
		/// <summary>
		/// Pivot of the table's YawRoll rotary axis, copied in the constructor; it stays at zero if
		/// no matching active axis is found.
		/// </summary>
		protected double[] m_tableCenterMCS = new double[3];// 转台中心在MCS下的坐标
		/// <summary>
		/// Planar distance from the start point to the table center, refreshed before each search
		/// or run; the safe prehit angle divides by it, and the subclass derives the span from it.
		/// </summary>
		protected double m_distanceTip2TableCenter;	// The distance between the touch point to the table center
		protected double m_lastDistance;
		/// <summary>
		/// Read by Execute: true starts with Search, false goes straight to BuildExecutionQueue.
		/// </summary>
		protected bool m_useSearch;					// 是否使用自动搜索的方法来整山顶的角度；
		/// <summary>
		/// Set by Search and cleared at the end of every Compute that reaches the result stage;
		/// while set, Compute skips ComputeGeometry and builds the measuring run instead.
		/// </summary>
		protected bool m_searching;					// 正在搜索过程中；
		/// <summary>
		/// Total table rotation already covered by the search, in steps of half the span; the
		/// search fails once another step would reach 360.
		/// </summary>
		protected double m_searchSumAngle;			// 已探测的总的角度；
		/// <summary>
		/// Index of the table axis inside ABC arrays such as those from m_pointBuffer.GetABC.
		/// </summary>
		protected int m_tableIndex;
		/// <summary>
		/// Index inside XYZ arrays that m_startPosition pins to the table center; a negative value
		/// turns the pinning off.
		/// </summary>
		protected int m_wristIndex;
		/// <summary>
		/// Sign for every planned rotation: the first side turns the start angle plus
		/// SearchAngleRange when true and minus it when false, and the second side turns the other
		/// way.
		/// </summary>
		protected bool isTableClockWise;
		/// <summary>
		/// Whether the measuring run built after a successful search ends with a suspend for
		/// operator approval.
		/// </summary>
		protected bool m_suspendMonitorInsearch;
		/// <summary>
		/// When set, each search probe is preceded by a start move to the approach point.
		/// </summary>
		protected bool m_bSearchBeginning;

		/// <summary>
		/// Returns the feature's angular span as seen from the table center at the given distance;
		/// Search and BuildExecutionQueue place their rotations using half of it.
		/// </summary>
		protected abstract double CaculateIncludeAngle(double distanceTip2TableCenter);

		/// <summary>
		/// Start point in part coordinates. The getter replaces the wrist-axis component with the
		/// table center's and then converts machine to part; the setter converts part to machine
		/// and then restores the stored wrist component, so this property never changes it.
		/// Example: wrist index 2, stored Z 50 and center Z 100 make the getter report the part
		/// position of (x, y, 100), and any value set keeps the stored Z at 50.
		/// </summary>
		public double[] m_startPosition
		{
			get
			{
			    double[] pos = new double[3];
			    m_startPositionMCforDisp.CopyTo(pos, 0);
				if (m_wristIndex >= 0)	pos[m_wristIndex] = m_tableCenterMCS[m_wristIndex];

			    MachineToPart(true, pos, ref pos);

				return pos;
			}
			set
			{
			    double[] pos = new double[3];

			    value.CopyTo(pos, 0);
			    PartToMachine(true, pos, ref pos);
				if (m_wristIndex >= 0)	pos[m_wristIndex] = m_startPositionMCforDisp[m_wristIndex];
				pos.CopyTo(m_startPositionMCforDisp, 0);
			}
		}

		#region Constructor
		/// <summary>
		/// Prepares for two measured points and one axis-position learn point taken from the UI,
		/// then reads the table axis, the wrist and table indices and the turning direction from
		/// the machine manager. The table center is the pivot of the first active rotary axis that
		/// maps to the table axis with YawRoll kinematics; if the active axes can't be read, or
		/// none of them match, the center stays at zero.
		/// </summary>
		public AbstractCommandRotaryMeasure (ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
			: base(ref executeManager, commandID, tip)
		{
			m_createdType = CommandType.RotaryTableMeasure;
			m_commandType = ctype;
			m_numPointsToMeasure = 2;
			m_numPointsInBuffer = 0;

			m_currentLearnPoint = -1; // Accept from UI
			m_totalLearnPoints = 0;
			m_learningMessages = new string[1];
			m_learnPointType = new LearnPointType[1];
			m_learnPointType [0] = LearnPointType.AxisPosition;
			// The prehit angle comes from the global settings, as the prehit distance does.
			m_motion.m_prehitAngle = Core.GlobalManager.PreHitAngle;

			MachineManager machMgr = Core.MachineManager;

			// 取得当前的转台分度头关键信息
			machMgr.GetTableAxis(ref m_rotaryTableAxis);
			m_wristIndex = machMgr.GetWristAxisIndex();
            m_tableIndex = machMgr.GetTableAxisIndex();
		    this.isTableClockWise = machMgr.IsRotInClockWise(m_rotaryTableAxis);

			List<RotaryAxisData> rotaryAxisList;
			if (!machMgr.GetActiveRotaryAxes(out rotaryAxisList))
			{
                return;
			}

			foreach (RotaryAxisData axis in rotaryAxisList)
			{
				if (axis.AxisDef.MaptoNCGAxisID == m_rotaryTableAxis && axis.AxisDef.KinematicsType == AxisType.YawRoll)
				{
				    axis.AxisDef.PivotXYZ.CopyTo(this.m_tableCenterMCS, 0);
					break;
				}
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// First point prehit distance along table direction
		/// </summary>
		public override double PrehitDistance
		{
		    // Backed by the angular prehit, so this value is an angle added to table angles, not a
		    // length; TestPrehitAngle requires it to be above zero.
		    get { return this.m_motion.m_prehitAngle; }
		    set { this.m_motion.m_prehitAngle = value; }
		}

		/// <summary>
		/// Use find or not
		/// </summary>
		public bool UseSearch
		{
			get{return m_useSearch;}
			set{m_useSearch = value;}
		}

		/// <summary>
		/// Nominal direction
		/// </summary>
		public override double[] NominalDirection
		{
		    get
		    {
                double[] nmlDir = new double[3];

                // A fresh vector is built from the stored nominal angle on each read, and the
                // setter keeps only the angle the vector gives, so the direction and NominalAngle
                // are two views of one value.
                ConvertAngleTo2DVector(m_nominal.Angle, ref nmlDir);
                return nmlDir;
		    }
		    set { this.m_nominal.Angle = Convert2DVectorToAngle(value); }
		}

		/// <summary>
		/// Actual direction
		/// </summary>
		public override double[] ActualDirection
		{
		    get
		    {
                double[] actDir = new double[3];

                // The actual direction is computed the same way from m_actual.Angle, and setting
                // it overwrites that angle.
                ConvertAngleTo2DVector(m_actual.Angle, ref actDir);
                return actDir;
		    }
		    set { this.m_actual.Angle = Convert2DVectorToAngle(value); }
		}
		#endregion

		#region Query Methods
		/// <summary>
		/// Returns true if this is a Feature<br/>
		/// A feature has a reported value, tools do not or teach points
		/// neither of which have values
		/// </summary>
		/// <returns>True if this is a Feature</returns>
		public override bool IsFeature()
		{
			return true;
		}

		public override bool NeedReported()
		{
			return true;
		}
		#endregion // Query Methods

		/// <summary>
	    /// Copies the values computed when learned to the nominals<br/>
	    /// This is used when the user hits the Nominal button from the command detail dialog
	    /// </summary>
		public override void CopyLearnedToNominal()
		{
		    // Compute calls this after a successful learn or search, so the measuring run built
		    // next is centered on the snapped angle.
		    this.m_nominal.Angle = getSnapAngleValue(this.m_actual.Angle);
		}

		protected override void BuildReportParameters()
		{
			base.BuildReportParameters(); 

			EvaluationStruct tempAngle = m_report.getAngle ();
			// Compares NominalAngle with ActualAngle for the report's angle entry, after the base
			// has built its own entries.
			EvaluateParameter(ref tempAngle, NominalAngle, ActualAngle, true);  
		}

		public int GetTableIndex()
		{
			return m_tableIndex;
		}

		public override Command Clone()
		{
			// Creates a new command of the same type through the programs manager and copies the
			// settings into it. The start point is read and written through StartMeasurePosition,
			// so both sides use the active work offset. The actual angle is copied only when this
			// command has been executed.
			AbstractCommandRotaryMeasure cloneCommand = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as AbstractCommandRotaryMeasure;
			CloneCommand(cloneCommand);

			cloneCommand.StartMeasurePosition = StartMeasurePosition;

			cloneCommand.TargetRotaryAxis = this.m_rotaryTableAxis;
			cloneCommand.NominalAngle = NominalAngle;
			cloneCommand.UseSearch = UseSearch;

			if ( IsExecuted )
			{
				cloneCommand.ActualAngle = ActualAngle;
			}

			cloneCommand.CloneReport(m_report);
			CloneCommonProperties(cloneCommand);

			return cloneCommand;
		}

		#region Learning Methods

		// 启动指令的学习
		public override bool StartLearn()
		{
			// Starts teaching the start point: learn point 0 of 1 makes Compute treat the next
			// buffered point as the start position rather than as a measurement.
			GetLearnOffset();
			CommonStartLearn();

			m_currentLearnPoint = 0;
			m_totalLearnPoints = 1;

			double[] firstPointPos = new double[3];

			// The feature transform is built at the origin because the start point is not known
			// until the operator supplies it.
			BuildFeatureTransform(firstPointPos);

			TriggerUI();

			return true;
		}

	    public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
			// Checks run in the order prehit, dominant axis, clearance plane; the first failure is
			// returned and the later checks are skipped.
			CommandTestFailure ret = this.TestPrehitAngle();
			if (ret != CommandTestFailure.OK)
			{
				return ret;
			}

			ret = this.TestDominateAngle();
			if (ret != CommandTestFailure.OK)
			{
				return ret;
			}

			ret = this.TestClearancePlane(stage);

			return ret;
		}

	    protected CommandTestFailure TestPrehitAngle()
		{
			// 必须指定逼近角度
		    if (this.m_motion.m_prehitAngle <= 0.0)
			{
				// Zero is rejected as well as negative values.
				return CommandTestFailure.BadPrehitAngle;
			}

			return CommandTestFailure.OK;
		}
	    protected CommandTestFailure TestDominateAngle()
		{
			// For D1~D7; D10-D14渐进线测量
			if (NCGUtility.OEM == eOEMType.DMGG1
				|| NCGUtility.OEM == eOEMType.DMGG2
				|| NCGUtility.OEM == eOEMType.DMGG3
				|| NCGUtility.OEM == eOEMType.DMGG4
				|| NCGUtility.OEM == eOEMType.DMGG5
				|| NCGUtility.OEM == eOEMType.DMGG6
				|| NCGUtility.OEM == eOEMType.DMGG7
				|| NCGUtility.OEM == eOEMType.DMGG10
				|| NCGUtility.OEM == eOEMType.DMGG11
				|| NCGUtility.OEM == eOEMType.DMGG12
				|| NCGUtility.OEM == eOEMType.DMGG13
				|| NCGUtility.OEM == eOEMType.DMGG14)
			{
				// 转台测量时必须使用优势角，以便回转中心在学习时已经确定
				MachineManager manager = Core.MachineManager;
				// For the OEM types listed, a dominant axis must read within 0.0001 of zero on the
				// current counters; other OEM types, and machines with no dominant axis, pass.
				AxisDef dominatAxis = null;
				if (manager.GetDominatAxis(out dominatAxis))
				{
					MachineAxes counters = new MachineAxes();
					manager.GetCounters(ref counters);
					double c = 0.0;
					counters.GetAxis(dominatAxis.MaptoNCGAxisID, ref c);
					if (Math.Abs(c) > 0.0001)
					{
						return CommandTestFailure.BadDominatAngle;
					}
				}
			}

			return CommandTestFailure.OK;
		}

		// 接受用户输入的数值，设定被测平面，驱动控制器
		public override bool LearnMeasure()
		{
			// The taught point has been received, so learn point -1 makes Compute treat later
			// buffered points as measurements.
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;

			double[] positionInMachine = new double[3];
			m_pointBuffer.GetABC(0, ref positionInMachine);	// 测头未旋转时的角度值
		    this.m_startAngle = positionInMachine[m_tableIndex];			// 只使用分度轴的数值
			// 算出分度头到测量点之间的距离
			this.m_distanceTip2TableCenter = getDistanceToTableCenter();
			DoAngularSpeedCaculation();

			// 设置学习平面
			SetLearnClearancePlane();

			// Starts the learn step machine; Compute then chains MOVE_POINT, MOVE_POINT_2 and
			// MOVE_POINT_3.
			Learn((int) LearnIndex.MOVE_POINT);

			TriggerUI();
			return true;
		}

		/// <summary>
		/// Calculate the safe height position for first probing in startup<br/>
		/// The safe height position is determined considering<br/>
		/// 	safe height (an absolute position), default = 2 * probe diameter<br/>
		///		incremental height from nominal position,default = 0.0 <br/>
		///		tlen12 (since the move direction is normal which might not in the same direction as tlen12, it needs to be projected)<br/>
		/// </summary>
		/// <returns>Height of the start position along the tip normal plus clearance</returns>
		public override double GetSafeHeight()
		{
			// distance from nominal clearance position
			double[] ptlen12 = m_tip.NormalVector;
		    // The tip normal is converted to part coordinates so it can be dotted with the
		    // part-coordinate start point. Example: normal (0,0,1), start Z 20, measured diameter
		    // 6 and linear prehit 2 give 28.
		    MachineToPart(false, ptlen12, ref ptlen12); 

			return NCMath.dot(3, ptlen12, m_startPosition) + (m_tip.Diameter_Measured + m_motion.m_prehit);
		}

		/// <summary>
		/// Enough space for rotary measurement?<br/>
		/// </summary>
		public override bool ClearanceHeightOkay(bool learning)
		{
			// Learning never fails this check.
			if (learning) // While learning it is okay.
			{
			    return true;
			}

			// distance from nominal clearance position
			double[] ptlen12 = m_tip.NormalVector;

            this.MachineToPart(false, ptlen12, ref ptlen12);
		    // Uses the same height as GetSafeHeight. It must not exceed the clearance plane
		    // height, and an equal height passes; on failure the status becomes SimulationFailed
		    // with a NoClearance error.
		    double distance = NCMath.dot(3, ptlen12, m_startPosition) + 
		                      (this.m_tip.Diameter_Measured + this.m_motion.m_prehit);

			//then consider clearance plane
			FeaturePlane plane = new FeaturePlane();
			Core.ProgramsManager.ClearancePlaneForCommand(this, ref plane);

			if (distance > plane.Height)
			{
				m_status = CommandStatus.SimulationFailed;
				AddError(ErrorLevel.Error, FailureReason.BadClearancePlane);
				return false;
			}

			return true; 
		}

		/// <summary>
		/// Sets the clearance plane to use when learning rotery table measurements.  Learning does not use the clearance plane.
		/// </summary>
		public override void SetLearnClearancePlane()
		{
			// Learning runs without the clearance plane, so EndMove keeps the given Z instead of
			// lifting it to clearance height.
			m_useClearancePlane = false;
		}


		/// <summary>
		/// Starts an automatic search for the feature around the table from the current table
		/// angle. It fixes the search geometry once (distance, safe prehit angle, span and approach
		/// point), sets the searching flag and Discrete mode so that Compute runs the search
		/// branch, and queues the first probe. suspendAfter is kept for the measuring run that is
		/// built when the search succeeds.
		/// </summary>
		public virtual bool Search(bool suspendAfter)
		{
			this.m_searchSumAngle = 0.0;			// 已探测的角度清空
			this.m_suspendMonitorInsearch = suspendAfter;
            this.m_bSearchBeginning = true;
            
			double[] startAngle3 = new double[3];

			// The current table reading in the work offset, mapped into 0 to 360, is the angle
			// from which search rotations are counted.
			this.m_startAngle = MathRoutines.NCMath.MapAngle0To360(GetCurrentABCInWorkOffset()[this.m_tableIndex]);
			this.SetPartTransform();
			this.BuildFeatureTransform(startAngle3);

			this.m_distanceTip2TableCenter = getDistanceToTableCenter();
#region 记录
            Console.WriteLine(">>>Search Start distance to center is {0}", m_distanceTip2TableCenter);
#endregion

			// Angle whose tangent is the tip radius over the distance to center; radius 3 and
			// distance 100 give about 1.72 degrees.
			this.m_safePrehitAngle = Math.Abs(NCMath.DAtan(m_tip.Radius_Measured / m_distanceTip2TableCenter));
#region 记录
            Console.WriteLine(">>>Search safe prehit angle is {0}", m_safePrehitAngle);
#endregion

			this.m_includeAngle = this.CaculateIncludeAngle(this.m_distanceTip2TableCenter);
#region 记录
            Console.WriteLine(">>>Search Included angle is {0}", m_includeAngle);
#endregion

			double[] positionInFeatureCoord = new double[3];

			PartToFeature(true, m_startPosition, ref positionInFeatureCoord);
			positionInFeatureCoord.CopyTo(m_searchPrehitPoint, 0);	// 开始逼近时的刀心位置为Prehit Point

			// 安全的测量Z向高度
			m_searchPrehitPoint[2] = GetClearanceHeightInFeatureCoord();

			m_searching = true;
   			this.m_measMode = MeasurementMode.Discrete;
			// Learn point -1 keeps Compute out of its start-position branch while searching.
			m_currentLearnPoint = -1;		// 启动UI Value Learn过程

			Learn((int)LearnIndex.FIND_TIP_CIRCLE_INIT);

			return true;
		}


        /// <summary>
        /// For two OEM types, turns a nominal speed into a table rotation speed by dividing by the
        /// circumference at the start point's radius and scaling by 360: nominal 100 at radius 50
        /// gives 100 × 360 / 314.16 ≈ 114.6. Other OEM types use the nominal speed unchanged.
        /// </summary>
        protected double GetRotationSpeed(double nominalSpeed)
        {
            double computedSpeed = nominalSpeed;

            if (NCGUtility.OEM == eOEMType.DMGG4
				|| NCGUtility.OEM == eOEMType.DMGG2)
            {
    	        // 算出测量点到转台中心的距离
	            double distance2center = getDistanceToTableCenter();
	            // 根据回转直径推算回转速度
	            computedSpeed = nominalSpeed * 360.0 / (Math.PI * 2.0 * distance2center);
                Bugout.WriteFile(DebugLevels.Debug2, "<Rotation Speed> nominalSpeed={0}, getDistanceToTableCenter = {1}, ComputedSpeed={2}",
                    nominalSpeed, 
                    distance2center,
                    computedSpeed);
            }

            return computedSpeed;
        }

		/// <summary>
		/// Learn a step in multi-step process or Indicate wheter a command is command and ready to run or not
		/// </summary>
		public override bool Learn(int step)
		{
			// Queues the motion for one step between tag_start and tag_end and runs it. Compute
			// reads m_learningStep to choose the next step, so this assignment must come first.
			// The learning status is what Compute uses to tell a learn or search apart from a
			// measuring run.
			m_learningStep = step;

			m_status = CommandStatus.Learning;

			int tag_start = 0, tag_end = 0;
			double rotationSpeed;
			double startAngle = 0.0;
			
			// Start point in feature coordinates, recomputed on every step from the stored machine
			// position.
			double[] offsetPosInTip = new double[3];

			// convert start position from part coordinate to feature coordinate
			PartToFeature(true, m_startPosition, ref offsetPosInTip);

			switch(step)
			{
				// First side: move to the start point, then a measuring rotation to the start
				// angle plus SearchAngleRange in the table's direction. Example: start 30, range
				// 20 and clockwise give a target of 50.
				case LearnIndex.MOVE_POINT:
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();

					// 直接摆动到测头死角位置:
					startAngle = m_startAngle + (isTableClockWise ? 1 : -1) * SearchAngleRange;
					tag_start = CreateMoveRequest(offsetPosInTip, "", "");
					rotationSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
					tag_end = CreateMeasureRotaryRequest(m_rotaryTableAxis, startAngle, rotationSpeed, false);
					
					Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = {1}", startAngle, rotationSpeed);
					break;

				// Second side: the probe stays where MOVE_POINT left it and the table turns the
				// other way; with the numbers above the target is 10.
				case LearnIndex.MOVE_POINT_2:
					startAngle = m_startAngle - (isTableClockWise ? 1 : -1) * SearchAngleRange;

					rotationSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
					tag_start = tag_end = CreateMeasureRotaryRequest(m_rotaryTableAxis, startAngle, rotationSpeed, false);
					

					Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = {1}", startAngle, rotationSpeed);
					break;

				// After検出終了
				case LearnIndex.MOVE_POINT_3:
					// Returns the table to the angle from NeedEndAngle; when NeedEndAngle returns
					// false, nothing is queued for this step.
					double backAngle = 0.0;
					if(NeedEndAngle(out backAngle))
					{
						tag_start = tag_end = CreateMoveRotaryTableRequest(m_rotaryTableAxis, backAngle, "", "");

						// 在仿真模式下，需要挂起指令执行过程, 透过UI确认以后，继续执行。
						if (m_measMode == MeasurementMode.Simulation)
						{
							tag_end = CreateSuspendRequest();
						}
					}
					break;

				case LearnIndex.FIND_TIP_CIRCLE_INIT: // search
					// Each search probe starts with an empty buffer, so Compute always judges
					// point 0 of the latest probe.
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();

					// A search probe runs from the approach point toward the start point; when
					// m_bSearchBeginning is set, a start move to the approach point comes first.
					if (m_searching && m_bSearchBeginning)
					{
						StartMove(m_searchPrehitPoint, ref tag_start);
						tag_end = CreateSearchMeasureRequest(m_searchPrehitPoint, offsetPosInTip, false);

						Bugout.WriteFile(DebugLevels.Debug2, "<Search> Start Move to prehit position {0}", m_searchPrehitPoint);
						Bugout.WriteFile(DebugLevels.Debug2, "<Search> Search Measure {0}", offsetPosInTip);
					}
					else
						tag_start = tag_end = CreateSearchMeasureRequest(m_searchPrehitPoint, offsetPosInTip, false);
					
					break;

				// Lift to a safe height over the current XY, then turn the table to the start
				// angle plus the angle searched so far.
				case LearnIndex.FIND_TIP_CIRCLE_MOVE_ROTARY: //search
					// 计算回转至安全区域
					GetSafeMovePointInCLP(m_searchPrehitPoint, ref m_searchSafeHeightPointCLP );
					// 运行到测量安全点
					tag_start = CreateMoveRequest(m_searchSafeHeightPointCLP, "", "");
					rotationSpeed = GetRotationSpeed(m_motion.m_rotationSpeed);
					// 回转角度
					tag_end = CreateSearchMoveRotaryTableRequest(m_rotaryTableAxis, m_startAngle + m_searchSumAngle, rotationSpeed);
					Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> Search Move Rotary - Rotate the table to {0} and continue searching... Rotation Speed: {1}", m_startAngle + m_searchSumAngle, rotationSpeed);

			
					break;
				// Queues only a suspend; Compute has no branch for this step.
				case LearnIndex.FIND_TIP_CIRCLE_SUSPEND_MONITOR: // search
					tag_start = tag_end = CreateSuspendRequest();
					Bugout.WriteFile(DebugLevels.Debug2, "<Search> Suspend Monitor.......");
					break;

				// Same motion as MOVE_POINT, except that the last flag of the measuring rotation
				// is set to true.
				case LearnIndex.FIND_TIP_CIRCLE_FINAL: // search
					m_numPointsInBuffer = 0;
					m_pointBuffer.Reset();

					// 直接摆动到测头死角位置:
					startAngle = m_startAngle + (isTableClockWise ? 1 : -1) * SearchAngleRange;
					tag_start = CreateMoveRequest(offsetPosInTip, "", "");
					rotationSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
					tag_end = CreateMeasureRotaryRequest(m_rotaryTableAxis, startAngle, rotationSpeed, true);
					
					Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = {1}", startAngle, rotationSpeed);
					Bugout.WriteFile(DebugLevels.Debug2, "<Search> Target move in position is {0}" , offsetPosInTip);
					break;

				// After the search, lift to clearance height over the approach point's XY and turn
				// the table to the computed mid angle.
				case LearnIndex.FIND_TIP_CIRCLE_LAST_MOVE_ROTARY: //search

					startAngle = m_actual.Angle;

					double[] positionInCLPCoord3 = new double[3];
					m_searchPrehitPoint.CopyTo(positionInCLPCoord3, 0);
					// 安全的测量Z向高度
					positionInCLPCoord3[2] = GetClearanceHeightInFeatureCoord();

					// 运行到安全点
					tag_start = CreateMoveRequest(positionInCLPCoord3, "", "");
					rotationSpeed = GetRotationSpeed(m_motion.m_rotationSpeed);
					// 回转角度
					tag_end = CreateSearchMoveRotaryTableRequest(m_rotaryTableAxis, startAngle, rotationSpeed);

					Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> Search Move Rotary - Rotate the table to {0} and continue searching... Rotation Speed: {1}", startAngle, rotationSpeed);
					Bugout.WriteFile(DebugLevels.Debug2, "<Search> Target move to prehit position is {0}" , positionInCLPCoord3);
					break;

				// These steps queue nothing, and the queue still runs with both tags at zero.
				case LearnIndex.FIND_TIP_CIRCLE_END: // search
				case LearnIndex.FIND_TIP_CIRCLE_WAIT:
					break;
			}

			ExecuteQueue(tag_start, tag_end, m_status, false);

			return true;
		}

		/// <summary>
		/// The safe point keeps the current probe XY in feature coordinates and uses the higher of
		/// the clearance height and the current Z, so the lift never moves the probe down. Example:
		/// clearance 40 with the probe at Z 55 gives Z 55.
		/// </summary>
		protected void GetSafeMovePointInCLP(double[] safePoint, ref double[] safePointInCLP)
		{
			// 安全高度为测量截面计算的测量面高度
			double safeHeight = GetClearanceHeightInFeatureCoord();

			// 安全高度不会低于测量截面当前所处的位置 (Probe pos / touch pos)
			// 考虑到粗糙表面的情况，也可以采用侧向进给的作为查找的方法；
			double[] curPos_TEMP = new double[3];
			double[] curPos = new double[3];
			double[] curPos_FEATURE = new double[3];
			safePointInCLP = new double[3];

			GetCurrentPosition(ref curPos_FEATURE, ref curPos_TEMP);	// 获取刀具的中心位置;
			double zHeight = curPos_FEATURE[2];
			if (zHeight > safeHeight) safeHeight = zHeight;
			
		    curPos_FEATURE.CopyTo(safePointInCLP, 0);
		    safePointInCLP[2] = safeHeight;
		}

		protected double CaculatePrehitAngle()
		{
			double safePrehit = 0.0;

			return safePrehit;
		}
		
		/// <summary>
		/// 计算包含的角度所对应的平面长度
		/// </summary>
		/// <param name="includeAngle">包含角</param>
		/// <returns></returns>
		protected virtual double CaculateWidth(double includeAngle)
		{
			double width = 0.0;

			return width;
		}
		#endregion // Learning Methods

		/// <summary>
		/// Computes the nominals based on the learned points
		/// This also build the check data table.
		/// </summary>
		/// <param name="learning">True if in the learning state</param>
		/// <returns>Boolean representing if it succeeded</returns>
		public override bool ComputeGeometry(bool learning)
		{
			// Points 0 and 1 hold the table readings at the two touches; the shared routine turns
			// them into the span and its mid angle, and the mid angle is mapped into 0 to 360 as
			// the actual angle.
			double[] angles = new double[3];
			m_pointBuffer.GetABC(0, ref angles);

			double startAngle = angles[m_tableIndex];			// 得到接触点处的分度值

			m_pointBuffer.GetABC(1, ref angles);
			double endAngle = angles[m_tableIndex];			// 得到接触点处的分度值

			// Calc mid angle
			double mid;
			NCMath.CaculateTheIncludeAndMidAngles(startAngle, endAngle, out m_includeAngle, out mid);

			m_width = CaculateWidth(m_includeAngle);
			m_actual.Angle = NCMath.MapAngle0To360(mid);

#region 记录
            Bugout.WriteFile(DebugLevels.Debug2, "<RotaryMeasureCommand> StartAngle is {0}, endAngle is {1}, includedAngle is {2}, midAngle is {3}, Width is {4}.",
				startAngle, endAngle, m_includeAngle, m_actual.Angle, m_width);
#endregion

			// m_isMeasured is set only outside learning, so a learned result does not count as a
			// measurement.
			m_numPointsMeasured = m_numPointsInBuffer;
			if (!learning)
			{
				m_isMeasured = true;
			}

			return true;
		}

	    private double calcSearchIncrementalAngle(double actAngle)
		{
			// Each search step turns the table by half the span.
			return actAngle * 0.5; 
		}

		public override bool Compute(bool learning)
		{
			// A non-negative learn point means the buffered point is the operator's start point:
			// it is stored in machine coordinates, checked against the clearance plane and sent to
			// the UI, and nothing is measured.
			if (m_currentLearnPoint >= 0)
			{
				// 将测量结果更新至起始探测点 StartPosition
				double[] point = new double[3];
				m_pointBuffer.GetUncompedPoint(0, ref point);
#region 记录
                Bugout.WriteFile(DebugLevels.Debug2, "<Search> Start position in feature coordinate {0}", point);
#endregion

				FeatureToMachine(true, point, ref m_startPositionMCforDisp); // _startPositionMCforDisp must be in tip coordinate
				ClearanceHeightOkay(false);

				CommandArgs args = new CommandArgs(CommandArgsType.UpdateStartPosition);
				TriggerUIWithArgs(args);
				return true;
			}

			// With nothing buffered there is no result to work with.
			if (m_numPointsInBuffer < 1)
			{
				return false;
			}

			if (learning)
			{
				switch (m_learningStep)
				{
					// MOVE_POINT leads to MOVE_POINT_2. From MOVE_POINT_2, Learn switches
					// m_learningStep to MOVE_POINT_3 before the check below, so both buffered
					// points go to ComputeGeometry at once while the table returns.
					case LearnIndex.MOVE_POINT:
						Learn((int) LearnIndex.MOVE_POINT_2);
						break;

					case LearnIndex.MOVE_POINT_2:
						Learn((int) LearnIndex.MOVE_POINT_3);
						break;

					case LearnIndex.FIND_TIP_CIRCLE_INIT:
						// When CheckPointValid accepts point 0, the search goes on: the approach Z
						// follows the touch height plus prehit, and the table turns another half
						// span. Otherwise the feature counts as found at the angle reached.
						// Example: a span of 40 gives steps of 20; when the sum is 340, adding 20
						// reaches 360 and the search fails.
						if (m_pointBuffer.CheckPointValid(0))
						{
							// 搜索超过1圈没有探测到硬性目标
							if (m_searchSumAngle + calcSearchIncrementalAngle(m_includeAngle) >= 360.0)
							{
								ProcessSearchFailed();
							}
							else
							{
								// 计算逼近的距离
								double[] point_temp = new double[3];
								m_pointBuffer.GetUncompedPoint(0, ref point_temp);

								m_searchPrehitPoint[2] = point_temp[2] + m_motion.m_prehit;
#region 记录
                                Bugout.WriteFile(DebugLevels.Debug2, "<Search> Before updating the prehit, touch point is {0}", point_temp);
                                Bugout.WriteFile(DebugLevels.Debug2, "<Search> Updated prehit, search prehit point is {0}", m_searchPrehitPoint);
#endregion

								m_searchSumAngle += calcSearchIncrementalAngle(m_includeAngle);

#region 记录
								Bugout.WriteFile(DebugLevels.Debug2, "<Search> IncludedAngle is {0}, Searched Angle  is {1}", m_includeAngle, m_searchSumAngle);
#endregion

								Learn((int)LearnIndex.FIND_TIP_CIRCLE_MOVE_ROTARY);
							}
						}
						else
						{
							// 找到目标圆柱体表面 
							m_startAngle += m_searchSumAngle;
#region
							// From here the start angle includes the searched rotation, so FINAL
							// plans its rotation from the angle where the feature was found.
							Bugout.WriteFile(DebugLevels.Debug2, "<Search> Find it at the start angle {0}", m_startAngle);
#endregion
							Learn((int)LearnIndex.FIND_TIP_CIRCLE_FINAL);
						}
						break;

					// After each search rotation, probe again.
					case LearnIndex.FIND_TIP_CIRCLE_MOVE_ROTARY:
						Learn((int)LearnIndex.FIND_TIP_CIRCLE_INIT);
						break;

					case LearnIndex.FIND_TIP_CIRCLE_FINAL:
						{
							double[] angle = new double[3];

							// The touch reading is moved back by half the span, against the
							// table's direction, to give the mid angle. Example: a touch at 50
							// with a span of 40, clockwise, gives 30.
							m_pointBuffer.GetABC(0, ref angle);
                            m_actual.Angle = MathRoutines.NCMath.MapAngle0To360(angle[m_tableIndex] 
                                - (isTableClockWise ? 1 : -1) * m_includeAngle / 2.0);

#region 记录
                            Bugout.WriteFile(DebugLevels.Debug2, "<Search> Get rotary angles as {0}", angle);
                            Bugout.WriteFile(DebugLevels.Debug2, "<Search> Compute the actual angle is {0}", m_actual.Angle);
#endregion

							Learn((int)LearnIndex.FIND_TIP_CIRCLE_LAST_MOVE_ROTARY);
						}
						break;
				}

				if (m_status == CommandStatus.SimulationFailed)
				{
					// 在学习过程中光头发生碰撞，返回学习失败
					return false;
				}

				// Only the last step of a sequence goes on to the result stage; for the other
				// steps, the queued step's result comes back through Compute.
				if (m_learningStep != LearnIndex.MOVE_POINT_3 &&
					m_learningStep != LearnIndex.FIND_TIP_CIRCLE_LAST_MOVE_ROTARY)
				{
					// just add a move into running queue before running ComputeGeometry()
					return true;
				}
			}

			bool retval = false;

			// A search yields only the estimated mid angle; the measuring run built below measures
			// both sides.
			if (m_searching)
			{
				retval = true;
			}
			else
			{
				retval = ComputeGeometry(learning);
			}

			// Learning means a learn or a search; any other status means this is the result of a
			// measuring run.
			if ( m_status == CommandStatus.Learning )
			{
				if ( !retval )
				{
					m_status = CommandStatus.SimulationFailed; 
				}
				else
				{
					// On success the result becomes the nominal; in Discrete mode, which Search
					// sets, the measuring run is then built around it.
					CopyLearnedToNominal(); 

					if ( m_measMode == MeasurementMode.Discrete )
					{
						//prompt for approval if learning or ( search and m_suspend)
						bool suspendAfter = !m_searching || (m_searching && m_suspendMonitorInsearch);

						// It needs back to center first if this is cross measure
						suspendAfter = suspendAfter && 
							!IsNeedBackToCenterAngle();

						// Suspends for approval after a learn, or after a search that asked for
						// it, unless the subclass first returns to the center angle.
						BuildExecutionQueue(suspendAfter, false);
					}
					else
					{
				    	// Outside Discrete mode the command passes without building a run.
				    	m_status = CommandStatus.Done; 
					}
				}
			}
			else
			{
				if (!retval)
				{
					m_status = CommandStatus.SimulationFailed; 
				}
				else
				{
					// After a measuring run, a subclass may turn the table back to the measured
					// mid angle before the command passes.
					if (IsNeedBackToCenterAngle())
					{
						BackToActualCenterAngle();
					}

				    m_status = CommandStatus.Done;
				}
			}

			// The buffer and the search flag are cleared on every path that gets here, so the next
			// step or run starts empty.
			m_numPointsInBuffer = 0;
			m_pointBuffer.Reset();
			m_searching = false;
			return retval;
		}

		protected virtual bool IsNeedBackToCenterAngle()
		{
			// The base class never returns to the center angle; subclasses override this to enable
			// it.
			return false; 
		}

		protected void BackToActualCenterAngle()
		{
			// Turns to the measured mid angle and then suspends, running under Measuring status.
			int tag_start = CreateMoveRotaryTableRequest(m_rotaryTableAxis, 
				m_actual.Angle, // The actual value is the center angle
				"", "");

			int tag_end = CreateSuspendRequest();

			ExecuteQueue(tag_start, tag_end, CommandStatus.Measuring, true);
		}

		protected void ProcessSearchFailed()
		{
			// Ends a failed search: marks the command failed, sets the error state through the DCM
			// loop supervisor and then aborts the core.
			m_status = CommandStatus.SimulationFailed;		// 已探测圆周的范围大于360s?
			m_errMsg = ErrorCode.CommandNoteComputable;
			AddError(ErrorLevel.Error, FailureReason.MathError);

#region 记录
            Bugout.WriteFile(DebugLevels.Debug2, 
                "<Search> Search failure because m_searchSumAngle<{0}> + m_includeAngle<{1}> >= 360.0",
                    this.m_searchSumAngle, this.m_includeAngle);
#endregion

			DCMLoopSupervisor.DCMInstance.SetStatusToControl(SlaveState.ERROR);

			Core.Abort();
		}

		/// <summary>
		///  If there is a need to move to the end angle after Measurement
		/// </summary>
		/// <param name="endAngle">the value of the end angle.</param>
		/// <returns>If itis need to return the table to the original angle</returns>
		protected virtual bool NeedEndAngle(out double endAngle)
		{
			// 计算当前的轴角度
		    double[] positionInMachine = this.GetMoveRotaryAxesABC();
		    // The base class always returns true, giving the table-axis value from
		    // GetMoveRotaryAxesABC as the end angle; Learn and BuildExecutionQueue turn the table
		    // there at the end.
		    endAngle = positionInMachine[this.m_tableIndex];			// 只使用分度轴的数值
			return true;
		}

		private void DoAngularSpeedCaculation()
		{
            double[] positionInMachine = new double[3];

		    PartToMachine(true, m_startPosition, ref positionInMachine);
		}

		/// <summary>
		/// 计算start position到转台中心的距离
		/// </summary>
		/// <returns>到转台中心的距离</returns>
		protected double getDistanceToTableCenter()
		{
			// Transfers m_startPosition to MachinePos
            double[] startPosInMachine = new double[3];
		    // Uses m_startPosition, whose wrist-axis component is the table center's, and measures
		    // over the first two coordinates only.
		    PartToMachine(true, m_startPosition, ref startPosInMachine);

			return DistanceBetween(startPosInMachine, m_tableCenterMCS);
		}

		protected double DistanceBetween(double [] start, double[] end)
		{
			return MathRoutines.NCMath.PointPointDistance2D(2, end, start);
		}

		protected double getDistanceToTableCenter(double[] newStartPosInFCS)
		{
			// 算出分度头到测量点之间的距离
			double[] startPosInMachine = new double[3], centerMachinePos = new double[3];

			// Transfers startPosInMachine to MachinePos
            this.FeatureToMachine(true, newStartPosInFCS, ref startPosInMachine);

            // Same planar distance, but taking the start point in feature coordinates instead of
            // the stored one.
            m_tableCenterMCS.CopyTo(centerMachinePos, 0);

			return MathRoutines.NCMath.PointPointDistance2D(2, centerMachinePos, startPosInMachine);
		}

		#region Execution Methods

		/// <summary>
		/// Builds the two-sided measuring run around the nominal mid angle. The probe moves to the
		/// start point, the table turns each side of the feature against it in turn with the probe
		/// rotated 180 degrees between the sides, then the probe returns to the end point and the
		/// table to the end angle. Clearance is checked first, and a failure returns false before
		/// anything is queued.
		/// </summary>
		public override bool BuildExecutionQueue(bool suspendAfter, bool finding)
		{
			if ( suspendAfter )
			{
				InitializeLastPosition();
			}

			m_isMeasured = false ;
			// Having no points to measure is an error.
			if (m_numPointsToMeasure < 1)
			{
				AddError(ErrorLevel.Error, FailureReason.NothingToMeasure);
				return false ;
			}

			//so far no status failure occurred  - need to check for clearance height
			if ( !ClearanceHeightOkay(finding) )
			{
				return false;
			}

			double[] start = new double[3];
			double[] snapStart = new double[3]; 

		    SetPartTransform();
			BuildFeatureTransform(snapStart);

			DoAngularSpeedCaculation();

			// The run is planned from the nominal angle, not from any table reading.
			m_startAngle = m_nominal.Angle;

			double midAngle = m_nominal.Angle;		// 圆柱体的角度为第1点的分度值
			int tag_start = 0, tag_end = 0;
		
			// 算出分度头到测量点之间的距离
			this.m_distanceTip2TableCenter = this.getDistanceToTableCenter();
#region 记录
            Console.WriteLine(">>>buildexec m_distanceTip2TableCenter is {0}", m_distanceTip2TableCenter);
#endregion

			// Angle whose sine is the tip radius over the distance to center; radius 3 and
			// distance 100 give about 1.72 degrees.
			this.m_safePrehitAngle = Math.Abs(NCMath.DAsin(m_tip.Radius_Measured / m_distanceTip2TableCenter));
#region 记录
            Console.WriteLine(">>>buildexec m_safePrehitAngle is {0}", m_safePrehitAngle);
#endregion

			this.m_includeAngle = this.CaculateIncludeAngle(this.m_distanceTip2TableCenter);
#region 记录
            Console.WriteLine(">>>buildexec m_includeAngle is {0}", m_includeAngle);
#endregion

			// 创建运行队列，并保安全
			double[] positionTip = new double[3];

			PartToFeature(true, m_startPosition, ref positionTip);	// convert start position from part coordinate to feature coordinate

			// 测量运行截面在FCS中的位置；
#region 记录
            Console.WriteLine(">>>start position in FCS is ({0}, {1}, {2})", 
                positionTip[0], positionTip[1], positionTip[2]);
#endregion

			// 1. execute move into measuring cross-section safe plane including z-axis
			positionTip.CopyTo(start, 0);
			// The first move goes over the start point at clearance height; the table turns only
			// after that.
			start[2] = GetClearanceHeightInFeatureCoord();

			StartMove(start, ref tag_start);




			//rotary move and point measurement
			CreateMoveRotaryTableRequest(m_rotaryTableAxis, midAngle, "", ""); 	// move rotary to the mid angle

			// The probe comes down to the start point with its rotation at 0.
			CreateMoveRequest(positionTip, "", "");
            CreateProbeRotationRequest(0.0);

			// Rotations are offset from the mid angle by half the span plus or minus the full
			// prehit. Example: mid 90, span 40, safe prehit 2 and prehit angle 3 give a
			// pre-position at 105, a measurement to 115, a return to 90, the probe to 180, a
			// pre-position at 75 and a measurement to 65.
			double prehit = m_safePrehitAngle + m_motion.m_prehitAngle;
			double dAngle = m_includeAngle / 2.0;
			double totalAngle1 = dAngle + prehit;

			double totalAngle2 = dAngle - prehit;
			// When the prehit exceeds half the span, the pre-position is pinned at 0.1 from the
			// mid angle: half span 4 and prehit 5 give 0.1 instead of -1.
			totalAngle2 = (totalAngle2 < 0.0) ? 0.1 : totalAngle2;

			double totalAngle2_Abs = midAngle + totalAngle2;
			CreateMoveRotaryTableRequest(m_rotaryTableAxis, totalAngle2_Abs, "", "");

			double totalAngle1_Abs = midAngle + totalAngle1;
			double rotationSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
			CreateMeasureRotaryRequest(m_rotaryTableAxis, totalAngle1_Abs, rotationSpeed, false);	// totalAngle1 - 有ワークオフセット込みの絶対角.
			Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = {1}", totalAngle1_Abs, rotationSpeed);

			// The table returns to the mid angle before the probe turns 180 degrees for the second
			// side.
			CreateMoveRotaryTableRequest(m_rotaryTableAxis, midAngle, "", ""); 	// back to the mid angle

			CreateProbeRotationRequest(180.0);	// perform the probe rotation
			double totalAngle2_Abs_NewPos = midAngle - 1.0 * totalAngle2;
			CreateMoveRotaryTableRequest(m_rotaryTableAxis, totalAngle2_Abs_NewPos, "", "");

			rotationSpeed = GetRotationSpeed(m_motion.m_RotaryMeasureSpeed);
			double totalAngle1_Abs_NewPos = midAngle - 1.0 * totalAngle1;
			CreateMeasureRotaryRequest(m_rotaryTableAxis, totalAngle1_Abs_NewPos, rotationSpeed, false);	// totalAngle1 - 有ワークオフセット込みの絶対角.
			Bugout.WriteFile(DebugLevels.Debug2, "<Rotary Measure> measure rotary targetAngle = {0}, Measure Speed = {1}", totalAngle1_Abs_NewPos, rotationSpeed);

			// end measure

			//2. execute end-move to end-point
			EndMove(start, ref tag_end) ;

			// 取得结束点的角度; // Current logic is to go back to start angle.
			double backAngle = 0.0;
			// tag_end is reassigned by each later request, so the queue ends at the last one: the
			// end angle, then probe rotation 0, then the optional suspend.
			if(NeedEndAngle(out backAngle))
			{

                tag_end = CreateMoveRotaryTableRequest(m_rotaryTableAxis, backAngle, "", "");
			}

            tag_end = CreateProbeRotationRequest(0.0);
			if (suspendAfter)
			{
				tag_end = CreateSuspendRequest() ; //wait for operator to approve meas point or motion
			}


			// Prepare to Run ...
			m_status		= CommandStatus.Measuring ;
			m_currentLearnPoint = -1 ;	//zero is the current featureable point
			//start running with moving to start


			ExecuteQueue(tag_start, tag_end, CommandStatus.Measuring, true);
			
			return true;
		}		

		/// <summary>
		/// Both branches move to the point; when the clearance plane is in use, Z is first replaced
		/// by the clearance height, and the caller's array is changed in place.
		/// </summary>
		protected override void EndMove(double[] point, ref int tag_end)
		{
			if (m_useClearancePlane)
			{
				double safeHeight = GetClearanceHeightInFeatureCoord();

				point[2] = safeHeight; // set on clearance height but keep rest of coordinates
				tag_end = CreateMoveRequest(point, "", "");
			}
			else
			{
				tag_end = CreateMoveRequest(point, "", "");
			}
		}

		public override bool Execute(bool suspend)
		{
			bool retval = false;
			if (suspend)
			{
				// With search enabled, Search builds the run after it finds the feature; otherwise
				// the run is built directly from the nominal angle. A suspended run refreshes the
				// learn offset first.
				GetLearnOffset();
			}

			// Continuous mode is set here, and Search switches it to Discrete.
			m_measMode = MeasurementMode.Continuous;
			if (m_useSearch)
			{
				retval = Search(suspend);
			}
			else
			{
				retval = BuildExecutionQueue(suspend, false);
			}

			return retval;
		}

		protected override bool ReportDefaultAxisAvailable(MachineAxesEnum axis)
		{
			// No axis is offered as a default report axis for this command.
			return false;
		}

		#endregion // Execution Methods

		#region XML Definition

		/// <summary>
		/// A virtual method used to save the extra settings of each command - centered around rotary table measurements.
		/// </summary>
		/// <param name="xmlDoc">The XML Document the command is being saved to</param>
		/// <param name="xmlParent">The xmlNode that will get the new Node that represents the command</param>
		public virtual void SaveExtraSettings(XmlDocument xmlDoc, XmlNode xmlParent)
		{
		}

		/// <summary>
		/// A virtual method used to load the extra settings of each command - centered around rotary table measurements.
		/// </summary>
		/// <param name="xmlDoc">The XML Document the command is being loaded from</param>
		/// <param name="xmlParent">The xmlNode that contains the specifications for this command</param>
		public virtual void LoadExtraSettings(XmlDocument xmlDoc, XmlNode xmlParent)
		{
		}

		/// <summary>
		/// Saves the command settings to the XML.
		/// </summary>
		/// <param name="xmlDoc">The XML Document the command is being saved to</param>
		/// <param name="xmlParent">The xmlNode that will get the new Node that represents the command</param>
		public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
		{
			// Each value goes in its own element with a Value attribute, and Load reads them back
			// by the same names. The start point is written as its machine coordinates, not
			// through StartMeasurePosition, so loading restores it whatever work offset is active.
			SaveCommons(xmlDoc, xmlParent);

			XmlElement parameterNode = null;

            parameterNode = xmlDoc.CreateElement("MidAngle");
			xmlParent.AppendChild(parameterNode);
			XMLUtilities.AddAttribute(xmlDoc, parameterNode, "Value", m_nominal.Angle, true);
			parameterNode = xmlDoc.CreateElement("StartPosition");
			xmlParent.AppendChild(parameterNode);
			XMLUtilities.AddAttribute(xmlDoc, parameterNode, "Value", m_startPositionMCforDisp, true, 3);
			parameterNode = xmlDoc.CreateElement("SearchAngleRange");
			xmlParent.AppendChild(parameterNode);
			XMLUtilities.AddAttribute(xmlDoc, parameterNode, "Value", m_searchAngleRange, true);
			parameterNode = xmlDoc.CreateElement("Width");
			xmlParent.AppendChild(parameterNode);
			XMLUtilities.AddAttribute(xmlDoc, parameterNode, "Value", m_width, true);
			parameterNode = xmlDoc.CreateElement("UseSearch");
			xmlParent.AppendChild(parameterNode);
			XMLUtilities.AddAttribute(xmlDoc, parameterNode, "Value", m_useSearch, true);
			parameterNode = xmlDoc.CreateElement("PrehitAngle");
			xmlParent.AppendChild(parameterNode);
			XMLUtilities.AddAttribute(xmlDoc, parameterNode, "Value", this.m_motion.m_prehitAngle, true);

			// Angle report settings sit under Report/Angle; Load reads them back through
			// LoadReportParameters.
			parameterNode = xmlDoc.CreateElement("Report");
			xmlParent.AppendChild(parameterNode);
			XmlElement reportNode = xmlDoc.CreateElement("Angle");
			parameterNode.AppendChild(reportNode);
			XMLUtilities.AddAttribute(xmlDoc, reportNode, "Enabled", m_report.ReportAxis.ReportANGLE, true); 
			XMLUtilities.AddAttribute(xmlDoc, reportNode, "plusTol", m_report.getAngle().m_plusTol, true);
			XMLUtilities.AddAttribute(xmlDoc, reportNode, "minTol", m_report.getAngle().m_minusTol, true);

			// Subclass settings are written after all base elements.
			SaveExtraSettings(xmlDoc, xmlParent);
		}

		/// <summary>
		/// Loads the XML settings into this class
		/// </summary>
		/// <param name="xmlDoc">The XML Document the command is being loaded from</param>
		/// <param name="xmlParent">The xmlNode that contains the command specifications</param>
		public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			LoadCommons(xmlDoc, xmlParent);
		    double val = 0.0;
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "MidAngle", "Value", out val);
            m_nominal.Angle = val;
			// Read straight into the machine-coordinate store, matching Save.
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "StartPosition", "Value", ref m_startPositionMCforDisp);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "SearchAngleRange", "Value", out m_searchAngleRange);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Width", "Value", out m_width);
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "UseSearch", "Value", out m_useSearch);
            XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PrehitAngle", "Value", out val);
            this.m_motion.m_prehitAngle = val;

			LoadReportParameters(xmlDoc, xmlParent);

			LoadExtraSettings(xmlDoc, xmlParent);
		}

		/// <summary>
		/// Method to create the xml for the PCD Reports
		/// </summary>
		/// <param name="xmlDoc">The parent XML Document</param>
		/// <param name="xmlNode">The node to append to</param>
		public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode)
		{
			// Writes a CrossSection feature entry named by DisplayName, with the nominal and
			// actual angles and their tolerances, for the PCD report.
			XmlElement cmdNode = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", PCDObjectTypes.CrossSection);
			XMLUtilities.AddProperty(xmlDoc, cmdNode, "ID", DisplayName);
			XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.CrossSection, "Angle", DisplayName, 
			                               m_nominal.Angle, m_actual.Angle, 
			                               m_report.getAngle().m_plusTol, m_report.getAngle().m_minusTol, DisplayName);
		}
		#endregion

		public MachineAxesEnum TargetRotaryAxis
		{
			set{m_rotaryTableAxis = value;}
			get{return m_rotaryTableAxis;}
		}

		/// <summary>
		/// Start point in the coordinates of the active work offset. The setter applies
		/// NCMath.delta to the value with factor 1.0 and the offset's XYZ and stores the result;
		/// the getter applies factor -1.0 to the stored point, so both depend on the offset active
		/// at the time of the call.
		/// </summary>
		public double[] StartMeasurePosition
		{
			set
			{	
				// 数值在世界坐标系；外部设置的世界坐标系统(含G54)下的坐标
				GlobalManager globalMgr = Core.GlobalManager;
				MachineManager machMgr = Core.MachineManager;

			    double[] tempStartPosition = new double[3];

			    value.CopyTo(tempStartPosition, 0);
                Bugout.WriteFile(DebugLevels.Debug2, "Set_StartMeasurePosition (with pivot distance + workoffset) : {0}", tempStartPosition);
#region 记录
                Bugout.WriteFile(DebugLevels.Debug2, "Set_StartMeasurePosition (with workoffset) : {0}", tempStartPosition);
#endregion

				NCMath.delta(tempStartPosition, 1.0, globalMgr.ActiveWorkOffset.gAxes.XYZ, ref m_startPositionMCforDisp);
#region 记录
                Bugout.WriteFile(DebugLevels.Debug2, "Set_StartMeasurePosition : {0}", m_startPositionMCforDisp);
#endregion
			}

			get
			{
				GlobalManager globalMgr = Core.GlobalManager;
				MachineManager machMgr = Core.MachineManager;

			    double[] tempStartPosition = new double[3];
                Bugout.WriteFile(DebugLevels.Debug2, "StartMeasurePosition : {0}", m_startPositionMCforDisp);

			    m_startPositionMCforDisp.CopyTo(tempStartPosition, 0);
				NCMath.delta(tempStartPosition, -1.0, globalMgr.ActiveWorkOffset.gAxes.XYZ, ref tempStartPosition);

                Bugout.WriteFile(DebugLevels.Debug2, "StartMeasurePosition (add workoffset): {0}", tempStartPosition);

				return tempStartPosition;
			}
		}

		// 被测量的角度;
		public double IncludeAngle
		{
			// Search, BuildExecutionQueue and ComputeGeometry recompute this field, so a value set
			// here holds only until one of them runs.
			get{return m_includeAngle;}
			set{m_includeAngle=value;}
		}
		
		public double Width
		{
			// ComputeGeometry sets this from CaculateWidth, and Save and Load persist it.
			get{return m_width;}
			set{m_width = value;}
		}

 		protected void GetRotaryCenter(MachineAxesEnum rtAxis, ref double[] rotCenterInMach)
		{
			MachineManager machMgr = Core.MachineManager;

            // Copies the pivot of the given rotary axis, as reported by the machine manager, into
            // the caller's array.
            RotaryAxisData axis = machMgr.GetRotaryAxisFromMachine(rtAxis);
		    axis.AxisDef.PivotXYZ.CopyTo(rotCenterInMach, 0);
			
		}

		protected void CalcAngularSpeed(MachineAxesEnum rtAxis, double[] offsetPosInMach)
		{
			MachineManager machMgr = Core.MachineManager;

			double[] curCentPosInMach = new double[3];
			GetRotaryCenter(rtAxis, ref curCentPosInMach);
		}
	}
}
