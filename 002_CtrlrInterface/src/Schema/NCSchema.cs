namespace CtrlrInterface.Schema {
    using System.Xml.Serialization;
    using Utilities;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class NCData {
        
        private int fileVersionField;
        
        private string languageField;
        
        private NCDataActiveMachineDef activeMachineDefField;
        
        private NCDataMachine[] machineDefField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FileVersion {
            get {
                return this.fileVersionField;
            }
            set {
                this.fileVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataActiveMachineDef ActiveMachineDef {
            get {
                return this.activeMachineDefField;
            }
            set {
                this.activeMachineDefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Machine", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NCDataMachine[] MachineDef {
            get {
                return this.machineDefField;
            }
            set {
                this.machineDefField = value;
            }
        }
        
        public static NCDataMachine Create(string pathToXsd)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(GlobalResource.StringRes.DEFAULT_NCGAGE_DAT))
            {
                XMLUtilities.Validate(stream, pathToXsd);

                XmlSerializer serializer = new XmlSerializer(typeof(NCData));
                NCData data = (NCData)serializer.Deserialize(stream);

                stream.Close();

                return data.MachineDef[0];
            }
        }

        public static Utilities.MeasurementFace Convert(MeasurementFaceType face)
        {
            Utilities.MeasurementFace measFace = Utilities.MeasurementFace.None;
            switch (face)
            {
                case MeasurementFaceType.ZPlus:
                    measFace = Utilities.MeasurementFace.ZPlus;
                    break;
                case MeasurementFaceType.ZMinus:
                    measFace = Utilities.MeasurementFace.ZMinus;
                    break;
                case MeasurementFaceType.YPlus:
                    measFace = Utilities.MeasurementFace.YPlus;
                    break;
                case MeasurementFaceType.YMinus:
                    measFace = Utilities.MeasurementFace.YMinus;
                    break;
                case MeasurementFaceType.XPlus:
                    measFace = Utilities.MeasurementFace.XPlus;
                    break;
                case MeasurementFaceType.XMinus:
                    measFace = Utilities.MeasurementFace.XMinus;
                    break;
                case MeasurementFaceType.Skew:
                    measFace = Utilities.MeasurementFace.Skew;
                    break;
            }

            return measFace;
        }

        public static MeasurementFaceType Convert(Utilities.MeasurementFace face)
        {
            MeasurementFaceType measFace = MeasurementFaceType.None;
            switch (face)
            {
                case Utilities.MeasurementFace.ZPlus:
                    measFace = MeasurementFaceType.ZPlus;
                    break;
                case Utilities.MeasurementFace.ZMinus:
                    measFace = MeasurementFaceType.ZMinus;
                    break;
                case Utilities.MeasurementFace.YPlus:
                    measFace = MeasurementFaceType.YPlus;
                    break;
                case Utilities.MeasurementFace.YMinus:
                    measFace = MeasurementFaceType.YMinus;
                    break;
                case Utilities.MeasurementFace.XPlus:
                    measFace = MeasurementFaceType.XPlus;
                    break;
                case Utilities.MeasurementFace.XMinus:
                    measFace = MeasurementFaceType.XMinus;
                    break;
                case Utilities.MeasurementFace.Skew:
                    measFace = MeasurementFaceType.Skew;
                    break;
            }

            return measFace;
        }

        public static Utilities.CoordinateRotType Convert(CoordRotType rot)
        {
            Utilities.CoordinateRotType rotTypeNC = Utilities.CoordinateRotType.None;
            switch (rot)
            {
                case CoordRotType.G68:
                    rotTypeNC = Utilities.CoordinateRotType.G68;
                    break;
                case CoordRotType.G68_2:
                    rotTypeNC = Utilities.CoordinateRotType.G68_2;
                    break;
            }

            return rotTypeNC;
        }

        public static CoordRotType Convert(Utilities.CoordinateRotType rot)
        {
            CoordRotType rotTypeNC = CoordRotType.None;
            switch (rot)
            {
                case Utilities.CoordinateRotType.G68:
                    rotTypeNC = CoordRotType.G68;
                    break;
                case Utilities.CoordinateRotType.G68_2:
                    rotTypeNC = CoordRotType.G68_2;
                    break;
            }

            return rotTypeNC;
        }

        public static Utilities.MemoryType Convert(MemType memtype)
        {
            Utilities.MemoryType memTypeNC = Utilities.MemoryType.A;
            switch (memtype)
            {
                case MemType.A:
                    memTypeNC = Utilities.MemoryType.A;
                    break;
                case MemType.B:
                    memTypeNC = Utilities.MemoryType.B;
                    break;
                case MemType.C:
                    memTypeNC = Utilities.MemoryType.C;
                    break;
                case MemType.D:
                    memTypeNC = Utilities.MemoryType.D;
                    break;
                case MemType.E:
                    memTypeNC = Utilities.MemoryType.E;
                    break;
            }

            return memTypeNC;
        }

        public static MemType Convert(Utilities.MemoryType memtype)
        {
            MemType memTypeNC = MemType.A;
            switch (memtype)
            {
                case Utilities.MemoryType.A:
                    memTypeNC = MemType.A;
                    break;
                case Utilities.MemoryType.B:
                    memTypeNC = MemType.B;
                    break;
                case Utilities.MemoryType.C:
                    memTypeNC = MemType.C;
                    break;
                case Utilities.MemoryType.D:
                    memTypeNC = MemType.D;
                    break;
                case Utilities.MemoryType.E:
                    memTypeNC = MemType.E;
                    break;
            }

            return memTypeNC;
        }

        public static ePivotType Convert(PivotType pivottype)
        {
            ePivotType pivotTypeNC = ePivotType.WristCenter;
            if (pivottype == PivotType.WristZero)
            {
                pivotTypeNC = ePivotType.WristZero;
            }

            return pivotTypeNC;
        }
        public static PivotType Convert(ePivotType pivottype)
        {
            PivotType pivotTypeNC = PivotType.WristZero;
            if (pivottype == ePivotType.WristZero)
            {
                pivotTypeNC = PivotType.WristCenter;
            }

            return pivotTypeNC;
        }

        public static Utilities.eToolTableType Convert(ToolTableType tabletype)
        {
            Utilities.eToolTableType tableTypeNC = Utilities.eToolTableType.EIAToolOffset;
            if (tabletype == ToolTableType.MazatrolToolData)
            {
                tableTypeNC = Utilities.eToolTableType.MazatrolToolData;
            }

            return tableTypeNC;
        }

        public static ToolTableType Convert(Utilities.eToolTableType tabletype)
        {
            ToolTableType tableTypeNC = ToolTableType.ToolOffset;
            if (tabletype == Utilities.eToolTableType.MazatrolToolData)
            {
                tableTypeNC = ToolTableType.MazatrolToolData;
            }

            return tableTypeNC;
        }

        public static MeasurementUnits Convert(UnitType unit)
        {
            MeasurementUnits unitNC = MeasurementUnits.mm;
            if (unit == UnitType.Inch)
            {
                unitNC = MeasurementUnits.Inch;
            }

            return unitNC;
        }

        public static UnitType Convert(MeasurementUnits unit)
        {
            UnitType unitNC = UnitType.MM;
            if (unit == MeasurementUnits.Inch)
            {
                unitNC = UnitType.Inch;
            }

            return unitNC;
        }

        public static Utilities.eCommType Convert(CommType comm)
        {
            Utilities.eCommType commNC = Utilities.eCommType.Ethernet;
            switch (comm)
            {
                case CommType.Ethernet:
                    commNC = Utilities.eCommType.Ethernet;
                    break;
                case CommType.PCI:
                    commNC = Utilities.eCommType.PCI;
                    break;
                case CommType.HSSB:
                    commNC = Utilities.eCommType.HSSB;
                    break;
            }

            return commNC;
        }

        public static CommType Convert(Utilities.eCommType comm)
        {
            CommType commNC = CommType.Ethernet;
            switch (comm)
            {
                case Utilities.eCommType.Ethernet:
                    commNC = CommType.Ethernet;
                    break;
                case Utilities.eCommType.PCI:
                    commNC = CommType.PCI;
                    break;
                case Utilities.eCommType.HSSB:
                    commNC = CommType.HSSB;
                    break;
            }

            return commNC;
        }

        public static MachineAxesEnum Convert(MachineAxesID memtype)
        {
            MachineAxesEnum memTypeNC = MachineAxesEnum.NONE;
            switch (memtype)
            {
                case MachineAxesID.X:
                    memTypeNC = MachineAxesEnum.X;
                    break;
                case MachineAxesID.Y:
                    memTypeNC = MachineAxesEnum.Y;
                    break;
                case MachineAxesID.Z:
                    memTypeNC = MachineAxesEnum.Z;
                    break;
                case MachineAxesID.A:
                    memTypeNC = MachineAxesEnum.A;
                    break;
                case MachineAxesID.B:
                    memTypeNC = MachineAxesEnum.B;
                    break;
                case MachineAxesID.C:
                    memTypeNC = MachineAxesEnum.C;
                    break;
                case MachineAxesID.U:
                    memTypeNC = MachineAxesEnum.U;
                    break;
                case MachineAxesID.V:
                    memTypeNC = MachineAxesEnum.V;
                    break;
                case MachineAxesID.W:
                    memTypeNC = MachineAxesEnum.W;
                    break;
            }

            return memTypeNC;
        }

        public static MachineAxesID Convert(MachineAxesEnum memtype)
        {
             MachineAxesID memTypeNC = MachineAxesID.NONE;
            switch (memtype)
            {
                case MachineAxesEnum.X:
                    memTypeNC = MachineAxesID.X;
                    break;
                case MachineAxesEnum.Y:
                    memTypeNC = MachineAxesID.Y;
                    break;
                case MachineAxesEnum.Z:
                    memTypeNC = MachineAxesID.Z;
                    break;
                case MachineAxesEnum.A:
                    memTypeNC = MachineAxesID.A;
                    break;
                case MachineAxesEnum.B:
                    memTypeNC = MachineAxesID.B;
                    break;
                case MachineAxesEnum.C:
                    memTypeNC = MachineAxesID.C;
                    break;
                case MachineAxesEnum.U:
                    memTypeNC = MachineAxesID.U;
                    break;
                case MachineAxesEnum.V:
                    memTypeNC = MachineAxesID.V;
                    break;
                case MachineAxesEnum.W:
                    memTypeNC = MachineAxesID.W;
                    break;
            }

            return memTypeNC;
        }

        public static Utilities.eControlModel Convert(ControlVendor vendor)
        {
            Utilities.eControlModel vendorNC = Utilities.eControlModel.None;
            switch (vendor)
            {
                case ControlVendor.Fanuc:
                    vendorNC = Utilities.eControlModel.Fanuc;
                    break;
                case ControlVendor.Okuma:
                    vendorNC = Utilities.eControlModel.Okuma;
                    break;
                case ControlVendor.Mitsubishi:
                    vendorNC = Utilities.eControlModel.Mitsubishi;
                    break;
                case ControlVendor.Pelvavel:
                    vendorNC = Utilities.eControlModel.Pelvavel;
                    break;
                case ControlVendor.Siemens:
                    vendorNC = Utilities.eControlModel.Siemens;
                    break;
            }

            return vendorNC;
        }
        public static ControlVendor Convert(Utilities.eControlModel vendor)
        {
            ControlVendor vendorNC = ControlVendor.None;
            switch (vendor)
            {
                case Utilities.eControlModel.Fanuc:
                    vendorNC = ControlVendor.Fanuc;
                    break;
                case Utilities.eControlModel.Okuma:
                    vendorNC = ControlVendor.Okuma;
                    break;
                case Utilities.eControlModel.Mitsubishi:
                    vendorNC = ControlVendor.Mitsubishi;
                    break;
                case Utilities.eControlModel.Pelvavel:
                    vendorNC = ControlVendor.Pelvavel;
                    break;
                case Utilities.eControlModel.Siemens:
                    vendorNC = ControlVendor.Siemens;
                    break;
            }

            return vendorNC;
        }

        public static AxisType Convert(AxisTypes type)
        {
            AxisType typeNC = AxisType.linear;
            switch (type)
            {
                case AxisTypes.linear:
                    typeNC = AxisType.linear;
                    break;
                case AxisTypes.rotary_table:
                    typeNC = AxisType.rotary_table;
                    break;
                case AxisTypes.wrist:
                    typeNC = AxisType.wrist;
                    break;
                case AxisTypes.None:
                    typeNC = AxisType.none;
                    break;
            }

            return typeNC;
        }

        public static AxisTypes Convert(AxisType type)
        {
            AxisTypes typeNC = AxisTypes.linear;
            switch (type)
            {
                case AxisType.linear:
                    typeNC = AxisTypes.linear;
                    break;
                case AxisType.rotary_table:
                    typeNC = AxisTypes.rotary_table;
                    break;
                case AxisType.wrist:
                    typeNC = AxisTypes.wrist;
                    break;
                case AxisType.none:
                    typeNC = AxisTypes.None;
                    break;
            }

            return typeNC;
        }

        public static eConnectType ConvertGroupType(GroupTypes type)
        {
            eConnectType typeNC = eConnectType.MainSpindle;
            switch (type)
            {
                case GroupTypes.Main_Spindle:
                    typeNC = eConnectType.MainSpindle;
                    break;
                case GroupTypes.Sub_Spindle:
                    typeNC = eConnectType.SubSpindle;
                    break;
                case GroupTypes.Lower_Turret:
                    typeNC = eConnectType.LowerTurret;
                    break;
                case GroupTypes.Upper_Turret:
                    typeNC = eConnectType.UpperTurret;
                    break;
                case GroupTypes.Inter_Changeable_Head:
                    typeNC = eConnectType.InterChangeableHead;
                    break;
                case GroupTypes.Primary_Axis:
                    typeNC = eConnectType.PrimaryAxis;
                    break;
                case GroupTypes.Table:
                    typeNC = eConnectType.Table;
                    break;
                case GroupTypes.Auxiliary_Axis:
                    typeNC = eConnectType.AuxiliaryAxis;
                    break;
                default:
                    typeNC = eConnectType.Unknown;
                    break;

            }

            return typeNC;
        }

        public static GroupTypes ConvertGroupType(eConnectType type)
        {
            GroupTypes typeNC = GroupTypes.Main_Spindle;
            switch (type)
            {
                case eConnectType.MainSpindle:
                    typeNC = GroupTypes.Main_Spindle;
                    break;
                case eConnectType.SubSpindle:
                    typeNC = GroupTypes.Sub_Spindle;
                    break;
                case eConnectType.LowerTurret:
                    typeNC = GroupTypes.Lower_Turret;
                    break;
                case eConnectType.UpperTurret:
                    typeNC = GroupTypes.Upper_Turret;
                    break;
                case eConnectType.InterChangeableHead:
                    typeNC = GroupTypes.Inter_Changeable_Head;
                    break;
                case eConnectType.PrimaryAxis:
                    typeNC = GroupTypes.Primary_Axis;
                    break;
                case eConnectType.Table:
                    typeNC = GroupTypes.Table;
                    break;
                case eConnectType.AuxiliaryAxis:
                    typeNC = GroupTypes.Auxiliary_Axis;
                    break;
                case eConnectType.Unknown:
                    typeNC = GroupTypes.Unknown;
                    break;
            }

            return typeNC;
        }

        public static eTableType ConvertTableType(TableTypes type)
        {
            eTableType typeNC = eTableType.SingleTable;
            switch (type)
            {
                case TableTypes.Single_Table:
                    typeNC = eTableType.SingleTable;
                    break;
                case TableTypes.Stacked_Table:
                    typeNC = eTableType.StackedTable;
                    break;
                case TableTypes.Dual_Table:
                    typeNC = eTableType.DualTable;
                    break;
            }

            return typeNC;
        }

        public static TableTypes ConvertTableType(eTableType type)
        {
            TableTypes typeNC = TableTypes.Single_Table;
            switch (type)
            {
                case eTableType.SingleTable:
                    typeNC = TableTypes.Single_Table;
                    break;
                case eTableType.StackedTable:
                    typeNC = TableTypes.Stacked_Table;
                    break;
                case eTableType.DualTable:
                    typeNC = TableTypes.Dual_Table;
                    break;
            }

            return typeNC;
        }

        public static eTablePosition ConvertTablePosition(TablePositions type)
        {
            eTablePosition typeNC = eTablePosition.Upper;
            switch (type)
            {
                case TablePositions.Upper:
                    typeNC = eTablePosition.Upper;
                    break;
                case TablePositions.Lower:
                    typeNC = eTablePosition.Lower;
                    break;
            }

            return typeNC;
        }

        public static TablePositions ConvertTablePosition(eTablePosition type)
        {
            TablePositions typeNC = TablePositions.Upper;
            switch (type)
            {
                case eTablePosition.Upper:
                    typeNC = TablePositions.Upper;
                    break;
                case eTablePosition.Lower:
                    typeNC = TablePositions.Lower;
                    break;
            }

            return typeNC;
        }


        public static Utilities.eGSystemType Convert(GSystemType gCode)
        {
            Utilities.eGSystemType gSystem = Utilities.eGSystemType.A;
            switch (gCode)
            {
                case GSystemType.A:
                    gSystem = Utilities.eGSystemType.A;
                    break;
                case GSystemType.B:
                    gSystem = Utilities.eGSystemType.B;
                    break;
                case GSystemType.C:
                    gSystem = Utilities.eGSystemType.C;
                    break;
            }

            return gSystem;
        }
        public static GSystemType Convert(Utilities.eGSystemType gCode)
        {
            GSystemType gSystem = GSystemType.A;
            switch (gCode)
            {
                case Utilities.eGSystemType.A:
                    gSystem = GSystemType.A;
                    break;
                case Utilities.eGSystemType.B:
                    gSystem = GSystemType.B;
                    break;
                case Utilities.eGSystemType.C:
                    gSystem = GSystemType.C;
                    break;
            }

            return gSystem;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataActiveMachineDef {
        
        private string machineField;
        
        private string configurationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Machine {
            get {
                return this.machineField;
            }
            set {
                this.machineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Configuration {
            get {
                return this.configurationField;
            }
            set {
                this.configurationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachine {
        
        private string nameField;
        
        private string versionField;
        
        private string machineAPIVersionField;
        
        private string departmentField;
        
        private string locationField;
        
        private string inventoryField;
        
        private string costNumberField;
        
        private string serialNumberField;
        
        private bool offlineModeField;
        
        private NCDataMachineController controllerField;
        
        private NCDataMachineConfiguration[] configField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MachineAPIVersion {
            get {
                return this.machineAPIVersionField;
            }
            set {
                this.machineAPIVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inventory {
            get {
                return this.inventoryField;
            }
            set {
                this.inventoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostNumber {
            get {
                return this.costNumberField;
            }
            set {
                this.costNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool OfflineMode {
            get {
                return this.offlineModeField;
            }
            set {
                this.offlineModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineController Controller {
            get {
                return this.controllerField;
            }
            set {
                this.controllerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Configuration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NCDataMachineConfiguration[] Config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineController {
        
        private ControlVendor manufacturerField;
        
        private string modelField;
        
        private NCDataMachineControllerConnection connectionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ControlVendor Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineControllerConnection Connection {
            get {
                return this.connectionField;
            }
            set {
                this.connectionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineControllerConnection {
        
        private string connectTextField;
        
        private CommType commTypeField;
        
        private NCDataMachineControllerConnectionCredentials credentialsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ConnectText {
            get {
                return this.connectTextField;
            }
            set {
                this.connectTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommType CommType {
            get {
                return this.commTypeField;
            }
            set {
                this.commTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineControllerConnectionCredentials Credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineControllerConnectionCredentials {
        
        private string vendorCodeField;
        
        private string configToolPwdField;
        
        private string nCGagePwdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VendorCode {
            get {
                return this.vendorCodeField;
            }
            set {
                this.vendorCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ConfigToolPwd {
            get {
                return this.configToolPwdField;
            }
            set {
                this.configToolPwdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NCGagePwd {
            get {
                return this.nCGagePwdField;
            }
            set {
                this.nCGagePwdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class NCDataMachineConfiguration {
        
        private string nameField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private NCDataMachineConfigurationAxis[] axesField;
        
        private NCDataMachineConfigurationKinematics kinematicsField;
        
        private NCDataMachineConfigurationSettings settingsField;
        
        private NCDataMachineConfigurationPCDMISSettings pCDMISSettingsField;
        
        private NCDataMachineConfigurationSubroutines subroutinesField;
        
        private NCDataMachineConfigurationAdvanced advancedField;
        
        private NCDataMachineConfigurationMTMNetService mTMNetServiceField;
        
        private NCDataMachineConfigurationKeyboard keyboardField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
            
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Axis", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NCDataMachineConfigurationAxis[] Axes {
            get {
                return this.axesField;
            }
            set {
                this.axesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationKinematics Kinematics {
            get {
                return this.kinematicsField;
            }
            set {
                this.kinematicsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSettings Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationPCDMISSettings PCDMISSettings {
            get {
                return this.pCDMISSettingsField;
            }
            set {
                this.pCDMISSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationSubroutines Subroutines {
            get {
                return this.subroutinesField;
            }
            set {
                this.subroutinesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationAdvanced Advanced {
            get {
                return this.advancedField;
            }
            set {
                this.advancedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationMTMNetService MTMNetService {
            get {
                return this.mTMNetServiceField;
            }
            set {
                this.mTMNetServiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NCDataMachineConfigurationKeyboard Keyboard {
            get {
                return this.keyboardField;
            }
            set {
                this.keyboardField = value;
            }
        }
    }
}
