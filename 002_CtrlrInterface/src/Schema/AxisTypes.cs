using System;

namespace CtrlrInterface.Schema {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum AxisTypes {
        
        /// <remarks/>
        linear,
        
        /// <remarks/>
        rotary_table,
        
        /// <remarks/>
        wrist,
        
        /// <remarks/>
        None,
    }
}
