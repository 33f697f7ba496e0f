/*
 * Converts a legacy 3.0 NCData tree into a new Schema.NCData tree by building fresh objects and
 * copying values field by field, so the legacy objects are only read. Migrate walks the machines,
 * each machine walks its configurations, and each configuration converts its axes before its
 * kinematics, settings, subroutines and keyboard. Enum values are converted with plain casts,
 * which keep the underlying integer, so each legacy member lands on whichever Schema member has
 * the same number. Optional legacy sections that are null stay null in the result, while required
 * ones such as MachineDef, Config, Axes, Kinematics, Connection and Credentials are dereferenced
 * unchecked and throw NullReferenceException if missing. New fields with no legacy counterpart get
 * fixed defaults.
 */
namespace CtrlrInterface.Schema.legacy30
{
    /// <summary>
    /// Holds only static members and no fields, so no state is shared between migrations.
    /// </summary>
    internal class NCDataUtils
    {
        /// <summary>
        /// The result keeps the legacy machine count and order, since machinedata[i] is built from
        /// legacy.MachineDef[i]; an empty legacy array gives an empty array.
        /// </summary>
        public static Schema.NCData Migrate(string updatedSchema, NCData legacy)
        {
            var retval = new Schema.NCData();
            // hardcoding the schema version to keep a record that
            // this was and should only ever be a 3.0-class schema.
            retval.FileVersion = 34;
            retval.Language = legacy.Language;
            // The active machine and configuration are copied as they stand and are not checked
            // against the migrated MachineDef entries.
            retval.ActiveMachineDef = MigrateActiveMachineDef(legacy);
            int numMachines = legacy.MachineDef.Length;
            Schema.NCDataMachine[] machinedata = new Schema.NCDataMachine[numMachines];
            // The array is attached before it is filled, which works because retval.MachineDef and
            // machinedata are the same reference.
            retval.MachineDef = machinedata;
            for(int i = 0; i < numMachines; i++)
            {
                machinedata[i] = MigrateSingleMachineDef(legacy.MachineDef[i]);
            }
            return retval;
        }

        private static Schema.NCDataActiveMachineDef MigrateActiveMachineDef(NCData legacy)
        {
            // legacy.ActiveMachineDef must be non-null, as both of its members are read directly.
            return new Schema.NCDataActiveMachineDef()
            {
                Machine = legacy.ActiveMachineDef.Machine,
                Configuration = legacy.ActiveMachineDef.Configuration,
            };
        }

        /// <summary>
        /// Converts one machine: the name is copied, the controller is converted, and
        /// configurations are converted index by index so their order is preserved.
        /// </summary>
        private static Schema.NCDataMachine MigrateSingleMachineDef(NCDataMachine legacyMachine)
        {
            var retval = new Schema.NCDataMachine();
            retval.Name = legacyMachine.Name;
            retval.Controller = MigrateControllerData(legacyMachine.Controller);
            int numConfigs = legacyMachine.Config.Length;
            retval.Config = new Schema.NCDataMachineConfiguration[numConfigs];
            for (int j = 0; j < numConfigs; j++)
            {
                retval.Config[j] = MigrateConfigData(legacyMachine.Config[j]);
            }
            return retval;
        }


        /// <summary>
        /// Connection and Credentials objects are always created, so the result never has them
        /// null, but the legacy Connection and Credentials must exist or this throws.
        /// </summary>
        private static Schema.NCDataMachineController MigrateControllerData(NCDataMachineController legacyController)
        {
            var dataCtrlr = new Schema.NCDataMachineController()
            {
                Manufacturer = (Schema.ControlVendor)legacyController.Manufacturer,
                Model = legacyController.Model,
            };
            var dataCtrlrConnection = new Schema.NCDataMachineControllerConnection();
            dataCtrlr.Connection = dataCtrlrConnection;
            dataCtrlrConnection.ConnectText = legacyController.Connection.ConnectText;
            dataCtrlrConnection.CommType = (Schema.CommType)legacyController.Connection.CommType;
            var dataCtrlrCredentials = new Schema.NCDataMachineControllerConnectionCredentials();
            dataCtrlrConnection.Credentials = dataCtrlrCredentials;
            dataCtrlrCredentials.VendorCode = legacyController.Connection.Credentials.VendorCode;
            dataCtrlrCredentials.ConfigToolPwd = legacyController.Connection.Credentials.ConfigToolPwd;
            dataCtrlrCredentials.NCGagePwd = legacyController.Connection.Credentials.NCGagePwd;
            return dataCtrlr;
        }

