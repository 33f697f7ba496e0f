/*
 * Converts a deserialized legacy41 NCData tree into a new Schema.NCData tree by building fresh
 * objects and copying values level by level. Migrate walks each machine, MigrateSingleMachineDef
 * walks each configuration, and MigrateConfigData hands the axes, kinematics, settings,
 * subroutines, keyboard, PCD-MIS and advanced sections to their own helpers. The helpers share no
 * state; each reads only its legacy argument and returns a new object. Values the legacy format
 * lacks are filled with fixed values, such as false flags, empty strings and a preset MTM service
 * block. Most enums are carried over by numeric cast, which relies on both enums sharing
 * underlying values, while axis group types are matched name by name. Required sections such as
 * MachineDef, Config, Axes, Kinematics, Settings and the controller's connection and credentials
 * are dereferenced without null checks, while optional sub-blocks are copied only when present.
 */
using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Windows.Forms;
using Utilities.Security;
using Utilities.LogFileOutput;
using Utilities;

namespace CtrlrInterface.Schema.legacy41
{
	internal class NCDataUtils
	{
		/// <summary>
		/// Builds the new root, copies Language and the active machine selection, then migrates
		/// each MachineDef entry into an array of the same length and order, so a machine at index
		/// 2 in the legacy data stays at index 2. FileVersion is set to a fixed value rather than
		/// read from the legacy root.
		/// </summary>
		public static Schema.NCData Migrate(string updatedSchema, NCData legacy)
		{
			Schema.NCData updated = new Schema.NCData();
			updated.FileVersion = 34;
			updated.Language = legacy.Language;
			updated.ActiveMachineDef = MigrateActiveMachineDef(legacy);
			// MachineDef must be non-null; an empty legacy array yields an empty, non-null
			// MachineDef in the result.
			int len = legacy.MachineDef.Length;
			Schema.NCDataMachine[] sf = new Schema.NCDataMachine[len];
			// The array is attached before it is filled; sf and updated.MachineDef are the same
			// reference, so the loop fills both.
			updated.MachineDef = sf;
			for (int i = 0; i < len; i++)
			{
				sf[i] = MigrateSingleMachineDef(legacy.MachineDef[i]);
			}
			return updated;
		}

		/// <summary>
		/// Copies the selected machine and configuration names as plain strings. ActiveMachineDef
		/// must be non-null, and nothing checks that the names match an entry in MachineDef.
		/// </summary>
		static Schema.NCDataActiveMachineDef MigrateActiveMachineDef(NCData legacy)
		{
			return new Schema.NCDataActiveMachineDef()
			{
				Machine = legacy.ActiveMachineDef.Machine,
				Configuration = legacy.ActiveMachineDef.Configuration
			};
		}

		/// <summary>
		/// Copies the identification strings and the controller, then each configuration in order.
		/// Only the listed properties are set; any other property of the new machine keeps its
		/// constructor default.
		/// </summary>
		static Schema.NCDataMachine MigrateSingleMachineDef(NCDataMachine legacyMachine)
		{
			Schema.NCDataMachine updated = new Schema.NCDataMachine();
			updated.Name = legacyMachine.Name;
			updated.Department = legacyMachine.Department;
			updated.CostNumber = legacyMachine.CostNumber;
			updated.Inventory = legacyMachine.Inventory;
			updated.Location = legacyMachine.Location;
			updated.SerialNumber = legacyMachine.SerialNumber;
			updated.Controller = MigrateControllerData(legacyMachine.Controller);
			int len = legacyMachine.Config.Length;
			updated.Config = new Schema.NCDataMachineConfiguration[len];
			for (int i = 0; i < len; i++)
			{
				updated.Config[i] = MigrateConfigData(legacyMachine.Config[i]);
			}

			return updated;
		}



