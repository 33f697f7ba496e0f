/*
 * Measures a rectangular pocket or channel from three probe points: the line through the first two
 * sets the direction and length, and the distance from the third point to that line sets the
 * width. StartLearn and LearnMeasure turn the three learned points into a nominal position, width
 * and axis, then plan the probe moves. Compute then calls ComputeGeometry to get the actual
 * values, and while learning it copies them back into the nominal. BuildExecutionQueue relies on
 * m_widthVector, m_length and m_length2, which only LearnMeasure, Load or Clone set. Save and Load keep
 * these values and the report tolerances in XML, and XmlOutput writes nominal-versus-actual
 * results.
 */
#region Using directives

using System;
using System.Xml;
using System.Windows.Forms;
using Utilities;
using NCLiteCore.MathRoutines;
using NCLiteCore.Features;
using GlobalResource;
using NCLiteCore;
using NCLiteCore.Commands;

#endregion

namespace NCLiteCore.Commands {
  /// <summary>
  /// This class is to measure a rectangle pocket or u-channel geometry.
  /// </summary>
	public class CommandPocket : CommandFeature {
    /// <summary>
    /// Sets up the three learn prompts. In manual-point mode each point is measured (StartMeasure);
    /// otherwise each is positioned and recorded. m_currentLearnPoint starts at -1, which Compute
    /// reads as "no points pending".
    /// </summary>
    public CommandPocket(ref NCLiteCore.ExecuteManager.ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip) : base(ref executeManager, commandID, tip) {
      m_nominal = new FeaturePocket();
      m_actual = new FeaturePocket();
      m_commandType = ctype;
      m_createdType = CommandType.PCD_Pocket;
      m_numPointsInBuffer = 0;
      m_numLevels = 1;
      m_currentLearnPoint = -1;
      m_totalLearnPoints = 0;
      m_learningMessages = new String[3];
      m_learnPointType = new Utilities.LearnPointType[3];
      if (Core.ManualPoints()) {
          m_learningMessages[0] = GlobalResource.StringRes.MSG_WEB_MEASURE_FIRST_SIDE_FIRST_POINT; //"Measure from (+) to (-)";
          m_learningMessages[1] = GlobalResource.StringRes.MSG_MEASURE_FIRST_SIDE_SECOND_POINT; //"Measure width points.";
          m_learningMessages[2] = GlobalResource.StringRes.MSG_WEB_MEASURE_SECOND_SIDE; //"Measure from (-) to (+)";
          m_learnPointType[0] = Utilities.LearnPointType.StartMeasure;
          m_learnPointType[1] = Utilities.LearnPointType.StartMeasure;
          m_learnPointType[2] = Utilities.LearnPointType.StartMeasure;
      } else {
          m_learningMessages[0] = GlobalResource.StringRes.MSG_WEB_POSITION_FIRST_SIDE_FIRST_POINT; //"Position from (+) to (-)";
          m_learningMessages[1] = GlobalResource.StringRes.MSG_POCKET_POSITION_FIRST_SIDE_SECOND_POINT; //"Position width points";
          m_learningMessages[2] = GlobalResource.StringRes.MSG_WEB_POSITION_SECOND_SIDE; //"Position from (-) to (+)";
          m_learnPointType[0] = Utilities.LearnPointType.Recorded;
          m_learnPointType[1] = Utilities.LearnPointType.Recorded;
          m_learnPointType[2] = Utilities.LearnPointType.Recorded;
      }
    }
    