        /// <summary>
        /// Converts one configuration; Name and ID are copied unchanged and the axes array keeps
        /// the legacy length and order.
        /// </summary>
        private static Schema.NCDataMachineConfiguration MigrateConfigData(NCDataMachineConfiguration legacyConfig)
        {
            var dataConfig = new Schema.NCDataMachineConfiguration();
            dataConfig.Name = legacyConfig.Name;
            dataConfig.ID = legacyConfig.ID;
            int numAxes = legacyConfig.Axes.Length;
            dataConfig.Axes = new Schema.NCDataMachineConfigurationAxis[numAxes];
            for (int k = 0; k < numAxes; k++)
            {
                // Each axis needs the configuration's dominant rotary table to choose its table
                // type and position, so legacyConfig.Kinematics is read here, before
                // MigrateKinematics runs, and must not be null.
                dataConfig.Axes[k] = MigrateSingleAxes(legacyConfig.Axes[k], legacyConfig.Kinematics.DominantRotaryTable);
            }
            dataConfig.Kinematics = MigrateKinematics(legacyConfig.Kinematics);
            dataConfig.Settings = MigrateSettings(legacyConfig.Settings);
            dataConfig.Subroutines = MigrateSubRoutines(legacyConfig.Subroutines);
            dataConfig.Keyboard = MigrateKeyboard(legacyConfig.Keyboard);
            return dataConfig;
        }
        private static Schema.NCDataMachineConfigurationAxis MigrateSingleAxes(NCDataMachineConfigurationAxis legacyAxis, MachineAxesID dominateID)
        {
            var dataAxis = new Schema.NCDataMachineConfigurationAxis();
            // Name, AxisID and MacroAxis all take the legacy AxisID, so the three start out equal
            // after migration.
            dataAxis.Name = legacyAxis.AxisID;
            dataAxis.AxisID = legacyAxis.AxisID;
            dataAxis.MacroAxis = legacyAxis.AxisID;
            dataAxis.Enabled = legacyAxis.Enabled;
            dataAxis.Type = (Schema.AxisTypes)legacyAxis.Type;
            dataAxis.Offset = legacyAxis.Offset;
            dataAxis.negLimit = legacyAxis.negLimit;
            dataAxis.plusLimit = legacyAxis.plusLimit;
            dataAxis.Lock = legacyAxis.Lock;
            dataAxis.Unlock = legacyAxis.Unlock;
            // DIAx false and ControlAxisIndex -1 are fixed values for fields the legacy axis does
            // not carry.
            dataAxis.DIAx = false;
            dataAxis.ControlAxisIndex = -1;
            dataAxis.GroupType = MigrateGroupType(legacyAxis);
            // Rotary data is built only when the legacy axis has it; otherwise Rotary stays null,
            // and Dummy is set to an empty string rather than left null.
            if (legacyAxis.Rotary != null)
            {
                var datarotary = new Schema.NCDataMachineConfigurationAxisRotary();
                dataAxis.Rotary = datarotary;
                datarotary.CalibratedTime = legacyAxis.Rotary.CalibratedTime;
                datarotary.Clockwise = legacyAxis.Rotary.Clockwise;
                datarotary.RotVector = legacyAxis.Rotary.RotVector;
                datarotary.PivotPosition = legacyAxis.Rotary.PivotPosition;
                datarotary.Dummy = string.Empty;
                // Only rotary_table axes get a table type and position; other axes with rotary
                // data leave those fields at their defaults.
                if (legacyAxis.Type == AxisTypes.rotary_table)
                {
                    // The cast picks the Schema.TableTypes member with value 0 when the dominant
                    // table is Main_Spindle and the member with value 1 otherwise; the test below
                    // moves the position only when that member is Stacked_Table.
                    datarotary.TableType = (Schema.TableTypes)(dominateID == MachineAxesID.Main_Spindle ? 0 : 1);
                    datarotary.TablePosition = TablePositions.Upper;
                    if (datarotary.TableType == Schema.TableTypes.Stacked_Table)
                    {
                        // dominateID.ToString() yields the enum member's name and string Equals is
                        // case-sensitive, so only the axis whose AxisID spells that name exactly
                        // becomes Lower, while every other table axis keeps Upper.
                        if (dataAxis.AxisID.Equals(dominateID.ToString()))
                        {
                            datarotary.TablePosition = Schema.TablePositions.Lower;
                        }
                    }
                }
            }
            return dataAxis;
        }
        /// <summary>
        /// Derives an axis's group from its legacy type alone.
        /// </summary>
        private static GroupTypes MigrateGroupType(NCDataMachineConfigurationAxis legacyAxis)
        {
            // Main_Spindle is the fallback for every axis type not matched below.
            GroupTypes retval = GroupTypes.Main_Spindle;
            if (legacyAxis.Type == AxisTypes.linear)
            {
                retval = GroupTypes.Primary_Axis;
            }
            else if (legacyAxis.Type == AxisTypes.rotary_table)
            {
                retval = GroupTypes.Table;
            }
            else if (legacyAxis.Type == AxisTypes.wrist)
            {
                retval = GroupTypes.Upper_Turret;
            }
            return retval;
        }

