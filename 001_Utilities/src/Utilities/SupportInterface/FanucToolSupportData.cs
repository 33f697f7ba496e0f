/*
 * Describes three offset layouts that hold one, two or four radius and length values for a
 * numbered offset. Each layout answers GetValueByType only for the ToolOffsetType values it stores
 * and leaves value null for any other. GetValueTypeList names exactly those types, so callers can
 * walk the list and fetch each boxed double without knowing which layout they hold.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace Utilities.SupportInterface
{
    public class FanucToolOffsetTypeA : ToolOffsetData
    {
        [DefaultValue(0.0)]
        public double WearRadius;

        public FanucToolOffsetTypeA()
            : this(0)
        {
        }

        /// <summary>
        /// The base call narrows the int offset number to ushort, so values outside 0 to 65535
        /// wrap; for example 70000 becomes 4464.
        /// </summary>
        public FanucToolOffsetTypeA(int tofsNumber)
            : base((ushort)tofsNumber)
        {
        }

        public override void GetValueByType(ToolOffsetType toType, out object value)
        {
            value = null;
            switch (toType)
            {
                case ToolOffsetType.WearRadius:
                    // The double is boxed, so callers must unbox it as double rather than as
                    // another numeric type.
                    value = (object)WearRadius;
                break;
            }
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely.
        /// </summary>
        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            toTypeList = new List<ToolOffsetType>();
            toTypeList.Add(ToolOffsetType.WearRadius);
        }
    }

    public class FanucToolOffsetTypeB : ToolOffsetData
    {
        [DefaultValue(0.0)]
        public double GeomRadius;
        [DefaultValue(0.0)]
        public double WearRadius;

        public FanucToolOffsetTypeB()
            : this(0)
        {
        }

        public FanucToolOffsetTypeB(int tofsNumber)
            : base((ushort)tofsNumber)
        {
        }

        public override void GetValueByType(ToolOffsetType toType, out object value)
        {
            value = null;
            switch (toType)
            {
                case ToolOffsetType.GeoRadius: value = (object)GeomRadius;
                    break;
                case ToolOffsetType.WearRadius: value = (object)WearRadius;
                    break;
            }
        }

        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            toTypeList = new List<ToolOffsetType>();
            // WearRadius is listed before GeoRadius, the reverse of the switch above, so anything
            // shown in list order puts wear first.
            toTypeList.Add(ToolOffsetType.WearRadius);
            toTypeList.Add(ToolOffsetType.GeoRadius);
        }
    }

    public class FanucToolOffsetTypeC : ToolOffsetData
    {
        [DefaultValue(0.0)]
        public double GeomLength;
        [DefaultValue(0.0)]
        public double GeomRadius;
        [DefaultValue(0.0)]
        public double WearLength;
        [DefaultValue(0.0)]
        public double WearRadius;

        public FanucToolOffsetTypeC()
            : this(0)
        {
        }

        public FanucToolOffsetTypeC(int tofsNumber)
            : base((ushort)tofsNumber)
        {
        }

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

        /// <summary>
        /// Lists geometry length and radius before wear length and radius, the same order in which
        /// the fields are declared.
        /// </summary>
        public override void GetValueTypeList(out List<ToolOffsetType> toTypeList)
        {
            toTypeList = new List<ToolOffsetType>();
            toTypeList.Add(ToolOffsetType.GeoLength);
            toTypeList.Add(ToolOffsetType.GeoRadius);
            toTypeList.Add(ToolOffsetType.WearLength);
            toTypeList.Add(ToolOffsetType.WearRadius);
        }
    }
}
