/*
 * Translates controller enums into the application's own enums, one switch per type, copying each
 * value to the member of the same name. Each result starts as Unknown, and any value without a
 * case keeps it, so an unmapped input never throws.
 */
using System;
using Utilities.MachineData.Pelvavel;

namespace Utilities
{
  public static class EnumTypeConvert
  {
    /// <summary>
    /// Seven operation modes map one to one; every other OperationMode value returns
    /// eMachineOperationMode.Unknown.
    /// </summary>
    public static eMachineOperationMode MazOpMode_To_eMachineOperationMode(OperationMode eType)
    {
      eMachineOperationMode iRetValue = eMachineOperationMode.Unknown;
      switch (eType)
      {
        case OperationMode.Automatic:
          {
            iRetValue = eMachineOperationMode.Automatic;
            break;
          }
        case OperationMode.CuttingFeed:
          {
            iRetValue = eMachineOperationMode.CuttingFeed;
            break;
          }
        case OperationMode.MDI:
          {
            iRetValue = eMachineOperationMode.MDI;
            break;
          }
        case OperationMode.NoOperation:
          {
            iRetValue = eMachineOperationMode.NoOperation;
            break;
          }
        case OperationMode.Rapid:
          {
            iRetValue = eMachineOperationMode.Rapid;
            break;
          }
        case OperationMode.ReturnReference:
          {
            iRetValue = eMachineOperationMode.ReturnReference;
            break;
          }
        case OperationMode.Tape:
          {
            iRetValue = eMachineOperationMode.Tape;
            break;
          }
      }

      return iRetValue;
    }

    /// <summary>
    /// " Auto Run / No Start / Machine Rest / Single Block "
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public static eRunningStatus MazRunStatus_To_eRunningStatus(RunStatus eType)
    {
      // Four run states map by name; any other RunStatus value leaves Unknown in place.
      eRunningStatus iRetValue = eRunningStatus.Unknown;
      switch (eType)
      {
        case RunStatus.AutoRun:
          {
            iRetValue = eRunningStatus.AutoRun;
            break;
          }
        case RunStatus.MachineRest:
          {
            iRetValue = eRunningStatus.MachineRest;
            break;
          }
        case RunStatus.NoStart:
          {
            iRetValue = eRunningStatus.NoStart;
            break;
          }
        case RunStatus.SingleBlock:
          {
            iRetValue = eRunningStatus.SingleBlock;
            break;
          }
      }

      return iRetValue;
    }
  }
}
