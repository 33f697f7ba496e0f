using System;

using Utilities;
using Utilities.LogFileOutput;

namespace CtrlrInterface
{
    public class ParseCtrlrType
    {
        #region Public Functions

        /// <summary>
        /// Maps a controller type name to a tagControllerType. Unknown names return
        /// fsIllegalControlType and are logged rather than throwing. The ref parameter is read but
        /// never changed.
        /// </summary>
        public tagControllerType ParseCtrlr(ref string ctrlrType)
        {
            tagControllerType ctrlrId = tagControllerType.fsIllegalControlType;

            // All spaces are removed and the result lowercased, so "Fanuc 31i M" and "FANUC31IM"
            // both match the "fanuc31im" case. The input must not be null; a null reference throws
            // here rather than reaching the default branch.
            string type = ctrlrType.Replace(" ", "").ToLower().Trim();
            switch (type)
            {
                case "generic":
                    ctrlrId = tagControllerType.fsGeneric;
                    break;
                case "acramatic950":
                    ctrlrId = tagControllerType.fsACRAmatic950;
                    break;
                case "fanuc0im":
                    ctrlrId = tagControllerType.fsFanuc0iM;
                    break;
                case "fanuc15m":
                    ctrlrId = tagControllerType.fsFanuc15M;
                    break;
                case "fanuc15im":
                    ctrlrId = tagControllerType.fsFanuc15iM;
                    break;
                case "fanuc16im":
                    ctrlrId = tagControllerType.fsFanuc16iM;
                    break;
                case "fanuc18im":
                    ctrlrId = tagControllerType.fsFanuc18iM;
                    break;
                case "fanuc21im":
                    ctrlrId = tagControllerType.fsFanuc21iM;
                    break;
                case "fanuc30im":
                    ctrlrId = tagControllerType.fsFanuc30iM;
                    break;
                case "fanuc31im":
                    ctrlrId = tagControllerType.fsFanuc31iM;
                    break;
                case "fanuc31it":
                    ctrlrId = tagControllerType.fsFanuc31iT;
                    break;
                case "fanuc32im":
                    ctrlrId = tagControllerType.fsFanuc32iM;
                    break;
                case "fanuc15m24axes":
                    ctrlrId = tagControllerType.fsFanuc15M24Axes;
                    break;
                case "fanuctest":
                    ctrlrId = tagControllerType.fsFanucTest;
                    break;
                case "okumatest":
                    ctrlrId = tagControllerType.fsOkumaTest;
                    break;
                case "mazaktest":
                    ctrlrId = tagControllerType.fsPelvavelTest;
                    break;
                case "siemenstest":
                    ctrlrId = tagControllerType.fsSiemensTest;
                    break;
                case "haas":
                    ctrlrId = tagControllerType.fsHaas;
                    break;
                case "siemens810":
                    ctrlrId = tagControllerType.fsSiemens810;
                    break;
                case "siemens840d":
                    ctrlrId = tagControllerType.fsSiemens840D;
                    break;
                case "siemens840di":
                    ctrlrId = tagControllerType.fsSiemens840DI;
                    break;
                case "heidenhain":
                    ctrlrId = tagControllerType.fsHeidenhain;
                    break;
                // This name maps to fsMitsubishi; the key string and the enum member differ, so
                // keep them paired when editing.
                case "ospp200mthinc":
                    ctrlrId = tagControllerType.fsMitsubishi;
                    break;
                // Any name not listed above, including an empty string, ends up here.
                default:
                    {
                        ctrlrId = tagControllerType.fsIllegalControlType;
                        Bugout.WriteFile(DebugLevels.BugError, string.Format("CtrlrInterface.ParseCtrlrType.ParseCtrlr Error. The type {0} is illegal ", type), false);
                        break;
                    }
            }
            return ctrlrId;
        }

        #endregion Public Functions

    }
}
