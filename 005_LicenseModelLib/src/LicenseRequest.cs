/*
 * Builds an encrypted license request from customer, order, hardware and install data, writes it
 * to a file, and reads such requests back into the same fields. genRequestText assembles an XML
 * document under a RequestInfo root: the shared MemSystem data, the installation data from
 * LicenseModel, then the customer and order nodes, and it encrypts the result with the key given
 * to the constructor. SaveAsFile writes that text in UTF-16, and Load reads it back with the same
 * encoding and key before ParseXML walks the nodes. ParseXML picks the current layout or an older
 * attribute-based one by the stored format version. Parsing overwrites both this object's fields
 * and static fields of LicenseModel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Management;
using Utilities;
using Utilities.License;
using LogFileOutput = Utilities.LogFileOutput;

namespace LicenseModelLib
{
    /// <summary>
    /// Hold license model control description
    /// Provide basic function to load/create license requester.
    /// </summary>
    public class LicenseRequest
    {
        /// <summary>
        /// xml version used
        /// </summary>
        private int m_xmlVersion = 6;
        /// <summary>
        /// Set once from the constructor's uid and used as the key for both Encrypt and Decrypt, so
        /// a request can only be read back by an instance built with the same uid.
        /// </summary>
        private string _publicKey = string.Empty;
        /// <summary>
        /// Filled with the machine's hardware information each time a request is generated, or with
        /// the stored value when a request is parsed.
        /// </summary>
        private string _pcInfo = string.Empty;

        public string get_PCInfo()
        {
            return _pcInfo;
        }

        /// <summary>
        /// Holds the last encrypted request text. SaveAsFile reuses it when asked not to
        /// regenerate, and genRequestText returns it unchanged if generation throws.
        /// </summary>
        private string _EncryptedReq = string.Empty;

        /// <summary>
        /// These public holders are filled by the caller before a request is generated.
        /// LoadCustomerLog replaces them with fresh instances, so references taken earlier go stale
        /// after a load.
        /// </summary>
        public CustomerStruct _customerStruct = new CustomerStruct();
        public ProbeStruct _probeStruct = new ProbeStruct();
        public MachineStruct _machineStruct = new MachineStruct();
        public ControllerStruct _contrllerStruct = new ControllerStruct();
        public OrderStruct _orderStruct = new OrderStruct();

        /// <summary>
        /// old model request
        /// </summary>
        public bool bOldVersionV20 = false;

        /// <summary>
        /// Common variable
        /// </summary>
        public DateTime _sysCreated = DateTime.UtcNow;
        public DateTime _sysLastVisit = DateTime.UtcNow;
        /// <summary>
        /// Stays at the library's initial value until a LicenseInfo node supplies a generation
        /// time.
        /// </summary>
        public DateTime _sysLicGenTime = GlobalConstParameters.DateTime_InitValue;
        public bool _sysbActivatedLic = false;
        public LicCtrlType _syseLicType = LicCtrlType.License;
        /// <summary>
        /// Read only when the stored license type is not LicCtrlType.License; otherwise it keeps
        /// its current value.
        /// </summary>
        public int _LicTrialCounter = 0;

        /// <summary>
        /// return created time.
        /// </summary>
        /// <returns></returns>
        public DateTime get_CreatedSysTime()
        {
            return this._sysCreated;
        }

        /// <summary>
        /// Initialise license Model control.
        /// </summary>
        /// <param name="uid">unique ID</param>
        public LicenseRequest(string uid)
        {
            _publicKey = uid;
        }

        /// <summary>
        /// Call to load model control, which will load local file, or create new one
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // Works on the shared MemSystem object owned by LicenseModel and returns its Load
            // result; no field of this request is touched.
            MemSystem _memsysObj = LicenseModel.get_MemsysObj();
            bool bSuc = _memsysObj.Load();

            return bSuc;
        }


        /// <summary>
        /// create sub node of organization to license log
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlnode">Current parent node</param>
        public void CreateCustomerLog(XmlDocument xmlDoc, XmlNode xmlnode)
        {
            XmlElement xmlelem;
            // Customer and Contact_Person are written as sibling children of the given parent, and
            // both take their values from _customerStruct.
            xmlelem = XMLUtilities.AddElement(xmlDoc, xmlnode, "Customer");
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Company", "Value", _customerStruct._CustomerCompany);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Number", "Value", _customerStruct._CustomerNumber);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Address1", "Value", _customerStruct._CustomerAddr1);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Address2", "Value", _customerStruct._CustomerAddr2);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "City", "Value", _customerStruct._CustomerCity);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "PostCode", "Value", _customerStruct._CustomerPostCode);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Country", "Value", _customerStruct._CustomerCountry);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Tel", "Value", _customerStruct._CustomerTel);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Fax", "Value", _customerStruct._CustomerFax);
            xmlelem = XMLUtilities.AddElement(xmlDoc, xmlnode, "Contact_Person");
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "FirstName", "Value", _customerStruct._ContactFirstName);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "LastName", "Value", _customerStruct._ContactLastName);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Department", "Value", _customerStruct._ContactDept);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Email", "Value", _customerStruct._ContactEmail);


            //------------------------------
            //create sub node of probe to license log
            //------------------------------
            xmlelem = XMLUtilities.AddElement(xmlDoc, xmlnode, "Probe_Information");
            // Each section is a separate child of the same parent. LoadCustomerLog looks them up
            // by these exact tag and attribute names, so a rename here must be made there as well.
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Manufacturer", "Value", _probeStruct._ProbeManufacturer);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Model", "Value", _probeStruct._ProbeModel);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "SerialNumber", "Value", _probeStruct._ProbeSerialNumber);


            //------------------------------
            //create sub node of machine to license log
            //------------------------------
            xmlelem = XMLUtilities.AddElement(xmlDoc, xmlnode, "Machine_Information");
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Manufacturer", "Value", _machineStruct._MachineManufacturer);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Model", "Value", _machineStruct._MachineModel);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "NumberOfAxis", "Value", _machineStruct._MachineNumbOfAxis);

            //------------------------------
            //create sub node of controller to license log
            //------------------------------
            xmlelem = XMLUtilities.AddElement(xmlDoc, xmlnode, "Controller_Information");
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Manufacturer", "Value", _contrllerStruct._ControllerManufacturer);
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Model", "Value", _contrllerStruct._ControllerModel);

            //------------------------------
            //create sub node of order to license log
            //------------------------------
            xmlelem = XMLUtilities.AddElement(xmlDoc, xmlnode, "Order_Information");
            // Only the order number is written here. CreateOrderLog later adds type, package and
            // categories to this same Order_Information element, so it must run after this method.
            XMLUtilities.CreateElement(xmlDoc, xmlelem, "Number", "Value", _orderStruct._OrderNumber);
        }

        /// <summary>
        /// create sub node of order 
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlnode">Current parent node</param>
        internal void CreateOrderLog(XmlDocument xmlDoc, XmlNode xmlnode)
        {
            XmlElement xmlelem;
            //------------------------------
            //create sub node of order to license log
            //------------------------------
            XmlNode itemnode = XMLUtilities.GetElement(xmlDoc, xmlnode, "Order_Information");

            XMLUtilities.CreateElement(xmlDoc, itemnode, "Type", "Value", _orderStruct._OrderType);
            // The package enum is stored by name, and LoadCustomerLog accepts it back only if that
            // name is still defined in LicensePack.
            XMLUtilities.CreateElement(xmlDoc, itemnode, "Package", "Value", _orderStruct._OrderPackage.ToString());

            // With an empty list no FunctionCategoryList element is written at all. The loader
            // treats the missing element as no list and keeps the default that OrderStruct gives
            // _FuncList.
            if (_orderStruct._FuncList.Count > 0)
            {
                xmlelem = XMLUtilities.AddElement(xmlDoc, itemnode, "FunctionCategoryList");
                XMLUtilities.CreateElement(xmlDoc, xmlelem, "Count", "Value", _orderStruct._FuncList.Count);

                for (int i = 0; i < _orderStruct._FuncList.Count; i++)
                {
                    eFunctionCategory lf = _orderStruct._FuncList[i];
                    // Each entry gets an indexed tag holding the enum name; for two categories
                    // this writes Count=2, then Category_0 and Category_1, which the loader reads
                    // back in the same order.
                    XMLUtilities.CreateElement(xmlDoc, xmlelem, string.Format("Category_{0}", i), "Value", lf.ToString());
                }
            }
        }

        /// <summary>
        /// load customer, contact, probe, machine, controller and order nodes of license log
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlelem">Current parent node</param>
        internal void LoadCustomerLog(XmlDocument xmlDoc, XmlElement xmlelem)
        {
            try
            {
                // New holders are created first so that values from an earlier load cannot survive
                // when a node or attribute is absent from this document.
                _customerStruct = new CustomerStruct();
                _probeStruct = new ProbeStruct();
                _machineStruct = new MachineStruct();
                _contrllerStruct = new ControllerStruct();
                _orderStruct = new OrderStruct();

                //------------------------------
                //read customer area
                //------------------------------
                XmlElement itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "Customer");
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Company", "Value", out _customerStruct._CustomerCompany);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Number", "Value", out _customerStruct._CustomerNumber);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Address1", "Value", out _customerStruct._CustomerAddr1);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Address2", "Value", out _customerStruct._CustomerAddr2);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "City", "Value", out _customerStruct._CustomerCity);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "PostCode", "Value", out _customerStruct._CustomerPostCode);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Country", "Value", out _customerStruct._CustomerCountry);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Tel", "Value", out _customerStruct._CustomerTel);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Fax", "Value", out _customerStruct._CustomerFax);

                //------------------------------
                itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "Contact_Person");
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "FirstName", "Value", out _customerStruct._ContactFirstName);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "LastName", "Value", out _customerStruct._ContactLastName);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Department", "Value", out _customerStruct._ContactDept);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Email", "Value", out _customerStruct._ContactEmail);

                //------------------------------
                //read probe area
                //------------------------------
                itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "Probe_Information");
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Manufacturer", "Value", out _probeStruct._ProbeManufacturer);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Model", "Value", out _probeStruct._ProbeModel);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "SerialNumber", "Value", out _probeStruct._ProbeSerialNumber);

                //------------------------------
                //read machine area
                //------------------------------
                itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "Machine_Information");
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Manufacturer", "Value", out _machineStruct._MachineManufacturer);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Model", "Value", out _machineStruct._MachineModel);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "NumberOfAxis", "Value", out _machineStruct._MachineNumbOfAxis);

                //------------------------------
                //read controller area
                //------------------------------
                itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "Controller_Information");
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Manufacturer", "Value", out _contrllerStruct._ControllerManufacturer);
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Model", "Value", out _contrllerStruct._ControllerModel);

                //------------------------------
                //read order application area
                //------------------------------
                itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "Order_Information");
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Number", "Value", out _orderStruct._OrderNumber);

                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Type", "Value", out _orderStruct._OrderType);
                string attr;
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Package", "Value", out attr);
                // An undefined or missing package name is skipped here rather than thrown, leaving
                // the package at OrderStruct's default.
                if (Enum.IsDefined(typeof(LicensePack), attr)) _orderStruct._OrderPackage = (LicensePack)Enum.Parse(typeof(LicensePack), attr);

                // The category list is searched under Order_Information, the same parent that
                // CreateOrderLog wrote it to.
                itemelem = XMLUtilities.GetElement(xmlDoc, itemelem, "FunctionCategoryList");

                if (itemelem != null)
                {
                    int count = 0;
                    // If the Count node is missing, count stays 0, the list is created empty and
                    // the loop below does not run.
                    XMLUtilities.GetElementValue(xmlDoc, itemelem, "Count", "Value", ref count);

                    _orderStruct._FuncList = new List<eFunctionCategory>(count);

                    for (int i = 0; i < count; i++)
                    {
                        XMLUtilities.GetElementValue(xmlDoc, itemelem, string.Format("Category_{0}", i), "Value", out attr);

                        // Unlike the package, an unknown category name makes Enum.Parse throw; the
                        // catch below then ends the load with the earlier fields already filled.
                        eFunctionCategory category = (eFunctionCategory)Enum.Parse(typeof(eFunctionCategory), attr);
                        _orderStruct._FuncList.Add(category);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown, so the caller carries on with
                // whatever fields were read before the failure.
                MessageBox.Show("Load File error" + ex.Message, "Exception", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Generage request text
        /// </summary>
        /// <returns>encrypted request</returns>
        internal string genRequestText()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With whitespace preserved, InnerXml below keeps the document exactly as it was
                // built before it is encrypted.
                xmlDoc.PreserveWhitespace = true;

                XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0",
                    System.Text.Encoding.Unicode.EncodingName, "yes");
                xmlDoc.AppendChild(dec);
                // create a comment and append to the document root node
                XmlComment comment = xmlDoc.CreateComment(@"NC Gage License Request");
                xmlDoc.AppendChild(comment);

                // ParseXML looks for this root tag first, before trying the older RegisterRequest
                // root.
                XmlNode rootnode = xmlDoc.CreateNode(XmlNodeType.Element, "RequestInfo", string.Empty);
                xmlDoc.AppendChild(rootnode);


                // Writes version 6. ParseXML treats any version above 5 as this element-based
                // layout and anything lower as the older attribute layout.
                XMLUtilities.CreateElement(xmlDoc, rootnode, "FormatVersion", "Value", m_xmlVersion);
                // The hardware string is cached in _pcInfo as well as written into the document,
                // so get_PCInfo returns what was sent in the last request.
                this._pcInfo = InfoManager.GetHardwareInformation();
                XMLUtilities.CreateElement(xmlDoc, rootnode, "PCInformation", "Value", this._pcInfo);

                MemSystem _memsysObj = LicenseModel.get_MemsysObj();
                XmlElement xmlelem = XMLUtilities.AddElement(xmlDoc, rootnode, "SystemFile");
                // The shared MemSystem object writes its own children under SystemFile, and
                // LoadMemSysCommon reads this element back when a request is parsed.
                _memsysObj.SaveMemSysCommon(xmlDoc, xmlelem);


                xmlelem = XMLUtilities.AddElement(xmlDoc, rootnode, "Installation");
                // The installation values come from static fields of LicenseModel; ParseXML writes
                // the parsed values back into those same fields.
                XMLUtilities.CreateElement(xmlDoc, xmlelem, "Version", "Value", LicenseModel._AppVersion);
                XMLUtilities.CreateElement(xmlDoc, xmlelem, "BuildNumber", "Value", LicenseModel._BuildNumber);
                XMLUtilities.CreateElement(xmlDoc, xmlelem, "BuildDate", "Value", LicenseModel._BuildDate);

                CreateCustomerLog(xmlDoc, rootnode);

                CreateOrderLog(xmlDoc, rootnode);

                // The whole serialized document, including the declaration and comment, is what
                // gets encrypted.
                string context = xmlDoc.InnerXml;

                // Encrypted with the uid given to the constructor; Load must use the same key to
                // decrypt.
                _EncryptedReq = CryptoHelper.Encrypt(context, _publicKey);
            }
            catch (Exception)
            {
 
            }
            // After an exception in any step this is still the previous text, which is empty if no
            // request was ever generated.
            return _EncryptedReq;
        }


        /// <summary>
        /// Save license model
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="reGen"></param>
        internal void SaveAsFile(string filepath, bool reGen)
        {
            try
            {
                // When reGen is false the stored text is written as it stands, which is an empty
                // file if genRequestText has never run.
                this._EncryptedReq = reGen ? genRequestText() : _EncryptedReq;
                // An empty path only regenerates the stored text without writing anything.
                if (!string.IsNullOrEmpty(filepath))
                {
                    // The file is overwritten and written as UTF-16, the same encoding Load uses
                    // when it reads a file.
                    StreamWriter sw = new StreamWriter(filepath, false, System.Text.Encoding.Unicode);
                    sw.Write(_EncryptedReq);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers cannot tell from this method
                // whether the file was written.
                LogFileOutput.Bugout.WriteFile(LogFileOutput.DebugLevels.Error, "Failed to generate license request.");
                LogFileOutput.Bugout.WriteException(ex);
            }
        }

        /// <summary>
        /// Load license control data from given file path or text.
        /// </summary>
        /// <param name="txtContent"></param>
        /// <param name="bFile"></param>
        /// <returns></returns>
        public bool Load(string txtContent, bool bFile)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch any external resource named in the
                // decrypted document.
                xmlDoc.XmlResolver = null;
                // bFile chooses whether txtContent is a path to a saved request or the encrypted
                // text itself; both paths then decrypt and parse the same way.
                if (bFile)
                {
                    StreamReader sr = new StreamReader(txtContent, System.Text.Encoding.Unicode);
                    // A single Read call fills a fixed buffer of 10000 characters, and unused
                    // slots stay '\0', which the Replace below strips out.
                    char[] buffer = new char[10000];
                    sr.Read(buffer, 0, buffer.Length);
                    sr.Close();
                    string request = new string(buffer);
                    request = request.Replace("\0", string.Empty);//Remove extra \0
                    string doc = CryptoHelper.Decrypt(request, _publicKey);
                    xmlDoc.LoadXml(doc);
                    return ParseXML(xmlDoc);
                }
                else
                {
                    // Null characters are removed here too, so text pasted from a file read the
                    // same way decrypts to the same result.
                    txtContent = txtContent.Replace("\0", string.Empty);//Remove extra \0
                    string doc = CryptoHelper.Decrypt(txtContent, _publicKey);
                    xmlDoc.LoadXml(doc);
                    return ParseXML(xmlDoc);
                }
            }
            catch (Exception)
            {
                // Decryption, XML and file errors all turn into false; a parse that runs through
                // without an exception returns true.
                return false;
            }
        }

        /// <summary>
        /// parse XML Doc
        /// </summary>
        /// <param name="xmlDoc"></param>
        internal bool ParseXML(XmlDocument xmlDoc)
        {
            bool bSuc = false;
            try
            {
                // The current format uses a RequestInfo root and the older format uses
                // RegisterRequest; if neither is found, itemelem stays null.
                XmlNodeList nodelist = xmlDoc.GetElementsByTagName("RequestInfo");
                XmlElement itemelem = null;
                if (nodelist.Count > 0)
                {
                    itemelem = (XmlElement)nodelist.Item(0);
                }
                else
                {
                    nodelist = xmlDoc.GetElementsByTagName("RegisterRequest");
                    if (nodelist.Count > 0)
                    {
                        itemelem = (XmlElement)nodelist.Item(0);
                    }
                }



                // If neither read below sets the version, it stays 0 and the older branch runs
                // without reading the Installation build data.
                int formatVer = 0;
                //check format version
                if (!XMLUtilities.GetElementValue(xmlDoc, itemelem, "FormatVersion", "Value", ref formatVer))
                    XMLUtilities.GetElementValue(xmlDoc, itemelem, "FormatVersion", "Number", ref formatVer);


                // Version 6 from genRequestText lands here; versions 1 to 5 and a missing version
                // fall to the older attribute-based layout.
                if (formatVer > 5)
                {
                    XMLUtilities.GetElementValue(xmlDoc, itemelem, "PCInformation", "Value", out this._pcInfo);
                    ////-------------------------------
                    ////get system file
                    XmlElement xmlelem = XMLUtilities.GetElement(xmlDoc, itemelem, "SystemFile");

                    // System data is read before the installation and customer nodes; an exception
                    // thrown inside it reaches the catch below and skips both.
                    LoadMemSysCommon(xmlDoc, xmlelem);

                    xmlelem = XMLUtilities.GetElement(xmlDoc, itemelem, "Installation");
                    // These values are written into LicenseModel's static fields, replacing the
                    // running application's own version and build values for every later user of
                    // them.
                    XMLUtilities.GetElementValue(xmlDoc, xmlelem, "Version", "Value", out LicenseModel._AppVersion);
                    XMLUtilities.GetElementValue(xmlDoc, xmlelem, "BuildNumber", "Value", out LicenseModel._BuildNumber);
                    XMLUtilities.GetElementValue(xmlDoc, xmlelem, "BuildDate", "Value", ref LicenseModel._BuildDate);

                    LoadCustomerLog(xmlDoc, itemelem);
                }
                else
                {
                    // Marks the request as the older format; in this branch no customer, probe,
                    // machine, controller or order data is read.
                    this.bOldVersionV20 = true;

                    XmlElement xmlelem = XMLUtilities.GetElement(xmlDoc, itemelem, "PC");
                    // In the older format the PC information is an attribute named Information on
                    // a PC element, not a Value attribute.
                    XMLUtilities.GetAttribute(xmlDoc, xmlelem, "Information", ref this._pcInfo);

                    ////-------------------------------
                    ////get system file
                    xmlelem = XMLUtilities.GetElement(xmlDoc, itemelem, "SystemFile");

                    XMLUtilities.GetAttribute(xmlDoc, xmlelem, "CreatedDate", ref this._sysCreated);

                    xmlelem = XMLUtilities.GetElement(xmlDoc, itemelem, "Version");
                    XMLUtilities.GetAttribute(xmlDoc, xmlelem, "Value", ref LicenseModel._AppVersion);
                    // Only versions 1 to 5 carry build data; for version 0 the build fields keep
                    // their current values.
                    if (formatVer > 0)
                    {
                        xmlelem = XMLUtilities.GetElement(xmlDoc, itemelem, "Installation");
                        XMLUtilities.GetAttribute(xmlDoc, xmlelem, "BuildNumber", ref LicenseModel._BuildNumber);
                        XMLUtilities.GetAttribute(xmlDoc, xmlelem, "BuildDate", ref LicenseModel._BuildDate);
                    }
                }
                // Reached only when no exception was thrown above; errors caught inside
                // LoadCustomerLog do not stop this.
                bSuc = true;
            }
            catch (Exception)
            {
            }
            return bSuc;
        }


        /// <summary>
        /// Load xml child node
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlelem"></param>
        internal void LoadMemSysCommon(XmlDocument xmlDoc, XmlElement xmlelem)
        {
            ////sys model, common
            XMLUtilities.GetElementValue(xmlDoc, xmlelem, "CreatedTime", "Value", ref this._sysCreated);
            // The last visit time is read from a Date attribute, whereas the creation time uses
            // Value.
            XMLUtilities.GetElementValue(xmlDoc, xmlelem, "LastVisit", "Date", ref this._sysLastVisit);
            ////sys model, LickGenTime
            XmlElement itemelem = XMLUtilities.GetElement(xmlDoc, xmlelem, "LicenseInfo");
            // A SystemFile without a LicenseInfo child leaves the generation time, license type
            // and trial counter unchanged.
            if (itemelem != null)
            {
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "LicenseGenTime", "Value", ref this._sysLicGenTime);

                string attr;
                XMLUtilities.GetElementValue(xmlDoc, itemelem, "Type", "Value", out attr);
                // A missing or unknown type name makes Enum.Parse throw; from ParseXML this ends
                // the parse with false before the customer data is read.
                _syseLicType = (LicCtrlType)Enum.Parse(typeof(LicCtrlType), attr);

                if (_syseLicType != LicCtrlType.License)
                {

                    // For example, a stored type other than License reads the CounterForTrial
                    // value into _LicTrialCounter, while a License type leaves the counter at its
                    // current value.
                    XMLUtilities.GetElementValue(xmlDoc, itemelem, "CounterForTrial", "Value", ref this._LicTrialCounter);
                }
            }
        }
    }
}