		/// <summary>
		/// Rebuilds the controller in three nested levels: controller, connection and credentials.
		/// Manufacturer and CommType are cast by numeric value, so a legacy value with no matching
		/// number in the new enum passes through as an unnamed value. Connection and Credentials
		/// must both be non-null, and the credential strings are copied unchanged.
		/// </summary>
		static Schema.NCDataMachineController MigrateControllerData(NCDataMachineController legacyController)
		{
			Schema.NCDataMachineController updated = new Schema.NCDataMachineController()
			{
				Manufacturer = (CtrlrInterface.Schema.ControlVendor)legacyController.Manufacturer,
				Model = legacyController.Model
			};

			Schema.NCDataMachineControllerConnection conn = new Schema.NCDataMachineControllerConnection();
			updated.Connection = conn;

			conn.ConnectText = legacyController.Connection.ConnectText;
			conn.CommType = (Schema.CommType)legacyController.Connection.CommType;

			Schema.NCDataMachineControllerConnectionCredentials cred = new Schema.NCDataMachineControllerConnectionCredentials();
			conn.Credentials = cred;
			cred.VendorCode = legacyController.Connection.Credentials.VendorCode;
			cred.ConfigToolPwd = legacyController.Connection.Credentials.ConfigToolPwd;
			cred.NCGagePwd = legacyController.Connection.Credentials.NCGagePwd;

			return updated;
		}


		/// <summary>
		/// Each axis reads DominantRotaryTable from the legacy kinematics rather than the migrated
		/// one, so migrating the axes before Kinematics is not order-sensitive. Legacy Axes and
		/// Kinematics must be non-null.
		/// </summary>
		static Schema.NCDataMachineConfiguration MigrateConfigData(NCDataMachineConfiguration legacyConfig)
		{
			Schema.NCDataMachineConfiguration updated = new Schema.NCDataMachineConfiguration();
			updated.Name = legacyConfig.Name;
			updated.ID = legacyConfig.ID;

			int axeLen = legacyConfig.Axes.Length;

			updated.Axes =  new Schema.NCDataMachineConfigurationAxis[axeLen];
			for (int i = 0; i < axeLen; i++)
			{
				updated.Axes[i] = MigrateSingleAxes(legacyConfig.Axes[i], legacyConfig.Kinematics.DominantRotaryTable);
			}

			updated.Kinematics = MigrateKinematics(legacyConfig.Kinematics);
			updated.Settings = MigrateSettings(legacyConfig.Settings);
			updated.Subroutines = MigrateSubRoutines(legacyConfig.Subroutines);
			updated.Keyboard = MigrateKeyboard(legacyConfig.Keyboard);
			// MTMNetService has no legacy counterpart, so each configuration receives its own
			// freshly built default block.
			updated.MTMNetService = MigrateMTM();
			updated.PCDMISSettings = MigratePCD(legacyConfig.PCDMISSettings);
			updated.Advanced = MigrateAdvanced(legacyConfig.Advanced);

			return updated;
		}

		/// <summary>
		/// Copies the axis scalars, sets DIAx to false because the legacy axis has no such value,
		/// and maps GroupType by name. The Rotary block is built only when the legacy axis has one.
		/// Table type and position are derived from dominateID, the configuration's dominant rotary
		/// table.
		/// </summary>
		static Schema.NCDataMachineConfigurationAxis MigrateSingleAxes(NCDataMachineConfigurationAxis legacyAxis, MachineAxesID dominateID)
		{
			Schema.NCDataMachineConfigurationAxis updated = new Schema.NCDataMachineConfigurationAxis();
			updated.Name = legacyAxis.Name;
			updated.AxisID = legacyAxis.AxisID;
			updated.MacroAxis = legacyAxis.MacroAxis;
			updated.Enabled = legacyAxis.Enabled;
			updated.Type = (CtrlrInterface.Schema.AxisTypes)legacyAxis.Type;
			updated.Offset = legacyAxis.Offset;
			updated.negLimit = legacyAxis.negLimit;
			updated.plusLimit = legacyAxis.plusLimit;
			updated.Lock = legacyAxis.Lock;
			updated.Unlock = legacyAxis.Unlock;
			updated.DIAx = false;
			updated.ControlAxisIndex = legacyAxis.ControlAxisIndex;
			updated.GroupType = MigrateGroupType(legacyAxis);

			if (legacyAxis.Rotary != null)
			{
				Schema.NCDataMachineConfigurationAxisRotary rotary = new Schema.NCDataMachineConfigurationAxisRotary();
				updated.Rotary = rotary;
				rotary.CalibratedTime = legacyAxis.Rotary.CalibratedTime;
				rotary.Clockwise = legacyAxis.Rotary.Clockwise;
				rotary.RotVector = legacyAxis.Rotary.RotVector;
				rotary.PivotPosition = legacyAxis.Rotary.PivotPosition;
				rotary.Dummy = string.Empty;

				// Only rotary_table axes get table data. Example: with dominant axis A, every
				// table axis becomes Two_Axis_Table and Upper. With dominant B, every table axis
				// becomes Stacked_Table; the axis whose AxisID is exactly "B" becomes Lower, and
				// one with AxisID "C" stays Upper.
				if (legacyAxis.Type == AxisTypes.rotary_table)
				{
					rotary.TableType = ((dominateID == MachineAxesID.A) ? Schema.TableTypes.Two_Axis_Table : Schema.TableTypes.Stacked_Table);
					rotary.TablePosition = Schema.TablePositions.Upper;

					// AxisID is compared with the enum member's name using string Equals, which is
					// case-sensitive, so an AxisID of "b" stays Upper.
					if (rotary.TableType == Schema.TableTypes.Stacked_Table && updated.AxisID.Equals(dominateID.ToString()))
					{
						rotary.TablePosition = Schema.TablePositions.Lower;
					}
				}
			}

			return updated;
		}

