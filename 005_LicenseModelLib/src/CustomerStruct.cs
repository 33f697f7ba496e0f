/*
 * Holds a customer's company, address, phone and contact-person details as public text fields, all
 * null until something assigns them.
 */
using System.Xml.Serialization;

namespace LicenseModelLib
{
    public class CustomerStruct
    {
        public string _CustomerCompany;     // 회사 Name
        public string _CustomerNumber;
        public string _CustomerAddr1;
        public string _CustomerAddr2;
        public string _CustomerCity;
        public string _CustomerPostCode;
        public string _CustomerCountry;
        public string _CustomerTel;
        public string _CustomerFax;
        /// <summary>
        /// The contact's name is kept as separate first and last fields.
        /// </summary>
        public string _ContactFirstName;
        public string _ContactLastName;
        public string _ContactDept;
        public string _ContactEmail;
    }
}