    /// <summary>
    /// Prompt for and measure 3 points
    /// Point 0 is at one end of the pocket
    ///   measured/entered in this order and the other order.
    /// Point 1 is at the other end
    /// Point 2 is one corner
    /// </summary>
    /// <returns>True if successful</returns>
		public override bool StartLearn() {
			// Reads the learn offset and resets common learn state before the point count is fixed
			// at three.
			this.GetLearnOffset();
			CommonStartLearn();
			m_totalLearnPoints = 3;
			double[] off = new double[3];
			// The offset array is all zeros, so the feature transform starts at the feature origin
			// until LearnMeasure finds a real position.
			BuildFeatureTransform(off);
			if (this.m_manualPoints) {
				// In manual mode one manual measure request is queued and run at once; qID is both
				// the start and the end of the queued range.
				int qID = this.CreateManualMeasureRequest(false);
				m_executeManager.Execute(qID, qID);
			}
			TriggerUI();
			return true;
		}
    /// <summary>
    /// Compute the from points to measure for the feature
    /// </summary>
    /// <returns>True if successful</returns>
		public override bool LearnMeasure() {
			// Clears the pending learn point so that a later Compute goes on to the geometry.
			m_currentLearnPoint = -1;
			m_totalLearnPoints = 0;
			DetermineAxes();
			double[] axis = new double[3];
			double[] corner = new double[3];
			double[] p0 = new double[3];
			double[] p1 = new double[3];
			double[] p2 = new double[3];
			double[] tmp = new double[3];
      
			double toolRadius = m_tip.Radius_Measured;
      //verify that the three points specified are valid
      m_pointBuffer.GetUncompedPoint(0, ref p0);
      m_pointBuffer.GetUncompedPoint(1, ref p1);
      m_pointBuffer.GetUncompedPoint(2, ref p2);
      
      //figure out which direction the pocket is oriented
      NCMath.vminus(3, p0, p1, ref axis);
      axis[2] = 0;
      NCMath.normalize(3, ref axis);
      //2D compare points
      m_length=NCMath.PointPointDistance2D(2, p0, p1);
      if (m_length < .005)
				return false;
      //setup the measured nominal
      NCMath.cross(axis, this.m_thirdAxis, ref m_widthVector);
      //the line formed by p0 and p1 defines the length
      //p2 is a corner, and will be some distance from the line
      NCMath.vminus(3,p2,p0,ref corner);
      if (NCMath.dot(3, corner, m_widthVector) > 0) 
        NCMath.dscale(3, -1.0, ref m_widthVector);
      
      //line formed by p0 and p1 defines the direction of the pocket
      //all we need to do now is measure the distance between p2 and
      //the line, and that will be the width of the pocket.
      m_nominal.Width = NCMath.PointLineDistance2D(2, p0, axis, p2,ref tmp)+2.0*toolRadius;
      //Optimize the center spot based on the calculations.
      NCMath.delta(p0, 0.5 * m_nominal.Width - toolRadius, m_widthVector, ref tmp);
      NCMath.delta(tmp, 0.5 * m_length, axis, ref tmp);
      // m_length2 is p2's distance along the axis from that position. BuildExecutionQueue uses it
      // to place the third probe hit.
      m_length2 = NCMath.ProjectedDistance2D(2, tmp, axis, p2,  ref corner);
      m_nominal.Axis = axis;
      // The position is worked out in feature coordinates and stored in part coordinates.
      this.FeatureToPart(true, tmp, ref tmp);
      m_nominal.Position = tmp;
      // Stops learning if the probe would rise above the program's clearance plane.
      if (!ClearanceHeightOkay(true))
      	return false;
      SetLearnClearancePlane();
      bool learning = true;
      // Drift mode builds a queue that isn't suspended afterwards. Manual-point mode turns off the
      // finding search.
      if (m_measMode == MeasurementMode.Drift) {
        learning = false;
      }
      bool unc = true;
      if (Core.ManualPoints()) {
          unc = false;
      }
      m_learningStep = 1;
      this.BuildExecutionQueue(learning, unc);
      m_status = CommandStatus.Measuring;
      TriggerUI();
      return true;
    }
    