		static Schema.NCDataMachineConfigurationAdvanced MigrateAdvanced(NCDataMachineConfigurationAdvanced legacyAdvanced)
		{
			return new Schema.NCDataMachineConfigurationAdvanced()
			{
				EnableFileDeletion = legacyAdvanced.EnableFileDeletion,
				ExpireDays = legacyAdvanced.ExpireDays,
				DeletionTime = legacyAdvanced.DeletionTime
			};
		}

		/// <summary>
		/// Maps the group type by name rather than by numeric cast, so the two enums may number
		/// their members differently. Any legacy value not listed, such as an out-of-range number,
		/// falls back to Main_Spindle.
		/// </summary>
		static Schema.GroupTypes MigrateGroupType(NCDataMachineConfigurationAxis legacyAxis)
		{
			Schema.GroupTypes type = Schema.GroupTypes.Main_Spindle;

			if (legacyAxis.GroupType == GroupTypes.Primary_Axis)
			{ type = Schema.GroupTypes.Primary_Axis; }
			else if (legacyAxis.GroupType == GroupTypes.Lower_Turret)
			{ type = Schema.GroupTypes.Lower_Turret; }
			else if (legacyAxis.GroupType == GroupTypes.Main_Spindle)
			{ type = Schema.GroupTypes.Main_Spindle;}
			else if (legacyAxis.GroupType == GroupTypes.Sub_Spindle)
			{ type = Schema.GroupTypes.Sub_Spindle; }
			else if (legacyAxis.GroupType == GroupTypes.Table)
			{ type =  Schema.GroupTypes.Table; }
			else if (legacyAxis.GroupType == GroupTypes.Upper_Turret)
			{ type =  Schema.GroupTypes.Upper_Turret; }
			else if (legacyAxis.GroupType == GroupTypes.Auxiliary_Axis)
			{ type =  Schema.GroupTypes.Auxiliary_Axis; }
			else if (legacyAxis.GroupType == GroupTypes.Inter_Changeable_Head)
			{ type =  Schema.GroupTypes.Inter_Changeable_Head; }
			else if (legacyAxis.GroupType == GroupTypes.Unknown)

			{ type = Schema.GroupTypes.Unknown; }
			return type;
		}


