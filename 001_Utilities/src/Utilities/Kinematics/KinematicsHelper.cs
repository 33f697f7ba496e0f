/*
 * Maps a spindle type to the connected parts whose axes serve it, and tests whether a part is in
 * such a set; AxisDef.IsMatchCurrentSpindle calls both.
 */
using System;
using System.Collections.Generic;

namespace Utilities.Kinematics
{
    public class KinematicsHelper
    {
        /// <summary>
        /// Judge whether the connect part is supported in the support group.
        /// </summary>
        /// <param name="supportedGroup">support group</param>
        /// <param name="cnnType">part need to be judged</param>
        /// <returns>true if it is supported else false</returns>
        public static bool IsSupportedGroupPart(List<eConnectType> supportedGroup, eConnectType cnnType)
        {
            bool bSupported = false;
            // A linear scan that stops at the first match; an empty list always gives false.
            foreach (eConnectType tp in supportedGroup)
            {
                if (tp == cnnType)
                {
                    bSupported = true;
                    break;
                }
            }

            return bSupported;
        }

        /// <summary>
        /// Convert spindle type to the connected parts.
        /// </summary>
        public static bool ConvertSpindletoConnectPart(eSpindleType spType, out List<eConnectType> supportedCnnType)
        {
            bool bConverted = true;
            // The list is always created, so callers get a non-null list even when the result is
            // false.
            supportedCnnType = new List<eConnectType>();
            switch (spType)
            {
                // Main and Sub each add their own spindle plus the shared UpperTurret and Table,
                // so turret and table axes serve both spindles.
                case eSpindleType.Main:
                    supportedCnnType.Add(eConnectType.MainSpindle);
                    supportedCnnType.Add(eConnectType.UpperTurret);
                    supportedCnnType.Add(eConnectType.Table);
                    break;
                case eSpindleType.Sub:
                    supportedCnnType.Add(eConnectType.SubSpindle);
                    supportedCnnType.Add(eConnectType.UpperTurret);
                    supportedCnnType.Add(eConnectType.Table);
                    break;
                default:
                    // Every other spindle type returns false with an empty list, and
                    // IsMatchCurrentSpindle then matches none of its axes.
                    bConverted = false;
                    break;
            }

            return bConverted;
        }
    }
}
