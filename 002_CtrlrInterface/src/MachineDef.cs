using System;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Generic;
using Utilities.LogFileOutput;
using GlobalResource;
using Utilities;
using Utilities.Kinematics;
using Utilities.Security;
using CtrlrInterface.Schema;
using System.Drawing;



namespace CtrlrInterface
{
    /// <summary>
    /// Machine Definition data is organized so that they centrally
    /// managed in this class.<p />
    /// General structure is to contain an array of machine definition
    /// which contains array of machine configurations.
    /// Each machines known to the software has a machine definition, whose particular
    /// machine configuration is stored in this array.  More than one configuration is
    /// possible for some machines.<p />Machine configurations are not only about defining
    /// extra machine axis, for instance, machine with 5 axes can have configuration with
    /// only 3 or 4 of those axis enabled. 
    /// </summary>
    public class MachineDef
    {
        /// <summary>
        /// This value represents 2.1.0 kernel
        /// </summary>
        public const int TWO_ONE = 8;
        public const int TWO_ONE_MR1 = 10;

        /// <summary>
        /// This value represents 2.2.0 kernel
        /// </summary>
        public const int TWO_TWO  = 22;

        public const int THREE_FOUR = 34;

        private const int NOT_FOUND = -1;
        /// <summary>
        /// NOT_FOUND marks an index that has not been resolved. Every accessor below indexes with
        /// these fields directly, so they must be valid before any property is used.
        /// </summary>
        private int m_activeConfigIdx  = NOT_FOUND;
        private int m_activeMachineIdx = NOT_FOUND;
        private string pathToLegacyXsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA_LEGACY;
        private string pathToLegacy30Xsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA_30LEGACY;
        private string pathToLegacy34Xsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA_34LEGACY;
        private string pathToLegacy40Xsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA_40LEGACY;
        private string pathToLegacy41Xsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA_41LEGACY;
        /// <summary>
        /// The current schema is tried first when loading, and it is the one migrations target.
        /// </summary>
        protected string pathToXsd = NCGUtility.AppInstalledFolder + ConstantDef.CONFIG_CONTROLLER_SCHEMA;
        
        private NCData m_ncdata;
        #region Constructor

        /// <summary>
        /// Default class constructor
        /// </summary>
        public MachineDef()
        {
            // The built-in default settings are validated against the current schema and loaded
            // first. This way every property is usable before any file is loaded.
            MemoryStream msDat = new MemoryStream(StringRes.DEFAULT_NCGAGE_DAT);
            XMLUtilities.Validate(msDat, this.pathToXsd);

            XmlSerializer xmlDeserializer = new XmlSerializer(typeof(NCData));
            m_ncdata = (NCData)xmlDeserializer.Deserialize(msDat);
            // The defaults select the first machine and its first configuration.
            m_activeConfigIdx = m_activeMachineIdx = 0;
            msDat.Close();
            // PCDSettings holds its own reference and indices. It does not follow later changes to
            // m_activeMachineIdx or m_activeConfigIdx.
            m_pcdSettings = new PCDSettings(ref m_ncdata, m_activeConfigIdx, m_activeMachineIdx);
        }
        #endregion
        #region Machine Configuration Getter/Setting

        public NCData NCDataObject
        {
            get { return m_ncdata; }
        }

        /// <summary>
        /// Get the index of the active configuration
        /// </summary>
        public int ActiveConfigIndex
        {
            get { return m_activeConfigIdx; }
        }

        /// <summary>
        /// Get the index of the active machine
        /// </summary>
        public int ActiveMachineIndex
        {
            get { return m_activeMachineIdx; }
        }


        /// <summary>
        /// Get/Set Communication Type of the Active Machine Definition
        /// </summary>
        public eCommType CommType
        {
            get
            {
                return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.CommType);
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.CommType = NCData.Convert(value);
            }
        }

