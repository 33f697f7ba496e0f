#pragma warning disable 1591

namespace NCLiteCore {
    /// <summary>
    ///   A strongly-typed resource class
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Constant {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Constant() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NCLiteCore.Constant", typeof(Constant).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string DIM_ANGLEBETWEEN {
            get {
                return ResourceManager.GetString("DIM_ANGLEBETWEEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string DIM_DISTBETWEEN {
            get {
                return ResourceManager.GetString("DIM_DISTBETWEEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_CIR {
            get {
                return ResourceManager.GetString("FEAT_CIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_CONE {
            get {
                return ResourceManager.GetString("FEAT_CONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_CORNER {
            get {
                return ResourceManager.GetString("FEAT_CORNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_CYN {
            get {
                return ResourceManager.GetString("FEAT_CYN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_FLAT {
            get {
                return ResourceManager.GetString("FEAT_FLAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_KEY {
            get {
                return ResourceManager.GetString("FEAT_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_KEYWAY {
            get {
                return ResourceManager.GetString("FEAT_KEYWAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_LIN {
            get {
                return ResourceManager.GetString("FEAT_LIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_PLN {
            get {
                return ResourceManager.GetString("FEAT_PLN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_PNT {
            get {
                return ResourceManager.GetString("FEAT_PNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_POCKET {
            get {
                return ResourceManager.GetString("FEAT_POCKET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_SPH {
            get {
                return ResourceManager.GetString("FEAT_SPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string matching the given parameters.
        /// </summary>
        internal static string FEAT_WEB {
            get {
                return ResourceManager.GetString("FEAT_WEB", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
