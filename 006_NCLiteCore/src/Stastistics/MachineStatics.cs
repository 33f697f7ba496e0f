/*
 * Adds a Machine element to a given root, with the machine's name, department, location,
 * inventory, cost number and serial number each in its own child element; both the results XML and
 * the probe calibration XML use it.
 */
using System.Xml;
using Utilities;

namespace NCLiteCore.Stastistics
{
    public class MachineStatics
    {
        /// <summary>
        /// Captured when the object is created; its values are read only when AppendTo runs.
        /// </summary>
        private GlobalManager _globalManager = Core.GlobalManager;  

        public void AppendTo(XmlDocument xmlDoc, XmlElement xmlRoot)
        {
            // A null document or root adds nothing and raises no error.
            if (xmlDoc == null || xmlRoot == null) return;

            XmlElement machineParent = XMLUtilities.CreateElement(xmlDoc, xmlRoot, "Machine");
            xmlRoot.AppendChild(machineParent);
            XMLUtilities.CreateElement(xmlDoc, machineParent, "Name", "Value", _globalManager.MachineName);
            XMLUtilities.CreateElement(xmlDoc, machineParent, "Department", "Value", _globalManager.Department);
            XMLUtilities.CreateElement(xmlDoc, machineParent, "Location", "Value", _globalManager.Location);
            XMLUtilities.CreateElement(xmlDoc, machineParent, "Inventory", "Value", _globalManager.Inventory);
            XMLUtilities.CreateElement(xmlDoc, machineParent, "CostNumber", "Value", _globalManager.CostNumber);
            XMLUtilities.CreateElement(xmlDoc, machineParent, "SerialNumber", "Value", _globalManager.SerialNumber);
        }
    }
}