        /// <summary>
        /// Three new flags are fixed to false, and the dominant table and probe direction are
        /// converted by numeric cast.
        /// </summary>
        private static Schema.NCDataMachineConfigurationKinematics MigrateKinematics(NCDataMachineConfigurationKinematics legacyKinematics)
        {
            var dataKin = new Schema.NCDataMachineConfigurationKinematics();
            dataKin.HasSubSpindle = false;
            dataKin.LoadProbeWithM423 = false; // This is a new setting
            dataKin.TwoTurrets = false;

            dataKin.DominantRotaryTable = (Schema.MachineAxesID)legacyKinematics.DominantRotaryTable;
            dataKin.ProbeDirection = (Schema.MeasurementFaceType)legacyKinematics.ProbeDirection;
            // Pivot and ReferenceZeroOffset are copied only when present; a null legacy section
            // leaves the matching field null.
            if (legacyKinematics.Pivot != null)
            {
                var datapivot = new Schema.NCDataMachineConfigurationKinematicsPivot();
                datapivot.Type = (Schema.PivotType)legacyKinematics.Pivot.Type;
                datapivot.Distance = legacyKinematics.Pivot.Distance;
                dataKin.Pivot = datapivot;
            }
            if (legacyKinematics.ReferenceZeroOffset != null)
            {
                var datarefzero_offset = new Schema.NCDataMachineConfigurationKinematicsReferenceZeroOffset();
                datarefzero_offset.X = legacyKinematics.ReferenceZeroOffset.X;
                datarefzero_offset.Y = legacyKinematics.ReferenceZeroOffset.Y;
                datarefzero_offset.Z = legacyKinematics.ReferenceZeroOffset.Z;
                dataKin.ReferenceZeroOffset = datarefzero_offset;
            }
            // SubReferenceZeroOffset is always a new empty object, so unlike ReferenceZeroOffset
            // it is never null after migration.
            dataKin.SubReferenceZeroOffset = new Schema.NCDataMachineConfigurationKinematicsSubReferenceZeroOffset();

            return dataKin;
        }

