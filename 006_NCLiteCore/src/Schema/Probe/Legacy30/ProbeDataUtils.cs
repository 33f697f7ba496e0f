/*
 * Converts a probe calibration file of version 3.0 into the current ProbeData layout. The current
 * layout adds SecondaryAngle and SpindleType to each tip; a 3.0 file knew only one spindle and no
 * secondary angle, so migrated tips get the main spindle and a secondary angle of 0. Every other
 * value is copied as it is, and the enums are matched by member name.
 */
using System;

namespace NCLiteCore.Schema.Probe.Legacy30
{
    /// <summary>
    /// Handles converting legacy 3.0 probe data files.
    /// </summary>
    public class ProbeDataUtils
    {
        #region Public Static Methods
        /// <summary>
        /// Returns a new current-format ProbeData built from the legacy data; the legacy object is
        /// not changed.
        /// </summary>
        /// <param name="updatedSchema">Schema of the target format (the same argument every
        /// Migrate of the calibration files takes).</param>
        /// <param name="legacy">Data read from a 3.0 file.</param>
        /// <returns>The migrated data.</returns>
        public static Probe.ProbeData Migrate(string updatedSchema, ProbeData legacy)
        {
            Probe.ProbeData ret = new Probe.ProbeData();

            ret.Definition = MigrateDefinition(legacy.Definition);

            // Tips keep their legacy order and count; a file without tips gives an empty array.
            int tipCount = (legacy.Tips == null) ? 0 : legacy.Tips.Length;
            ret.Tips = new Probe.ProbeDataTip[tipCount];
            for (int idx = 0; idx < tipCount; idx++)
            {
                ret.Tips[idx] = MigrateTip(legacy.Tips[idx]);
            }

            return ret;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Copies the probe definition.
        /// </summary>
        private static Probe.ProbeDataDefinition MigrateDefinition(ProbeDataDefinition legacy)
        {
            Probe.ProbeDataDefinition def = new Probe.ProbeDataDefinition();
            if (legacy != null)
            {
                def.Type = (Probe.ProbeType)Enum.Parse(typeof(Probe.ProbeType), legacy.Type.ToString());
                def.Pocket = legacy.Pocket;
                def.Instruction = legacy.Instruction;
                def.NominalRadius = legacy.NominalRadius;
                def.NominalLength = legacy.NominalLength;
            }
            return def;
        }

        /// <summary>
        /// Copies one tip and fills the two fields the 3.0 format did not have.
        /// </summary>
        private static Probe.ProbeDataTip MigrateTip(ProbeDataTip legacy)
        {
            Probe.ProbeDataTip tip = new Probe.ProbeDataTip();
            tip.CalibrationTime = legacy.CalibrationTime;
            tip.PrimaryAngle = legacy.PrimaryAngle;
            tip.SecondaryAngle = 0.0;
            tip.SpindleType = Probe.MachineSpindleType.Main;
            tip.CalType = (Probe.CalibrationType)Enum.Parse(typeof(Probe.CalibrationType), legacy.CalType.ToString());
            tip.Settings = MigrateSettings(legacy.Settings);
            tip.UseVectorComp = legacy.UseVectorComp;
            tip.FormError = legacy.FormError;
            tip.AxialError = legacy.AxialError;
            tip.RadialError = legacy.RadialError;
            tip.TangentialError = legacy.TangentialError;
            tip.NumberOfMeasuredPoints = legacy.NumberOfMeasuredPoints;
            tip.MeasuredRadius = legacy.MeasuredRadius;
            tip.MeasuredLength = legacy.MeasuredLength;
            tip.Offset = legacy.Offset;
            tip.VectorCompensation = MigrateVectorCompensation(legacy.VectorCompensation);
            return tip;
        }

        /// <summary>
        /// Copies the tip settings; the nested objects are always created, as the probe data
        /// wrappers dereference them without checks.
        /// </summary>
        private static Probe.Settings MigrateSettings(Settings legacy)
        {
            Probe.Settings settings = new Probe.Settings();
            settings.ArtifactTool = new Probe.SettingsArtifactTool();
            if (legacy != null)
            {
                settings.UsedWorkOffset = legacy.UsedWorkOffset;
                settings.FeedRate = legacy.FeedRate;
                settings.PreHit = legacy.PreHit;
                if (legacy.ArtifactTool != null)
                {
                    settings.ArtifactTool.Center = legacy.ArtifactTool.Center;
                    settings.ArtifactTool.Radius = legacy.ArtifactTool.Radius;
                    settings.ArtifactTool.StemVector = legacy.ArtifactTool.StemVector;
                    settings.ArtifactTool.RotaryABC = legacy.ArtifactTool.RotaryABC;
                }
            }
            return settings;
        }

        /// <summary>
        /// Copies the vector compensation; a missing error map stays null.
        /// </summary>
        private static Probe.ProbeDataTipVectorCompensation MigrateVectorCompensation(ProbeDataTipVectorCompensation legacy)
        {
            Probe.ProbeDataTipVectorCompensation comp = new Probe.ProbeDataTipVectorCompensation();
            comp.Transform = new Probe.ProbeDataTipVectorCompensationTransform();
            if (legacy != null)
            {
                if (legacy.Transform != null)
                {
                    comp.Transform.Origin = legacy.Transform.Origin;
                    comp.Transform.XVector = legacy.Transform.XVector;
                    comp.Transform.YVector = legacy.Transform.YVector;
                    comp.Transform.ZVector = legacy.Transform.ZVector;
                }
                if (legacy.VectorErrors != null)
                {
                    comp.VectorErrors = (string[])legacy.VectorErrors.Clone();
                }
            }
            return comp;
        }
        #endregion
    }
}
