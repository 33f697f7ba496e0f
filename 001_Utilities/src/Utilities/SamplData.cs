/*
 * Records a control returns when it samples axis positions at high rate, and the axis positions
 * of the active work offset. The controls in this program do not implement sampling yet, so the
 * records carry no fields.
 */
namespace Utilities
{
    /// <summary>
    /// One sampled axis-position record.
    /// </summary>
    public class SamplData
    {
    }

    /// <summary>
    /// Axis positions relative to the active work offset.
    /// </summary>
    public class AddressOffsetAxisValues
    {
    }
}
