namespace SCANER.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SCANER.Properties.Resources", typeof(Resources).Assembly);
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
        internal static string rsChangeSystemNo {
            get {
                return ResourceManager.GetString("rsChangeSystemNo", resourceCulture);
            }
        }
        internal static string rsConnectDB {
            get {
                return ResourceManager.GetString("rsConnectDB", resourceCulture);
            }
        }
        internal static string rsConnectDBFail {
            get {
                return ResourceManager.GetString("rsConnectDBFail", resourceCulture);
            }
        }
        internal static string rsConnectDBSuccess {
            get {
                return ResourceManager.GetString("rsConnectDBSuccess", resourceCulture);
            }
        }
        internal static string rsDBConnect {
            get {
                return ResourceManager.GetString("rsDBConnect", resourceCulture);
            }
        }
        internal static string rsDownloadFail {
            get {
                return ResourceManager.GetString("rsDownloadFail", resourceCulture);
            }
        }
        internal static string rsDownloadSuccess {
            get {
                return ResourceManager.GetString("rsDownloadSuccess", resourceCulture);
            }
        }
        internal static string rsErrorLength {
            get {
                return ResourceManager.GetString("rsErrorLength", resourceCulture);
            }
        }
        internal static string rsErrorRespond {
            get {
                return ResourceManager.GetString("rsErrorRespond", resourceCulture);
            }
        }
        internal static string rsErrorSystemNo {
            get {
                return ResourceManager.GetString("rsErrorSystemNo", resourceCulture);
            }
        }
        internal static string rsImportStart {
            get {
                return ResourceManager.GetString("rsImportStart", resourceCulture);
            }
        }
        internal static string rsInputSystemNo {
            get {
                return ResourceManager.GetString("rsInputSystemNo", resourceCulture);
            }
        }
        internal static string rsNoProcess {
            get {
                return ResourceManager.GetString("rsNoProcess", resourceCulture);
            }
        }
        internal static string rsOpenComError {
            get {
                return ResourceManager.GetString("rsOpenComError", resourceCulture);
            }
        }
        internal static string rsOpenComError2 {
            get {
                return ResourceManager.GetString("rsOpenComError2", resourceCulture);
            }
        }
        internal static string rsOpenPortNoRespond {
            get {
                return ResourceManager.GetString("rsOpenPortNoRespond", resourceCulture);
            }
        }
        internal static string rsOpenPortSuccess {
            get {
                return ResourceManager.GetString("rsOpenPortSuccess", resourceCulture);
            }
        }
        internal static string rsOpenUSBFail {
            get {
                return ResourceManager.GetString("rsOpenUSBFail", resourceCulture);
            }
        }
        internal static string rsOpenUSBSuccess {
            get {
                return ResourceManager.GetString("rsOpenUSBSuccess", resourceCulture);
            }
        }
        internal static string rsRespond {
            get {
                return ResourceManager.GetString("rsRespond", resourceCulture);
            }
        }
        internal static string rsSaveLocal {
            get {
                return ResourceManager.GetString("rsSaveLocal", resourceCulture);
            }
        }
        internal static string rsSaveLocalFail {
            get {
                return ResourceManager.GetString("rsSaveLocalFail", resourceCulture);
            }
        }
        internal static string rsSaveRepeat {
            get {
                return ResourceManager.GetString("rsSaveRepeat", resourceCulture);
            }
        }
        internal static string rsSetupFail {
            get {
                return ResourceManager.GetString("rsSetupFail", resourceCulture);
            }
        }
        internal static string rsSetupSucess {
            get {
                return ResourceManager.GetString("rsSetupSucess", resourceCulture);
            }
        }
        internal static string rsTransRepeat {
            get {
                return ResourceManager.GetString("rsTransRepeat", resourceCulture);
            }
        }
        internal static string rsWebConnect {
            get {
                return ResourceManager.GetString("rsWebConnect", resourceCulture);
            }
        }
    }
}
