namespace DDFCreator.Properties {
    using System.Drawing;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DDFCreator.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static Bitmap closeToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("closeToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap copy {
            get {
                object obj = ResourceManager.GetObject("copy", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap cut {
            get {
                object obj = ResourceManager.GetObject("cut", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap downloadToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("downloadToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap exitToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("exitToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap informationToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("informationToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap newToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("newToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap openToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("openToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap paste {
            get {
                object obj = ResourceManager.GetObject("paste", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap preferences {
            get {
                object obj = ResourceManager.GetObject("preferences", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap saveAsToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("saveAsToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap saveToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("saveToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        internal static Bitmap undo {
            get {
                object obj = ResourceManager.GetObject("undo", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap uploadToolStripMenuItem_Image {
            get {
                object obj = ResourceManager.GetObject("uploadToolStripMenuItem_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
    }
}
