using System;

using CtrlrInterface.Schema;
using CtrlrInterface.Schema.legacy40;

namespace CtrlrInterface.Schema.legacy40 {
    internal class NCDataUtils {
        public static Schema.NCData Migrate(string updatedSchema, legacy40.NCData legacy) {
            Schema.NCData result = new Schema.NCData();
            result.FileVersion = 34;
            result.Language = legacy.Language;
            result.ActiveMachineDef = MigrateActiveMachineDef(legacy);
            var len = legacy.MachineDef.Length;
            var newMachineDef = new Schema.NCDataMachine[len];
            result.MachineDef = newMachineDef;
            for (int i = 0; i < len; ++i) {
                newMachineDef[i] = MigrateSingleMachineDef(legacy.MachineDef[i]);
            }
            return result;
        }

        private static Schema.NCDataActiveMachineDef MigrateActiveMachineDef(legacy40.NCData legacy) {
            return new Schema.NCDataActiveMachineDef {   
                Machine = legacy.ActiveMachineDef.Machine, 
                Configuration = legacy.ActiveMachineDef.Configuration
            };
        }

        private static Schema.NCDataMachine MigrateSingleMachineDef(legacy40.NCDataMachine legacyMachine) {
            var machine = new Schema.NCDataMachine();
            machine.Name = legacyMachine.Name;
            machine.Controller = MigrateControllerData(legacyMachine.Controller);
            machine.Department = legacyMachine.Department;
            machine.CostNumber = legacyMachine.CostNumber;
            machine.Inventory = legacyMachine.Inventory;
            machine.Location = legacyMachine.Location;
            machine.SerialNumber = legacyMachine.SerialNumber;
            machine.Controller = MigrateControllerData(legacyMachine.Controller);
            var len = legacyMachine.Config.Length;
            machine.Config = new Schema.NCDataMachineConfiguration[len];
            for (int i = 0; i < len; ++i) {
                machine.Config[i] = MigrateConfigData(legacyMachine.Config[i]);
            }
            return machine;
        }

        private static Schema.NCDataMachineController MigrateControllerData(NCDataMachineController legacyController) {
            var result = new Schema.NCDataMachineController {  
                Manufacturer = (Schema.ControlVendor)legacyController.Manufacturer, 
                Model = legacyController.Model,
            };
            var conn = new Schema.NCDataMachineControllerConnection();
            result.Connection = conn;
            conn.ConnectText = legacyController.Connection.ConnectText;
            conn.CommType = (Schema.CommType)legacyController.Connection.CommType;
            var credentials = new Schema.NCDataMachineControllerConnectionCredentials { 
                VendorCode = legacyController.Connection.Credentials.VendorCode,
                ConfigToolPwd = legacyController.Connection.Credentials.ConfigToolPwd,
                NCGagePwd = legacyController.Connection.Credentials.NCGagePwd,
            };
            conn.Credentials = credentials;
            return result;
        }

        private static Schema.NCDataMachineConfiguration MigrateConfigData(NCDataMachineConfiguration legacyConfig) {
            var config = new Schema.NCDataMachineConfiguration {
                Name = legacyConfig.Name,
                ID = legacyConfig.ID,
            };
            var len = legacyConfig.Axes.Length;
            config.Axes = new Schema.NCDataMachineConfigurationAxis[len];
            for (int i = 0; i < len; ++i) {
                config.Axes[i] = MigrateSingleAxes(legacyConfig.Axes[i], legacyConfig.Kinematics.DominantRotaryTable);
            }
            config.Kinematics = MigrateKinematics(legacyConfig.Kinematics);
            config.Settings = MigrateSettings(legacyConfig.Settings);
            config.Subroutines = MigrateSubRoutines(legacyConfig.Subroutines);
            config.Keyboard = MigrateKeyboard(legacyConfig.Keyboard);
            config.MTMNetService = MigrateMTM();
            config.PCDMISSettings = MigratePCD(legacyConfig.PCDMISSettings);
            config.Advanced = MigrateAdvanced(legacyConfig.Advanced);
            return config;
        }

