namespace CtrlrInterface.Schema {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum CommType {
        
        /// <remarks/>
        Ethernet,
        
        /// <remarks/>
        PCI,
        
        /// <remarks/>
        HSSB,
    }
}
