/*
 * Describes a named component that holds a list of features, with Save and Load each reporting
 * success as a bool.
 */
using System.Collections.Generic;

namespace Utilities.ExternalFile
{
    public interface IComponent
    {
        string Name
        {
            get;
            set;
        }

        List<IFeature> GearFeatures
        {
            get;
        }

        int NumberOfFeatures
        {
            get;
        }

        bool Save();

        bool Load();
    }
}