        public int NumAxes
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Axes.Length; }
        }

        /// <summary>
        /// Get axis description for NCGage software for the axis index given.
        /// </summary>
        /// <param name="axisno">Axis Index for the axis</param>
        /// <returns>Axis description with all the details</returns>
        public AxisDef GetAxis(int axisno)
        {
           // Reads always come from the active machine and configuration. Axis numbers are
           // positions in that configuration's Axes array.
           NCDataMachineConfigurationAxis[] axes = m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Axes;
            
           AxisDef axfield = new AxisDef();
            // AxisID must be an exact MachineAxesEnum name, otherwise Enum.Parse throws.
            axfield.MaptoNCGAxisID = (MachineAxesEnum)Enum.Parse(typeof(MachineAxesEnum), axes[axisno].AxisID);
            // An empty MacroAxis falls back to the axis ID name, unless the axis is Undefined.
            // Undefined keeps the stored value.
            axfield.MacroAxis = String.IsNullOrEmpty(axes[axisno].MacroAxis) && axfield.MaptoNCGAxisID != MachineAxesEnum.NONE ? 
                                                                 axfield.MaptoNCGAxisID.ToString() : axes[axisno].MacroAxis;
            axfield.ControlAxisIndex = axes[axisno].ControlAxisIndex;
            axfield.AxisEnabled = axes[axisno].Enabled;
            axfield.KinematicsType = NCData.Convert(axes[axisno].Type);
            axfield.AddressOffset = axes[axisno].Offset;
            axfield.NegtiveLimit = axes[axisno].negLimit;
            axfield.PlusLimit = axes[axisno].plusLimit;
            axfield.MacroLock = axes[axisno].Lock;
            axfield.MacroUnlock = axes[axisno].Unlock;
            axfield.DisplayedName = axes[axisno].Name;
            axfield.DIAx = axes[axisno].DIAx;
            axfield.GroupedPart = NCData.ConvertGroupType(axes[axisno].GroupType);

            // Rotary data is only read for enabled, non-linear axes. For other axes the rotary
            // fields keep AxisDef's own defaults.
            if ((axes[axisno].Enabled == true) && (axes[axisno].Type != AxisTypes.linear))
            {
                // The cast assumes a calibration time is stored for every enabled rotary axis.
                axfield.CalibratedTime = (DateTime)(axes[axisno].Rotary.CalibratedTime);
                axfield.RotateDirection = axes[axisno].Rotary.Clockwise == true ? RotaryDirection.ClockWise : RotaryDirection.AntiClockWise;
                axfield.PivotXYZ = NCConvert.StringToVector(axes[axisno].Rotary.PivotPosition);
                // Pivot positions are stored in file units and returned in millimetres. Example: a
                // stored 2 inch pivot X comes back as 50.8.
                if (Unit == MeasurementUnits.Inch)
                {
                    axfield.PivotXYZ = new double[3] { axfield.PivotXYZ[0] * 25.4, axfield.PivotXYZ[1] * 25.4, axfield.PivotXYZ[2] * 25.4 };
                }
                axfield.RotationIJK = NCConvert.StringToVector(axes[axisno].Rotary.RotVector);
                if (axes[axisno].Type == AxisTypes.rotary_table)
                {
                   axfield.RotaryTableType = NCData.ConvertTableType(axes[axisno].Rotary.TableType);
                   axfield.TablePosition = NCData.ConvertTablePosition(axes[axisno].Rotary.TablePosition);
                }

                if (axes[axisno].Type == AxisTypes.wrist)
                {
                    // Wrist axes take the configuration-wide pivot type, not a per-axis value.
                    axfield.PivotType = PivotType;
                }

                axfield.Dummy1 = axes[axisno].Rotary.Dummy;
            }

            return axfield;
            
        }

        /// <summary>
        /// Writes every field of one axis in the active configuration. Rotary data is replaced only
        /// for enabled, non-linear axes, and is otherwise left as it was.
        /// </summary>
        public void SetAxis(int axisno,
                                        string axisID,
                                        string macroAxis,
                                        bool enabled,
                                        AxisType type,
                                        int offset,
                                        int ctrlAxisIndex,
                                        double negLimit,
                                        double plusLimit,
                                        string axlock,
                                        string axunlock,
                                        DateTime caltime,
                                        bool cw,
                                        double[] pivotpos,
                                        double[] rotvector,
                                        string axName,
                                        eConnectType connectType,
                                        eTableType tableType,
                                        eTablePosition tablePosition,
                                        bool bDiam,
                                        string dummy)
        {



            NCDataMachineConfigurationAxis[] axes = m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Axes;
            List<NCDataMachineConfigurationAxis> taxes = new List<NCDataMachineConfigurationAxis>(axes);
            // Only one slot is appended when axisno is past the end. Example: with 4 axes, axisno
            // 4 adds a fifth entry.
            if ((taxes.Count - 1) < axisno)
            {
                taxes.Add(new NCDataMachineConfigurationAxis());
                axes = taxes.ToArray();
            }
            axes[axisno].AxisID = axisID;
            axes[axisno].MacroAxis = macroAxis;
            axes[axisno].ControlAxisIndex = ctrlAxisIndex;
            // Specified must be set for the XML serializer to write ControlAxisIndex.
            axes[axisno].ControlAxisIndexSpecified = true;
            axes[axisno].Enabled = enabled;
            axes[axisno].Type = NCData.Convert(type);
            axes[axisno].Offset = offset;
            axes[axisno].negLimit = negLimit;
            axes[axisno].plusLimit = plusLimit;
            axes[axisno].Lock = axlock;
            axes[axisno].Unlock = axunlock;
            axes[axisno].Name = axName;
            axes[axisno].GroupType = NCData.ConvertGroupType(connectType);
            axes[axisno].DIAx = bDiam;

            if ((enabled == true) && (type != AxisType.linear))
            {
                // A new rotary block replaces the old one, so rotary fields not set here are
                // dropped.
                NCDataMachineConfigurationAxisRotary rotary = new NCDataMachineConfigurationAxisRotary();
                rotary.CalibratedTime = caltime;
   
                rotary.Clockwise = cw;
                // This is the inverse of GetAxis. Millimetre input is converted back to inches
                // when the configuration unit is Inch. Example: 50.8 is stored as 2.
                if (Unit == MeasurementUnits.Inch)
                {
                    pivotpos = new double[3] { pivotpos[0] / 25.4, pivotpos[1] / 25.4, pivotpos[2] / 25.4 };
                }
                rotary.PivotPosition = NCConvert.VectorToString(pivotpos);
                rotary.RotVector = NCConvert.VectorToString(rotvector);
                if (type == AxisType.rotary_table)
                {
                    rotary.TableType = NCData.ConvertTableType(tableType);
                    rotary.TablePosition = NCData.ConvertTablePosition(tablePosition);
                }
                rotary.Dummy = dummy;
                

                axes[axisno].Rotary = rotary;
            }

            // The array is assigned back because a grown copy is a different array from the stored
            // one.
            m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Axes = axes;
        }


        /// <summary>
        /// Maps an AxisDef onto the long overload. The rotate direction becomes a clockwise flag.
        /// </summary>
        public void SetAxis(int axisno, AxisDef axfield)
        {
            SetAxis(axisno,
                    axfield.MaptoNCGAxisID.ToString(),
                    axfield.MacroAxis,
                    axfield.AxisEnabled,
                    axfield.KinematicsType,
                    axfield.AddressOffset,
                    axfield.ControlAxisIndex,
                    axfield.NegtiveLimit,
                    axfield.PlusLimit,
                    axfield.MacroLock,
                    axfield.MacroUnlock,
                    axfield.CalibratedTime,
                    axfield.RotateDirection == RotaryDirection.ClockWise ? true : false,
                    axfield.PivotXYZ,
                    axfield.RotationIJK,
                    axfield.DisplayedName,
                    axfield.GroupedPart,
                    axfield.RotaryTableType,
                    axfield.TablePosition , 
                    axfield.DIAx ,
                    axfield.Dummy1);
        }

        /// <summary>
        /// Get and Set machines for the active machine configuration
        /// </summary>
		public AxisDef[] Axes
		{
			get
			{
                NCDataMachineConfigurationAxis[] axes = m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Axes;
				AxisDef[] axfield = new AxisDef[axes.Length];
                int i = 0;
 
                foreach (NCDataMachineConfigurationAxis ax in axes)
				{ 
					// GetAxis is called by position, so the result has one entry per stored axis
					// in the same order.
					axfield[i] = GetAxis(i);
					i++;
				}
				return axfield;
			}
			set
			{
                AxisDef[] axfield = (AxisDef[])value;
				int i = 0;	
				// Axes are written in array order starting at 0. Entries past the length of value
				// are left untouched.
				foreach (AxisDef ax in axfield)
				{
					SetAxis(i,ax);
                    i++;
                }
			}
		}

        /// <summary>
        /// Get and Set the Machine Name
        /// </summary>
        public string MachineName
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Name; }
            set 
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Name = value;
            }
        }

        /// <summary>
        /// Get and Set the version
        /// </summary>
        public string Version
        {
            get
            {
                return m_ncdata.MachineDef[m_activeMachineIdx].Version;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Version = value;
            }
        }

        /// <summary>
        /// Gets or sets the machine API version
        /// </summary>
        public string MachineAPIVersion
        {
            get
            {
                return m_ncdata.MachineDef[m_activeMachineIdx].MachineAPIVersion;
            }

            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].MachineAPIVersion = value;
            }
        }

        /// <summary>
        /// Get and Set Department
        /// </summary>
        public string Department
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Department; }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Department = value;                
            }            
        }

        /// <summary>
        /// Get and Set Location
        /// </summary>
        public string Location
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Location; }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Location = value;
            }
        }

        /// <summary>
        /// Get and Set Inventory
        /// </summary>
        public string Inventory
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Inventory; }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Inventory = value;
            }
        }

        /// <summary>
        /// Get and Set Cost Number
        /// </summary>
        public string CostNumber
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].CostNumber; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].CostNumber = value;}            
        }

        /// <summary>
        /// Get and Set Serial Number
        /// </summary>
        public string SerialNumber
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].SerialNumber; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].SerialNumber = value;}
            
        }

        public bool OfflineMode
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].OfflineMode; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].OfflineMode = value;}
        
        }

        /// <summary>
        /// Get Configuration Name
        /// </summary> 
        public string ConfigName
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Name; }
        
        }

        /// <summary>
        /// Get and Set Output file path name for NCGage software<p />
        /// This path contains file path and file name.
        /// </summary>
        public string OutputFileName
		{
			get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.OutputFile; }
			set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.OutputFile = value; }
		}

        /// <summary>
        /// Get and Set US0 Target field that specify the control system's working address
        /// for the DUI Services
        /// </summary>
        public string US0LocationInfo
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.US0Entity; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.US0Entity = value; }
        }

        /// <summary>
        /// Get and Set US1 Target field that specify the control system's working address
        /// for the DUI Services
        /// </summary>
        public string US1LocationInfo
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.US1Entity; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.US1Entity = value; }
        }

		/// <summary>
		/// Get and Set units of measurement for the active configuration of the machine system
		/// </summary>
		public MeasurementUnits Unit
		{
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Unit); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Unit = NCData.Convert(value); }
        }

        /// <summary>
        /// Get and Set G Code Type of the Machine System.  This code can be 254, 500 and User Defined.
        /// Pass UserDefined as the parameter for the User Defined G Code type.<p />
        /// G Code Type is no longer used.  Do not use the setter for the code.
        /// </summary>
        public eGSystemType gCodeType
        {
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.gCodeType); }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.gCodeType = NCData.Convert(value); 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.gCodeTypeSpecified = true;
            }
        }

        /// <summary>
        /// Get and Set CoordinateRotation Opion for the active Configuration of the Machine System
        /// </summary>
        public bool HasCoordRotation
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.Used; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.Used = value; }
        }

        /// <summary>
        /// Get and Set CoordRotType.  Thi method is no longer used.
        /// </summary>
        public CoordinateRotType CoordRotType
        {
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.Type); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.Type = NCData.Convert(value); }
        }


        /// <summary>
        /// Get and Set the Macro that TranforCoordinates() will be using
        /// </summary>
        public string CoordRotationMacroG68
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.MacroG68; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.MacroG68 = value; }
        }

        /// <summary>
        /// Get and Set Second Coordinate Rotation Macro to execute CRR when turning bent pipe.
        /// </summary>
        public string CoordRotationMacroG682
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.MacroG682; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.CoordinateRotation.MacroG682 = value; }
        }

        /// <summary>
        /// Get and Set the Tool Number for NCGage.
        /// </summary>
        public bool ToolNumberGT200
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.GT200; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.GT200 = value; }
        }

        /// <summary>
        /// Get and Set Traverse Speed for the machine controller
        /// </summary>
        public double TraverseSpeed
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Speed.Traverse; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Speed.Traverse = value; }
        }

        /// <summary>
        /// Get and Set Rotary Speed for the machine controller
        /// </summary>
        public double RotarySpeed
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Speed.Rotary; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Speed.Rotary = value; }
        }

        /// <summary>
        /// Get and Set Probing Speed for the machine controller
        /// </summary>
        public double ProbingSpeed
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Speed.Probe; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Speed.Probe = value; }
        }

        /// <summary>
        /// Get and Set the alignment axis direction for the probe.  This member presumes use of
        /// "wrist mechanism".
        /// </summary>
        public MachineAxesEnum DominantRotaryTableAxis
        {
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.DominantRotaryTable); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.DominantRotaryTable = NCData.Convert(value); }
        }

        public MeasurementFace ProbeDirection
        {
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ProbeDirection); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ProbeDirection = NCData.Convert(value); }
        }

        /// <summary>
        /// Gets and Sets the mode of loading of the probe. If false it
        /// uses "M19" statement else it uses "M423" statement.
        /// </summary>
        public bool LoadProbeWithM423
        {
            get {return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.LoadProbeWithM423;}
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.LoadProbeWithM423 = value; }
        }

        /// <summary>
        /// Get and Set the information of Machine System about having two turrets<p />
        /// This statement is true if the machine system is the one with two turrets.
        /// </summary>
        public bool IsTwoTurrets
		{
			get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.TwoTurrets; }
			set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.TwoTurrets = value; }
		}

        /// <summary>
        /// Gets or sets the field that indicates if the configuration has a subordinate spindle.
        /// </summary>
        public bool HasSubSpindle
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.HasSubSpindle; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.HasSubSpindle = value; }
        }

        /// <summary>
        /// Get and Set the pivot distance for the Active Machine.
        /// </summary>
        public double PivotDistance
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.Pivot.Distance; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.Pivot.Distance = value; }
        }

        /// <summary>
        /// Get and Set the Pivot Type that is used to determine the position of the pivot
        /// according to the active configuration of the machine system.
        /// </summary>
        public ePivotType PivotType
        {
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.Pivot.Type); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.Pivot.Type = NCData.Convert(value); }
        }

        /// <summary>
        /// Get and Set the reference offset in X axis direction with respect to the active Machine
        /// Configuration.
        /// </summary>
        public double RefZeroOffsetX
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.X; }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.X = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.XSpecified = true;
            }
        }

        /// <summary>
        /// Get and Set the reference offset in Y axis direction with respect to the active Machine
        /// Configuration.
        /// </summary>
		public double RefZeroOffsetY		
		{
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.Y; }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.Y = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.YSpecified = true;
            }
		}

        /// <summary>
        /// Get and Set the reference offset in Z axis direction with respect to the active Machine
        /// Configuration.
        /// </summary>
		public double RefZeroOffsetZ
		{
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.Z; }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.Z = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.ReferenceZeroOffset.ZSpecified = true;
            }
		}


        /// <summary>
        /// Get and Set the reference offset in X axis direction with respect to the active Machine
        /// Configuration.
        /// </summary>
        /// 
        public double SubRefZeroOffsetX
        {
            get 
            {
                return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.X;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.X = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.XSpecified = true;
            }
        }

        /// <summary>
        /// Get and Set the reference offset in Y axis direction with respect to the active Machine
        /// Configuration.
        /// </summary>
		public double SubRefZeroOffsetY		
		{
            get 
            {
                return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.Y;
            }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.Y = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.YSpecified = true;
            }
		}

        /// <summary>
        /// Get and Set the reference offset in Z axis direction with respect to the active Machine
        /// Configuration.
        /// </summary>
		public double SubRefZeroOffsetZ
		{
            get 
            {
                return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.Z;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.Z = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.SubReferenceZeroOffset.ZSpecified = true;
            }
		}


        /// <summary>
        /// Get and Set ConnectText.  This path includes file path and name for the connection file.
        /// </summary>
        public string CnnString
		{
			get {return m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.ConnectText; }
			set {m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.ConnectText = value; }
		}

        /// <summary>
        /// Get and Set Vender Code.  This code is provided by the machine tool manufacturer.
        /// </summary>
        public string VenderCode
        {
            get 
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials == null)
                {
                    return string.Empty;
                }

                // Credentials are stored encoded through Security and decoded on read. A missing
                // credentials block reads as empty.
                return Security.Decode(m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials.VendorCode); 
            }
            set 
            { 
                // The setter expects the credentials block to exist already.
                m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials.VendorCode = Security.Encode(value); 
            }
        }

        /// <summary>
        /// Get and Set ConfigTool Password.
        /// </summary>
        public string ConfigToolPwd
        {
            get 
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials == null)
                {
                    return string.Empty;
                }

                return Security.Decode(m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials.ConfigToolPwd); 
            }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials.ConfigToolPwd  = Security.Encode(value);
            }
        }

        /// <summary>
        /// Get and Set String for the NCGage's password.
        /// </summary>
        public string NCGagePwd
        {
            get 
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials == null)
                {
                    return string.Empty;
                }

                return Security.Decode(m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials.NCGagePwd); 
            }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.Credentials.NCGagePwd  = Security.Encode(value);
            }
        }

        /// <summary>
        /// Get and Set the value of the machine control system vendor.
        /// </summary>
        public eControlModel CtrlrVendor
		{
			get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Controller.Manufacturer); }
			set { m_ncdata.MachineDef[m_activeMachineIdx].Controller.Manufacturer = NCData.Convert(value); }
		}

        /// <summary>
        /// Get and Set the type of the machine control system vendor.
        /// </summary>
        public tagControllerType CtrlrType
		{
			get { return(tagControllerType)Enum.Parse(typeof(tagControllerType),m_ncdata.MachineDef[m_activeMachineIdx].Controller.Model); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Controller.Model = value.ToString(); }
		}

        /// <summary>
        /// Get and Set the value of Macro that is used by the system when monitoring
        /// some data.
        /// </summary>
        public int MonitorMacro
		{
			// MonitorMacro is the same stored value as MacroBase.
			get { return MacroBase; }
			set {MacroBase = value; }
		}

        /// <summary>
        /// Get and Set the IP address by the network.  This value is from ConnectText in the communication setting.
        /// </summary>
        public string IpAddress
        {
            get { return CnnString.Split(':')[0]; }
            // The port is rebuilt from the current text, so ConnectText must already hold a port.
            set { m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.ConnectText = value+":"+Port; }
        }

        /// <summary>
        /// Get and Set the port number that is used in the communication by the network.
        /// This value is from ConnectText in the communication setting.
        /// </summary>
        public int Port
        {
            get 
            {
                bool result = false;
                // The parse success flag is discarded, and only the returned number is used.
                return NCConvert.StringToInt(CnnString.Split(':')[1], out result); 
            }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Controller.Connection.ConnectText = IpAddress + ":" + value; }
        }

        /// <summary>
        /// Get and Set the address of the probe
        /// </summary>
        public string ProbeBit
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.ProbeBitPLC; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.ProbeBitPLC = value; }
        }

        /// <summary>
        /// Get the address of the tool of the machine controller
        /// </summary>
        public string ToolNumAddr
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.Address; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.Address = value; }
        }

        /// <summary>
        /// Get and set the tool table type of the machine controller.
        /// </summary>
        public eToolTableType ToolTableType
        {
            get { return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.TableType); }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.TableType = NCData.Convert(value); }
        }

        /// <summary>
        /// Sets or gets the controller macro base address.
        /// </summary>
        public int MacroBase
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.MacroBase; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.MacroBase = value; }
        }

        /// <summary>
        /// Get and Set UseMacroVar.  For the machine whose tool can use the variables, this member can return True.
        /// </summary>
        public bool UseMacroVar
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.UseMacroVar; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.UseMacroVar = value; }
        }

        /// <summary>
        /// Get and Set SpindleOrient for the Spindle Position.
        /// </summary>
        public string SpindleOrient
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.SpindlePosition; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.SpindlePosition = value; }
        }

        /// <summary>
        /// Get and Set the Unclamp macro
        /// </summary>
        public string UnclampSpindle
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Unclamp; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Unclamp = value; }
        }

        /// <summary>
        /// Get and Set Clamp Macro
        /// </summary>
		public string ClampSpindle
		{
			get{return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Clamp;}
			set{m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Clamp = value;	}
		}

        /// <summary>
        /// Get and Set tool offset memory type.
        /// This value is being used to show controller information.
        /// </summary>
        public MemoryType ToolOffsetMemoryType
		{
			get{return NCData.Convert(m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.OffsetType); }
			set{m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Tool.OffsetType = NCData.Convert(value); }
		}

        /// <summary>
        /// Gets or Sets the variable base address
        /// </summary>
        public int VariablesBase
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.VariableBase; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.VariableBase = value; }
        }

        /// <summary>
        /// Gets or Sets the setting base address
        /// </summary>
        public int SettingsBase
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.SettingBase; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.MemoryAddresses.SettingBase = value; }
        }

        /// <summary>
        /// Get the value of the specified axis' offset address.
        /// </summary>
        /// <param name="axisId">The axis identification</param>
        /// <returns>The offset address of the specified axis</returns>
        public short AxesOffset(int axisId)
        {
            short value = 0;            
            NCDataMachineConfigurationAxis[] axes = m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Axes;

            // The integer is mapped to an enum name and compared with AxisID. Only enabled axes
            // count.
            string axisIDstr = Enum.GetName(typeof(MachineAxesEnum), axisId);
            for (short i = 0; i < axes.Length; i++)
            {
                if ( (axes[i] != null)    && (axes[i].Enabled )         && (axisIDstr == axes[i].AxisID))
                {
                    value = (short)axes[i].Offset;
                    break;
                }
            }
            
            // This returns 0 when no enabled axis matches.
            return value;
        }

        /// <summary>
        /// Get and Set IsAuto of the Machine Configuration.  This value 
        /// returns True when the machine configuration is for automation
        /// (loadable probe).
        /// </summary>
        public bool IsAuto
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.IsAuto; }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.IsAuto = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.IsAutoSpecified = true;            
            }
        }

        public bool IsHPP
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.IsHPP; }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.IsHPP = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.IsHPPSpecified = true;
            }
        }

        /// <summary>
        /// Get and Set Enabling Probe Macro
        /// </summary>
        public string EnableProbeMacro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.EnableProbeMacro; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.EnableProbeMacro = value; }
        }

        /// <summary>
        /// Get and Set Disabling Probe Macro
        /// </summary>
        public string DisableProbeMacro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.DisableProbeMacro; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.DisableProbeMacro = value;  }
        }

        /// <summary>
        /// Get and Set Loading Probe Macro
        /// </summary>
        public string LoadProbeMacro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.LoadProbeMacro; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.LoadProbeMacro = value;  }
        }

        /// <summary>
        /// Get and Set Moving Test Macro
        /// </summary>
        public string MoveTestMacro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.MoveTestMacro; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.MoveTestMacro = value;  }
        }

        /// <summary>
        /// Gets or Sets a value indicating the macro that will be executed from 
        /// NCGage to start a program.
        /// </summary>
        public string StartProgramMacro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.StartProgramMacro; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.StartProgramMacro = value; }
        }

        /// <summary>
        /// Gets or Sets a value indicating the macro that will be executed from
        /// NCGage to end a program
        /// </summary>
        public string EndProgramMacro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.EndProgramMacro; }
            set { m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Subroutines.EndProgramMacro = value; }
        }

        #region Keyboard Settings
        /// <summary>
        /// Gets or Sets a value indicating whether a software keyboard feature
        /// is available for systems that do not use a touchscreen
        /// </summary>
        public bool EnableKeyBoard
        {
            get
            {
                // A configuration without a Keyboard block reads fixed defaults. The setters below
                // require the block to exist.
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.EnableKeyBoard;
                }
                return false;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.EnableKeyBoard = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.EnableKeyBoardSpecified = true;
            }
        }
        /// <summary>
        /// Gets or Sets back color of the soft keyboard
        /// </summary>
        public int KeyBoardBackColor
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeyBoardBackColor;
                }
                else
                {
                    return (Color.FromArgb(27, 27, 27)).ToArgb();
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeyBoardBackColor = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeyBoardBackColorSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets size of the soft keyboard
        /// </summary>
        public int KeySize
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeySize;
                }
                else
                {
                    return 43;
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeySize = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeySizeSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets key frame color of the soft keyboard
        /// </summary>
        public int KeyFrameColor
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeyFrameColor;
                }
                else
                {
                    return (Color.FromArgb(255, 89, 1)).ToArgb();
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeyFrameColor = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.KeyFrameColorSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets the normal back color of the soft keyboard
        /// </summary>
        public int NormalBackColor
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.NormalBackColor;
                }
                else
                {
                    return (Color.FromArgb(27, 27, 27)).ToArgb();
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.NormalBackColor = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.NormalBackColorSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets the mouse hover back color of the soft keyboard
        /// </summary>
        public int HoverBackColor
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.HoverBackColor;
                }
                else
                {
                    return (Color.FromArgb(27, 27, 27)).ToArgb();
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.HoverBackColor = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.HoverBackColorSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets the mouse press back color of the soft keyboard
        /// </summary>
        public int PressBackColor
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.PressBackColor;
                }
                else
                {
                    return (Color.FromArgb(255, 89, 1)).ToArgb();
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.PressBackColor = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.PressBackColorSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets size of the soft keyboard font
        /// </summary>
        public double FontSize
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.FontSize;
                }
                else
                {
                    return 20;
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.FontSize = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.FontSizeSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets color of the soft keyboard font
        /// </summary>
        public int FontColor
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.FontColor;
                }
                else
                {
                    return Color.White.ToArgb();
                }
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.FontColor = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Keyboard.FontColorSpecified = true;
            }
        }


        #endregion

        #region Advanced Settings

        /// <summary>
        /// Gets or Sets a value indicating whether the file deletion feature
        /// is enabled.
        /// </summary>
        public bool EnableFileDeletion
        {
            get
            {
                // A missing Advanced block reads defaults, and the setters require the block to
                // exist.
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.EnableFileDeletion;
                }
                return false;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.EnableFileDeletion = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.EnableFileDeletionSpecified = true;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating days till the
        /// files expire.
        /// </summary>
        public int ExpireDays
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.ExpireDays;
                }

                return 0x16D;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.ExpireDays = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.ExpireDaysSpecified = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the
        /// time at which the files will be deleted.
        /// </summary>
        public double DeletionTime
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.DeletionTime;
                }
                return 0.0;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.DeletionTime = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Advanced.DeletionTimeSpecified = true;
            }
        }

        #endregion

        /// <summary>
        /// Gets or Sets a value indicating whether Measurement Technology Network(PC-DMIS)
        /// service is enabled
        /// </summary>
        public bool EnableMTMService
        {
            get
            {
                // A missing MTMNetService block reads as enabled, with fixed address and port
                // defaults.
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.EnableMTMService;
                }
                return true;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.EnableMTMService = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.EnableMTMServiceSpecified = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the Ip Address to Communicate to PC-DMIS software
        /// </summary>
        public string MTMIPAddr
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.MTMIPAddr;
                }
                return "0.0.0.0";
            }
            set
            {
                // No Specified flag is set here, unlike MTMPort.
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.MTMIPAddr = value;
            }
        }

        /// <summary>
        /// Gets or sets the Port number to communicate to PC-DMIS software
        /// </summary>
        public int MTMPort
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.MTMPort;
                }
                return 8510;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.MTMPort = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.MTMPortSpecified = true;
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether DFQ transmission 
        /// is enabled
        /// </summary>
        public bool EnableDFQTransmission
        {
            get
            {
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.EnableDFQTransmission;
                }
                return true;
            }
            set
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.EnableDFQTransmission = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].MTMNetService.EnableDFQTransmissionSpecified = true;
            }
        }

        public bool UseShiftAxis
        {
            get 
            {
                // A missing Turning block reads as not used. ShiftAxisParameter and the setters
                // require the block to exist.
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning != null)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Used;
                }
                return false;
            }
            set 
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Used = value;
            }
        }
        public int ShiftAxisParameter
        {
            get 
            {
                return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Parameter;
            }
            set 
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Parameter = value;
            }
        }

        public double ShiftAxisValue
        {
            get 
            {
                // The stored value is only reported while the shift is used, and reads as 0.0
                // otherwise.
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Used)
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Value;
                }
                return 0.0;
            }
            set 
            {
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Settings.Turning.AxisShift.Value = value;
            }
        }

        public bool MazWristRotationUseG00Macro
        {
            get { return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.MazWristRotationUseG00Macro; }
            set 
            { 
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.MazWristRotationUseG00Macro = value;
                m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].Kinematics.MazWristRotationUseG00MacroSpecified = true;
            }
        }


        #endregion
        #region Load and Save of the Machine Definition Configuration File

        public FailureReason LoadActiveMachineDef()
        {
            return LoadMachineDef(NCGUtility.PublicDocPath + ConstantDef.CONFIG_CONTROLLER_SETTINGS, eControlModel.None);
        }

        public FailureReason LoadMachineDef(eControlModel model)
        {
            return LoadMachineDefFromFile(NCGUtility.PublicDocPath + ConstantDef.CONFIG_CONTROLLER_SETTINGS, model);
        }

        public FailureReason LoadMachineDef(string path, eControlModel model)
        {
            return this.LoadMachineDefFromFile(path, model);
        }

        /// <summary>
        /// Load Machine Configuration Definition File.
        /// </summary>
        /// <param name="path">path name with file name for the NcGage.dat file</param>
        private FailureReason LoadMachineDefFromFile(string path,eControlModel model)
        {
            FailureReason successCode = FailureReason.None;

            Bugout.WriteFile(DebugLevels.Information, "NcGage.dat file Load, Path: " + path, false);
            try
            {
                // A missing file is reported as its own failure code, and the in-memory defaults
                // from the constructor stay in place.
                if (!File.Exists(path))
                {
                    Bugout.WriteFile(DebugLevels.Information, "NcGage.dat file is not found.", false);
                    NCGUtility.InfoManager.AddInformation(StringRes.ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION);
                    return FailureReason.MachineConfigureFileNotFound;
                }

                // Validate XML by scheme and version
                FileStream fsNcGageDat = new FileStream(path, FileMode.Open);
                // Schemas are tried newest first, then the legacy ones in a fixed order. The first
                // schema that validates decides which serializer reads the file. A file that
                // matches none of them ends the process through HandleCorruptDatFile.
                if (XMLUtilities.Validate(fsNcGageDat, pathToXsd))
                {
                    XmlSerializer xmlDeserializer = new XmlSerializer(typeof(NCData));
                    m_ncdata = (NCData)xmlDeserializer.Deserialize(fsNcGageDat);
                }
                else if (XMLUtilities.Validate(fsNcGageDat, pathToLegacy40Xsd))
                {
                    XmlSerializer xmlDeserializer = new XmlSerializer(typeof(CtrlrInterface.Schema.legacy40.NCData));
                    CtrlrInterface.Schema.legacy40.NCData legacyNcData = (CtrlrInterface.Schema.legacy40.NCData)xmlDeserializer.Deserialize(fsNcGageDat);

                    // Perform migration if necessary
                    m_ncdata = CtrlrInterface.Schema.legacy40.NCDataUtils.Migrate(pathToXsd, legacyNcData);
                }
                else if (XMLUtilities.Validate(fsNcGageDat, pathToLegacy41Xsd))
                {
                    XmlSerializer xmlDeserializer = new XmlSerializer(typeof(CtrlrInterface.Schema.legacy41.NCData));
                    CtrlrInterface.Schema.legacy41.NCData legacyNcData = (CtrlrInterface.Schema.legacy41.NCData)xmlDeserializer.Deserialize(fsNcGageDat);

                    // Perform migration if necessary
                    m_ncdata = CtrlrInterface.Schema.legacy41.NCDataUtils.Migrate(pathToXsd, legacyNcData);
                }
                else if (XMLUtilities.Validate(fsNcGageDat, pathToLegacy34Xsd))
                {
                    XmlSerializer xmlDeserializer = new XmlSerializer(typeof(CtrlrInterface.Schema.legacy34.NCData));
                    CtrlrInterface.Schema.legacy34.NCData legacyNcData = (CtrlrInterface.Schema.legacy34.NCData)xmlDeserializer.Deserialize(fsNcGageDat);

                    // Perform migration if necessary
                    m_ncdata = CtrlrInterface.Schema.legacy34.NCDataUtils.Migrate(pathToXsd, legacyNcData);
                }
                else if (XMLUtilities.Validate(fsNcGageDat, pathToLegacy30Xsd))
                {
                    XmlSerializer xmlDeserializer = new XmlSerializer(typeof(CtrlrInterface.Schema.legacy30.NCData));
                    CtrlrInterface.Schema.legacy30.NCData legacyNcData = (CtrlrInterface.Schema.legacy30.NCData)xmlDeserializer.Deserialize(fsNcGageDat);

                    // Perform migration if necessary
                    m_ncdata = CtrlrInterface.Schema.legacy30.NCDataUtils.Migrate(pathToXsd, legacyNcData);
                }
                else if (XMLUtilities.Validate(fsNcGageDat, pathToLegacyXsd))
                {
                    XmlSerializer xmlDeserializer = new XmlSerializer(typeof(CtrlrInterface.Schema.legacy.NCGageData));
                    CtrlrInterface.Schema.legacy.NCGageData legacyNcData = (CtrlrInterface.Schema.legacy.NCGageData)xmlDeserializer.Deserialize(fsNcGageDat);

                    // Perform migration if necessary
                    m_ncdata = CtrlrInterface.Schema.legacy.NCGageDataUtils.Migrate(pathToXsd, legacyNcData);
                }
                else
                {
                    HandleCorruptDatFile();
                }

                //Check active machine
                if (GetMachineConfigIndex(model, ref m_activeMachineIdx, ref m_activeConfigIdx) == false)
                {
                    // If model is not NONE, it's assigned after creating the first machine, if a machine is added for that option
                    if (model == eControlModel.None)
                    {
                        HandleCorruptDatFile();
                    }
                    else
                    {
                        // create the machine and config
                        NCDataMachine[] machines = m_ncdata.MachineDef;
                        // Appending at index Length leaves every existing machine index unchanged.
                        // Example: with 3 machines, the new one goes in slot 3 and the array grows
                        // to 4.
                        int newIdx = machines.Length; //the last idx because assignment is (n-1)  
                        Array.Resize(ref machines, newIdx + 1);
                        machines[newIdx] = NCData.Create(this.pathToXsd);

                        m_ncdata.MachineDef = machines;
                        // m_activeConfigIdx keeps the 0 that GetMachineConfigIndex assigned for a
                        // model lookup. So the new machine's first configuration becomes active.
                        m_activeMachineIdx = newIdx;

                        // This tells the caller that the file on disk no longer matches memory,
                        // since a machine was added. Saving is left to the caller.
                        successCode = FailureReason.MachineConfigurationChanged;
                    }
                }
                
                // The deserialized or migrated object is a new instance, and the active indices may
                // have changed, so PCDSettings is made again for this graph and these indices.
                m_pcdSettings = new PCDSettings(ref m_ncdata, m_activeConfigIdx, m_activeMachineIdx);

                fsNcGageDat.Close();
            }
            catch (System.Exception ex)
            {
                // Any failure while reading or migrating is reported through the info manager and
                // logs. The method does not rethrow, and the previously loaded data stays active.
                NCGUtility.InfoManager.AddInformation(StringRes.ERROR_FAILE__ACQUIRE_MACHINE_CONFIG_INFORMATION);
                System.Console.WriteLine("NcGage.dat Read Failure {0}", ex.ToString());
                Bugout.WriteException(ex);
                Bugout.CreateException(ex);
                successCode = FailureReason.MachineConfigureFileCorrupt;
            }

            // This is logged on every path that reaches here, including the exception path.
            Bugout.WriteFile(DebugLevels.Information, "NcGage.dat file Load OK", false);
            return successCode;
        }

        public string SavePath
        {
            get
            {
                return NCGUtility.PublicDocPath + ConstantDef.CONFIG_CONTROLLER_SETTINGS;
            }
        }

        public void SaveMachineDef()
        {
            try
            {
                string datPath = SavePath;
                
                //Preserve the active machine info
                m_ncdata.ActiveMachineDef.Machine = MachineName;
                m_ncdata.ActiveMachineDef.Configuration = ConfigName;

                // FileMode.Create truncates any existing file before serializing.
                FileStream fs = new FileStream(datPath, FileMode.Create);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(NCData));
                xmlSerializer.Serialize(fs, m_ncdata);
                fs.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("CtrlrInterface.MachineDef.SaveMachineDef() exception : " + ex.StackTrace);
                Bugout.CreateException(ex);
            }
        }

        private void HandleCorruptDatFile()
        {
            // The indices are reset to 0 before the process exits.
            m_activeConfigIdx = m_activeMachineIdx = 0;
            MessageBox.Show(string.Format(StringRes.ERROR_FAILE_CORRUPT_FILE,NCGUtility.OEMBehavior.DataFileName()), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // This terminates the whole application with exit code 1 after the user dismisses the
            // message. Code after the call never runs.
            Environment.Exit(1);
        }

        /// <summary>
        /// Returns the first machine whose Name matches exactly, so duplicate names resolve to the
        /// lowest index. Null entries are skipped.
        /// </summary>
        private bool GetActiveMachineIdx(string machName, out int machIdx)
        {
            machIdx = NOT_FOUND;
            for (int i = 0; i < m_ncdata.MachineDef.Length; i++)
            {
                if (m_ncdata.MachineDef[i] != null && m_ncdata.MachineDef[i].Name == machName)
                {
                    machIdx = i;
                    return true;
                }
            }
            return false;
        }

        private bool GetMachineConfigIndex(eControlModel model, ref int machineIdx, ref int configIdx)
        {
            bool machine = false;//result
            if (model == eControlModel.None)
            {
                if (GetActiveMachineIdx(m_ncdata.ActiveMachineDef.Machine, out machineIdx))
                {
                    // This passes m_activeMachineIdx, not the machineIdx out value. It only works
                    // because callers pass m_activeMachineIdx by ref, which makes the two the same
                    // variable.
                    machine = GetActiveConfigIdx(m_activeMachineIdx, m_ncdata.ActiveMachineDef.Configuration, out configIdx);
                }
            }
            else
            {
                // A model lookup always selects the first configuration of the matching machine.
                configIdx = 0;//Default for now
                machine = GetActiveMachineIdx(model, out machineIdx);
            }
            return machine;
        }

        /// <summary>
        /// The first machine whose controller manufacturer matches the model wins.
        /// </summary>
        private bool GetActiveMachineIdx(eControlModel model, out int machIdx)
        {
            machIdx = NOT_FOUND;
            for (int i = 0; i < m_ncdata.MachineDef.Length; i++)
            {
                if (m_ncdata.MachineDef[i] != null && m_ncdata.MachineDef[i].Controller.Manufacturer == NCData.Convert(model))
                {
                    machIdx = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// NOT_FOUND as machineIdx returns false without touching the array.
        /// </summary>
        private bool GetActiveConfigIdx(int machineIdx, string configName, out int configIdx)
        {
            configIdx = NOT_FOUND;
            if (machineIdx != NOT_FOUND)
            {
                for (int i = 0; i < m_ncdata.MachineDef[machineIdx].Config.Length; i++)
                {
                    if (m_ncdata.MachineDef[machineIdx].Config[i] != null && m_ncdata.MachineDef[machineIdx].Config[i].Name == configName)
                    {
                        configIdx = i;
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion Load and Save of the Machine Configuration File
        #region Hard coded GetAvailableAxis NOTE: not ideal for addon development

        /// <summary>
        /// Get a list of the Axis Descriptio that are available for use
        /// </summary>
        public List<AxisDef> GetAvailableAxis()
        {
            List<AxisDef> availList = new List<AxisDef>();

            foreach (AxisDef aAxis in this.Axes)
            {
                if (aAxis.AxisEnabled == true)
                {
                    availList.Add(aAxis);
                }
            }

            return availList;
        }


        /// <summary>
        /// Gets the Axis object associated with the stroke end axis.  Stroke end must
        /// be of type Z.
        /// </summary>
        public AxisDef GetStrokeEndAxis()
        {
            // Returns the first enabled linear axis that belongs to the slide group, or null if
            // there is none.
            foreach (AxisDef aAxis in this.GetAvailableAxis())
            {
                if ((aAxis.GroupedPart == eConnectType.Slide) && (aAxis.KinematicsType == AxisType.linear))
                {
                    return aAxis;
                }
            }
            return null;
        }

        #endregion

        #region PCDMIS monitor settings


        /// <summary>
        /// Class for PCD monitor settings
        /// </summary>
        public class PCDSettings
        {
            private int m_activeConfigIdx = NOT_FOUND;
            private NCData m_ncdata;
            private int m_activeMachineIdx = NOT_FOUND;

            /// <summary>
            /// Class Constructor
            /// </summary>
            /// <param name="ncData">Machine Definition data handle</param>
            public PCDSettings(ref NCData ncData, int configIndex, int machineIndex)
            {
                m_ncdata = ncData;
                m_activeConfigIdx = configIndex;
                m_activeMachineIdx = machineIndex;
                // A missing PCDMISSettings block is created here, so the properties below can
                // assume it exists.
                if (m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings == null)
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings = new CtrlrInterface.Schema.NCDataMachineConfigurationPCDMISSettings();
                }
            }

            /// <summary>
            /// Updates the NcGage data file handle
            /// </summary>
            /// <param name="datahndl">Data handle to write the data file</param>
            public void SetNCData(ref NCData datahndl)
            {
                // Only the data reference is replaced. The indices stay as given to the
                // constructor.
                this.m_ncdata = datahndl;
            }

            /// <summary>
            /// Whether the PCD monitor is enabled
            /// </summary>
            public bool EnablePCDMonitor
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.EnablePCD;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.EnablePCD = value;
                }
            }
            /// <summary>
            /// The directory to monitor for PC-DMIS files
            /// </summary>
            public string SourceDataDirectory
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.SourceDataDirectory;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.SourceDataDirectory = value;
                }
            }
            /// <summary>
            /// The file name to monitor for PC-DMIS control file
            /// </summary>
            public string SourceFileName
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.SourceFileName;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.SourceFileName = value;
                }
            }

            /// <summary>
            /// The subdirectory to activity messages to PC-DMIS
            /// </summary>
            public string JournalSubDirectory
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.JournalSubDirectory;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.JournalSubDirectory = value;
                }
            }

            /// <summary>
            /// The subdirectory to request messages from PC-DMIS
            /// </summary>
            public string RequestSubDirectory
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.RequestSubDirectory;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.RequestSubDirectory = value;
                }
            }

            /// <summary>
            /// The variable used to signal measurement status to PC-DMIS
            /// </summary>
            public string MeasurementStatusVariable
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.MeasurementStatusVariable;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.MeasurementStatusVariable = value;
                }
            }
            /// <summary>
            /// The variable used to signal completion and execution of the PCD Control File
            /// </summary>
            public string CollectStatusVariable
            {
                get
                {
                    return m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.CollectStatusVariable;
                }
                set
                {
                    m_ncdata.MachineDef[m_activeMachineIdx].Config[m_activeConfigIdx].PCDMISSettings.CollectStatusVariable = value;
                }
            }
        }
        #endregion PCDMIS monitor settings

        public PCDSettings PCDMonitorSettings
        {
            get { return m_pcdSettings; }
            set { m_pcdSettings = value;}
        }
        private PCDSettings m_pcdSettings;
    }
}
