/*
 * Implements three program commands that can be taught, run and stored: loading the probe,
 * activating a named work offset, and measuring a sphere. Each one queues requests on the shared
 * execute manager, through ExecuteQueue or m_executeManager.Execute, from Learn, Execute or
 * BuildExecutionQueue. Compute is then called when the queued run ends; it either queues the next
 * teach step or sets the final status and returns whether the result holds. Status moves among
 * CST_EXECUTING, CST_READY_TO_EXECUTE, CST_READY_TO_ACCEPT and CST_EXECUTED. The sphere command
 * keeps probed points in m_pointBuffer from step 1 to the final fit, and clears the buffer after
 * every Compute. Save and Load write and read each command's settings as elements under the parent
 * XML node.
 */
using System;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using Utilities;
using Utilities.LogFileOutput;
using System.Collections.Generic;
using GlobalResource;
using LogFileOutput = Utilities.LogFileOutput;

namespace NCLiteCore.Commands
{
    //! 
		/*!
		 * Select probe command
		 */
		public class CommandSelectProbe : CommandFeature
		{
			/// <summary>
			/// Probe manager behind this command. Its PocketNumber builds the load request and its
			/// FileName is saved. It is null until ProbeObject or Load sets it.
			/// </summary>
			TipManager m_probeObj;       

			public CommandSelectProbe(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, Utilities.CommandType ctype, TipObject tip)
				: base(ref executeManager, commandID, tip)
			{
				m_commandType = ctype;
				m_currentLearnPoint = -1;
				m_totalLearnPoints = 0;
				m_learningMessages = new string[1];
				m_learningMessages[0] = " ";
				m_needMonitorRunning = true;
			}

			/// <summary>
			/// Setting a non-null probe also sets m_tip to the probe's current orientation tip.
			/// Setting null leaves m_tip as it was.
			/// </summary>
			public TipManager ProbeObject
			{
				set {
					m_probeObj = value;

					if (m_probeObj != null) {
                        m_tip = m_probeObj.GetCurrentOrientationTip();
					}
				}
				get { return m_probeObj; }
			}
			
			/// <summary>
			/// This command cannot be taught. StartLearn, LearnMeasure, Learn and ComputeGeometry
			/// all return false, so it only runs through Execute.
			/// </summary>
			public override
				bool StartLearn()
			{
				return false;
			}

			public override
				bool LearnMeasure()
			{
				return false;
			}

			/// <summary>
			/// Compares the pocket of the machine's current tool with the probe manager's pocket.
			/// The local starts at -1, so the result is true only when the reported pocket equals
			/// the probe's pocket.
			/// </summary>
			private bool CheckProbeHasBeenLoadOK()
			{
				bool	retValue	= false;

				int		retPocketNumberTool1	= -1;

				Core.MachineManager.GetCurrentTool(ref retPocketNumberTool1);

				if ( retPocketNumberTool1 == Core.TipManager.PocketNumber)
				{
					retValue = true;	
				}
					
				return retValue;
			}

			public override
				bool Execute(bool suspend)
			{
				return BuildExecutionQueue(suspend, false);
			}

			public override
				bool BuildExecutionQueue(bool suspendAfter, bool finding)
			{
				int	firstCommand	= 0;
				int	currCommand		= 0;

				// m_probeObj is dereferenced without a check, so ProbeObject or Load must have set
				// it first. It becomes the probe in use, which the commands after this one measure
				// with. The load request is the first entry of the queue.
				Core.SetTipManager(m_probeObj);
				currCommand = firstCommand = CreateLoadProbeRequest(m_probeObj.PocketNumber);

				if (suspendAfter)
				{
					// After this, currCommand points at the suspend request, so the queued range
					// covers the load and then the suspend.
					currCommand = CreateSuspendRequest();
				}

				// Cleared before queueing, so Compute returns false until the flag turns true for
				// this run.
				m_selectProbeCompleted = false;

				ExecuteQueue(firstCommand, currCommand, CommandStatus.Measuring, true);		// execute

				return true;
			}

			public override
				bool Learn( int step )
			{
				return false;
			}

			public override
				bool ComputeGeometry(bool learning)
			{
				return false;
			}

			public override 
				bool Compute(bool learning)
			{
				if (m_selectProbeCompleted == false)
				{
					return false;
				}
				else
				{
					// Only reached once the load has completed. The command is done, and the
					// loaded probe's file name is stored as the default setting.
					m_status = CommandStatus.Done;

					// save default probe name since it's used for saving recent used probe
					Core.DefaultSetting.LastUsedProbeFileName = Core.TipManager.FileName;
					Core.DefaultSetting.SaveDefaultProbe();

					return true;
				}
			}

			public override
				void CopyLearnedToNominal()
			{

			}

			public override
				Command Clone()
			{
				// The command is created with a null tip. Assigning ProbeObject afterwards sets
				// the clone's tip and makes the clone refer to the same probe object.
				CommandSelectProbe	cmd	= Core.ProgramsManager.CreateCommand(Type, false, false, null) as CommandSelectProbe;

				cmd.ProbeObject = m_probeObj;

				return cmd;
			}