    /// <summary>
    /// Checks run in order: point geometry for the LearnMeasure stage, then width against the tip
    /// for the optimisation stages, then the prehit and clearance-plane tests for every stage. The
    /// first failure is returned.
    /// </summary>
    public override CommandTestFailure TestParameters(CommandTestStage stage) {
      CommandTestFailure rc;
    	if (stage == CommandTestStage.LearnMeasure) {
    	  //verify that the three points specified are valid
    	  double[] p0 = new double[3];
    	  double[] p1 = new double[3];
    	  double[] p2 = new double[3];
    	  double[] axis = new double[3];
    	  m_pointBuffer.GetUncompedPoint(0, ref p0);
    	  m_pointBuffer.GetUncompedPoint(1, ref p1);
    	  m_pointBuffer.GetUncompedPoint(2, ref p2);
    	  NCMath.vminus(3, p0, p1, ref axis);
    	  axis[2] = 0;
    	  // Z is dropped from p2 and from the axis so that both the length and the width are XY
    	  // distances. p1 is reused below as the scratch output because it is no longer needed.
    	  p2[2] = 0;
    	  double length = NCMath.normalize(3, ref axis);
    	  //2D compare points
    	  double width = NCMath.PointLineDistance2D(2, p0, axis, p2, ref p1);;
    	  //the line formed by p0 and p1 defines the length
    	  //p2 is a corner, and will be some distance from the line
    	  if (length <= .5) {
    		return CommandTestFailure.TooShortBetweenMeasuredPoints;
    	  }
    	  //line formed by p0 and p1 defines the direction of the pocket
    	  //all we need to do now is measure the distance between p2 and
    	  //the line, and that will be the width of the pocket.
    	  if (width <= .5) {
    		return CommandTestFailure.BadWidth;
    	  }
    	}
      if ((stage == CommandTestStage.BeforeOptimization)||(stage == CommandTestStage.AfterOptimization)) {
        // The width must be greater than the nominal tip diameter. Example: with a 6 mm tip, a 6
        // mm width fails and a 6.1 mm width passes.
        if (m_nominal.Width <= m_tip.Diameter_Nominal) {
          return CommandTestFailure.BadWidth;
        }
      }
      rc = TestPrehit();
      if (rc != CommandTestFailure.OK) {
        return rc;
      }
      rc = TestClearancePlane(stage);
    	return rc;
    }
    
    public override double GetSafeHeight() {
    	// Height is the nominal point projected on the tip normal in part coordinates, plus one
    	// tip diameter and the prehit. Example: projection 10, diameter 6, prehit 2 gives 18.
    	double[] normVec = m_tip.NormalVector;
		  MachineToPart(false, normVec, ref normVec);
		  return NCMath.dot(3, normVec, NominalMeasurePoint) + (m_tip.Diameter_Measured + m_motion.m_prehit);    	
    }

    public override bool ClearanceHeightOkay(bool learning) {
    	// With no clearance plane in use, any height is accepted.
    	if (!m_useClearancePlane)
    	  return true;
      double[] normVec = m_tip.NormalVector;
      MachineToPart(false, normVec, ref normVec);
      double height = NCMath.dot(3, normVec, NominalMeasurePoint) + 
          (m_tip.Diameter_Measured + m_motion.m_prehit);
      FeaturePlane cPlane = new FeaturePlane();
      Core.ProgramsManager.ClearancePlaneForCommand(this, ref cPlane);
      // A safe height above the plane is fatal and puts the command in error. Example: a height of
      // 18 against a plane at 15 fails.
      if (height > cPlane.Height) {
        m_status = CommandStatus.Failure;
        AddError(ErrorLevel.Fatal, FailureReason.SafeHeightTooHigh_ForClearance);
        return false;
      }
      return true;
    }
    
    public override void SetLearnClearancePlane() {
      // Takes the program's clearance plane. If that plane is unused, a local one is made 3 ×
      // prehit above the nominal height along Z. Example: projection 10 and prehit 2 gives 16.
      Core.ProgramsManager.ClearancePlaneForCommand(this, ref m_clearancePlane);
      if (m_clearancePlane.ClearancePlaneUse == false) {
        double[] normVec = m_tip.NormalVector;
        MachineToPart(false, normVec, ref normVec);
        double val1 = NCMath.dot(3, normVec, NominalMeasurePoint);
        m_clearancePlane.Height = val1 + 3.0 * m_motion.m_prehit;
        m_clearAxis=MachineAxesEnum.Z;
      }
      // From here on the plane is always in use, so ClearanceHeightOkay checks every later queue
      // build against it.
      m_useClearancePlane = true;
    }
    
    /// <summary>
    /// Learning is driven through LearnMeasure and Compute, so each step just reports success.
    /// </summary>
    public override bool Learn(int step) {
    	return true;
    }
    
    public override void CopyLearnedToNominal() {
      // Actual values are snapped before they become the nominal, so the stored nominal is the
      // snapped form of the measurement.
      m_nominal.Position = getSnapValue( m_actual.Position);
      m_nominal.Width = getSnapValue(m_actual.Width);
      m_nominal.Axis = getSnapVectorValue(m_actual.Axis);
    }
    