		/// <summary>
		/// The sub-spindle, M423 probe-loading and twin-turret flags have no legacy source and
		/// start false. Pivot and ReferenceZeroOffset are created only when they are present in the
		/// legacy data. SubReferenceZeroOffset is always set to a new object with no values copied
		/// into it.
		/// </summary>
		static Schema.NCDataMachineConfigurationKinematics MigrateKinematics(NCDataMachineConfigurationKinematics legacyKinematics)
		{
			Schema.NCDataMachineConfigurationKinematics updated = new Schema.NCDataMachineConfigurationKinematics();
			updated.HasSubSpindle = false;
			updated.LoadProbeWithM423 = false;
			updated.TwoTurrets = false;

			updated.DominantRotaryTable = (Schema.MachineAxesID)legacyKinematics.DominantRotaryTable;
			updated.ProbeDirection = (Schema.MeasurementFaceType)legacyKinematics.ProbeDirection;
			updated.MazWristRotationUseG00Macro = ( legacyKinematics.MazWristRotationUseG00Macro);

			if (legacyKinematics.Pivot != null)
			{
				Schema.NCDataMachineConfigurationKinematicsPivot pivot = new Schema.NCDataMachineConfigurationKinematicsPivot();
				pivot.Type = (Schema.PivotType)legacyKinematics.Pivot.Type;
				pivot.Distance = legacyKinematics.Pivot.Distance;
				updated.Pivot = pivot;
			}

			if (legacyKinematics.ReferenceZeroOffset != null)
			{
				Schema.NCDataMachineConfigurationKinematicsReferenceZeroOffset referenceZeroOffset = new Schema.NCDataMachineConfigurationKinematicsReferenceZeroOffset();
				referenceZeroOffset.X = legacyKinematics.ReferenceZeroOffset.X;
				referenceZeroOffset.Y = legacyKinematics.ReferenceZeroOffset.Y;
				referenceZeroOffset.Z = legacyKinematics.ReferenceZeroOffset.Z;
				updated.ReferenceZeroOffset = referenceZeroOffset;
			}

			updated.SubReferenceZeroOffset = new Schema.NCDataMachineConfigurationKinematicsSubReferenceZeroOffset();

			return updated;
		}

		static Schema.NCDataMachineConfigurationSubroutines MigrateSubRoutines(NCDataMachineConfigurationSubroutines legacySubRoutines)
		{
			return new Schema.NCDataMachineConfigurationSubroutines()
			{
				EnableProbeMacro = legacySubRoutines.EnableProbeMacro,
				DisableProbeMacro = legacySubRoutines.DisableProbeMacro,
				LoadProbeMacro = legacySubRoutines.LoadProbeMacro,
				MoveTestMacro = legacySubRoutines.MoveTestMacro,
				StartProgramMacro = legacySubRoutines.StartProgramMacro,
				EndProgramMacro = legacySubRoutines.EndProgramMacro

			};
		}

