namespace CtrlrInterface.Schema {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum GroupTypes {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Main_Spindle,
        
        /// <remarks/>
        Sub_Spindle,
        
        /// <remarks/>
        Upper_Turret,
        
        /// <remarks/>
        Lower_Turret,
        
        /// <remarks/>
        Inter_Changeable_Head,
        
        /// <remarks/>
        Primary_Axis,
        
        /// <remarks/>
        Auxiliary_Axis,
        
        /// <remarks/>
        Table,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum MachineAxesID {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        X,
        
        /// <remarks/>
        Y,
        
        /// <remarks/>
        Z,
        
        /// <remarks/>
        U,
        
        /// <remarks/>
        V,
        
        /// <remarks/>
        W,
        
        /// <remarks/>
        A,
        
        /// <remarks/>
        B,
        
        /// <remarks/>
        C,
        
        /// <remarks/>
        Main_Spindle,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum MeasurementFaceType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        XPlus,
        
        /// <remarks/>
        XMinus,
        
        /// <remarks/>
        YPlus,
        
        /// <remarks/>
        YMinus,
        
        /// <remarks/>
        ZPlus,
        
        /// <remarks/>
        ZMinus,
        
        /// <remarks/>
        Skew,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum MemType {
        
        /// <remarks/>
        A,
        
        /// <remarks/>
        B,
        
        /// <remarks/>
        C,
        
        /// <remarks/>
        D,
        
        /// <remarks/>
        E,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum PivotType {
        
        /// <remarks/>
        WristCenter,
        
        /// <remarks/>
        WristZero,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum TablePositions {
        
        /// <remarks/>
        Upper,
        
        /// <remarks/>
        Lower,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum TableTypes {
        
        /// <remarks/>
        Single_Table,
        
        /// <remarks/>
        Stacked_Table,
        
        /// <remarks/>
        Dual_Table,
        
        /// <remarks/>
        Two_Axis_Table,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum ToolTableType {
        
        /// <remarks/>
        ToolOffset,
        
        /// <remarks/>
        MazatrolToolData,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum UnitType {
        
        /// <remarks/>
        MM,
        
        /// <remarks/>
        Inch,
    }
}