    /// <summary>
    /// Compute the center, width, and axis of the pocket
    /// </summary>
    /// <returns>True if successful</returns>
    public override bool ComputeGeometry(bool learning) {
      // Gets the actual width, axis and position from the three probed points. Points on the first
      // wall are compensated along the width vector and the third point against it.
      double[] corner = new double[3];
      double[] p0 = new double[3];
      double[] p1 = new double[3];
      double[] p2 = new double[3];
      double[] tmp = new double[3];
      double[] widthVect = new double[3];
      double[] axis = new double[3];
      double[] sideVect = new double[3];
      m_pointBuffer.GetUncompedPoint(0, ref p0);
      m_pointBuffer.GetUncompedPoint(1, ref p1);
      m_pointBuffer.GetUncompedPoint(2, ref p2);
      // The form error is reset and never computed here, so it stays zero for this feature.
      m_formError = 0;
      //figure out which direction the pocket is oriented
      NCMath.vminus(3, p0, p1, ref axis);
      // The width vector is the axis turned by −90° in XY. Example: axis (1,0) gives (0,−1). It is
      // then flipped so that p2−p0 has a non-positive dot product with it.
      axis[2] = widthVect[2] = 0;
      widthVect[0] = axis[1];
      widthVect[1] = -axis[0];
      NCMath.vminus(3, p2, p0, ref sideVect);
      NCMath.normalize(3, ref widthVect);
      NCMath.normalize(3, ref sideVect);
      if (NCMath.dot(3, sideVect, widthVect) > 0) {
        //invert it
        NCMath.dscale(3, -1.0, ref widthVect);        
      }
      if (learning) {
	      widthVect.CopyTo(m_widthVector, 0);
        m_length = NCMath.normalize(3, ref axis);
      } else {
        NCMath.normalize(3, ref axis);
      }
      // Compensation must come before the compensated points are read back, and the sign flip
      // between calls pushes p2 the other way from p0 and p1.
      m_pointBuffer.CompensatePoint(0, widthVect);
      m_pointBuffer.CompensatePoint(1, widthVect);
      NCMath.dscale(3, -1.0, ref widthVect);
      m_pointBuffer.CompensatePoint(2, widthVect);
      m_pointBuffer.GetCompedPoint(0, ref p0);
      m_pointBuffer.GetCompedPoint(1, ref p1);
      m_pointBuffer.GetCompedPoint(2, ref p2);
      //the line formed by p0 and p1 defines the length
      //p2 is a corner, and will be some distance from the line
      m_actual.Width = NCMath.PointLineDistance2D(2, p0, axis, p2, ref tmp);
      // During execution the axis is turned to agree with the nominal axis. This also sets which
      // way the half-length step below goes.
      if (!learning && NCMath.dot(3, axis, m_nominal.Axis) < 0)
        NCMath.dscale(3, -1.0, ref axis);
      // Position = p0 moved half the actual width against the (flipped) width vector, then half of
      // m_length along the axis, with Z forced to 0 before changing to part coordinates.
      NCMath.delta(p0, -0.5 * m_actual.Width, widthVect, ref corner);
      NCMath.delta(corner, 0.5 * m_length, axis, ref corner);
      corner[2] = 0;//2D
      this.FeatureToPart(true, corner, ref corner);
      m_actual.Axis = axis;
      m_actual.Position = corner;
      // Only a real execution marks the feature as measured. Learning does not.
      if (!learning)
        m_isMeasured = true;
      return true;
    }

    public override bool Compute(bool learning) {
      // A learn point still pending means not all points are in, so nothing is computed yet.
      if (m_currentLearnPoint >= 0) {
        return true; // we've not learned all the points yet so exit
      }
      if (m_numPointsInBuffer < 1) {
        return false;
      }
      bool b = this.ComputeGeometry(learning);
      // While learning, a good result becomes the nominal. In Drift mode it also builds a
      // suspended, non-finding queue at once. In any other mode the command is set ready to
      // execute.
      if (learning) {
          if (!b) {
              m_status = CommandStatus.Failure;
          } else {
              this.CopyLearnedToNominal();
              if (m_measMode == MeasurementMode.Drift) {
                  m_status = CommandStatus.Learned;
                  this.BuildExecutionQueue(true, false);
              } else {
                  m_status = CommandStatus.Execute;
              }
          }
      } else {
          if (!b) {
              m_status = CommandStatus.Failure;
          } else {
              // In Drift mode each execution also moves the actual into the nominal, so the next
              // run starts from the last measurement.
              if (m_measMode == MeasurementMode.Drift) {
                  this.CopyLearnedToNominal();
              }
              m_status = CommandStatus.Execute;
          }
      }
      // The buffer is cleared on success and on error alike, so every Compute needs a fresh set of
      // points.
      m_numPointsInBuffer = 0;
      m_pointBuffer.Reset();
      return b;
    }
    