		/// <summary>
		/// Unit is cast by number. MemoryAddresses, Tool, Speed, CoordinateRotation and Turning are
		/// each rebuilt only when the legacy block is non-null; otherwise they are left unassigned.
		/// US0Entity and US1Entity have no legacy source and are set to empty strings.
		/// </summary>
		static Schema.NCDataMachineConfigurationSettings MigrateSettings(NCDataMachineConfigurationSettings legacySettings)
		{
			Schema.NCDataMachineConfigurationSettings updated = new Schema.NCDataMachineConfigurationSettings();
			updated.Unit = (Schema.UnitType)legacySettings.Unit;

		
			if (legacySettings.MemoryAddresses != null)
			{
				Schema.NCDataMachineConfigurationSettingsMemoryAddresses ad = new Schema.NCDataMachineConfigurationSettingsMemoryAddresses();
				ad.VariableBase = legacySettings.MemoryAddresses.VariableBase;
				ad.SettingBase = legacySettings.MemoryAddresses.SettingBase;
				ad.MacroBase = legacySettings.MemoryAddresses.MacroBase;
				ad.ProbeBitPLC = legacySettings.MemoryAddresses.ProbeBitPLC;
				updated.MemoryAddresses = ad;
			}

			if (legacySettings.Tool != null)
			{
				Schema.NCDataMachineConfigurationSettingsTool tool = new Schema.NCDataMachineConfigurationSettingsTool();
				tool.Address = legacySettings.Tool.Address;
				tool.GT200 = legacySettings.Tool.GT200;
				tool.TableType = (Schema.ToolTableType)legacySettings.Tool.TableType;
				tool.OffsetType = (Schema.MemType)legacySettings.Tool.OffsetType;
				updated.Tool = tool;
			}

			if (legacySettings.Speed != null)
			{
				Schema.NCDataMachineConfigurationSettingsSpeed t = new Schema.NCDataMachineConfigurationSettingsSpeed();
				t.Traverse = legacySettings.Speed.Traverse;
				t.Probe = legacySettings.Speed.Probe;
				t.Rotary = legacySettings.Speed.Rotary;
				updated.Speed = t;
			}

			updated.SpindlePosition = legacySettings.SpindlePosition;
			updated.OutputFile = legacySettings.OutputFile;
			updated.US0Entity = string.Empty;
			updated.US1Entity = string.Empty;
			updated.Clamp = legacySettings.Clamp;
			updated.Unclamp = legacySettings.Unclamp;
			updated.IsAuto = legacySettings.IsAuto;
			updated.IsHPP = legacySettings.IsHPP;

		
			if (legacySettings.CoordinateRotation != null)
			{
				Schema.NCDataMachineConfigurationSettingsCoordinateRotation coordRot = new Schema.NCDataMachineConfigurationSettingsCoordinateRotation();
				coordRot.Used = legacySettings.CoordinateRotation.Used;
				coordRot.Type = (Schema.CoordRotType)legacySettings.CoordinateRotation.Type;
				coordRot.MacroG68 = legacySettings.CoordinateRotation.MacroG68;
				coordRot.MacroG682 = legacySettings.CoordinateRotation.MacroG682;
				updated.CoordinateRotation = coordRot;
			}

			// A Turning block is created whenever the legacy one exists, even if its AxisShift is
			// null. In that case the new Turning carries no AxisShift.
			if (legacySettings.Turning != null)
			{
				Schema.NCDataMachineConfigurationSettingsTurning axisShift = new Schema.NCDataMachineConfigurationSettingsTurning();
				NCDataMachineConfigurationSettingsTurningAxisShift man = legacySettings.Turning.AxisShift;

				if (man != null)
				{
					Schema.NCDataMachineConfigurationSettingsTurningAxisShift a = new Schema.NCDataMachineConfigurationSettingsTurningAxisShift();
					a.Used = man.Used;
					a.Parameter = man.Parameter;
					a.Value = man.Value;
					axisShift.AxisShift = a;
				}

				updated.Turning = axisShift;
			}

			return updated;
		}

		/// <summary>
		/// Takes no input and builds the same fixed service settings on each call, with the service
		/// and DFQ transmission both disabled.
		/// </summary>
		static Schema.NCDataMachineConfigurationMTMNetService MigrateMTM()
		{
			return new Schema.NCDataMachineConfigurationMTMNetService()
			{
				EnableMTMService = false,
				MTMIPAddr = "Any",
				MTMPort = 8001,
				EnableDFQTransmission = false
			};
		}

		/// <summary>
		/// Copies the keyboard size, font and colour values one to one. legacyKeyboard must be
		/// non-null.
		/// </summary>
		static Schema.NCDataMachineConfigurationKeyboard MigrateKeyboard(NCDataMachineConfigurationKeyboard legacyKeyboard)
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
				FontColor = legacyKeyboard.FontColor
			};
		}

		/// <summary>
		/// Copies the PCD-MIS enable flag, directories and status-variable names unchanged. As with
		/// the other section helpers, legacySettings must be non-null.
		/// </summary>
		static Schema.NCDataMachineConfigurationPCDMISSettings MigratePCD(NCDataMachineConfigurationPCDMISSettings legacySettings)
		{
			return new Schema.NCDataMachineConfigurationPCDMISSettings()
			{
				EnablePCD       = legacySettings.EnablePCD,
				JournalSubDirectory = legacySettings.JournalSubDirectory,
				RequestSubDirectory = legacySettings.RequestSubDirectory,
				SourceDataDirectory = legacySettings.SourceDataDirectory,
				MeasurementStatusVariable = legacySettings.MeasurementStatusVariable,
				CollectStatusVariable = legacySettings.CollectStatusVariable
			};
		}
	}
}
