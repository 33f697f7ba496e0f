/*
 * Turns a free-text controller name into a tagControllerType value. ParseCtrlr normalizes the
 * text, matches it against a fixed set of lowercase keys, and falls back to tagControllerType.none
 * with an error log entry when nothing matches. Callers must therefore treat none as the failure
 * result.
 */
using System;

using Utilities;
using Utilities.LogFileOutput;

namespace CtrlrInterface
{
    public class ParseCtrlrType
    {
        #region Public Functions

        /// <summary>
        /// ctrlrType is passed by ref but only read; the normalized copy is what gets matched. A
        /// null argument throws at Replace before anything is logged.
        /// </summary>
        public tagControllerType ParseCtrlr(ref string ctrlrType)
        {
            tagControllerType ctrlrId = tagControllerType.none;

            // Spaces are stripped anywhere in the text and case is folded, so "Fanuc 31i M" and
            // "FANUC31IM" both become "fanuc31im"; Trim afterwards still removes tabs or line
            // breaks at either end, which Replace left alone.
            string type = ctrlrType.Replace(" ", "").ToLower().Trim();
            switch (type)
            {
                case "generic":
                    ctrlrId = tagControllerType.generic;
                    break;
                case "acramatic950":
                    ctrlrId = tagControllerType.acramatic950;
                    break;
                case "fanuc0im":
                    ctrlrId = tagControllerType.fanuc0im;
                    break;
                case "fanuc15m":
                    ctrlrId = tagControllerType.fanuc15m;
                    break;
                case "fanuc15im":
                    ctrlrId = tagControllerType.fanuc15im;
                    break;
                case "fanuc16im":
                    ctrlrId = tagControllerType.fanuc16im;
                    break;
                case "fanuc18im":
                    ctrlrId = tagControllerType.fanuc18im;
                    break;
                case "fanuc21im":
                    ctrlrId = tagControllerType.fanuc21im;
                    break;
                case "fanuc30im":
                    ctrlrId = tagControllerType.fanuc30im;
                    break;
                case "fanuc31im":
                    ctrlrId = tagControllerType.fanuc31im;
                    break;
                case "fanuc31it":
                    ctrlrId = tagControllerType.fanuc31it;
                    break;
                case "fanuc32im":
                    ctrlrId = tagControllerType.fanuc32im;
                    break;
                // The key has no underscore, so input like "fanuc 15m 24 axes" reaches this case,
                // while "fanuc15m_24axes" falls to default.
                case "fanuc15m24axes":
                    ctrlrId = tagControllerType.fanuc15m_24axes;
                    break;
                case "fanuctest":
                    ctrlrId = tagControllerType.fanucTest;
                    break;
                case "okumatest":
                    ctrlrId = tagControllerType.okumaTest;
                    break;
                // Several keys differ from the enum name they map to, as here and for
                // "ospp200mthinc", so a new case must list the normalized input text rather than
                // the enum name.
                case "mazaktest":
                    ctrlrId = tagControllerType.pelvavelDemo;
                    break;
                case "siemenstest":
                    ctrlrId = tagControllerType.siemensTest;
                    break;
                case "haas":
                    ctrlrId = tagControllerType.haas;
                    break;
                case "siemens810":
                    ctrlrId = tagControllerType.siemens810;
                    break;
                case "siemens840d":
                    ctrlrId = tagControllerType.siemens840d;
                    break;
                case "siemens840di":
                    ctrlrId = tagControllerType.siemens840di;
                    break;
                case "heidenhain":
                    ctrlrId = tagControllerType.heidenhain;
                    break;
                case "ospp200mthinc":
                    ctrlrId = tagControllerType.mitsubishiM700;
                    break;
                // Unknown text, including an empty string, lands here; the log shows the
                // normalized form rather than what the caller passed.
                default:
                    {
                        ctrlrId = tagControllerType.none;
                        Bugout.WriteFile(DebugLevels.Error, string.Format("CtrlrInterface.ParseCtrlrType.ParseCtrlr Error. The type {0} is illegal ", type), false);
                        break;
                    }
            }
            return ctrlrId;
        }

        #endregion Public Functions

    }
}