        /// <summary>
        /// The macro values are copied unchanged; legacySubRoutines must be non-null.
        /// </summary>
        private static Schema.NCDataMachineConfigurationSubroutines MigrateSubRoutines(NCDataMachineConfigurationSubroutines legacySubRoutines)
        {
            return new Schema.NCDataMachineConfigurationSubroutines()
            {
                EnableProbeMacro = legacySubRoutines.EnableProbeMacro,
                DisableProbeMacro = legacySubRoutines.DisableProbeMacro,
                LoadProbeMacro = legacySubRoutines.LoadProbeMacro,
                MoveTestMacro = legacySubRoutines.MoveTestMacro,
                StartProgramMacro = legacySubRoutines.StartProgramMacro,
                EndProgramMacro = legacySubRoutines.EndProgramMacro,
            };
        }
        /// <summary>
        /// Unit is converted by numeric cast, and each optional group below is null-checked on its
        /// own, so a missing legacy group leaves the new one null.
        /// </summary>
        private static Schema.NCDataMachineConfigurationSettings MigrateSettings(NCDataMachineConfigurationSettings legacySettings)
        {
            var dataSetting = new Schema.NCDataMachineConfigurationSettings();
            dataSetting.Unit = (Schema.UnitType)legacySettings.Unit;
            if (legacySettings.MemoryAddresses != null)
            {
                var datamem = new Schema.NCDataMachineConfigurationSettingsMemoryAddresses();
                datamem.VariableBase = legacySettings.MemoryAddresses.VariableBase;
                datamem.SettingBase = legacySettings.MemoryAddresses.SettingBase;
                datamem.MacroBase = legacySettings.MemoryAddresses.MacroBase;
                datamem.ProbeBitPLC = legacySettings.MemoryAddresses.ProbeBitPLC;
                dataSetting.MemoryAddresses = datamem;
            }
            if (legacySettings.Tool != null)
            {
                var datatool = new Schema.NCDataMachineConfigurationSettingsTool();
                datatool.Address = legacySettings.Tool.Address;
                datatool.GT200 = legacySettings.Tool.GT200;
                datatool.TableType = (Schema.ToolTableType)legacySettings.Tool.TableType;
                // TableType and OffsetType are converted by numeric cast to their Schema enums.
                datatool.OffsetType = (Schema.MemType)legacySettings.Tool.OffsetType;
                dataSetting.Tool = datatool;
            }
            if (legacySettings.Speed != null)
            {
                var dataspeed = new Schema.NCDataMachineConfigurationSettingsSpeed();
                dataspeed.Traverse = legacySettings.Speed.Traverse;
                dataspeed.Probe = legacySettings.Speed.Probe;
                dataspeed.Rotary = legacySettings.Speed.Rotary;
                dataSetting.Speed = dataspeed;
            }
            dataSetting.SpindlePosition = legacySettings.SpindlePosition;
            dataSetting.OutputFile = legacySettings.OutputFile;
            // New text fields are set to empty strings rather than left null.
            dataSetting.US0Entity = System.String.Empty;
            dataSetting.US1Entity = System.String.Empty;
            dataSetting.Clamp = System.String.Empty;
            dataSetting.Unclamp = System.String.Empty;
            if (legacySettings.CoordinateRotation != null)
            {
                var datacoordinate_rotation = new Schema.NCDataMachineConfigurationSettingsCoordinateRotation();
                datacoordinate_rotation.Used = legacySettings.CoordinateRotation.Used;
                datacoordinate_rotation.Type = (Schema.CoordRotType)legacySettings.CoordinateRotation.Type;
                datacoordinate_rotation.MacroG68 = legacySettings.CoordinateRotation.MacroG68;
                datacoordinate_rotation.MacroG682 = legacySettings.CoordinateRotation.MacroG682;
                dataSetting.CoordinateRotation = datacoordinate_rotation;
            }
            // Turning is created whenever the legacy settings have it, even when AxisShift is
            // null, which leaves a non-null Turning with a null AxisShift.
            if (legacySettings.Turning != null)
            {
                var datatorqueing = new Schema.NCDataMachineConfigurationSettingsTurning();
                var axisshif = legacySettings.Turning.AxisShift;
                if (axisshif != null)
                {
                    var dataaxisshift = new Schema.NCDataMachineConfigurationSettingsTurningAxisShift();
                    dataaxisshift.Used = axisshif.Used;
                    dataaxisshift.Parameter = axisshif.Parameter;
                    dataaxisshift.Value = axisshif.Value;
                    datatorqueing.AxisShift = dataaxisshift;
                }
                dataSetting.Turning = datatorqueing;
            }

            return dataSetting;
        }

        /// <summary>
        /// Copies every keyboard field unchanged; legacyKeyboard must be non-null.
        /// </summary>
        private static Schema.NCDataMachineConfigurationKeyboard MigrateKeyboard(NCDataMachineConfigurationKeyboard legacyKeyboard)
        {
            return new Schema.NCDataMachineConfigurationKeyboard()
            {
                EnableKeyBoard = legacyKeyboard.EnableKeyBoard,
                KeyBoardBackColor = legacyKeyboard.KeyBoardBackColor,
                KeySize = legacyKeyboard.KeySize,
                KeyFrameColor = legacyKeyboard.KeyFrameColor,
                NormalBackColor = legacyKeyboard.NormalBackColor,
                HoverBackColor = legacyKeyboard.HoverBackColor,
                PressBackColor = legacyKeyboard.PressBackColor,
                FontSize = legacyKeyboard.FontSize,
                FontColor = legacyKeyboard.FontColor,
            };
        }
    }
}
