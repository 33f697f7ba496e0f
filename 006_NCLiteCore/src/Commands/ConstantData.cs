/*
 * Object-type codes the constructed features write as the Type of their FeatureCmd element in the
 * XML output. The codes are PCDObjectTypes values: a circle fitted through point features is a
 * best-fit constructed circle, a line through point features a best-fit constructed line.
 */
using Utilities;

namespace NCLiteCore.Commands
{
    /// <summary>
    /// Output type codes of the constructed features, as int values of PCDObjectTypes.
    /// </summary>
    public static class ConstantData
    {
        /// <summary>FeatureCmd type of CommandConstructCircle.</summary>
        public const int CommandConstructCircle = (int)PCDObjectTypes.CONST_BF_CIRCLE;

        /// <summary>FeatureCmd type of CommandConstructLine.</summary>
        public const int CommandConstructLine = (int)PCDObjectTypes.CONST_BF_LINE;
    }
}
