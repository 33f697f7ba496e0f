namespace CtrlrInterface.Schema.legacy30 {
     
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NCDataMachineConfigurationKeyboard {
        
        private bool enableKeyBoardField;
        
        private bool enableKeyBoardFieldSpecified;
        
        private int keyBoardBackColorField;
        
        private bool keyBoardBackColorFieldSpecified;
        
        private int keySizeField;
        
        private bool keySizeFieldSpecified;
        
        private int keyFrameColorField;
        
        private bool keyFrameColorFieldSpecified;
        
        private int normalBackColorField;
        
        private bool normalBackColorFieldSpecified;
        
        private int hoverBackColorField;
        
        private bool hoverBackColorFieldSpecified;
        
        private int pressBackColorField;
        
        private bool pressBackColorFieldSpecified;
        
        private double fontSizeField;
        
        private bool fontSizeFieldSpecified;
        
        private int fontColorField;
        
        private bool fontColorFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EnableKeyBoard {
            get {
                return this.enableKeyBoardField;
            }
            set {
                this.enableKeyBoardField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableKeyBoardSpecified {
            get {
                return this.enableKeyBoardFieldSpecified;
            }
            set {
                this.enableKeyBoardFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeyBoardBackColor {
            get {
                return this.keyBoardBackColorField;
            }
            set {
                this.keyBoardBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyBoardBackColorSpecified {
            get {
                return this.keyBoardBackColorFieldSpecified;
            }
            set {
                this.keyBoardBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeySize {
            get {
                return this.keySizeField;
            }
            set {
                this.keySizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeySizeSpecified {
            get {
                return this.keySizeFieldSpecified;
            }
            set {
                this.keySizeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int KeyFrameColor {
            get {
                return this.keyFrameColorField;
            }
            set {
                this.keyFrameColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyFrameColorSpecified {
            get {
                return this.keyFrameColorFieldSpecified;
            }
            set {
                this.keyFrameColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int NormalBackColor {
            get {
                return this.normalBackColorField;
            }
            set {
                this.normalBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormalBackColorSpecified {
            get {
                return this.normalBackColorFieldSpecified;
            }
            set {
                this.normalBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int HoverBackColor {
            get {
                return this.hoverBackColorField;
            }
            set {
                this.hoverBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoverBackColorSpecified {
            get {
                return this.hoverBackColorFieldSpecified;
            }
            set {
                this.hoverBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int PressBackColor {
            get {
                return this.pressBackColorField;
            }
            set {
                this.pressBackColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressBackColorSpecified {
            get {
                return this.pressBackColorFieldSpecified;
            }
            set {
                this.pressBackColorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double FontSize {
            get {
                return this.fontSizeField;
            }
            set {
                this.fontSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontSizeSpecified {
            get {
                return this.fontSizeFieldSpecified;
            }
            set {
                this.fontSizeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int FontColor {
            get {
                return this.fontColorField;
            }
            set {
                this.fontColorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontColorSpecified {
            get {
                return this.fontColorFieldSpecified;
            }
            set {
                this.fontColorFieldSpecified = value;
            }
        }
    }
}
