namespace CtrlrInterface.Schema {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    public enum CoordRotType {
        
        /// <remarks/>
        G68,
        
        /// <remarks/>
        G68_2,
        
        /// <remarks/>
        None,
    }
}
