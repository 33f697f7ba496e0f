/*
 * Defines the common base for tool offset records, three generic layouts, and a converter that
 * rescales them from inches to millimetres. Every layout carries an offset number and a Value, and
 * exposes its own fields through GetValueByType and GetValueTypeList, so display code can walk the
 * types and fetch boxed doubles without knowing the layout. ToolOffsetDataConverter is built with
 * the unit in use. Its public InchToMM tests the record's runtime type and hands it to a matching
 * overload that multiplies Value and that layout's fields by 25.4 in place, and does nothing when
 * the unit is mm.
 */
using System.Collections.Generic;

namespace Utilities.SupportInterface
{
    public abstract class ToolOffsetData 
    {
        public ushort toolOffsetNumber;	// Mazatrol, Heidenhain의 경우 1번 offset을 사용
        /// <summary>
        /// No GetValueByType shown here returns it, but InchToMM scales it together with each
        /// layout's fields.
        /// </summary>
        public double Value;

        public abstract void GetValueByType(ToolOffsetType toType, out object value);
        public abstract void GetValueTypeList(out List<ToolOffsetType> toTypeList);
        /// <summary>
        /// Defaults to 0 and is set by neither constructor.
        /// </summary>
        public int PelvavelTurretIndex = 0;

        /// <summary>
        /// Leaves Value at 0; only the two-argument constructor sets it, and every layout here uses
        /// this one.
        /// </summary>
        public ToolOffsetData(ushort tofsNumber)
        {
            toolOffsetNumber = tofsNumber;
        }

        public ToolOffsetData(ushort tofsNumber, double tofsValue)
        {
            toolOffsetNumber = tofsNumber;
            Value = tofsValue;
        }
    }

    /**< tool offset external, wear offsets(used in Hainzman, Fanuc, Siemens)  */
    public class ToolOffsetTypeA : ToolOffsetData
    {
        public double offset;

        public ToolOffsetTypeA(int tofsNumber)
            : base((ushort)tofsNumber)
        {
        }