    /// <summary>
    /// Queues a clearance move, two hits on one wall at both ends of m_length, one hit on the
    /// opposite wall at m_length2, and a final clearance move. With suspendAfter it ends in a
    /// suspend request.
    /// </summary>
    public override bool BuildExecutionQueue(bool suspendAfter, bool finding) {
      if (suspendAfter) {
        this.InitializeLastPosition();
      }
      CheckWidthVector();
      m_isMeasured = false;
    	//measure center, width, direction
    	double toolRadius = m_tip.Radius_Measured;
      // Finding skips the clearance check and restarts at learning step 1.
      if (!finding)
        if (!ClearanceHeightOkay(false))
          return false;
      if (finding) 
        m_learningStep = 1;
      SetPartTransform();
      BuildFeatureTransform(m_nominal.Position);
      int qStart = 0, qStop = 0;
      double[] offset = new double[3];
      double[] start = new double[3];
      double[] dest = new double[3];
      double zOff = 0.0;
      // Normal case: widthOffset = W/2 + prehit − r and targetOffset = W/2 − prehit − r. Example:
      // W 20, prehit 2, r 1.5 gives 10.5 and 6.5. When finding without manual points, the search
      // distance replaces prehit − r and the width grows by 2 × prehit, so target = 8.5 here.
      double pocketWidth = m_nominal.Width;
      double searchAmount = m_motion.m_prehit - toolRadius;
      if (finding && !Core.ManualPoints()) {
          searchAmount = this.SearchDistance;
          pocketWidth += 2 * m_motion.m_prehit;
      }
      double widthOffset = 0.5 * pocketWidth + searchAmount;
      double targetOffset = 0.5 * pocketWidth - this.m_motion.m_prehit - toolRadius;
      // A pocket too narrow for the approach distance starts the probe on the centre line and not
      // past it.
      if (targetOffset < 0.0)
          targetOffset = 0.0;
      double extraOffset = targetOffset;

      int pHit1 = 0, pHit2 = 0;
      double clearanceHeight = GetClearanceHeightInFeatureCoord();

      // offset stays all zeros, so every target is measured from the feature origin set by
      // BuildFeatureTransform. The first start is inside the pocket at one end, at clearance
      // height.
      NCMath.delta(offset, -extraOffset, m_widthVector, ref start);
      NCMath.delta(start, -0.5 * m_length, m_nominal.Axis, ref start);
      start[2] = clearanceHeight;
      this.StartMove(start, ref qStart);
      // The probe drops to Z 0 only after the start move is queued, so the first move is made at
      // clearance height.
      start[2] = zOff;
      NCMath.delta(offset, -0.5 * m_length, m_nominal.Axis, ref dest);
      NCMath.delta(dest, -1.0 * widthOffset, m_widthVector, ref dest);
      CreatePrehitMeasureRequest(start, dest, false, "", "");
      // The second hit on the same wall is the first one shifted a whole m_length along the axis.
      NCMath.delta(start, m_length, m_nominal.Axis, ref start);
      NCMath.delta(dest, m_length, m_nominal.Axis, ref dest);
      this.MoveToPrehitAndMeasure(start, dest, ref pHit1, ref pHit2, false);

      // The third hit moves the other way across the width and sits m_length2 along the axis.
      NCMath.delta(offset, targetOffset, m_widthVector, ref start);
      NCMath.delta(start, m_length2, m_nominal.Axis, ref start);
      start[2] = zOff;
      NCMath.delta(offset, m_length2, m_nominal.Axis, ref dest);
      NCMath.delta(dest, widthOffset, m_widthVector, ref dest);
      this.MoveToPrehitAndMeasure(start, dest, ref pHit1, ref pHit2, false);
      // The final retract goes back to clearance height above the last start point.
      start[2] = clearanceHeight;
      this.EndMove(start, ref qStop);
    	m_currentLearnPoint = -1;
      // The suspend request replaces the stop index, so the queue runs through the suspension.
      if (suspendAfter)
        qStop = CreateSuspendRequest();
      this.ExecuteQueue(qStart, qStop, CommandStatus.Pending, true);
      return true;
    }
    
