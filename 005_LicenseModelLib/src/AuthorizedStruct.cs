/*
 * Holds reseller company and support contact text, and each field starts empty rather than null.
 */
namespace LicenseModelLib
{
    public class AuthorizedStruct
    {
        public string _AuthorizedCompany = string.Empty;

        public string _SupportContact = string.Empty;
        public string _SupportTel = string.Empty;
        public string _SupportEmail = string.Empty;
    }
}
