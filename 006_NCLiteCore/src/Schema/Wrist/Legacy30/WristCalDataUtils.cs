/*
 * Converts a wrist head calibration file of version 3.0 into the current WristHead layout. The
 * current layout adds SpindleType to each wrist; a 3.0 file knew only one spindle, so migrated
 * entries get the main spindle. Every other value is copied as it is, and the axis enum is
 * matched by member name.
 */
using System;

namespace NCLiteCore.Schema.Wrist.Legacy30
{
    /// <summary>
    /// Handles converting legacy 3.0 wrist calibration files.
    /// </summary>
    public class WristCalDataUtils
    {
        #region Public Static Methods
        /// <summary>
        /// Returns a new current-format WristHead built from the legacy data; the legacy object is
        /// not changed.
        /// </summary>
        /// <param name="updatedSchema">Schema of the target format (the same argument every
        /// Migrate of the calibration files takes).</param>
        /// <param name="legacy">Data read from a 3.0 file.</param>
        /// <returns>The migrated data.</returns>
        public static Wrist.WristHead Migrate(string updatedSchema, WristHead legacy)
        {
            Wrist.WristHead ret = new Wrist.WristHead();

            // Entries keep their legacy order and count; null slots stay null.
            int count = (legacy.Wrist == null) ? 0 : legacy.Wrist.Length;
            ret.Wrist = new Wrist.WristHeadWrist[count];
            for (int idx = 0; idx < count; idx++)
            {
                if (legacy.Wrist[idx] != null)
                {
                    ret.Wrist[idx] = MigrateWrist(legacy.Wrist[idx]);
                }
            }
            return ret;
        }
        #endregion

        #region Private Static Methods
        private static Wrist.WristHeadWrist MigrateWrist(WristHeadWrist legacy)
        {
            Wrist.WristHeadWrist wrist = new Wrist.WristHeadWrist();
            wrist.SpindleType = Wrist.MachineSpindleType.Main;
            wrist.AxisID = (Wrist.MachineAxesType)Enum.Parse(typeof(Wrist.MachineAxesType), legacy.AxisID.ToString());
            wrist.CalibrationTime = legacy.CalibrationTime;

            wrist.Settings = new Wrist.Settings();
            wrist.Settings.ArtifactTool = new Wrist.SettingsArtifactTool();
            if (legacy.Settings != null)
            {
                wrist.Settings.FeedRate = legacy.Settings.FeedRate;
                wrist.Settings.Prehit = legacy.Settings.Prehit;
                wrist.Settings.SafeHeight = legacy.Settings.SafeHeight;
                wrist.Settings.UsedWorkOffset = legacy.Settings.UsedWorkOffset;
                wrist.Settings.Positions = legacy.Settings.Positions;
                wrist.Settings.PointsPerSphere = legacy.Settings.PointsPerSphere;
                if (legacy.Settings.ArtifactTool != null)
                {
                    wrist.Settings.ArtifactTool.Center = legacy.Settings.ArtifactTool.Center;
                    wrist.Settings.ArtifactTool.StemVector = legacy.Settings.ArtifactTool.StemVector;
                    wrist.Settings.ArtifactTool.Radius = legacy.Settings.ArtifactTool.Radius;
                    wrist.Settings.ArtifactTool.RotaryABC = legacy.Settings.ArtifactTool.RotaryABC;
                }
            }

            wrist.Reporting = new Wrist.WristHeadWristReporting();
            wrist.Reporting.AxisInfo = new Wrist.AxisInfo();
            if (legacy.Reporting != null && legacy.Reporting.AxisInfo != null)
            {
                wrist.Reporting.AxisInfo.RotateCenter = legacy.Reporting.AxisInfo.RotateCenter;
                wrist.Reporting.AxisInfo.RotateVector = legacy.Reporting.AxisInfo.RotateVector;
                wrist.Reporting.AxisInfo.RotateRadius = legacy.Reporting.AxisInfo.RotateRadius;
            }
            return wrist;
        }
        #endregion
    }
}