        public override void GetValueByType(ToolOffsetType toType, out object value)
        {
            // Offset is the only type this layout answers; every other request leaves value null.
            value = null;
            switch (toType)
            {
                case ToolOffsetType.Offset: value = (object)this.offset;
                break;
            }
        }

        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            // A fresh list on each call, so a caller can modify it without affecting later calls.
            toTypeList = new List<ToolOffsetType>();
            toTypeList.Add(ToolOffsetType.Offset);
        }
    }
    /**< geometry, wear offsets - length, nose radius(used in Hainzman, Siemens)  */
    public class ToolOffsetTypeB : ToolOffsetData
    {
        public double GeomLength;           /**< offset amount of Z geometry data(factor value : 10^-3) */
        public double GeomRadius;           /**< tool nose radius data(used in Hainzman)(factor value : 10^-3) */
        public double WearLength;           /**< offset amount of Z wear data(factor value : 10^-4) */
        public double WearRadius;

        public ToolOffsetTypeB(int tofsNumber)
            : base((ushort)tofsNumber)
        {
        }

        /// <summary>
        /// Answers the same four value types as FanucToolOffsetTypeC, from fields with the same
        /// names.
        /// </summary>
        public override void GetValueByType(ToolOffsetType toType, out object value)
        {
            value = null;
            switch (toType)
            {
                case ToolOffsetType.GeoLength: value = (object)GeomLength;
                    break;
                case ToolOffsetType.GeoRadius: value = (object)GeomRadius;
                    break;
                case ToolOffsetType.WearLength: value = (object)WearLength;
                    break;
                case ToolOffsetType.WearRadius: value = (object)WearRadius;
                    break;
            }
        }

        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            toTypeList = new List<ToolOffsetType>();
            toTypeList.Add(ToolOffsetType.GeoLength);
            toTypeList.Add(ToolOffsetType.GeoRadius);
            toTypeList.Add(ToolOffsetType.WearLength);
            toTypeList.Add(ToolOffsetType.WearRadius);
        }
    }

    /**< geometry, wear offsets - X,Y, Z, Tool Nose Direction Angel(used in Hainzman, Mazatrol)  */
    public class ToolOffsetTypeCD : ToolOffsetData
    {
        public double GeomOffsetX;          /**< offset amount of X geometry data(factor value : 10^-3) */
        public double GeomOffsetY;          /**< offset amount of Y geometry data(factor value : 10^-3) */
        public double GeomOffsetZ;          /**< offset amount of Z geometry data(factor value : 10^-3) */
        public double GeomOffsetR;          /**< Tool Nose Direction Angle(used in Hainzman)(factor value : 10^-2)  */
        public double WearCompX;            /**< offset amount of X wear data(factor value : 10^-4) */
        public double WearCompY;            /**< offset amount of Y wear data(factor value : 10^-4) */
        public double WearCompZ;            /**< offset amount of Z wear data(factor value : 10^-4) */
        public double WearCompR;            /**< offset amount of R wear data(factor value : 10^-2) */

        public ToolOffsetTypeCD(int tofsNumber)
            : base((ushort)tofsNumber)
        {
        }

        public override void GetValueByType(ToolOffsetType toType, out object value)
        {
            // Set first because an out parameter must be assigned on every path; types outside the
            // eight cases stay null.
            value = null;

            switch (toType)
            {
                case ToolOffsetType.GeoX:
                    value = (object)GeomOffsetX;
                break;
                case ToolOffsetType.GeoY:
                    value = (object)GeomOffsetY;
                break;
                case ToolOffsetType.GeoZ:
                    value = (object)GeomOffsetZ;
                break;
                case ToolOffsetType.GeoR:
                    value = (object)GeomOffsetR;
                break;
                case ToolOffsetType.WearX:
                    value = (object)WearCompX;
                break;
                case ToolOffsetType.WearY:
                    value = (object)WearCompY;
                break;
                case ToolOffsetType.WearZ:
                    value = (object)WearCompZ;
                break;
                case ToolOffsetType.WearR:
                    value = (object)WearCompR;
                break;
            }
        }

        /// <summary>
        /// Lists geometry X, Y, Z and R, then wear X, Y, Z and R, the same order as the switch
        /// above.
        /// </summary>
        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            toTypeList = new List<ToolOffsetType>();
            toTypeList.Add(ToolOffsetType.GeoX);
            toTypeList.Add(ToolOffsetType.GeoY);
            toTypeList.Add(ToolOffsetType.GeoZ);
            toTypeList.Add(ToolOffsetType.GeoR);
            toTypeList.Add(ToolOffsetType.WearX);
            toTypeList.Add(ToolOffsetType.WearY);
            toTypeList.Add(ToolOffsetType.WearZ);
            toTypeList.Add(ToolOffsetType.WearR);
        }
    }

    public class ToolOffsetDataConverter
    {
        /// <summary>
        /// Fixed at construction, so one converter applies a single unit decision to every record
        /// it sees.
        /// </summary>
        MeasurementUnits _unit;
        /// <summary>
        /// Exact inch-to-millimetre factor; for example 0.5 inch becomes 12.7 mm.
        /// </summary>
        const double INCHTOMM = 25.4;

        public ToolOffsetDataConverter(MeasurementUnits unit)
        {
            _unit = unit;
        }

        /// <summary>
        /// The record is passed by ref, yet only fields inside the object change and the reference
        /// is never reassigned; a null record or an mm unit returns with nothing done.
        /// </summary>
        public void InchToMM(ref ToolOffsetData data)
        {
            if (_unit == MeasurementUnits.mm) return;

            if (data == null) return;
            // The type tests are separate ifs, but none of these classes derives from another, so
            // a record matches at most one test and is scaled once; a ToolOffsetData subclass not
            // listed here is left unchanged.
            if (data is ToolOffsetTypeA)
            {
                // A local is needed because a cast result cannot be passed by ref; it refers to
                // the same object as data, so the overload's changes land on the caller's record.
                ToolOffsetTypeA coerceData = data as ToolOffsetTypeA;
                InchToMM(ref coerceData);
            }

            if (data is ToolOffsetTypeB)
            {
                ToolOffsetTypeB coerceData = data as ToolOffsetTypeB;
                InchToMM(ref coerceData);
            }

            if (data is ToolOffsetTypeCD)
            {
                ToolOffsetTypeCD coerceData = data as ToolOffsetTypeCD;
                InchToMM(ref coerceData);
            }

            if (data is FanucToolOffsetTypeA)
            {
                FanucToolOffsetTypeA coerceData = data as FanucToolOffsetTypeA;
                InchToMM(ref coerceData);
            }

            if (data is FanucToolOffsetTypeB)
            {
                FanucToolOffsetTypeB coerceData = data as FanucToolOffsetTypeB;
                InchToMM(ref coerceData);
            }

            if (data is FanucToolOffsetTypeC)
            {
                FanucToolOffsetTypeC coerceData = data as FanucToolOffsetTypeC;
                InchToMM(ref coerceData);
            }

            if (data is MazatrolToolData)
            {
                MazatrolToolData coerceData = data as MazatrolToolData;
                InchToMM(ref coerceData);
            }
        }

        /// <summary>
        /// Overload resolution picks this double form for each field passed by ref and multiplies
        /// that field in place, so 2 inches becomes 50.8 mm.
        /// </summary>
        private void InchToMM(ref double data)
        {
            // Each overload repeats the mm check, so any of them is a no-op for mm even when
            // called directly.
            if (_unit == MeasurementUnits.mm) return;
            data = data * INCHTOMM;
        }

        private void InchToMM(ref ToolOffsetTypeA data)
        {
            if (_unit == MeasurementUnits.mm) return;

            // Converts Value and offset; the offset number and PelvavelTurretIndex are integers and
            // stay as they are.
            InchToMM(ref data.Value);
            InchToMM(ref data.offset);
        }

        private void InchToMM(ref ToolOffsetTypeB data)
        {
            if (_unit == MeasurementUnits.mm) return;
            InchToMM(ref data.Value);
            InchToMM(ref data.GeomLength);
            InchToMM(ref data.GeomRadius);
            InchToMM(ref data.WearLength);
            InchToMM(ref data.WearRadius);
        }

        private void InchToMM(ref ToolOffsetTypeCD data)
        {
            if (_unit == MeasurementUnits.mm) return;
            InchToMM(ref data.Value);
            InchToMM(ref data.GeomOffsetX);
            InchToMM(ref data.GeomOffsetY);
            InchToMM(ref data.GeomOffsetZ);
            InchToMM(ref data.WearCompX);
            InchToMM(ref data.WearCompY);
            InchToMM(ref data.WearCompZ);
            InchToMM(ref data.WearCompR);
        }

        private void InchToMM(ref FanucToolOffsetTypeA data)
        {
            if (_unit == MeasurementUnits.mm) return;
            InchToMM(ref data.Value);
            InchToMM(ref data.WearRadius);
        }

        private void InchToMM(ref FanucToolOffsetTypeB data)
        {
            if (_unit == MeasurementUnits.mm) return;
            InchToMM(ref data.Value);
            InchToMM(ref data.WearRadius);
            InchToMM(ref data.GeomRadius);
        }
         
        private void InchToMM(ref FanucToolOffsetTypeC data)
        {
            if (_unit == MeasurementUnits.mm) return;
            InchToMM(ref data.Value);
            InchToMM(ref data.WearRadius);
            InchToMM(ref data.WearLength);
            InchToMM(ref data.GeomRadius);
            InchToMM(ref data.GeomLength);
        }

        /// <summary>
        /// Value is converted once, then every item in ToolData, not only the active one, so
        /// changing ActiveIndex later still shows millimetre values.
        /// </summary>
        private void InchToMM(ref MazatrolToolData data)
        {
            if (_unit == MeasurementUnits.mm) return;
            InchToMM(ref data.Value);
            for (int i = 0; i < data.ToolData.Count; i++)
            {
                // The list indexer returns the item object, whose fields can then be passed by ref
                // and changed in place.
                InchToMM(ref data.ToolData[i].WearCompX);
                InchToMM(ref data.ToolData[i].WearCompY);
                InchToMM(ref data.ToolData[i].WearCompZ);
                InchToMM(ref data.ToolData[i].ToolLength);
                InchToMM(ref data.ToolData[i].ToolLengthB);
                InchToMM(ref data.ToolData[i].Diameter);
                InchToMM(ref data.ToolData[i].ToolSetX);
                InchToMM(ref data.ToolData[i].ToolSetZ);
            }
        }
    }
}
