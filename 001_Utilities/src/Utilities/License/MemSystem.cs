/*
 * Keeps licence, trial and first-use state in one encrypted, hidden XML file and reads it back
 * into public fields. SaveAsFile builds the full document from the fields. Load fills the fields
 * from either the current layout or an older flat one. SaveLicenseCounter patches only the trial
 * counter in the existing file. MappsSave and MappsLoad use a smaller layout of dates and a pop-up
 * flag at the same path. Every write goes encrypt, clear attributes, write, then mark hidden and
 * system; every read goes read, strip NULs, decrypt, parse.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using GlobalResource;
using Utilities.LogFileOutput;

namespace Utilities.License {
  public class MemSystem {
    /// <summary>
    /// Written as FormatVersion. Load treats anything above 5 as the current layout, and MappsLoad
    /// reads PopWindow only above 6, so files written now take the newer paths in both.
    /// </summary>
    int _FormatNumber = 7;
    /// <summary>
    /// Key passed to CryptoHelper for both encryption and decryption, so a file can only be read
    /// back with the same uid it was written with.
    /// </summary>
    string _publicKey = string.Empty;

    /// <summary>
    /// The public fields below are what Load fills and SaveAsFile writes. Load overwrites each one
    /// as it goes, so a failure part way through leaves the earlier fields already changed.
    /// </summary>
    public DateTime _sysCreated = DateTime.UtcNow;
    public DateTime _sysLastVisit = DateTime.UtcNow;
    public DateTime _sysLicGenTime = GlobalConstParameters.DateTime_InitValue;
    public bool _sysbActivatedLic = false;
    public LicCtrlType _syseLicType = LicCtrlType.None;
    public int _LicTrialCounter = 0;
    public DateTime _sysLicActivatedFrom = GlobalConstParameters.DateTime_InitValue;
    /// <summary>
    /// Written and read only by the MappsSave and MappsLoad layout; it keeps its prior value when
    /// the file is older than format 7.
    /// </summary>
    public int _popWindow = 1;  // Default 1

    private string _memsysFullPath = string.Empty;

    public MemSystem(string uid, string memsysFullPath) {
      _publicKey = uid;
      _memsysFullPath = memsysFullPath;
    }
    public string MemSystemFileFullPath {
      get { return _memsysFullPath; }
      set { _memsysFullPath = value; }
    }

    /// <summary>
    /// Rewrites the whole file from the fields. Failures are logged and swallowed, so callers get
    /// no signal that the save did not happen.
    /// </summary>
    public void SaveAsFile() {
      try {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.PreserveWhitespace = true;
        XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0",
                                                            Encoding.Unicode.EncodingName,
                                                            "yes");
        xmldoc.AppendChild(xmldecl);
        XmlComment xmlcmt = xmldoc.CreateComment("NC Gage Memory System File.");
        xmldoc.AppendChild(xmlcmt);
        XmlNode xmlroot = xmldoc.CreateNode(XmlNodeType.Element, "MemorySystem", string.Empty);
        xmldoc.AppendChild(xmlroot);
        XMLUtilities.CreateElement(xmldoc, xmlroot, "FormatVersion", "Number", _FormatNumber);

        SaveMemSysCommon(xmldoc, xmlroot);

        XmlElement actElem = (XmlElement)XMLUtilities.AddElement(xmldoc, xmlroot, "Activated");
        XMLUtilities.CreateElement(xmldoc, actElem, "LicenseActivated", "Value", _sysbActivatedLic);
        XMLUtilities.CreateElement(xmldoc, actElem, "LicenseActivatedFrom", "Value", _sysLicActivatedFrom);

        // The whole document, declaration included, is encrypted as one string, so the file on
        // disk holds no readable XML.
        string en_xml = CryptoHelper.Encrypt(xmldoc.InnerXml, _publicKey);
        // Attributes are reset to Normal before deleting, since the previous save left the file
        // hidden and system.
        if (File.Exists(_memsysFullPath)) {
          SetFileAttr(FileAttributes.Normal);
          File.Delete(_memsysFullPath);
        }

        StreamWriter sw = new StreamWriter(_memsysFullPath, false, Encoding.Unicode);
        sw.Write(en_xml);
        sw.Close();

        // Through SetFileAttr this also stamps the file's creation time with _sysCreated.
        SetFileAttr(FileAttributes.Hidden | FileAttributes.System);
      }
      catch (Exception ex) {
        Bugout.WriteException(ex);
      }
    }

    /// <summary>
    /// Writes the fields shared by the current layout. LastVisit is always the moment of saving,
    /// not _sysLastVisit. The type is stored by enum name so that Load can Enum.Parse it back.
    /// </summary>
    public void SaveMemSysCommon(XmlDocument xmlDoc, XmlNode xmlnode) {
      XMLUtilities.CreateElement(xmlDoc, xmlnode, "CreatedTime", "Value", _sysCreated);
      XMLUtilities.CreateElement(xmlDoc, xmlnode, "LastVisit", "Date", DateTime.UtcNow);

      XmlElement licElem = (XmlElement)XMLUtilities.AddElement(xmlDoc, xmlnode, "LicenseInfo");
      XMLUtilities.CreateElement(xmlDoc, licElem, "LicenseGenTime", "Value", _sysLicGenTime);
      XMLUtilities.CreateElement(xmlDoc, licElem, "Type", "Value", _syseLicType.ToString());
      XMLUtilities.CreateElement(xmlDoc, licElem, "CounterForTrial", "Value", _LicTrialCounter);
    }
    /// <summary>
    /// Returns false on any failure, including a missing file, a wrong key or an unknown licence
    /// type name; the exception is logged.
    /// </summary>
    public bool Load() {
      try {
        StreamReader sr = new StreamReader(_memsysFullPath, Encoding.Unicode);
        // At most 10000 characters are read. The unused tail of the buffer stays as NUL
        // characters, which the Replace below strips before decryption.
        char[] data = new char[10000];
        int nbytes = sr.Read(data, 0, data.Length);
        sr.Close();
        string inp = new string(data);
        inp = inp.Replace("\0", string.Empty);
        string de_xml = CryptoHelper.Decrypt(inp, _publicKey);

        XmlDocument xmldoc = new XmlDocument();
        // With no resolver, DTDs or external entities in the decrypted text are not fetched.
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(de_xml);

        XmlElement rootElem = null;
        // A root named NCGageSystem is taken first; otherwise the first MemorySystem element is
        // used.
        XmlNodeList nodeList = xmldoc.GetElementsByTagName("NCGageSystem");
        if (nodeList.Count == 0) {
          nodeList = xmldoc.GetElementsByTagName("MemorySystem");
          foreach (XmlNode node in nodeList) {
            XmlElement elem = (XmlElement)node;
            if (elem.Name == "MemorySystem") {
              rootElem = elem;
              break;
            }
          }
        }
        else {
          rootElem = (XmlElement)nodeList.Item(0);
        }

        int _format = 0;
        XMLUtilities.GetElementValue(xmldoc, rootElem, "FormatVersion", "Number", out _format);

        // Format 6 and above use the nested LicenseInfo and Activated blocks written by
        // SaveAsFile, and 5 and below use the flat legacy layout. Example: a file with
        // FormatVersion 7 takes this branch.
        if (_format > 5) {
          XMLUtilities.GetElementValue(xmldoc, rootElem, "CreatedTime", "Value", out _sysCreated);
          XMLUtilities.GetElementValue(xmldoc, rootElem, "LastVisit", "Date", out _sysLastVisit);

          XmlElement lic_elem = XMLUtilities.GetElement(xmldoc, rootElem, "LicenseInfo");
          if (lic_elem != null) {
            XMLUtilities.GetElementValue(xmldoc, lic_elem, "LicenseGenTime", "Value", out _sysLicGenTime);
            string strType;
            XMLUtilities.GetElementValue(xmldoc, lic_elem, "Type", "Value", out strType);
            // Enum.Parse throws on a missing or unknown name, which ends the load with false.
            _syseLicType = (LicCtrlType)Enum.Parse(typeof(LicCtrlType), strType);
            XMLUtilities.GetElementValue(xmldoc, lic_elem, "CounterForTrial", "Value", out _LicTrialCounter);
          }

          XmlElement actElem = XMLUtilities.GetElement(xmldoc, rootElem, "Activated");
          XMLUtilities.GetElementValue(xmldoc, actElem, "LicenseActivated", "Value", out _sysbActivatedLic);
          XMLUtilities.GetElementValue(xmldoc, actElem, "LicenseActivatedFrom", "Value", out _sysLicActivatedFrom);
        }
        else {
          // In the legacy layout, Installed maps to _sysCreated and the licence type comes from
          // the Type attribute of Trial.
          XMLUtilities.GetElementValue(xmldoc, rootElem, "Installed", "Date", out _sysCreated);
          XMLUtilities.GetElementValue(xmldoc, rootElem, "LastVisit", "Date", out _sysLastVisit);
          // LicenseEffective exists only from format 4 on, so format 3 and below keep the
          // activation date's initial value.
          if (_format > 3) {
            XMLUtilities.GetElementValue(xmldoc, rootElem, "LicenseEffective", "Date", out _sysLicActivatedFrom);
          }
          XMLUtilities.GetElementValue(xmldoc, rootElem, "Activated", "Value", out _sysbActivatedLic);
          string strType;
          XMLUtilities.GetElementValue(xmldoc, rootElem, "Trial", "Type", out strType);
          _syseLicType = (LicCtrlType)Enum.Parse(typeof(LicCtrlType), strType);

          // The counter is read only for a licence type other than None; otherwise it keeps its
          // prior value.
          if (_syseLicType != LicCtrlType.None) {
            XMLUtilities.GetElementValue(xmldoc, rootElem, "Counter", "Value", out _LicTrialCounter);
          }

          // Reads the Value and Date attributes of the Activated element into the activation
          // fields, after the earlier Activated read.
          XmlElement actElem = XMLUtilities.GetElement(xmldoc, rootElem, "Activated");
          XMLUtilities.GetAttribute(xmldoc, actElem, "Value", out _sysbActivatedLic);
          XMLUtilities.GetAttribute(xmldoc, actElem, "Date", out _sysLicActivatedFrom);
        }
      }
      catch (Exception ex) {
        Bugout.WriteException(ex);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Sets the attributes and resets the creation time to _sysCreated, so rewrites don't move the
    /// file's creation date. It does nothing if the file is absent and logs any error.
    /// </summary>
    void SetFileAttr(FileAttributes fattr) {
      try {
        if (File.Exists(_memsysFullPath)) {
          File.SetAttributes(_memsysFullPath, fattr);
          File.SetCreationTime(_memsysFullPath, _sysCreated);
        }
      }
      catch (Exception ex) {
        Bugout.WriteException(ex);
      }
    }
    /// <summary>
    /// Updates only the trial counter in the existing file and keeps all other content. It returns
    /// false if the file is missing, if no counter element is found or if any step throws.
    /// </summary>
    public bool SaveLicenseCounter() {
      try {
        if (File.Exists(_memsysFullPath)) {
          StreamReader sr = new StreamReader(_memsysFullPath, Encoding.Unicode);
          char[] data = new char[10000];
          int nbytes = sr.Read(data, 0, data.Length);
          sr.Close();
          string inp = new string(data);
          inp = inp.Replace("\0", string.Empty);
          string de_xml = CryptoHelper.Decrypt(inp, _publicKey);

          XmlDocument xmldoc = new XmlDocument();
          xmldoc.XmlResolver = null;
          xmldoc.LoadXml(de_xml);

          // The legacy layout names the element Counter and the current one CounterForTrial;
          // Counter is tried first.
          XmlNodeList nodeList = xmldoc.GetElementsByTagName("Counter");

          XmlElement rootElem = null;
          foreach (XmlNode node in nodeList) {
            XmlElement elem = (XmlElement)node;
            if (elem.Name == "Counter") {
              rootElem = elem;
              break;
            }
          }
          if (rootElem == null) {
            nodeList = xmldoc.GetElementsByTagName("CounterForTrial");
            rootElem = (XmlElement)nodeList.Item(0);
          }


          if (rootElem != null) {
            // If the element has no Value attribute, the null result throws, which is caught and
            // returns false.
            XmlNode atts = XMLUtilities.GetAttribute(xmldoc, rootElem, "Value");
            atts.Value = _LicTrialCounter.ToString();

            string en_xml = CryptoHelper.Encrypt(xmldoc.InnerXml, _publicKey);

            // The file is overwritten in place rather than deleted. Attributes are cleared first
            // so the write isn't refused because of the hidden and system flags.
            SetFileAttr(FileAttributes.Normal);

            StreamWriter sw = new StreamWriter(_memsysFullPath, false, Encoding.Unicode);
            sw.Write(en_xml);
            sw.Close();

            SetFileAttr(FileAttributes.Hidden | FileAttributes.System);
          }
          else return false;
        }
        else return false;
      }
      catch (Exception ex) {
        Bugout.WriteException(ex);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Writes the reduced layout with only format, dates and PopWindow, replacing whatever file is
    /// at the path, licence data included. It returns true only once the write has finished.
    /// </summary>
    public bool MappsSave() {
      bool bResult = false;
      try {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.PreserveWhitespace = true;
        XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0",
                                                            Encoding.Unicode.EncodingName,
                                                            "yes");
        xmldoc.AppendChild(xmldecl);
        XmlComment xmlcmt = xmldoc.CreateComment("NC Gage Memory System File.");
        xmldoc.AppendChild(xmlcmt);
        XmlNode xmlroot = xmldoc.CreateNode(XmlNodeType.Element, "MemorySystem", string.Empty);
        xmldoc.AppendChild(xmlroot);
        XMLUtilities.CreateElement(xmldoc, xmlroot, "FormatVersion", "Number", _FormatNumber);
        XMLUtilities.CreateElement(xmldoc, xmlroot, "CreatedTime", "Value", _sysCreated);
        XMLUtilities.CreateElement(xmldoc, xmlroot, "LastVisit", "Date", DateTime.UtcNow);
        XMLUtilities.CreateElement(xmldoc, xmlroot, "PopWindow", "Enabled", _popWindow);

        string en_xml = CryptoHelper.Encrypt(xmldoc.InnerXml, _publicKey);
        if (File.Exists(_memsysFullPath)) {
          SetFileAttr(FileAttributes.Normal);
          File.Delete(_memsysFullPath);
        }

        StreamWriter sw = new StreamWriter(_memsysFullPath, false, Encoding.Unicode);
        sw.Write(en_xml);
        sw.Close();

        SetFileAttr(FileAttributes.Hidden | FileAttributes.System);
        bResult = true;
      }
      catch (Exception ex) {
        Bugout.WriteException(ex);
      }
      return bResult;
    }
    /// <summary>
    /// Reads the reduced layout. It returns false without logging when the file is absent, and
    /// false with logging on any other failure.
    /// </summary>
    public bool MappsLoad() {
      try {
        if (!File.Exists(_memsysFullPath)) {
          return false;
        }

        StreamReader sr = new StreamReader(_memsysFullPath, Encoding.Unicode);
        char[] data = new char[10000];
        int nbytes = sr.Read(data, 0, data.Length);
        sr.Close();
        string inp = new string(data);
        inp = inp.Replace("\0", string.Empty);
        string de_xml = CryptoHelper.Decrypt(inp, _publicKey);

        XmlDocument xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(de_xml);

        XmlElement rootElem = null;
        rootElem = XMLUtilities.GetRootElement(xmldoc, "MemorySystem");

        int _format = 0;
        XMLUtilities.GetElementValue(xmldoc, rootElem, "FormatVersion", "Number", out _format);
        XMLUtilities.GetElementValue(xmldoc, rootElem, "CreatedTime", "Value", out _sysCreated);
        XMLUtilities.GetElementValue(xmldoc, rootElem, "LastVisit", "Date", out _sysLastVisit);
        // PopWindow exists only from format 7, so older files leave _popWindow unchanged.
        if (_format > 6) XMLUtilities.GetElementValue(xmldoc, rootElem, "PopWindow", "Enabled", out _popWindow);
      }
      catch (Exception ex) {
        Bugout.WriteException(ex);
        return false;
      }
      return true;
    }
  }
}