    /// <summary>
    /// Build the execution queue to measure the pocket.
    /// </summary>
    /// <param name="suspend">True to suspend the program after the measurements are taken</param>
    /// <returns>true</returns>
		public override bool Execute(bool suspend) {
      // A suspended run reads the learn offset again. The mode is always forced to Search whatever
      // it was set to before.
      if (suspend) 
            GetLearnOffset();
      m_measMode = MeasurementMode.Search;// force a search mode
    	return this.BuildExecutionQueue(suspend, false);    	
    }
    /// <summary>
    /// Check if this command is a feature
    /// </summary>
    /// <returns><c>true</c> if this instance is a feature  otherwise false.</returns>
    public override bool IsFeature() {
      return true;
    }

    /// <summary>
    /// Clone this command
    /// </summary>
    /// <returns>a new command</returns>
    public override NCLiteCore.Commands.Command Clone() {
      // Nominal values are always copied. Actual values are copied only once this command has
      // executed.
      CommandFeature c = Core.ProgramsManager.CreateCommand(this.Type, false, false, m_tip) as CommandFeature;
      this.CloneCommand(c);
      c.IDOD = this.IDOD;
      c.NominalMeasurePoint = this.NominalMeasurePoint;
      c.NominalWidth = this.NominalWidth;
      c.NominalDirection = this.NominalDirection;
      CommandPocket pocket = c as CommandPocket;
      if (pocket != null) {
        pocket.m_length = this.m_length;
        pocket.m_length2 = this.m_length2;
        pocket.m_widthVector = (double[])this.m_widthVector.Clone();
      }
      if (IsExecuted) {
        c.ActualMeasurePoint = this.ActualMeasurePoint;
        c.ActualWidth = this.ActualWidth;
        c.ActualDirection = this.ActualDirection;
      }
      c.CloneReport(m_report);
      CloneCommonProperties(c);
      return c;
    }

    /// <summary>
    /// This command does measure X axis
    /// </summary>
    /// <returns>True</returns>
    public override bool MeasuredUsableX() {
      return true;
    }
    
    /// <summary>
    /// This command does measure Y axis
    /// </summary>
    /// <returns>True</returns>
    public override bool MeasuredUsableY() {
      return true;
    }
    
    /// <summary>
    /// This command probes the Z axis
    /// </summary>
    /// <returns>True</returns>
    public override bool MeasuredUsableZ() {
      return true;
    }
    
    /// <summary>
    /// This command does not probe the A axis
    /// </summary>
    /// <returns>false</returns>
    public override bool MeasuredUsableA() {
      return false;
    }
    
    /// <summary>
    /// This command does not probe the B axis
    /// </summary>
    /// <returns>false</returns>
    public override bool MeasuredUsableB() {
      return false;
    }
    
    /// <summary>
    /// This command does not probe the C axis
    /// </summary>
    /// <returns>false</returns>
    public override bool MeasuredUsableC() {
      return false;
    }

    /// <summary>
    /// Check if a point was measured in a specifié measurement face.
    /// </summary>
    /// <param name="face">Measurement Face</param>
    /// <returns>true if the point was measured</returns>
    public override bool DefinesPointInFace(MeasurementFace face) {
      return false;
    }

    /// <summary>
    /// Check if a line is defined in the specified plane
    /// </summary>
    /// <param name="face">Measurement Face</param>
    /// <returns>true if the command measures a line</returns>
    public override bool DefinesLineInFace(MeasurementFace face) {
      // Only face values whose remainder modulo 3 is 2 define a line. For example 2 and 5 return
      // true, and 0, 1, 3 and 4 return false.
      int i = (int)face % 3;
      if (i == 2)
        return true; //2D
      return false;
    }

    /// <summary>
    /// Build the report values for this command
    /// </summary>
    protected override void BuildReportParameters() {
    	// Evaluates X, Y and Z from the report points, then the width, and then the 2D direction
    	// angle against their tolerances.
    	double[] nom = NominalReportPoint;
    	double[] act = ActualReportPoint;
      base.BuildReportParameters();
    	EvaluationStruct eval = m_report.getX();
    	EvaluateParameter(ref eval, nom[0], act[0], true);
    	eval = m_report.getY();
    	EvaluateParameter(ref eval, nom[1], act[1], true);
    	eval = m_report.getZ();
    	EvaluateParameter(ref eval, nom[2], act[2], true);
    	EvaluationStruct wEval, aeval;
    	wEval = m_report.getWidth();
    	EvaluateParameter(ref wEval, this.NominalWidth, this.ActualWidth, true);
    	aeval = m_report.getAngle();
    	EvaluateParameter(ref aeval, Nominal2DDirectionAngle, Actual2DDirectionAngle, true);
    }
		
