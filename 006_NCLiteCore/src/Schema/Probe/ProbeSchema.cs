using System.Xml.Serialization;


namespace NCLiteCore.Schema.Probe {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum ProbeType {
        
        /// <remarks/>
        eSingle,
        
        /// <remarks/>
        eStar,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum CalibrationType {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        SPHERE,
        
        /// <remarks/>
        RING,
        
        /// <remarks/>
        WristHead,
        
        /// <remarks/>
        RotaryTable,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum MachineSpindleType {
        
        /// <remarks/>
        Main,
        
        /// <remarks/>
        Sub,
    }
}
namespace NCLiteCore.Schema.Probe.Legacy30 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum ProbeType {
        
        /// <remarks/>
        eSingle,
        
        /// <remarks/>
        eStar,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum CalibrationType {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        SPHERE,
        
        /// <remarks/>
        RING,
        
        /// <remarks/>
        WristHead,
        
        /// <remarks/>
        RotaryTable,
    }
}
