/*
 * Writes one value into a machine macro variable: either a measured dimension taken from a single
 * referenced feature command, or, when no single feature is referenced, a count of checked or
 * out-of-tolerance items from the programs manager. Setting SelectedText resolves the named
 * command into m_Features, and that list decides which source GetMaroVariableValue reads. Execute
 * checks that the feature was measured, computes the value, passes length-type dimensions through
 * the global output adjustment and calls the machine manager to write it. Save and Load keep the
 * selected name, the dimension type and the variable address.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using GlobalResource;
using Utilities;
using Utilities.Kinematics;

namespace NCLiteCore.Commands.SetMachine
{
	/// <summary>
	/// Write macro variable.
	/// </summary>
	public class CommandWriteVariable : NCLiteCore.Commands.ConstructedFeature.ConstructCommand
	{
		private short m_macVariableAddress = -1;
		private double m_macVariableValue;

		private Utilities.ExpressionType m_dimensionType = Utilities.ExpressionType.Invalid;
	   
		/// <summary>
		/// Holds either a feature command name or one of the statistic labels compared in
		/// GetStatisticVariableType.
		/// </summary>
		private string m_selectedText = "";

		public double MacroVariableValue
		{
			get { return m_macVariableValue; }
		}
		
		public short MacroVariableAddress
		{
			get { return m_macVariableAddress; }
			set { m_macVariableAddress = value; }
		}
		
		public string SelectedText
		{
			get { return m_selectedText; }
			set
			{
				m_selectedText = value;
				// A name that matches no command leaves m_Features empty, which sends value
				// lookups down the statistic path.
				AddTargetFeatures(m_selectedText);
			}
		}
		
		public ExpressionType DiemensionType
		{
			get { return m_dimensionType; }
			set { m_dimensionType = value; }
		}
		
		public CommandWriteVariable(int commandID, NCLiteCore.TipObject tip)
		: base(commandID, tip)
		{
			m_commandType = CommandType.PCD_Write_Variable;
		}
	
		public override bool Construct(bool overrideNominal)
		{
			// Construction only checks that exactly one feature is referenced and computes
			// nothing.
			if (m_Features.Count != 1)
			{
				return false;
			}

			return true;
		}
		
		private StatisticVariableType GetStatisticVariableType(string typeString)
		{
			StatisticVariableType statisticType = StatisticVariableType.None;
			// The match is an exact string comparison against the resource labels, and any other
			// text yields None.
			if (typeString == StringRes.PCD_WV_ITEM_NUMBER_CHECKED)
			{
				statisticType = StatisticVariableType.NumberChecked;
			}
			else if (typeString == StringRes.PCD_WV_ITEM_NUMBER_OUTOFSPEC)
			{
				statisticType = StatisticVariableType.NumberOutOfSpec;
			}

			return statisticType;
		}

		private int GetStatisticVariableValue(string typeString)
		{
			int value = 0;
			ProgramsManager pManager = Core.ProgramsManager;
			// Evaluation runs before the counters are read, so the counts include this program's
			// current results. None returns 0.
			pManager.DoEvaluationWork(this);

			switch (GetStatisticVariableType(typeString))
			{
				case StatisticVariableType.NumberChecked: value = pManager.CheckToleranceCommandNumber; break;
				case StatisticVariableType.NumberOutOfSpec: value = pManager.OutOfToleranceCommandNumber; break;
				default: break;
			}

			return value;
		}
		
		public double GetMaroVariableValue()
		{
			double value = 0;
			// With exactly one non-null feature the value is the measured value of the first
			// report parameter whose type equals DiemensionType. For example, with Diameter
			// selected and a parameter list of X=10.0 and Diameter=25.4, the result is 25.4. When
			// no parameter matches, the result stays 0.
			if (m_Features.Count == 1 && m_Features[0] != null)
			{
				List<EvaluationStruct> paraList = m_Features[0].GetReportParametersList();
				ExpressionType dType = DiemensionType;
				m_dimensionType = dType;
				foreach (EvaluationStruct itemPara in paraList)
				{
					if (itemPara.m_type == dType)
					{
						value = itemPara.m_measured;
						break;
					}
				}
			}
			else
			{
				value = GetStatisticVariableValue(SelectedText); 
			}

			// The result is cached so MacroVariableValue reflects the last computation.
			this.m_macVariableValue = value;
			return value;
		}
		
		public override void Abort()
		{
			m_status = CommandStatus.Stopped;
		}

		public bool CheckTheVariableAddressCanbeUsed()
		{
			return Core.MachineManager.CheckTheVariableAddressCanbeUsed(m_macVariableAddress);
		}

		public override bool Execute(bool suspend)
		{
			bool bResult = false;

			// Only an assigned but unexecuted feature blocks the write. Statistic writes with no
			// feature go straight through.
			if (m_Features.Count == 1)
			{
				Command featureCommand = m_Features[0];
				if (featureCommand != null && !featureCommand.IsExecuted)
				{
					m_status = CommandStatus.Failure;
					this.AddError(ErrorLevel.Warning, FailureReason.FR_MEASUREMENT_COMMAND_NOT_MEASURED);

					return bResult;
				}
			}

			MachineManager manager = Core.MachineManager;
			double value = GetOutputValue();
			
			bResult = manager.WriteMacroVariable(m_macVariableAddress, value);
			
			// A write the machine manager refuses leaves the command failed.
			m_status = bResult ? CommandStatus.Done : CommandStatus.Failure;
			return bResult;
		}
		
		public string DiemensionTypeToString()
		{ 
			// For form, the first matching report parameter's FormTitle is preferred,
			// and the generic table label is the fallback.
			if (DiemensionType == Utilities.ExpressionType.FORM)
			{
					if (FirstCommand != null)
					{
					  List<EvaluationStruct> reportParaLst = FirstCommand.GetReportParametersList();
					  foreach (var para in reportParaLst)
					  {
							if (para.m_type == Utilities.ExpressionType.FORM
							&& para.FormTitle != null)
							{
								return para.FormTitle;
							}
					  }
					}
					
					return GlobalEnumToString.ExpressionTypeToString[Utilities.ExpressionType.FORM];
		    }
			else if(GlobalEnumToString.ExpressionTypeToString.ContainsKey(DiemensionType))
			{
				return GlobalEnumToString.ExpressionTypeToString[DiemensionType];
			}
			else
			{
				// Types missing from the label table fall back to the enum member name.
				return DiemensionType.ToString();
			}
		}

		private double GetOutputValue()
		{
			double output = GetMaroVariableValue();

			// Only these position, length and diameter types go through AdjustOutValue. Angles,
			// statistic counts and all other types are written unchanged.
			switch (m_dimensionType)
			{
				case Utilities.ExpressionType.X:
				case Utilities.ExpressionType.Y:
				case Utilities.ExpressionType.Z:
				case Utilities.ExpressionType.Lead:
				case Utilities.ExpressionType.StartOfLength:
				case Utilities.ExpressionType.EndOfLength:
				case Utilities.ExpressionType.D:
				case Utilities.ExpressionType.BoundingDiameter:
				case Utilities.ExpressionType.RefX:
				case Utilities.ExpressionType.RefY:
					output = Core.GlobalManager.AdjustOutValue(output, ConvertType.SizePos);
					break;
				default: break;
			}

			return output;
		}

		public override CommandTestFailure TestParameters(CommandTestStage stage)
		{
			return CommandTestFailure.OK;
		}

		public override Command Clone()
		{
			CommandWriteVariable writeCmd = Core.ProgramsManager.CreateCommand(Type, false, false, m_tip) as CommandWriteVariable;
			CloneCommand(writeCmd);

			writeCmd.MacroVariableAddress = MacroVariableAddress;
			if (m_Features.Count > 0)
			{
				// The feature is re-resolved by display name in the current program instead of
				// sharing the reference.
				writeCmd.AddFeature(m_Features[0].DisplayName);
				writeCmd.DiemensionType = this.DiemensionType;
			}
			// The field is assigned directly to skip the SelectedText setter, which would clear
			// and re-resolve m_Features a second time.
			writeCmd.m_selectedText = this.m_selectedText;
			return writeCmd;
		}

		public override bool IsFeature()
		{
			return false;
		}
		
		public override string ReportCommandName
		{
			get { return DisplayName; }
		}

		protected override void BuildReportParameters()
		{
		}

		public override void Save(XmlDocument xmlDoc, XmlNode xmlParent)
		{
			XmlElement e = null;

			SaveCommons(xmlDoc, xmlParent);

			e = xmlDoc.CreateElement("Item");
			xmlParent.AppendChild(e);
			XMLUtilities.AddAttribute(xmlDoc, e, "Name", this.SelectedText);
			// The dimension type is stored as its integer enum value, and Load casts it back.
			XMLUtilities.AddAttribute(xmlDoc, e, "DimensionType", (int)DiemensionType);

			e = xmlDoc.CreateElement("MacroVariable");
			xmlParent.AppendChild(e);
			XMLUtilities.AddAttribute(xmlDoc, e, "Address", (int)MacroVariableAddress);
		}

		public override void Load(XmlDocument xmlDoc, XmlElement xmlParent)
		{
			LoadCommons(xmlDoc, xmlParent);

			string selectedText = "";
			int iValue = -1;
			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Item", "Name", out selectedText))
			{
				// Load restores the feature through AddFeature and sets the field directly,
				// bypassing the SelectedText setter.
				this.AddFeature(selectedText);
			}
			this.m_selectedText = selectedText;

			if (XMLUtilities.GetElementValue(xmlDoc, xmlParent, "Item", "DimensionType", out iValue))
			{
				m_dimensionType = (ExpressionType)iValue;
			}

			iValue = -1;
			XMLUtilities.GetElementValue(xmlDoc, xmlParent, "MacroVariable", "Address", out iValue);
			m_macVariableAddress = (short)iValue;
            
		}

		private void AddTargetFeatures(string command)
		{
			// The list is cleared first, so a failed lookup leaves no stale feature.
			m_Features.Clear();
			NCLiteCore.Commands.Command cmd2 = ProgramsManager.GetCurrentProgram().GetCommand(command);
			if (cmd2 != null)
			{
				m_Features.Add(cmd2);
			}
		}
		public override bool IsReportOK()
		{
			return false;
		}
	}
}
