/*
 * Machine-definition files the tests write into the data folder: the built-in default with another
 * controller model and address, and a file in the 3.0 format, which MachineDef migrates on load.
 */
using System.Text;
using GlobalResource;

namespace CtrlrInterface.Tests
{
    internal static class MachineDefinitionFiles
    {
        /// <summary>
        /// The built-in default definition with its controller model and connect text replaced.
        /// </summary>
        public static string CurrentFormat(string model, string connectText)
        {
            string text = Encoding.UTF8.GetString(StringRes.DEFAULT_NCGAGE_DAT);
            return text.Replace("<Model>fanucTest</Model>", "<Model>" + model + "</Model>")
                       .Replace("<ConnectText>127.0.0.1:5800</ConnectText>", "<ConnectText>" + connectText + "</ConnectText>");
        }

        /// <summary>
        /// One machine with X, Y and an A table, written in the 3.0 format (no axis group types,
        /// speeds with a slow rotary value).
        /// </summary>
        public const string Legacy30 =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<NCData>
  <FileVersion>30</FileVersion>
  <Language>en-US</Language>
  <ActiveMachineDef>
    <Machine>Old Mill</Machine>
    <Configuration>Main</Configuration>
  </ActiveMachineDef>
  <MachineDef>
    <Machine>
      <Name>Old Mill</Name>
      <Controller>
        <Manufacturer>Okuma</Manufacturer>
        <Model>okumaRemote</Model>
        <Connection>
          <ConnectText>127.0.0.1:5802</ConnectText>
          <CommType>Ethernet</CommType>
          <Credentials>
            <VendorCode />
            <ConfigToolPwd />
            <NCGagePwd />
          </Credentials>
        </Connection>
      </Controller>
      <Config>
        <Configuration>
          <Name>Main</Name>
          <ID>1</ID>
          <Axes>
            <Axis>
              <AxisID>X</AxisID>
              <Enabled>true</Enabled>
              <Type>linear</Type>
              <Offset>1</Offset>
              <negLimit>-500</negLimit>
              <plusLimit>500</plusLimit>
              <Lock />
              <Unlock />
            </Axis>
            <Axis>
              <AxisID>Y</AxisID>
              <Enabled>true</Enabled>
              <Type>linear</Type>
              <Offset>2</Offset>
              <negLimit>-400</negLimit>
              <plusLimit>400</plusLimit>
              <Lock />
              <Unlock />
            </Axis>
            <Axis>
              <AxisID>A</AxisID>
              <Enabled>true</Enabled>
              <Type>rotary_table</Type>
              <Offset>4</Offset>
              <negLimit>-360</negLimit>
              <plusLimit>360</plusLimit>
              <Lock>M10</Lock>
              <Unlock>M11</Unlock>
              <Rotary>
                <Clockwise>true</Clockwise>
                <RotVector>1 0 0</RotVector>
                <PivotPosition>0 0 0</PivotPosition>
                <CalibratedTime>2020-01-02T03:04:05</CalibratedTime>
              </Rotary>
            </Axis>
          </Axes>
          <Kinematics>
            <DominantRotaryTable>A</DominantRotaryTable>
            <ProbeDirection>ZMinus</ProbeDirection>
            <Pivot>
              <Type>WristCenter</Type>
              <Distance>0</Distance>
            </Pivot>
            <ReferenceZeroOffset>
              <X>0</X>
              <Y>0</Y>
              <Z>0</Z>
            </ReferenceZeroOffset>
          </Kinematics>
          <Settings>
            <Unit>MM</Unit>
            <MemoryAddresses>
              <VariableBase>150</VariableBase>
              <SettingBase>550</SettingBase>
              <MacroBase>8000</MacroBase>
              <ProbeBitPLC />
            </MemoryAddresses>
            <Tool>
              <Address>4120</Address>
              <GT200>false</GT200>
              <TableType>ToolOffset</TableType>
              <OffsetType>B</OffsetType>
            </Tool>
            <Speed>
              <Traverse>3000</Traverse>
              <Probe>400</Probe>
              <Rotary>900</Rotary>
              <SlowRotary>100</SlowRotary>
            </Speed>
            <SpindlePosition />
            <OutputFile />
            <US0Entity />
            <US1Entity />
            <CoordinateRotation>
              <Used>false</Used>
              <Type>G68</Type>
              <MacroG68 />
              <MacroG682 />
            </CoordinateRotation>
            <Turning>
              <AxisShift>
                <Used>false</Used>
                <Parameter>0</Parameter>
                <Value>0</Value>
              </AxisShift>
            </Turning>
          </Settings>
          <Subroutines>
            <EnableProbeMacro />
            <DisableProbeMacro />
            <LoadProbeMacro />
            <MoveTestMacro />
            <StartProgramMacro />
            <EndProgramMacro />
          </Subroutines>
          <Keyboard>
            <EnableKeyBoard>false</EnableKeyBoard>
            <KeyBoardBackColor>0</KeyBoardBackColor>
            <KeySize>0</KeySize>
            <KeyFrameColor>0</KeyFrameColor>
            <NormalBackColor>0</NormalBackColor>
            <HoverBackColor>0</HoverBackColor>
            <PressBackColor>0</PressBackColor>
            <FontSize>0</FontSize>
            <FontColor>0</FontColor>
          </Keyboard>
        </Configuration>
      </Config>
    </Machine>
  </MachineDef>
</NCData>
";
    }
}
