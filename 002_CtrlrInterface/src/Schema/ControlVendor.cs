namespace CtrlrInterface.Schema {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum ControlVendor {
        
        /// <remarks/>
        Fanuc,
        
        /// <remarks/>
        Okuma,
        
        /// <remarks/>
        Siemens,
        
        /// <remarks/>
        Mitsubishi,
        
        /// <remarks/>
        Pelvavel,
        
        /// <remarks/>
        None,
    }
}
