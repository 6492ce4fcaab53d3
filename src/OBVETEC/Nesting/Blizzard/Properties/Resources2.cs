/*
 * Exposes named strings, an icon and a stream stored in the assembly's embedded resources under
 * the base name "OBVETEC.Nesting.Blizzard.Properties.Resources2", so callers read them as static
 * properties instead of handling keys. Every property goes through the shared Manager and passes
 * the shared Culture, so one culture setting governs all lookups. No value is cached except the
 * manager itself.
 */
using System.Windows.Forms;

namespace OBVETEC.Nesting.Blizzard.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources2 {
        
        /// <summary>
        /// Stays null until Manager is first read, then the same instance serves every later
        /// lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// While this is null, ResourceManager resolves each lookup against the current thread's UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources2() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager Manager {
            get {
                // The manager is created lazily on first use. If the base name does not match an
                // embedded resource set, a later lookup throws MissingManifestResourceException.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OBVETEC.Nesting.Blizzard.Properties.Resources2", typeof(Resources2).Assembly);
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
            // Because this field is static and shared, setting it changes every later lookup made
            // through any property. It does not affect strings that callers have already read.
            set {
                resourceCulture = value;
            }
        }

        internal static string CantAnswer {
            get {
                // Each getter does a fresh lookup on every read. GetString returns null when the
                // key is absent from the chosen culture and its fallback cultures.
                return Manager.GetString("CANT_ANS", resourceCulture);
            }
        }

        internal static string EndGet {
            get {
                return Manager.GetString("END_GET", resourceCulture);
            }
        }

        internal static string GetAnswer {
            get {
                return Manager.GetString("GET_ANS", resourceCulture);
            }
        }

        internal static string GetMaterialMessage {
            get {
                return Manager.GetString("GET_MATERIAL_MESSAGE", resourceCulture);
            }
        }

        internal static string GetPiece {
            get {
                return Manager.GetString("GET_PIECE", resourceCulture);
            }
        }

        internal static string GetMaterialExplanation {
            get {
                return Manager.GetString("GETMATERIAL_EXPLANATION", resourceCulture);
            }
        }

        internal static string GetPieceExplanation {
            get {
                return Manager.GetString("GETPIECE_EXPLANATION", resourceCulture);
            }
        }

        internal static string Item {
            get {
                return Manager.GetString("ITEM", resourceCulture);
            }
        }

        internal static System.Drawing.Icon ApplicationIcon {
            get {
                // A missing resource comes back as null and stays null after the cast. An object
                // of any other type makes the cast throw InvalidCastException.
                object obj = Manager.GetObject("J", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string Material {
            get {
                return Manager.GetString("MATERIAL", resourceCulture);
            }
        }

        internal static string Millimeters {
            get {
                // Keys are matched case-sensitively by default, so this lowercase key must match
                // the resource exactly.
                return Manager.GetString("mm", resourceCulture);
            }
        }

        internal static string NestExplanation {
            get {
                return Manager.GetString("NEST_EXPLANATION", resourceCulture);
            }
        }

        internal static string NestingMessage {
            get {
                return Manager.GetString("NESTING_MESSAGE", resourceCulture);
            }
        }

        internal static string NullString {
            get {
                return Manager.GetString("NULL_STRING", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream StartupStream {
            get {
                // GetStream returns null if no stream resource has this key.
                return Manager.GetStream("Startup", resourceCulture);
            }
        }

        internal static string Sum {
            get {
                return Manager.GetString("SUM", resourceCulture);
            }
        }
    }
}