        private static Schema.NCDataMachineConfigurationAxis MigrateSingleAxes(NCDataMachineConfigurationAxis legacyAxis, MachineAxesID dominateID) {
            var axis = new Schema.NCDataMachineConfigurationAxis {  
                Name = legacyAxis.Name,
                AxisID = legacyAxis.AxisID,
                MacroAxis = legacyAxis.AxisID,
                Enabled = legacyAxis.Enabled,
                Type = (Schema.AxisTypes)legacyAxis.Type,
                Offset = legacyAxis.Offset,
                negLimit = legacyAxis.negLimit,
                plusLimit = legacyAxis.plusLimit,
                Lock = legacyAxis.Lock,
                Unlock = legacyAxis.Unlock,
                DIAx = false, // No source for this setting in 4.0 and prior versions.
                ControlAxisIndex = legacyAxis.ControlAxisIndex,
                GroupType = MigrateGroupType(legacyAxis),
            };
            if (legacyAxis.Rotary != null) { 
                var rotary = new Schema.NCDataMachineConfigurationAxisRotary();
                axis.Rotary = rotary;
                rotary.CalibratedTime = legacyAxis.Rotary.CalibratedTime;
                rotary.Clockwise = legacyAxis.Rotary.Clockwise;
                rotary.RotVector = legacyAxis.Rotary.RotVector;
                rotary.PivotPosition = legacyAxis.Rotary.PivotPosition;
                rotary.Dummy = string.Empty;
                if (legacyAxis.Type == AxisTypes.rotary_table) { 
                    rotary.TableType = (dominateID == default(MachineAxesID)) ? Schema.TableTypes.Single_Table : Schema.TableTypes.Stacked_Table;
                    rotary.TablePosition = Schema.TablePositions.Upper;
                    if ((rotary.TableType == Schema.TableTypes.Stacked_Table) && (axis.AxisID.Equals(dominateID.ToString()))) {
                        rotary.TablePosition = Schema.TablePositions.Lower;
                    }
                }
            }
            return axis;
        }

        private static Schema.GroupTypes MigrateGroupType(NCDataMachineConfigurationAxis legacyAxis) {
            var result = Schema.GroupTypes.Main_Spindle;
            if (legacyAxis.GroupType == GroupTypes.Primary_Axis) {
                result = Schema.GroupTypes.Primary_Axis;
            } 
            else if (legacyAxis.GroupType == GroupTypes.Lower_Turret) {
                result = Schema.GroupTypes.Lower_Turret;
            }
            else if (legacyAxis.GroupType == GroupTypes.Main_Spindle) {
                result = Schema.GroupTypes.Main_Spindle;
            }
            else if (legacyAxis.GroupType == GroupTypes.Sub_Spindle) {
                result = Schema.GroupTypes.Sub_Spindle;
            }
            else if (legacyAxis.GroupType == GroupTypes.Table) {
                result = Schema.GroupTypes.Table;
            }
            else if (legacyAxis.GroupType == GroupTypes.Upper_Turret) {
                result = Schema.GroupTypes.Upper_Turret;
            }
            else if (legacyAxis.GroupType == GroupTypes.Auxiliary_Axis) {
                result = Schema.GroupTypes.Auxiliary_Axis;
            }
            else if (legacyAxis.GroupType == GroupTypes.Inter_Changeable_Head) {
                result = Schema.GroupTypes.Inter_Changeable_Head;
            }
            else if (legacyAxis.GroupType == GroupTypes.Unknown) {
                result = Schema.GroupTypes.Unknown;
            }
            return result;
        }

        private static Schema.NCDataMachineConfigurationKinematics MigrateKinematics(NCDataMachineConfigurationKinematics legacyKinematics) {
            var result = new Schema.NCDataMachineConfigurationKinematics {
                HasSubSpindle = false,          // No source for this setting in 4.0 and prior versions.
                LoadProbeWithM423 = false,      // No source for this setting in 4.0 and prior versions.
                TwoTurrets = false,             // No source for this setting in 4.0 and prior versions.
                DominantRotaryTable = (Schema.MachineAxesID)legacyKinematics.DominantRotaryTable,
                ProbeDirection = (Schema.MeasurementFaceType)legacyKinematics.ProbeDirection,
            };
            if (legacyKinematics.Pivot != null) {
                var pivot = new Schema.NCDataMachineConfigurationKinematicsPivot {
                    Type = (Schema.PivotType)legacyKinematics.Pivot.Type,
                    Distance = legacyKinematics.Pivot.Distance
                };
                result.Pivot = pivot;
            }
            if (legacyKinematics.ReferenceZeroOffset != null) {
                var refZeroOffset = new Schema.NCDataMachineConfigurationKinematicsReferenceZeroOffset {
                    X = legacyKinematics.ReferenceZeroOffset.X,
                    Y = legacyKinematics.ReferenceZeroOffset.Y,
                    Z = legacyKinematics.ReferenceZeroOffset.Z
                };
                result.ReferenceZeroOffset = refZeroOffset;
            }
            result.SubReferenceZeroOffset = new Schema.NCDataMachineConfigurationKinematicsSubReferenceZeroOffset(); // No source for this setting in 4.0 and prior versions.
            return result;
        }

        private static Schema.NCDataMachineConfigurationSubroutines MigrateSubRoutines(NCDataMachineConfigurationSubroutines legacySubRoutines) {
            return new Schema.NCDataMachineConfigurationSubroutines {
                EnableProbeMacro = legacySubRoutines.EnableProbeMacro,
                DisableProbeMacro = legacySubRoutines.DisableProbeMacro,
                LoadProbeMacro = legacySubRoutines.LoadProbeMacro,
                MoveTestMacro = legacySubRoutines.MoveTestMacro,
                StartProgramMacro = legacySubRoutines.StartProgramMacro,
                EndProgramMacro = legacySubRoutines.EndProgramMacro,
            };
        }

