/*
 * Holds an order's number, type, licence package and the function categories ordered with it.
 * The category list is never null, so a request can always count it.
 */
using System.Collections.Generic;
using Utilities;

namespace LicenseModelLib
{
    public class OrderStruct
    {
        public string _OrderNumber;
        public string _OrderType;
        public LicensePack _OrderPackage;
        public List<eFunctionCategory> _FuncList = new List<eFunctionCategory>();
    }
}
