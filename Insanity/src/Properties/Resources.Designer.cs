namespace Insanity.Properties {
    
    
    /// <summary>
    ///   The images of the forms' buttons (blank placeholders).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Insanity.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap delete_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delete_16x16", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap OrangeArrow_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("OrangeArrow_16x16", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap FolderOpened_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("FolderOpened_16x16", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ico_alpha_Lens_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ico_alpha_Lens_24x24", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap GoToNextHS {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("GoToNextHS", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap CheckmarkGreen_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CheckmarkGreen_16x16", resourceCulture)));
            }
        }
    }
}
