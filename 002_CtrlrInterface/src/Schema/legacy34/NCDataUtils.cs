/*
 * Converts a deserialized legacy NC data tree into a new CtrlrInterface.Schema.NCData object
 * stamped as file version 34. Migrate is the only public method. It walks down the tree level by
 * level: the active machine definition, then each machine's controller and configurations, then
 * each configuration's axes, kinematics, settings, subroutines and keyboard. At every level a
 * private static helper builds a new current-schema object. No state is kept between calls. Most
 * enums cross over by numeric cast, while axis group types are matched by name. Members with no
 * legacy source get fixed defaults, and optional sections are copied only when the legacy object
 * holds them.
 */
using System;

namespace CtrlrInterface.Schema.legacy34 {
    /// <summary>
    /// Handles converting legacy NC Data files
    /// </summary>
    class NCDataUtils {
        #region Public Static Methods
        /// <summary>
        /// Returns an updated Schema using a legacy data.
        /// </summary>
        /// <param name="updatedSchema">target file version.</param>
        /// <param name="legacy">Current data.</param>
        /// <returns></returns>
        public static CtrlrInterface.Schema.NCData Migrate(string updatedSchema, NCData legacy) {
            // The result is a new tree built from scratch; the legacy object is only read and
            // never modified by any method in this class.
            CtrlrInterface.Schema.NCData ret = new CtrlrInterface.Schema.NCData();

            // Set all default values to indicate version 34.
            ret.FileVersion = 34;
            // The version written above is the constant 34, not a value read from the legacy data;
            // Language is copied unchanged.
            ret.Language = legacy.Language;

            // Copy active machine configuration.
            ret.ActiveMachineDef = MigrateActiveMachineDef(legacy);

            ////////////////////////////////////////////////////////
            // Migrate all machine and configurations of machine. //
            ////////////////////////////////////////////////////////
            int machineCount = legacy.MachineDef.Length;
            // legacy.MachineDef must be non-null because its Length is read directly. An empty
            // array gives a zero-length result and the loop never runs. Output order matches
            // legacy order, index for index.
            CtrlrInterface.Schema.NCDataMachine[] machineDefs = new CtrlrInterface.Schema.NCDataMachine[machineCount];
            // Attaching the array before it is filled works because ret.MachineDef and machineDefs
            // are the same array reference, so the loop below fills the array that ret already
            // holds.
            ret.MachineDef = machineDefs;
            for (int idx = 0; idx < machineCount; idx++) {
                // Each machine is migrated on its own. If any nested part throws, for example a
                // null Controller or Config, the exception leaves Migrate and no partial result is
                // returned.
                machineDefs[idx] = MigrateSingleMachineDef(legacy.MachineDef[idx]);
            }

            return ret;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Returns a migrated ActiveMachineDef.
        /// </summary>
        /// <param name="legacy">Original DataFile.</param>
        /// <returns>Migrated ActiveMachineDef.</returns>
        private static CtrlrInterface.Schema.NCDataActiveMachineDef MigrateActiveMachineDef(NCData legacy) {
            // ActiveMachineDef must be non-null. Its two strings are copied unchanged, and nothing
            // checks that they name a machine or configuration present in the migrated MachineDef.
            return new CtrlrInterface.Schema.NCDataActiveMachineDef {
                Machine = legacy.ActiveMachineDef.Machine,
                Configuration = legacy.ActiveMachineDef.Configuration
            };
        }

        /// <summary>
        /// Migrate single machine configuration.
        /// </summary>
        /// <param name="legacyMachine">Original machine data.</param>
        /// <returns>Migrated machine configuration.</returns>
        private static CtrlrInterface.Schema.NCDataMachine MigrateSingleMachineDef(NCDataMachine legacyMachine) {
            CtrlrInterface.Schema.NCDataMachine ret = new CtrlrInterface.Schema.NCDataMachine();

            ret.Name = legacyMachine.Name;
            // Controller must be non-null, because MigrateControllerData reads its members without
            // any null check.
            ret.Controller = MigrateControllerData(legacyMachine.Controller);

            // Migrate config data.
            int configCount = legacyMachine.Config.Length;
            // Config must be non-null. The result array has the same length and order as the
            // legacy one, so configuration indexes are preserved.
            ret.Config = new CtrlrInterface.Schema.NCDataMachineConfiguration[configCount];
            for (int cfgIdx = 0; cfgIdx < configCount; cfgIdx++) {
                ret.Config[cfgIdx] = MigrateConfigData(legacyMachine.Config[cfgIdx]);
            }

            return ret;
        }

        /// <summary>
        /// Migrate controller data.
        /// </summary>
        /// <param name="legacyController">Original controller data.</param>
        /// <returns>Migrated controller data.</returns>
        private static CtrlrInterface.Schema.NCDataMachineController MigrateControllerData(NCDataMachineController legacyController) {
            // Manufacturer crosses over by numeric cast, so a legacy value lands on the current
            // member with the same underlying number, whatever its name. A number with no matching
            // member still casts without error and yields an unnamed enum value.
            CtrlrInterface.Schema.NCDataMachineController retController = new CtrlrInterface.Schema.NCDataMachineController {
                Manufacturer = (CtrlrInterface.Schema.ControlVendor) legacyController.Manufacturer,
                Model = legacyController.Model
            };

            // Migrate connection.
            CtrlrInterface.Schema.NCDataMachineControllerConnection retConnection = new CtrlrInterface.Schema.NCDataMachineControllerConnection();
            // Connection and its Credentials have no null check, unlike the optional sections
            // elsewhere in this class. A legacy controller without either element makes this
            // method throw a NullReferenceException.
            retController.Connection = retConnection;
            retConnection.ConnectText = legacyController.Connection.ConnectText;
            // CommType uses the same numeric-cast rule as Manufacturer: values map by number, not
            // by name.
            retConnection.CommType = (CtrlrInterface.Schema.CommType) legacyController.Connection.CommType;

            // migrate credentials.
            CtrlrInterface.Schema.NCDataMachineControllerConnectionCredentials retCredentials =
                new CtrlrInterface.Schema.NCDataMachineControllerConnectionCredentials();
            // Credentials are attached before being filled; retConnection.Credentials and
            // retCredentials refer to the same object, so the assignments below appear in the
            // result.
            retConnection.Credentials = retCredentials;
            // The three credential strings are carried over verbatim, with no transformation.
            retCredentials.VendorCode = legacyController.Connection.Credentials.VendorCode;
            retCredentials.ConfigToolPwd = legacyController.Connection.Credentials.ConfigToolPwd;
            retCredentials.NCGagePwd = legacyController.Connection.Credentials.NCGagePwd;

            return retController;
        }

        /// <summary>
        /// Migrate single NC configuration.
        /// </summary>
        /// <param name="legacyConfig">Original machine configuration data.</param>
        /// <returns>Migrated machine configuration data.</returns>
        private static CtrlrInterface.Schema.NCDataMachineConfiguration MigrateConfigData(NCDataMachineConfiguration legacyConfig) {
            CtrlrInterface.Schema.NCDataMachineConfiguration retConfig = new CtrlrInterface.Schema.NCDataMachineConfiguration();
            retConfig.Name = legacyConfig.Name;
            retConfig.ID = legacyConfig.ID;

            // Migrate all of the configuration axes.
            int axisCount = legacyConfig.Axes.Length;
            // Axes must be non-null. Each axis also receives the dominant rotary table read from
            // the legacy Kinematics, so Kinematics must be non-null before any axis is migrated,
            // even though the kinematics block itself is migrated afterwards.
            retConfig.Axes = new CtrlrInterface.Schema.NCDataMachineConfigurationAxis[axisCount];
            for (int axisIdx = 0; axisIdx < axisCount; axisIdx++) {
                retConfig.Axes[axisIdx] = MigrateSingleAxes(legacyConfig.Axes[axisIdx],
                    legacyConfig.Kinematics.DominantRotaryTable);
            }

            // Migrate the other parts of the machine configuration data.
            retConfig.Kinematics = MigrateKinematics(legacyConfig.Kinematics);
            // Settings, Subroutines and Keyboard are dereferenced inside their helpers with no
            // null check, so all three must be present in the legacy configuration.
            retConfig.Settings = MigrateSettings(legacyConfig.Settings);
            retConfig.Subroutines = MigrateSubRoutines(legacyConfig.Subroutines);
            retConfig.Keyboard = MigrateKeyboard(legacyConfig.Keyboard);

            return retConfig;
        }

        /// <summary>
        /// Migrates a single axis.
        /// </summary>
        /// <param name="legacyAxis">Single axis config.</param>
        /// <param name="dominateID">Indicates which table rotary is the dominate table.</param>
        /// <returns>Migrated machine configuration axis.</returns>
        private static CtrlrInterface.Schema.NCDataMachineConfigurationAxis MigrateSingleAxes(NCDataMachineConfigurationAxis legacyAxis,
            MachineAxesID dominateID) {
            CtrlrInterface.Schema.NCDataMachineConfigurationAxis retAxis = new CtrlrInterface.Schema.NCDataMachineConfigurationAxis();
            retAxis.Name = legacyAxis.Name;
            retAxis.AxisID = legacyAxis.AxisID;
            // MacroAxis has no separate legacy source and starts out equal to AxisID.
            retAxis.MacroAxis = legacyAxis.AxisID;
            retAxis.Enabled = legacyAxis.Enabled;
            retAxis.Type = (CtrlrInterface.Schema.AxisTypes) legacyAxis.Type;
            retAxis.Offset = legacyAxis.Offset;
            retAxis.negLimit = legacyAxis.negLimit;
            retAxis.plusLimit = legacyAxis.plusLimit;
            retAxis.Lock = legacyAxis.Lock;
            retAxis.Unlock = legacyAxis.Unlock;
            // DIAx and ControlAxisIndex are set to fixed values on every migrated axis, not taken
            // from the legacy axis.
            retAxis.DIAx = false;
            retAxis.ControlAxisIndex = -1;
            // The group type is matched by name in MigrateGroupType rather than by numeric cast.
            retAxis.GroupType = MigrateGroupType(legacyAxis);

            ///////////////////////////////////////////////////////////////
            // Note for some reason only the table is migrated in legacy //
            ///////////////////////////////////////////////////////////////
            // Migrate rotary table info.
            if (legacyAxis.Rotary != null) {
                // A rotary block is created only when the legacy axis has one. Otherwise
                // retAxis.Rotary keeps its default, and no table type or position is set.
                CtrlrInterface.Schema.NCDataMachineConfigurationAxisRotary retRot = new CtrlrInterface.Schema.NCDataMachineConfigurationAxisRotary();
                retAxis.Rotary = retRot;
                retRot.CalibratedTime = legacyAxis.Rotary.CalibratedTime;
                retRot.Clockwise = legacyAxis.Rotary.Clockwise;
                retRot.RotVector = legacyAxis.Rotary.RotVector;
                retRot.PivotPosition = legacyAxis.Rotary.PivotPosition;
                // Dummy is always an empty string rather than null.
                retRot.Dummy = string.Empty;

                ///////////////////////////////////////
                // Migrate rotary axis type (Table). //
                ///////////////////////////////////////
                if (legacyAxis.Type == AxisTypes.rotary_table) {
                    // Example: a dominant table of A gives (TableTypes)0, and any other dominant
                    // ID, such as C, gives (TableTypes)1. Which named member each number stands
                    // for depends on the TableTypes declaration. Every rotary table starts as
                    // Upper and changes only in the case below.
                    retRot.TableType = (CtrlrInterface.Schema.TableTypes) (dominateID == MachineAxesID.A ? 0 : 1);
                    retRot.TablePosition = CtrlrInterface.Schema.TablePositions.Upper;

                    // Special case of a stacked table being the lower bearer.
                    if (retRot.TableType == CtrlrInterface.Schema.TableTypes.Stacked_Table && retAxis.AxisID.Equals(dominateID.ToString())) {
                        // The position becomes Lower only when the table type is Stacked_Table and
                        // this axis's ID equals the dominant ID's enum name, for example AxisID
                        // "C" with dominant C. string.Equals here is ordinal and case-sensitive,
                        // so "c" would not match, and AxisID must be non-null when this is
                        // reached.
                        retRot.TablePosition = CtrlrInterface.Schema.TablePositions.Lower;
                    }
                }
            }

            return retAxis;
        }

        /// <summary>
        /// Migrates a machine configuration axis.
        /// </summary>
        /// <param name="legacyAxis">Original machine axis schema.</param>
        /// <returns>Migrated axis group type.</returns>
        private static CtrlrInterface.Schema.GroupTypes MigrateGroupType(NCDataMachineConfigurationAxis legacyAxis) {
            // Main_Spindle is both the starting value and the fallback for any legacy value not
            // tested below.
            CtrlrInterface.Schema.GroupTypes axisGroupType = CtrlrInterface.Schema.GroupTypes.Main_Spindle;

            ///////////////////////////////////////////////////////////////////////////////////
            // Parse the original axis group type to determine the relevant axis group type. //
            ///////////////////////////////////////////////////////////////////////////////////
            if (legacyAxis.GroupType == GroupTypes.Primary_Axis) {
                // Each branch maps one legacy member to the current member of the same name.
                // Matching by name does not depend on the two enums sharing numeric values, unlike
                // the casts used elsewhere in this class.
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Primary_Axis;
            }
            else if (legacyAxis.GroupType == GroupTypes.Lower_Turret) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Lower_Turret;
            }
            else if (legacyAxis.GroupType == GroupTypes.Main_Spindle) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Main_Spindle;
            }
            else if (legacyAxis.GroupType == GroupTypes.Sub_Spindle) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Sub_Spindle;
            }
            else if (legacyAxis.GroupType == GroupTypes.Table) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Table;
            }
            else if (legacyAxis.GroupType == GroupTypes.Upper_Turret) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Upper_Turret;
            }
            else if (legacyAxis.GroupType == GroupTypes.Auxiliary_Axis) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Auxiliary_Axis;
            }
            else if (legacyAxis.GroupType == GroupTypes.Inter_Changeable_Head) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Inter_Changeable_Head;
            }
            else if (legacyAxis.GroupType == GroupTypes.Unknown) {
                axisGroupType = CtrlrInterface.Schema.GroupTypes.Unknown;
            }
            // A legacy value outside the nine tested members, such as an undefined number, returns
            // the Main_Spindle default set at the top.
            return axisGroupType;
        }

        /// <summary>
        /// Migrates machine's kinematics settings.
        /// </summary>
        /// <param name="legacyKinematics">Original kinematic settings.</param>
        /// <returns>Migrated kinematics settings. </returns>
        private static CtrlrInterface.Schema.NCDataMachineConfigurationKinematics MigrateKinematics(
            NCDataMachineConfigurationKinematics legacyKinematics) {
            CtrlrInterface.Schema.NCDataMachineConfigurationKinematics retKinematics = new CtrlrInterface.Schema.NCDataMachineConfigurationKinematics();
            // These three flags are false for every migrated configuration; nothing is read from
            // the legacy kinematics for them.
            retKinematics.HasSubSpindle = false;
            retKinematics.LoadProbeWithM423 = false;
            retKinematics.TwoTurrets = false;

            // Dominate table is related to axis A or C
            retKinematics.DominantRotaryTable = (CtrlrInterface.Schema.MachineAxesID) legacyKinematics.DominantRotaryTable;
            // DominantRotaryTable and ProbeDirection are numeric casts. The legacy
            // DominantRotaryTable value is the same one passed to each axis by MigrateConfigData.
            retKinematics.ProbeDirection = (CtrlrInterface.Schema.MeasurementFaceType) legacyKinematics.ProbeDirection;

            // Migrate Pivot settings.
            if (legacyKinematics.Pivot != null) {
                // Pivot is optional: when the legacy pivot is null, retKinematics.Pivot stays
                // unset. PivotType is another numeric cast.
                CtrlrInterface.Schema.NCDataMachineConfigurationKinematicsPivot retPivot = new CtrlrInterface.Schema.NCDataMachineConfigurationKinematicsPivot();
                retPivot.Type = (CtrlrInterface.Schema.PivotType) legacyKinematics.Pivot.Type;
                retPivot.Distance = legacyKinematics.Pivot.Distance;
                retKinematics.Pivot = retPivot;
            }

            // Migrate reference zero offset setting.
            if (legacyKinematics.ReferenceZeroOffset != null) {
                // The reference zero offset is optional too; its X, Y and Z are copied one for one
                // when it exists.
                CtrlrInterface.Schema.NCDataMachineConfigurationKinematicsReferenceZeroOffset retRefZeroOffset =
                    new CtrlrInterface.Schema.NCDataMachineConfigurationKinematicsReferenceZeroOffset();
                retRefZeroOffset.X = legacyKinematics.ReferenceZeroOffset.X;
                retRefZeroOffset.Y = legacyKinematics.ReferenceZeroOffset.Y;
                retRefZeroOffset.Z = legacyKinematics.ReferenceZeroOffset.Z;
                retKinematics.ReferenceZeroOffset = retRefZeroOffset;
            }

            // Empty reference offset was never being used.
            retKinematics.SubReferenceZeroOffset = new CtrlrInterface.Schema.NCDataMachineConfigurationKinematicsSubReferenceZeroOffset();

            // On return, SubReferenceZeroOffset is always a non-null empty object, while Pivot and
            // ReferenceZeroOffset may be null if the legacy file lacked them.
            return retKinematics;
        }

        /// <summary>
        /// Migrates machine subroutines.
        /// </summary>
        /// <param name="legacySubRoutines">Original machine subroutines.</param>
        /// <returns>Migrate machine subroutines.</returns>
        private static CtrlrInterface.Schema.NCDataMachineConfigurationSubroutines MigrateSubRoutines(
            NCDataMachineConfigurationSubroutines legacySubRoutines) {
            // The six macro strings are copied unchanged; legacySubRoutines must be non-null,
            // since its members are read directly.
            return new CtrlrInterface.Schema.NCDataMachineConfigurationSubroutines {
                EnableProbeMacro = legacySubRoutines.EnableProbeMacro,
                DisableProbeMacro = legacySubRoutines.DisableProbeMacro,
                LoadProbeMacro = legacySubRoutines.LoadProbeMacro,
                MoveTestMacro = legacySubRoutines.MoveTestMacro,
                StartProgramMacro = legacySubRoutines.StartProgramMacro,
                EndProgramMacro = legacySubRoutines.EndProgramMacro
            };
        }

        /// <summary>
        /// Migrates machine settings.
        /// </summary>
        /// <param name="legacySettings">Original machine settings.</param>
        /// <returns>Migrated machine settings.</returns>
        private static CtrlrInterface.Schema.NCDataMachineConfigurationSettings MigrateSettings(
            NCDataMachineConfigurationSettings legacySettings) {
            CtrlrInterface.Schema.NCDataMachineConfigurationSettings retSettings = new CtrlrInterface.Schema.NCDataMachineConfigurationSettings();

            // Migrate machine unit type.
            retSettings.Unit = (CtrlrInterface.Schema.UnitType) legacySettings.Unit;

            // Migrate machine memory addresses.
            if (legacySettings.MemoryAddresses != null) {
                // Memory addresses are optional. When they are present, the three bases and
                // ProbeBitPLC are copied, and UseMacroVar is always false.
                CtrlrInterface.Schema.NCDataMachineConfigurationSettingsMemoryAddresses retAddress =
                    new CtrlrInterface.Schema.NCDataMachineConfigurationSettingsMemoryAddresses();
                retAddress.VariableBase = legacySettings.MemoryAddresses.VariableBase;
                retAddress.SettingBase = legacySettings.MemoryAddresses.SettingBase;
                retAddress.MacroBase = legacySettings.MemoryAddresses.MacroBase;
                retAddress.UseMacroVar = false;
                retAddress.ProbeBitPLC = legacySettings.MemoryAddresses.ProbeBitPLC;
                retSettings.MemoryAddresses = retAddress;
            }

            // Migrate machine tool offset settings.
            if (legacySettings.Tool != null) {
                // Tool settings are optional. Address and GT200 are copied, and TableType and
                // OffsetType are converted by numeric cast.
                CtrlrInterface.Schema.NCDataMachineConfigurationSettingsTool retTool = new CtrlrInterface.Schema.NCDataMachineConfigurationSettingsTool();
                retTool.Address = legacySettings.Tool.Address;
                retTool.GT200 = legacySettings.Tool.GT200;
                retTool.TableType = (CtrlrInterface.Schema.ToolTableType) legacySettings.Tool.TableType;
                retTool.OffsetType = (CtrlrInterface.Schema.MemType) legacySettings.Tool.OffsetType;
                retSettings.Tool = retTool;
            }

            // Migrate machine speed limits.
            if (legacySettings.Speed != null) {
                // Speed limits are optional; the traverse, probe and rotary values are copied
                // unchanged.
                CtrlrInterface.Schema.NCDataMachineConfigurationSettingsSpeed retSpeed = new CtrlrInterface.Schema.NCDataMachineConfigurationSettingsSpeed();
                retSpeed.Traverse = legacySettings.Speed.Traverse;
                retSpeed.Probe = legacySettings.Speed.Probe;
                retSpeed.Rotary = legacySettings.Speed.Rotary;
                retSettings.Speed = retSpeed;
            }

            // Copy other settings that do not need to be migrated.
            retSettings.SpindlePosition = legacySettings.SpindlePosition;
            // SpindlePosition and OutputFile are copied as-is. The four strings set below are
            // always empty strings rather than null, whatever the legacy settings hold.
            retSettings.OutputFile = legacySettings.OutputFile;

            // Know add empty data for settings that were not used in legacy.
            retSettings.US0Entity = string.Empty;
            retSettings.US1Entity = string.Empty;
            retSettings.Clamp = string.Empty;
            retSettings.Unclamp = string.Empty;

            // migrate coordinate rotation settings.
            if (legacySettings.CoordinateRotation != null) {
                // Coordinate rotation is optional. Used and both macro strings are copied, and
                // Type is a numeric cast.
                CtrlrInterface.Schema.NCDataMachineConfigurationSettingsCoordinateRotation retCoordRot =
                    new CtrlrInterface.Schema.NCDataMachineConfigurationSettingsCoordinateRotation();
                retCoordRot.Used = legacySettings.CoordinateRotation.Used;
                retCoordRot.Type = (CtrlrInterface.Schema.CoordRotType) legacySettings.CoordinateRotation.Type;
                retCoordRot.MacroG68 = legacySettings.CoordinateRotation.MacroG68;
                retCoordRot.MacroG682 = legacySettings.CoordinateRotation.MacroG682;
                retSettings.CoordinateRotation = retCoordRot;
            }

            // Migrate machine turning settings.
            if (legacySettings.Turning != null) {
                // A Turning object is created whenever the legacy one exists, even if its
                // AxisShift is missing. In that case retTurn.AxisShift stays unset.
                CtrlrInterface.Schema.NCDataMachineConfigurationSettingsTurning retTurn = new CtrlrInterface.Schema.NCDataMachineConfigurationSettingsTurning();

                // Migrate machine turning axis shift settings.
                NCDataMachineConfigurationSettingsTurningAxisShift axisShift = legacySettings.Turning.AxisShift;
                // AxisShift is checked separately because it can be absent inside a present
                // Turning block.
                if (axisShift != null) {
                    CtrlrInterface.Schema.NCDataMachineConfigurationSettingsTurningAxisShift shiftRet =
                        new CtrlrInterface.Schema.NCDataMachineConfigurationSettingsTurningAxisShift();
                    shiftRet.Used = axisShift.Used;
                    shiftRet.Parameter = axisShift.Parameter;
                    shiftRet.Value = axisShift.Value;
                    retTurn.AxisShift = shiftRet;
                }

                // Set parsed turning settings.
                retSettings.Turning = retTurn;
            }
            // Any optional group absent in the legacy settings (memory addresses, tool, speed,
            // coordinate rotation, turning) is left unset in the result.
            return retSettings;
        }

        /// <summary>
        /// Migrates machine keyboard settings.
        /// </summary>
        /// <param name="legacyKeyboard">Original machine keyboard settings.</param>
        /// <returns>Migrate machine keyboard settings.</returns>
        private static CtrlrInterface.Schema.NCDataMachineConfigurationKeyboard MigrateKeyboard(
            NCDataMachineConfigurationKeyboard legacyKeyboard) {
            // All nine keyboard values are copied one for one with no conversion; legacyKeyboard
            // must be non-null, since its members are read directly.
            return new CtrlrInterface.Schema.NCDataMachineConfigurationKeyboard {
                EnableKeyBoard = legacyKeyboard.EnableKeyBoard,
                KeyBoardBackColor = legacyKeyboard.KeyBoardBackColor,
                KeySize = legacyKeyboard.KeySize,
                KeyFrameColor = legacyKeyboard.KeyFrameColor,
                NormalBackColor = legacyKeyboard.NormalBackColor,
                HoverBackColor = legacyKeyboard.HoverBackColor,
                PressBackColor = legacyKeyboard.PressBackColor,
                FontSize = legacyKeyboard.FontSize,
                FontColor = legacyKeyboard.FontColor
            };
        }
        #endregion
    }
}