			public override
			void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
			{
				Utilities.XMLUtilities.AddAttribute(xmlDoc, (System.Xml.XmlElement)xmlParent, "DisplayName", DisplayName);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, (System.Xml.XmlElement)xmlParent, "UsedFeatureIndex", m_FeatureIndex);

				System.Xml.XmlElement	e = null;
				e = xmlDoc.CreateElement("Probe");
				xmlParent.AppendChild(e);

				// With no probe, an empty file name is written, so Load later passes an empty name
				// to LoadProbeFile.
				string	probeFileName = m_probeObj != null ? m_probeObj.FileName : string.Empty;
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "ProbeFileName", probeFileName);
			}

			public override
			void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
			{
				Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
				Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);

				string probeFileName = "";

				// Reads the name from the "Probe" element first and falls back to the "Tip"
				// element when that element is absent.
				if (!Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Probe", "ProbeFileName", out probeFileName))
				    Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Tip", "ProbeFileName", out probeFileName);	// Version110
				// A ".prb" extension is rewritten to ".cal", so "probe1.prb" becomes "probe1.cal".
				// IndexOf must be greater than 0, so a name that begins with ".prb" is left as it
				// is.
				if (!System.String.IsNullOrEmpty(probeFileName) && probeFileName.IndexOf(".prb") > 0)
					probeFileName = probeFileName.Replace(".prb",".cal");

				// load probe from DataFiles folder into a probe manager of the command's own (the
				// program's load makes it the one in use)
				m_probeObj = new TipManager();
				m_probeObj.init();

				// A failed load only writes a message to the console. The command still keeps the
				// probe manager and takes its default tip.
				if (m_probeObj != null)
				{
					if (!m_probeObj.LoadProbeFile(probeFileName))
						System.Console.WriteLine(StringRes.MSG_LOAD_PROBE_FILE_ERROR);

                    // Load takes the default tip, while the ProbeObject setter takes the current
                    // orientation tip.
                    m_tip = m_probeObj.GetDefaultTip();
				}
			}

			public override
			void SetLearnClearancePlane() {}

			public override
			void SetPartTransform() {}

			public override
			void SetProbeTipInWristAngle() {}
		}

        //! 
		/*!
		 * Select Work Offset
		 */
		public class CommandSelectWorkOffset : CommandFeature
    	{
            /// <summary>
            /// Unlike the probe command, this one sets m_needMonitorRunning to false. It has one
            /// blank learning message and no learn points.
            /// </summary>
            public CommandSelectWorkOffset(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
				: base(ref executeManager, commandID, tip)
            {
				m_commandType = ctype;
				m_currentLearnPoint = -1;
                m_totalLearnPoints = 0;
                m_learningMessages = new string[1];
                m_learningMessages[0] = " ";

				m_needMonitorRunning = false;
            }

            /// <summary>
            /// Teaching needs no probed point. StartLearn only refreshes the UI, and LearnMeasure
            /// goes straight to Learn(0).
            /// </summary>
            public override
            bool StartLearn()
            {            
                TriggerUI();
                return false;
            }

			public override
            bool LearnMeasure()
            {            
                Learn(0);
                TriggerUI();
                return true;
            }
			
			public override 
			CommandTestFailure TestParameters(CommandTestStage stage)
			{
				return CommandTestFailure.OK;
            }

			/// <summary>
			/// A work offset move is never checked against a clearance plane.
			/// </summary>
			public override
			void SetLearnClearancePlane()
			{
			   m_useClearancePlane = false;
			}
			
			public override 
			void SetPartTransform() {}

			public override 
			void SetProbeTipInWristAngle() {}
			
            /// <summary>
            /// Reads the machine's current axes for the named offset into m_workOffset.gAxes before
            /// queueing. Step 0 queues activation and then a suspend. Any other step returns false
            /// and leaves the status at CST_EXECUTING.
            /// </summary>
            public override
            bool Learn( int step )
            {
				m_status = CommandStatus.Measuring;
		
				Core.MachineManager.GetMachineWorkOffset(m_workOffset.gName, ref m_workOffset.gAxes);

                m_learningStep = step;
                m_status = CommandStatus.Measuring;

				switch (step)
				{
					case 0:
						// Reset so Compute returns false until activation is reported for this
						// request.
						m_activeWorkOffsetCompleted = false;
						
						int		firstCommand	= 0;
						int		currCommand		= 0;

						currCommand = firstCommand = CreateActiveWorkOffsetRequest(m_workOffset.gName);
						// During teaching a suspend is always appended. In BuildExecutionQueue,
						// suspendAfter decides whether it is added.
						currCommand = CreateSuspendRequest();

						m_executeManager.Execute(firstCommand, currCommand);
						break;

					default:
						return false;
				}

                return true;
            }



            /// <summary>
            /// Compute the feature based on acquired points
            /// </summary>
            /// <param name="learning"></param>
            /// <returns></returns>
            public override
            bool ComputeGeometry(bool learning)
            {
                // There is nothing to fit, so this always succeeds. Compute depends only on the
                // completion flag.
                return true;
            }

            public override
			bool Compute(bool learning)
			{
				if (m_activeWorkOffsetCompleted == false)
				{
					return false;
				}
				else
				{
					m_status = CommandStatus.Done;
					return true;
				}
            }

            public override
			void CopyLearnedToNominal()
			{
            }

            public override
			bool BuildExecutionQueue(bool suspendAfter, bool finding)
			{
				// The status is set to CST_EXECUTED before the requests are queued. The queue goes
				// straight to m_executeManager.Execute rather than through ExecuteQueue.
				m_status = CommandStatus.Done;
				m_activeWorkOffsetCompleted = false;

				int		firstCommand	= 0;
				int		currCommand		= 0;

				currCommand = firstCommand = CreateActiveWorkOffsetRequest(m_workOffset.gName);

				if (suspendAfter)
				{
					currCommand = CreateSuspendRequest();
				}
 
				m_executeManager.Execute(firstCommand, currCommand);

				return true;
			}

            public override
            bool Execute(bool suspend)
            {
                return BuildExecutionQueue(suspend, false);
            }

            public override
            Command Clone()
            {
                // Only the offset name is copied. The clone's axes are read from the machine the
                // next time Learn runs.
                ProgramsManager prgManger = Core.ProgramsManager;
                CommandFeature cmd = prgManger.CreateCommand(Type, false, false, m_tip) as CommandFeature;
                cmd.WorkOffset.gName   = m_workOffset.gName;

                return cmd;
            }

			public override
			void Save(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParent)
			{
				Utilities.XMLUtilities.AddAttribute(xmlDoc, (System.Xml.XmlElement)xmlParent, "DisplayName", DisplayName);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, (System.Xml.XmlElement)xmlParent, "UsedFeatureIndex", m_FeatureIndex);

				System.Xml.XmlElement	e = null;
				e = xmlDoc.CreateElement("WorkOffset");
				xmlParent.AppendChild(e);

				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "name", m_workOffset.gName);
			}

			public override
			void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
			{
				System.Xml.XmlElement	e	= null;

				Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlParent, "DisplayName", out m_dispName);
				Utilities.XMLUtilities.GetAttribute(xmlDoc, xmlParent, "UsedFeatureIndex", out m_FeatureIndex);

				// Reads the "name" attribute of the "WorkOffset" element, matching what Save
				// writes.
				e = Utilities.XMLUtilities.GetElement(xmlDoc, xmlParent, "WorkOffset");

				string wkOffset = "";
				Utilities.XMLUtilities.GetAttribute(xmlDoc, e, "name", out wkOffset);
				m_workOffset.gName = wkOffset;

			}
			
			public override string FinalGuideMessage
			{
				get
				{
					return StringRes.PCD_MSG_LEARNING;
				}
			}
		}
		
      //
    /*!
     * Sphere
     */
      public class CommandSphere : CommandFeature
      {
         /// <summary>
         /// Uncompensated first point, taken by hand at the top of the sphere. Teaching uses it as
         /// the origin of the feature transform and as the base of the default clearance height.
         /// </summary>
         protected double[] m_topCenterPt = new double[3];          
	     
	     /// <summary>
	     /// Defaults are five points, two levels at 0 and 90 degrees with four points per level,
	     /// and one taught plane-type point. The search distance starts from the global setting.
	     /// </summary>
	     public CommandSphere(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
		 : base(ref executeManager, commandID, tip)
         {
            m_nominal = new FeatureSphere();
            m_actual = new FeatureSphere();
            m_commandType = ctype;
            m_formErrorName = StringRes.FORM_Sphericity;
            m_useAxisMeasurement = false;
            m_createdType = CommandType.CT_SPHERICITY; 
            m_numPointsToMeasure = 5;
            m_numPointsInBuffer = 0;
            m_pointsPerLevel = 4;
            m_numLevels = 2; 
            m_levels[0] = 0.0;
            m_levels[1] = 90.0;
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            m_learningMessages = new string[1];
            m_learnPointType = new LearnPointType[1];
            m_learningMessages[0] = StringRes.MSG_SPHERE_POSITION_TOP;
            m_learnPointType[0] = LearnPointType.LPT_PLANE;
            m_searchDistance = Core.GlobalManager.SearchDistance;
         }
  
         /// <summary>
         /// Teaching starts with one point for the operator to take at the sphere top. LearnMeasure
         /// then drives the automatic steps.
         /// </summary>
         public override
         bool StartLearn()
         {
            GetLearnOffset();
            CommonStartLearn();
            m_totalLearnPoints = 1;
            TriggerUI();
            return true;
         }

         /// <summary>
         /// The top point must be read before SetLearnClearancePlane and BuildFeatureTransform,
         /// because both use m_topCenterPt. After that, Learn(1) starts the probing sequence.
         /// </summary>
         public override
         bool LearnMeasure()
         {
            m_currentLearnPoint = -1;
            m_totalLearnPoints = 0;
            m_pointBuffer.GetUncompedPoint(0, ref m_topCenterPt);
            
			SetLearnClearancePlane();
            BuildFeatureTransform(m_topCenterPt);

            Learn(1);
            TriggerUI();
            return true;
         }

         /// <summary>
         /// Checks run in order, and the first failure is returned. Levels must lie within 0 to 90
         /// degrees and be at least 20 degrees apart: 0 and 90 pass, while 0 and 15 fail. A
         /// positive diameter is required only at the execute and teach stages. Prehit and
         /// clearance tests run last.
         /// </summary>
         public override 
	     CommandTestFailure TestParameters(CommandTestStage stage)
	     {
                if (m_numPointsToMeasure < 4) return CommandTestFailure.CTF_POINTS_MEASURED;
                if (m_searchDistance <= 0.0) return CommandTestFailure.BadSearchDistance;
                if (m_levels[0] < 0.0 || m_levels[0] > 90.0) return CommandTestFailure.BadSphereAngles;
                if (m_levels[1] < 0.0 || m_levels[1] > 90.0) return CommandTestFailure.BadSphereAngles;
                if (Math.Abs(m_levels[0]-m_levels[1]) < 20.0) return CommandTestFailure.BadSphereAngles;
                
                if (stage == CommandTestStage.CTS_EXECUTE || stage == CommandTestStage.CTS_TEACH)
                {
					if (m_nominal.Diameter <= 0) return CommandTestFailure.BadDiameter;
                }
				
				// enum for clearance height errors
				CommandTestFailure retValue = TestPrehit();
				if (retValue != CommandTestFailure.OK)
					return retValue;
					
				retValue = TestClearancePlane(stage);
				return retValue;
         }
         
         /// <summary>
         /// Projects the nominal center onto the tip normal taken into the part frame, then adds
         /// the sphere radius, the measured tip radius and the prehit. Example: projection 50,
         /// diameter 20 (radius 10), tip radius 1.5 and prehit 2 give 63.5.
         /// </summary>
         public override 
		 double GetSafeHeight()
		 { 
		    double[]      machBasis = m_tip.NormalVector;

			MachineToPart(false, machBasis, ref machBasis);
            double dist = MathRoutines.NCMath.dot(3, machBasis, m_nominal.Position) 
               + m_nominal.Radius + m_tip.Radius_Measured + m_motion.m_prehit;
			return dist;
         }
         
         /// <summary>
         /// Uses the same height formula as GetSafeHeight. While learning it starts from the actual
         /// center, but it always adds the nominal radius. A height above an active clearance plane
         /// adds a warning, sends the command back to CST_READY_TO_EXECUTE and returns false.
         /// </summary>
         public override 
		 bool ClearanceHeightOkay(bool learning)
		 {
		    if (!m_useClearancePlane) return true;
            
			double[]      machBasis = m_tip.NormalVector;

			MachineToPart(false, machBasis, ref machBasis);
            double dist = 0.0;
            if (learning)
				dist = MathRoutines.NCMath.dot(3, machBasis, m_actual.Position);
			else
			   dist = MathRoutines.NCMath.dot(3, machBasis, m_nominal.Position);
          
		    dist += m_nominal.Radius + m_tip.Radius_Measured + m_motion.m_prehit;
            FeaturePlane   tPlane = new FeaturePlane();
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref tPlane);
		    
			if (tPlane.ClearancePlaneUse && dist > tPlane.Height)
            {
				m_status   = CommandStatus.Pending;
				AddError( ErrorLevel.Warning, FailureReason.BadClearancePlane );
				return false;
            }
			return true;
		 }

         public override 
		 void SetLearnClearancePlane()
	     {
            // The plane set for this command in the program is copied into m_clearancePlane.
            Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
            
			// When the program plane is not in use, the height is the top point projected on the
			// tip normal in part coordinates plus the prehit. Example: normal (0,0,1), top z 40 and prehit 2 give 42.
			// Either way, clearance checking is turned on.
			if (!m_clearancePlane.ClearancePlaneUse)
            {
				double[]	basis = new double[3];
				m_tip.NormalVector.CopyTo(basis, 0);
				MachineToPart(false, basis, ref basis);
				m_clearancePlane.Height = MathRoutines.NCMath.dot(3, basis, m_topCenterPt) + m_motion.m_prehit;
            }
            m_useClearancePlane = true;
         }
         
         /// <summary>
         /// Teaching runs steps 1 to 5, one queued request per step, and Compute moves to the next
         /// step. Steps 1 to 4 each probe one point. Step 1 probes straight down from the zero
         /// target. Steps 2, 3 and 4 start two ball radii out at 0, 120 and 240 degrees.
         /// </summary>
         public override 
	     bool Learn( int step )
         {  
			m_learningStep = step;
            m_status = CommandStatus.Learning;

			// A failed clearance or face check stops teaching before anything is queued.
			if (!ClearanceAndFaceOkay()) return false;
            
            // Teaching needs the second level to be exactly 90. Any other value warns and sends
            // the command back to CST_READY_TO_EXECUTE.
            if (m_levels[1] != 90.0) 
            {
				m_status   = CommandStatus.Pending;
				AddError( ErrorLevel.Warning, FailureReason.FR_TEACH_WRONG_NUM_POINTS );
				return false;
            }
            double[]      pptr = new double[3];
            double[]      tptr = new double[3];
			double        ballRad = m_tip.Radius_Measured; 
			int			  firstCommand	= 0;
			int			  currCommand		= 0;
            switch (step)
            {
               case 1:
                   // The buffer is cleared only at step 1, so points from steps 1 to 4 build up
                   // for the final fit.
                   m_numPointsInBuffer = 0;      
                   m_pointBuffer.Reset();
				   
                   // Only the third component is set, so the probe vector runs -m_searchDistance
                   // straight along that axis from the zero target.
                   pptr[2] = -m_searchDistance;
                   currCommand = firstCommand = CreatePrehitMeasureRequest(tptr, pptr, false, "", "");
                   m_executeManager.Execute(firstCommand, currCommand);
                   break;
               
               case 2:
                   tptr[0] = 2.0 * ballRad;
                   tptr[1] = 0.0;
                   tptr[2] = 0.0;
                   // The probe vector copies the target's first two components, so only its third
                   // component differs. Example: ballRad 1.5 and search 5 give target (3,0,0) and
                   // vector (3,0,-5.225).
                   tptr.CopyTo(pptr, 0);
                   pptr[2] = -(m_searchDistance + 0.15 * ballRad);
				   currCommand = firstCommand = CreatePrehitMeasureRequest(tptr, pptr, false, "", "");
                   m_executeManager.Execute(firstCommand, currCommand);
                   break;
               case 3:
                   tptr[0] = 2.0 * ballRad * NCMath.DCos(120.0);
                   tptr[1] = 2.0 * ballRad * NCMath.DSin(120.0);
                   tptr[2] = 0.0;
                   tptr.CopyTo(pptr, 0);
                   pptr[2] = -(m_searchDistance + 0.15 * ballRad);
				   currCommand = firstCommand = CreatePrehitMeasureRequest(tptr, pptr, false, "", "");
                   m_executeManager.Execute(firstCommand, currCommand);
                   break;
               case 4:
                   tptr[0] = 2.0 * ballRad * NCMath.DCos(240.0);
                   tptr[1] = 2.0 * ballRad * NCMath.DSin(240.0);
                   tptr[2] = 0.0;
                   tptr.CopyTo(pptr, 0);
                   pptr[2] = -(m_searchDistance + 0.15 * ballRad);
				   currCommand = firstCommand = CreatePrehitMeasureRequest(tptr, pptr, false, "", "");
                   m_executeManager.Execute(firstCommand, currCommand);
                   break;
               // No point is probed here. The probe moves to the 240 degree start position, and a
               // suspend follows unless the mode is LearnThenMeasure.
               case 5:
                   tptr[0] = 2.0 * ballRad * NCMath.DCos(240.0);
                   tptr[1] = 2.0 * ballRad * NCMath.DSin(240.0);
                   tptr[2] = 0.0;

				   currCommand = firstCommand = CreateMoveRequest(tptr, "", "");
                   if (m_measMode != MeasurementMode.LearnThenMeasure)
				   {
					   currCommand = CreateSuspendRequest();
				   }

                   m_executeManager.Execute(firstCommand, currCommand);
                   break;
            }

            return true;
         }

         public override 
	     void CopyLearnedToNominal()
	     {
            // The nominal center and diameter become the learned actual values after getSnapValue.
            m_nominal.Position = getSnapValue(m_actual.Position);
            m_nominal.Diameter = getSnapValue(m_actual.Diameter);
         }

            //! 
		 /*!
		 *  compute result from uncompensated points from buffer and leave them in buffer
		 */
		public override
         bool ComputeGeometry(bool learning)
		 {
			 // Fits twice. The first fit on uncompensated points gives an approximate center. Each
			 // point is then compensated along the normalized vector from center minus point, and
			 // the fit runs again. A nonzero fit code at either pass adds the warning and returns
			 // false. The points stay in the buffer.
			 LogFileOutput.Bugout.WriteFile(DebugLevels.Debug2, "Sphere compute 1");
            m_pointBuffer.TransferBuffer3D(false);
			double[]	center = new double[3];

            double radius, formError;
            int result_code = NCMath.FitSphere(ref center, out radius, out formError);

            if (result_code != 0)
            {
				AddError( ErrorLevel.Warning, FailureReason.FR_CIRCLE_FORM_ERROR );
				LogFileOutput.Bugout.WriteFile(DebugLevels.Debug2, "Sphere compute" + FailureReason.FR_CIRCLE_FORM_ERROR.ToString());
				return false;
            }

			
			LogFileOutput.Bugout.WriteFile(DebugLevels.Debug2, "Sphere compute 2");
            int       i;
            double[]      v = new double[3];
            double[]      tmpPt = new double[3];
            // Runs over m_numPointsInBuffer, so that count must match the points held in the
            // buffer.
            for (i = 0; i < m_numPointsInBuffer; i++)
            {
				m_pointBuffer.GetUncompedPoint(i, ref tmpPt);
                NCMath.vminus(3, center, tmpPt, ref v);
                NCMath.normalize(3, ref v);
                m_pointBuffer.CompensatePoint(i, v);
            }
            // Passing true here, after compensation, means the second fit runs on compensated
            // points. The first fit used false.
            m_pointBuffer.TransferBuffer3D(true);
            
			result_code = NCMath.FitSphere(ref center, out radius, out formError);
			if (result_code != 0)
            {
				AddError( ErrorLevel.Warning, FailureReason.FR_CIRCLE_FORM_ERROR );
				return false;
            }
			
            // The fitted center is in the feature frame and is converted to the part frame in
            // place before it is stored.
            FeatureToPart(true, center, ref center);
            m_actual.Position = center;
            m_actual.Radius = radius;
            m_formError = formError;
            
            if (!learning)
            {
				m_isMeasured = true;	// for test Sphere execute though measurement does not use measured points atm
            }
            // The clearance check on the actual center runs only while teaching, after the actual
            // values are stored.
            if (learning && !ClearanceHeightOkay(true)) return false;

			return true;				
         }

         public override 
			bool BuildExecutionQueue(bool suspendAfter, bool finding)
		 {
			 // The part transform and then the feature transform around the nominal center must be
			 // set up before the sphere probing requests are built.
			 SetPartTransform();
			 BuildFeatureTransform(m_nominal.Position);
			 
			int		firstCommand	= 0;
			int		currCommand		= 0;

			if (suspendAfter)
			{
				// Only a run that will suspend resets the last position first.
				InitializeLastPosition();
			}

            m_isMeasured = false;

            double[]      nullcomppt = new double[3];  // not used in this function
            // The value returned by the sphere queue builder becomes this method's return value.
            bool not_comped = BuildExecutionQueueSphere(ref firstCommand, ref currCommand, finding,
			m_numPointsToMeasure, nullcomppt,
             m_nominal.Radius);

            // Reset so Compute does not take the run as having more points to learn.
            m_currentLearnPoint = -1;
                   
			if (suspendAfter)  
			{			
				currCommand = CreateSuspendRequest();
			}
			ExecuteQueue(firstCommand, currCommand, CommandStatus.Pending, true);// execute
			return not_comped;
		 }

         /// <summary>
         /// Called after each queued run. It returns true early while m_currentLearnPoint is 0 or
         /// more, and false when the buffer is empty.
         /// </summary>
         public override 
	     bool Compute(bool learning)
         {
            if (m_currentLearnPoint >= 0)  // more points to learn
                return true;
            
		  if (m_numPointsInBuffer < 1)
		  {
			  return false; // bad data
		  }
		  // While teaching, each finished step queues the next one and returns true. For example,
		  // after step 3 Compute calls Learn(4). Step 5 sets m_learningStep to 99, so the code
		  // falls through to the fit.
		  if (learning)
		  {
			 switch( m_learningStep )
			 {
				case 1:
					Learn( 2 );
                    break;
				case 2:
					Learn( 3 );
					break;
				case 3:
					Learn( 4 );
					break;
				case 4:
					Learn( 5 );
					break;
				case 5:
					m_learningStep = 99;
					break;
			 }
			 
			 if ( m_learningStep < 99 )
			 {
				return true;
			 }
		  }
		  
		  // made it thru, finish computing, set flags, etc
		  bool measured_okay = ComputeGeometry(learning);
		  // CST_EXECUTING is the status Learn sets, so this branch ends a teach run. A run started
		  // through BuildExecutionQueue takes the else branch.
		  if ( m_status == CommandStatus.Learning )
		  {
			// check for clearance plane updates and whether learned position meets clearance
			SetLearnClearancePlane();
			if (!measured_okay)
            {
				m_status  = CommandStatus.Pending;
            }
            else
            {
				CopyLearnedToNominal();
				// In LearnThenMeasure mode, a good teach copies the result to nominal and at once
				// queues an execution that ends in a suspend.
				if (m_measMode == MeasurementMode.LearnThenMeasure)
				{
					m_status = CommandStatus.Measuring;
					BuildExecutionQueue(true, false);
				}
				else
					m_status = CommandStatus.Done;
            }
          }
          else
          {
			 if (!measured_okay)
             {
				m_status  = CommandStatus.Pending;
             }
             else
             {
				// For an executed run, the nominal values are overwritten only in LearnThenMeasure
				// mode.
				if (m_measMode == MeasurementMode.LearnThenMeasure)
					CopyLearnedToNominal();                
				m_status  = CommandStatus.Done;
             }
          }
          // The buffer is emptied on every path, so a second Compute call without new points
          // returns false.
          m_numPointsInBuffer = 0;
          m_pointBuffer.Reset();
		  return measured_okay;
          }

         public override 
	     bool Execute(bool suspend)
         {
			// When it will suspend, GetLearnOffset runs before queueing.
			if (suspend)
				GetLearnOffset();
            // Forcing MM_EXECUTE means a later Compute takes neither LearnThenMeasure branch for this
            // run.
            m_measMode = MeasurementMode.MeasureOnly;
            return BuildExecutionQueue(suspend, false);
         }


         /// <summary>
         /// A sphere defines a usable point on all three axes, so X, Y and Z are all reported and
         /// output.
         /// </summary>
         public override
         bool IsFeature()
         {
            return true;
         }

         public override
         bool MeasuredUsableX()
         {
            return true;
         }
           
         public override
         bool MeasuredUsableY()
         {
            return true;
         }

         public override
         bool MeasuredUsableZ()
         {
            return true;
         }

         public override bool DefinesPointInFace(MeasurementFace face)
         {
             return true;
         }

         public override bool DefinesLineInFace(MeasurementFace face)
         {
             return false;
         }

		/// <summary>
		/// Adds to the base report the X, Y and Z of the center, the diameter, and the form error.
		/// </summary>
		protected override void BuildReportParameters()
		{
			base.BuildReportParameters();

			double[] nomPt = NominalReportPoint;
			double[] actPt = ActualReportPoint;

			EvaluationStruct evaluationStructX = m_report.getX();
			EvaluateParameter(ref evaluationStructX, nomPt[0], actPt[0], true);
			EvaluationStruct evaluationStructY = m_report.getY();
			EvaluateParameter(ref evaluationStructY, nomPt[1], actPt[1], true);
			EvaluationStruct evaluationStructZ = m_report.getZ();
			EvaluateParameter(ref evaluationStructZ, nomPt[2], actPt[2], true);

			EvaluationStruct evaluationStructD = m_report.getD();
			EvaluateParameter(ref evaluationStructD, NominalDiameter, ActualDiameter, true);
			EvaluateFormParameter();
		}

         public override
         Command Clone()
         {
            ProgramsManager prgManger = Core.ProgramsManager;
            CommandFeature cmd = prgManger.CreateCommand(Type, false, false, m_tip) as CommandFeature;
            
			CloneCommand(cmd);

            // Nominal settings are always copied. Actual diameter and point are copied only when
            // this command has been executed.
            cmd.IDOD              = IDOD;
            cmd.PointsToMeasure   = PointsToMeasure;
            cmd.NominalDiameter   = NominalDiameter;
            cmd.NominalMeasurePoint = NominalMeasurePoint;
            cmd.NominalNormal         = NominalNormal;

            if (IsExecuted)
			{
				cmd.ActualDiameter      = this.ActualDiameter;
				cmd.ActualMeasurePoint  = this.ActualMeasurePoint;
            }
			cmd.Levels = Levels;
			cmd.CloneReport(m_report);
			
			// additional common
			CloneCommonProperties(cmd);

			
            return cmd;
         }
         
		/// <summary>
		/// The report block is written only when FileVersion is above 0, and the search distance
		/// only when it is above 8.
		/// </summary>
		public override 
		void Save(System.Xml.XmlDocument xmlDoc, 
		System.Xml.XmlNode xmlParent)
		{
			System.Xml.XmlElement			e = null;
			
			SaveCommons(xmlDoc, xmlParent);
			
			e = xmlDoc.CreateElement("Center");
			xmlParent.AppendChild(e);
			Utilities.XMLUtilities.AddAttribute( xmlDoc, e, "Nominal", m_nominal.Position, true, 3);
			
			e = xmlDoc.CreateElement("Diameter");
			xmlParent.AppendChild(e);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Nominal", m_nominal.Diameter);
			
			e = xmlDoc.CreateElement("Angles");
			xmlParent.AppendChild(e);
			Save2DAngle(xmlDoc, e, "StartAngle", Levels[0]);
			Save2DAngle(xmlDoc, e, "EndAngle", Levels[1]);
			
			e = xmlDoc.CreateElement("PointsToMeasure");
			xmlParent.AppendChild(e);
			Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Value", PointsToMeasure);
			// report
			if (NCLiteCore.ProgramsManager.FileVersion > 0)
			{
				e = xmlDoc.CreateElement("Report");
				xmlParent.AppendChild(e);

				System.Xml.XmlElement e1 = xmlDoc.CreateElement("X"); e.AppendChild(e1);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "Enabled", m_report.ReportAxis.ReportX);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "plusTol", m_report.getX().m_plusTol);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "minTol", m_report.getX().m_minusTol);
				e1 = xmlDoc.CreateElement("Y"); e.AppendChild(e1);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "Enabled", m_report.ReportAxis.ReportY);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "plusTol", m_report.getY().m_plusTol);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "minTol", m_report.getY().m_minusTol);
				e1 = xmlDoc.CreateElement("Z"); e.AppendChild(e1);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "Enabled", m_report.ReportAxis.ReportZ);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "plusTol", m_report.getZ().m_plusTol);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "minTol", m_report.getZ().m_minusTol);
				e1 = xmlDoc.CreateElement("D"); e.AppendChild(e1);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "Enabled", m_report.ReportAxis.ReportD);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "plusTol", m_report.getD().m_plusTol);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "minTol", m_report.getD().m_minusTol);
				e1 = xmlDoc.CreateElement("Form"); e.AppendChild(e1);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "Enabled", m_report.ReportAxis.ReportFORM);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "plusTol", m_report.getForm().m_plusTol);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e1, "minTol", m_report.getForm().m_minusTol);
			}
			// search
			if (NCLiteCore.ProgramsManager.FileVersion > 8)
			{
				e = xmlDoc.CreateElement("Search");
				xmlParent.AppendChild(e);
				Utilities.XMLUtilities.AddAttribute(xmlDoc, e, "Distance", m_searchDistance);
			}
		}
         
		public override 
		void Load(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParent)
         {
			double					f;
			System.Xml.XmlElement	e = null;
			
			LoadCommons( xmlDoc, xmlParent);
			
			double[] pp = new double[3];
			if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref pp))
			{
				m_nominal.Position = pp;
            }
            if (Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Diameter", "Nominal", out f))
            {
				m_nominal.Diameter = f;
            }
                
			double[] levels = new double[2];
			e = Utilities.XMLUtilities.GetElement(xmlDoc, xmlParent, "Angles");
			Load2DAngle(xmlDoc, e, "StartAngle", ref levels[0]);
			Load2DAngle(xmlDoc, e, "EndAngle", ref levels[1]);
			// Start and end angles less than 2.5 apart are taken as a full turn. Example: 10 and
			// 11 become 10 and 370.
			if (Math.Abs(levels[1] - levels[0]) < 2.5)
			{
			   levels[1] = levels[0] + 360.0;
			}
			Levels = levels;
                
			// If the element is absent, m_numPointsToMeasure is left to whatever the XML helper
			// sets.
			Utilities.XMLUtilities.GetElementValue(xmlDoc, xmlParent, "PointsToMeasure", "Value", out m_numPointsToMeasure);

			LoadReportParameters(xmlDoc, xmlParent);
			// Files saved at version 8 or lower have no search element and keep the constructor's
			// search distance.
			if (NCLiteCore.ProgramsManager.LoadedFileVersion > 8)
			{
				e = Utilities.XMLUtilities.GetElement(xmlDoc, xmlParent, "Search");
				Utilities.XMLUtilities.GetAttribute(xmlDoc, e, "Distance", out m_searchDistance);
			}
	     }

            //! 
			/*!
			* This function will output data to PC-DMIS log file
			*/
		public override 
		void XmlOutput(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlNode)
         {
            // Writes one feature element with the theoretical centroid, theoretical vector and
            // measured centroid, converting positions to inch units. It then adds location outputs
            // for each usable axis, the diameter, and the form error against a nominal of 0.
            System.Xml.XmlElement xmlEle = Utilities.XMLUtilities.CreateElement(xmlDoc,xmlNode, "FeatureCmd", "Type", PCDObjectTypes.MEASURED_SPHERE);
            Utilities.XMLUtilities.AddProperty(xmlDoc, xmlEle, "ID", DisplayName);

            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmlEle, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
			Utilities.XMLUtilities.CreateElementIJK(xmlDoc, xmlEle, "TheoVector", m_nominal.Normal); 
            Utilities.XMLUtilities.CreateElementXYZ(xmlDoc, xmlEle, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position)); 
            
            if (MeasuredUsableX())
               Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.AXIS_X_LOCATION, "X", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]),  m_report.getX().m_plusTol, m_report.getX().m_minusTol, DisplayName);
            if (MeasuredUsableY())
               Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.AXIS_Y_LOCATION, "Y", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[1]),  GlobalUtility.ToInchUnit(m_actual.Position[1]), m_report.getY().m_plusTol, m_report.getY().m_minusTol, DisplayName);
            if (MeasuredUsableZ())
               Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.AXIS_Z_LOCATION, "Z", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]), m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, DisplayName);
            Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.DIAMETER, "D", DisplayName, GlobalUtility.ToInchUnit(m_nominal.Diameter), GlobalUtility.ToInchUnit( m_actual.Diameter), m_report.getD().m_plusTol, m_report.getD().m_minusTol, DisplayName);
			Utilities.XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.SPHERICITY, "Sphericity", DisplayName, 0.0, GlobalUtility.ToInchUnit(FormError), m_report.getForm().m_plusTol, m_report.getForm().m_minusTol, DisplayName);
         }

		 /// <summary>
		 /// A sphere is always included in report output.
		 /// </summary>
		 public override bool NeedReported()
		 {
			 return true;
		 }
}
}