    /// <summary>
    /// Save the command
    /// </summary>
    /// <param name="xmlDoc">The XML document to save to</param>
    /// <param name="xmlParent">The parent XML node to save to</param>
    public override void Save(XmlDocument xmlDoc, XmlNode xmlParent) {
	  XmlElement xmlTemp = null;  // XML element used to create data
      // Writes the shared command data first, then the position, direction, width vector, width,
      // lengths and point count as child elements.
      SaveCommons(xmlDoc, xmlParent);

      xmlTemp=xmlDoc.CreateElement("Center");
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc,xmlTemp,"Nominal",this.m_nominal.Position,true,3);

      xmlTemp = xmlDoc.CreateElement("Direction");
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc, xmlTemp, "AxisVector", NominalDirection, true, 3);

      // The width vector is checked before it is written, because Load reads it back directly for
      // newer files.
      CheckWidthVector();
      xmlTemp = xmlDoc.CreateElement("WidthVector");
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc, xmlTemp, "Vector", m_widthVector, true, 3);
      
      xmlTemp = xmlDoc.CreateElement("Width");
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc,xmlTemp,"Nominal",this.m_nominal.Width,true);

      // Both lengths are attributes of a single Length element, which matches how Load reads them.
      xmlTemp = xmlDoc.CreateElement("Length");
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc,xmlTemp,"Length",this.m_length,true);
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc,xmlTemp,"Length2",m_length2,true);
			
      xmlTemp = xmlDoc.CreateElement("PointsToMeasure");
      xmlParent.AppendChild(xmlTemp);
      XMLUtilities.AddAttribute(xmlDoc, xmlTemp, "Value", this.PointsToMeasure, true);

      // Report enable flags and plus/minus tolerances are written only when the file version is
      // above zero.
      if (ProgramsManager.FileVersion > 0) {
        xmlTemp = xmlDoc.CreateElement("Report");
        xmlParent.AppendChild(xmlTemp);
        //save the selected reporting options

        XmlElement axiselement = xmlDoc.CreateElement("X");
        xmlTemp.AppendChild(axiselement);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "Enabled", m_report.ReportAxis.ReportX, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "plusTol", m_report.getX().m_plusTol, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "minTol", m_report.getX().m_minusTol, true);
        //
        axiselement = xmlDoc.CreateElement("Y");
        xmlTemp.AppendChild(axiselement);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "Enabled", m_report.ReportAxis.ReportY, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "plusTol", m_report.getY().m_plusTol, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "minTol", m_report.getY().m_minusTol, true);
        //
        axiselement = xmlDoc.CreateElement("Z");
        xmlTemp.AppendChild(axiselement);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "Enabled", m_report.ReportAxis.ReportZ, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "plusTol", m_report.getZ().m_plusTol, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "minTol", m_report.getZ().m_minusTol, true);
                                                              
        axiselement = xmlDoc.CreateElement("Width");
        xmlTemp.AppendChild(axiselement);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "Enabled", m_report.ReportAxis.ReportWIDTH, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "plusTol", m_report.getWidth().m_plusTol, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "minTol", m_report.getWidth().m_minusTol, true);
                                                              
        axiselement = xmlDoc.CreateElement("Angle");
        xmlTemp.AppendChild(axiselement);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "Enabled", m_report.ReportAxis.ReportANGLE, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "plusTol", m_report.getAngle().m_plusTol, true);
        XMLUtilities.AddAttribute(xmlDoc, axiselement, "minTol", m_report.getAngle().m_minusTol, true);
      }
    }

    /// <summary>
    /// Load a command from an XML node
    /// </summary>
    /// <param name="xmlDoc">XML document</param>
    /// <param name="xmlParent">parent XML node</param>
    public override void Load(XmlDocument xmlDoc, XmlElement xmlParent) {
      double val = 0.0;
      double[] points = new double[3];  // Points for temporary use

      LoadCommons(xmlDoc, xmlParent);

      // Position and direction are replaced only when their elements are found. Otherwise the
      // current values stay.
      if(XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Center", "Nominal", ref points))
        this.m_nominal.Position = points;
      if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Direction", "AxisVector", ref points))
        NominalDirection=points;
      //set the widthVector
      if (ProgramsManager.LoadedFileVersion > 217) {
        XMLUtilities.GetElementValue(xmlDoc, xmlParent, "WidthVector", "Vector", ref m_widthVector);
      } else {
        NCMath.cross(NominalDirection, m_thirdAxis, ref m_widthVector);
      }
      if (XMLUtilities.GetElementValue(xmlDoc,xmlParent,"Width","Nominal",out val)) {
        this.m_nominal.Width = val;
      }
      // m_length and m_length2 are read directly as out parameters, so what they hold when the
      // element is missing depends on GetElementValue.
      XMLUtilities.GetElementValue(xmlDoc,xmlParent,"Length","Length",out m_length);
      XMLUtilities.GetElementValue(xmlDoc,xmlParent,"Length","Length2",out m_length2);
      XMLUtilities.GetElementValue(xmlDoc,xmlParent,"PointsToMeasure","Value",out m_numPointsToMeasure);
      LoadReportParameters(xmlDoc, xmlParent);
    }

    public override void XmlOutput(XmlDocument xmlDoc, XmlNode xmlNode) {
      // Positions and widths are converted to inch units for output. The angle values are written
      // unconverted.
      XmlElement xmlTemp = XMLUtilities.CreateElement(xmlDoc, xmlNode, "FeatureCmd", "Type", PCDObjectTypes.PocketCmd);
      XMLUtilities.AddProperty(xmlDoc, xmlTemp, "ID", this.DisplayName);
      XMLUtilities.CreateElementXYZ(xmlDoc, xmlTemp, "TheoCentroid", GlobalUtility.ArrayToInchUnit(m_nominal.Position));
      XMLUtilities.CreateElementIJK(xmlDoc, xmlTemp, "TheoVector", m_nominal.Normal);
      XMLUtilities.CreateElementXYZ(xmlDoc, xmlTemp, "MeasCentroid", GlobalUtility.ArrayToInchUnit(m_actual.Position));

      // All three of X, Y and Z are reported, because MeasuredUsableX/Y/Z always return true for
      // this feature.
      if (this.MeasuredUsableX()) {
        XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ToleranceLocationMachineX, "X", this.DisplayName, 
            GlobalUtility.ToInchUnit(m_nominal.Position[0]), GlobalUtility.ToInchUnit(m_actual.Position[0]), 
            m_report.getX().m_plusTol, m_report.getX().m_minusTol, this.DisplayName);
      }

      if (this.MeasuredUsableY()) {
        XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ToleranceLocationMachineY, "Y", this.DisplayName, 
            GlobalUtility.ToInchUnit(m_nominal.Position[1]) , GlobalUtility.ToInchUnit(m_actual.Position[1]), 
            m_report.getY().m_plusTol, m_report.getY().m_minusTol, this.DisplayName);
      }

      if (this.MeasuredUsableZ()) {
        XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ToleranceLocationMachineZ, "Z", this.DisplayName, 
            GlobalUtility.ToInchUnit(m_nominal.Position[2]), GlobalUtility.ToInchUnit(m_actual.Position[2]), 
            m_report.getZ().m_plusTol, m_report.getZ().m_minusTol, this.DisplayName);
      }
      
      XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ToleranceLocationAngle, "Angle", this.DisplayName, 
          this.Nominal2DDirectionAngle ,this.Actual2DDirectionAngle, 
          m_report.getAngle().m_plusTol, m_report.getAngle().m_minusTol, this.DisplayName);
      
      XMLUtilities.AddLocationOutput(xmlDoc, xmlNode, PCDObjectTypes.ToleranceLocationPocketWidth, "Width", this.DisplayName, 
          GlobalUtility.ToInchUnit(m_nominal.Width), GlobalUtility.ToInchUnit(m_actual.Width), 
          m_report.getWidth().m_plusTol, m_report.getWidth().m_minusTol, this.DisplayName);
    }
    /// <summary>
    /// Check if the command will be included in next execction order
    /// </summary>
    /// <returns>true (default)</returns>
    public override bool NeedReported() {
      return true;
    }
  }
}