        private static Schema.NCDataMachineConfigurationSettings MigrateSettings(NCDataMachineConfigurationSettings legacySettings) {
            var settings = new Schema.NCDataMachineConfigurationSettings {
                Unit = (Schema.UnitType) legacySettings.Unit,
            };

            if (legacySettings.MemoryAddresses != null) {
                var memoryAddresses = new Schema.NCDataMachineConfigurationSettingsMemoryAddresses {  
                    VariableBase = legacySettings.MemoryAddresses.VariableBase,
                    SettingBase = legacySettings.MemoryAddresses.SettingBase,
                    MacroBase = legacySettings.MemoryAddresses.MacroBase,
                    UseMacroVar = false, // No source for this setting in 4.0 and prior versions.
                    ProbeBitPLC = legacySettings.MemoryAddresses.ProbeBitPLC,
                };
                settings.MemoryAddresses = memoryAddresses;
            }

            if (legacySettings.Tool != null) {
                var tool = new Schema.NCDataMachineConfigurationSettingsTool {
                    Address = legacySettings.Tool.Address,
                    GT200 = legacySettings.Tool.GT200,
                    TableType = (Schema.ToolTableType)legacySettings.Tool.TableType,
                    OffsetType = (Schema.MemType)legacySettings.Tool.OffsetType,
                };
                settings.Tool = tool;
            }

            if (legacySettings.Speed != null) {
                var speed = new Schema.NCDataMachineConfigurationSettingsSpeed {
                    Traverse = legacySettings.Speed.Traverse,
                    Probe = legacySettings.Speed.Probe,
                    Rotary = legacySettings.Speed.Rotary,
                };
                settings.Speed = speed;
            }

            settings.SpindlePosition = legacySettings.SpindlePosition;
            settings.OutputFile = legacySettings.OutputFile;
            settings.US0Entity = legacySettings.US0Entity;
            settings.US1Entity = legacySettings.US1Entity;
            settings.Clamp = legacySettings.Clamp;
            settings.Unclamp = legacySettings.Unclamp;

            if (legacySettings.CoordinateRotation != null) {
                var coordRotation = new Schema.NCDataMachineConfigurationSettingsCoordinateRotation {
                    Used = legacySettings.CoordinateRotation.Used,
                    Type = (Schema.CoordRotType)legacySettings.CoordinateRotation.Type,
                    MacroG68 = legacySettings.CoordinateRotation.MacroG68,
                    MacroG682 = legacySettings.CoordinateRotation.MacroG682,
                };
                settings.CoordinateRotation = coordRotation;
            }

            if (legacySettings.Turning != null) {
                var turning = new Schema.NCDataMachineConfigurationSettingsTurning {
                };
                NCDataMachineConfigurationSettingsTurningAxisShift legacyShift;

                legacyShift = legacySettings.Turning.AxisShift;
                if (legacyShift != null) {
                    var axisShift= new Schema.NCDataMachineConfigurationSettingsTurningAxisShift {
                        Used = legacyShift.Used,
                        Parameter = legacyShift.Parameter,
                        Value = legacyShift.Value,
                    };
                    turning.AxisShift = axisShift;
                }
                settings.Turning = turning;
            }

            return settings;
        }

        private static NCDataMachineConfigurationMTMNetService MigrateMTM() { 
            return new NCDataMachineConfigurationMTMNetService { 
                EnableMTMService = false,
                MTMIPAddr = "Any",
                MTMPort = 8001,
                EnableDFQTransmission = false,
            };
        }

        private static Schema.NCDataMachineConfigurationKeyboard MigrateKeyboard(NCDataMachineConfigurationKeyboard legacyKeyboard) {
            return new Schema.NCDataMachineConfigurationKeyboard {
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

        private static Schema.NCDataMachineConfigurationAdvanced MigrateAdvanced(NCDataMachineConfigurationAdvanced legacyAdvanced) {
            return new Schema.NCDataMachineConfigurationAdvanced { 
                EnableFileDeletion = legacyAdvanced.EnableFileDeletion,
                ExpireDays = legacyAdvanced.ExpireDays,
                DeletionTime = legacyAdvanced.DeletionTime,
            };
        }

        private static Schema.NCDataMachineConfigurationPCDMISSettings MigratePCD(NCDataMachineConfigurationPCDMISSettings legacySettings) {
            return new Schema.NCDataMachineConfigurationPCDMISSettings {            
                EnablePCD = legacySettings.EnablePCD,
                JournalSubDirectory = legacySettings.JournalSubDirectory,
                RequestSubDirectory = legacySettings.RequestSubDirectory,
                SourceDataDirectory = legacySettings.SourceDataDirectory,
                MeasurementStatusVariable = legacySettings.MeasurementStatusVariable,
                CollectStatusVariable = legacySettings.CollectStatusVariable,
            };
        }

    }
}
