/*
 * One feature of an external component (for example one flank path of a gear), as listed by
 * IComponent.GearFeatures.
 */
namespace Utilities.ExternalFile
{
    public interface IFeature
    {
    }
}
