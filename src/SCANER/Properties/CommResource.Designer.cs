namespace SCANER.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommResource {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommResource() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SCANER.Properties.CommResource", typeof(CommResource).Assembly);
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
        internal static System.Drawing.Icon form_Icon {
            get {
                object obj = ResourceManager.GetObject("form.Icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static string rsAdd {
            get {
                return ResourceManager.GetString("rsAdd", resourceCulture);
            }
        }
        internal static string rsAddExist {
            get {
                return ResourceManager.GetString("rsAddExist", resourceCulture);
            }
        }
        internal static string rsAddFail {
            get {
                return ResourceManager.GetString("rsAddFail", resourceCulture);
            }
        }
        internal static string rsAddName {
            get {
                return ResourceManager.GetString("rsAddName", resourceCulture);
            }
        }
        internal static string rsAddSuccess {
            get {
                return ResourceManager.GetString("rsAddSuccess", resourceCulture);
            }
        }
        internal static string rsBadName {
            get {
                return ResourceManager.GetString("rsBadName", resourceCulture);
            }
        }
        internal static string rsBDate {
            get {
                return ResourceManager.GetString("rsBDate", resourceCulture);
            }
        }
        internal static string rsBrowse {
            get {
                return ResourceManager.GetString("rsBrowse", resourceCulture);
            }
        }
        internal static string rsBuilder {
            get {
                return ResourceManager.GetString("rsBuilder", resourceCulture);
            }
        }
        internal static string rsClearDBDefault {
            get {
                return ResourceManager.GetString("rsClearDBDefault", resourceCulture);
            }
        }
        internal static string rsCloseSystem {
            get {
                return ResourceManager.GetString("rsCloseSystem", resourceCulture);
            }
        }
        internal static string rsConfirmAsk {
            get {
                return ResourceManager.GetString("rsConfirmAsk", resourceCulture);
            }
        }
        internal static string rsConfirmation {
            get {
                return ResourceManager.GetString("rsConfirmation", resourceCulture);
            }
        }
        internal static string rsConfirmFail {
            get {
                return ResourceManager.GetString("rsConfirmFail", resourceCulture);
            }
        }
        internal static string rsConfirmSuccess {
            get {
                return ResourceManager.GetString("rsConfirmSuccess", resourceCulture);
            }
        }
        internal static string rsConnected {
            get {
                return ResourceManager.GetString("rsConnected", resourceCulture);
            }
        }
        internal static string rsDelete {
            get {
                return ResourceManager.GetString("rsDelete", resourceCulture);
            }
        }
        internal static string rsDeleteAll {
            get {
                return ResourceManager.GetString("rsDeleteAll", resourceCulture);
            }
        }
        internal static string rsDeleteFailLog {
            get {
                return ResourceManager.GetString("rsDeleteFailLog", resourceCulture);
            }
        }
        internal static string rsDeleteFailLogNo {
            get {
                return ResourceManager.GetString("rsDeleteFailLogNo", resourceCulture);
            }
        }
        internal static string rsDeleteSelect {
            get {
                return ResourceManager.GetString("rsDeleteSelect", resourceCulture);
            }
        }
        internal static string rsDeleteSuccess {
            get {
                return ResourceManager.GetString("rsDeleteSuccess", resourceCulture);
            }
        }
        internal static string rsDesc {
            get {
                return ResourceManager.GetString("rsDesc", resourceCulture);
            }
        }
        internal static string rsEdit {
            get {
                return ResourceManager.GetString("rsEdit", resourceCulture);
            }
        }
        internal static string rsEditFail {
            get {
                return ResourceManager.GetString("rsEditFail", resourceCulture);
            }
        }
        internal static string rsEditSuccess {
            get {
                return ResourceManager.GetString("rsEditSuccess", resourceCulture);
            }
        }
        internal static string rsEmptyData {
            get {
                return ResourceManager.GetString("rsEmptyData", resourceCulture);
            }
        }
        internal static string rsError {
            get {
                return ResourceManager.GetString("rsError", resourceCulture);
            }
        }
        internal static string rsErrorCheckData {
            get {
                return ResourceManager.GetString("rsErrorCheckData", resourceCulture);
            }
        }
        internal static string rsErrorNumberFormat {
            get {
                return ResourceManager.GetString("rsErrorNumberFormat", resourceCulture);
            }
        }
        internal static string rsExportFail {
            get {
                return ResourceManager.GetString("rsExportFail", resourceCulture);
            }
        }
        internal static string rsExportSuccess {
            get {
                return ResourceManager.GetString("rsExportSuccess", resourceCulture);
            }
        }
        internal static string rsFillName {
            get {
                return ResourceManager.GetString("rsFillName", resourceCulture);
            }
        }
        internal static string rsFilterFail {
            get {
                return ResourceManager.GetString("rsFilterFail", resourceCulture);
            }
        }
        internal static string rsImportError {
            get {
                return ResourceManager.GetString("rsImportError", resourceCulture);
            }
        }
        internal static string rsImportFail {
            get {
                return ResourceManager.GetString("rsImportFail", resourceCulture);
            }
        }
        internal static string rsImportSuccess {
            get {
                return ResourceManager.GetString("rsImportSuccess", resourceCulture);
            }
        }
        internal static string rsInformation {
            get {
                return ResourceManager.GetString("rsInformation", resourceCulture);
            }
        }
        internal static string rsInputName {
            get {
                return ResourceManager.GetString("rsInputName", resourceCulture);
            }
        }
        internal static string rsNo {
            get {
                return ResourceManager.GetString("rsNo", resourceCulture);
            }
        }
        internal static string rsNoData {
            get {
                return ResourceManager.GetString("rsNoData", resourceCulture);
            }
        }
        internal static string rsNoRecord {
            get {
                return ResourceManager.GetString("rsNoRecord", resourceCulture);
            }
        }
        internal static string rsNoSelect {
            get {
                return ResourceManager.GetString("rsNoSelect", resourceCulture);
            }
        }
        internal static string rsNotConfirmbyStatus {
            get {
                return ResourceManager.GetString("rsNotConfirmbyStatus", resourceCulture);
            }
        }
        internal static string rsNotDelbyStatus {
            get {
                return ResourceManager.GetString("rsNotDelbyStatus", resourceCulture);
            }
        }
        internal static string rsOPFail {
            get {
                return ResourceManager.GetString("rsOPFail", resourceCulture);
            }
        }
        internal static string rsOPSuccess {
            get {
                return ResourceManager.GetString("rsOPSuccess", resourceCulture);
            }
        }
        internal static string rsOPTime {
            get {
                return ResourceManager.GetString("rsOPTime", resourceCulture);
            }
        }
        internal static string rsOtherName {
            get {
                return ResourceManager.GetString("rsOtherName", resourceCulture);
            }
        }
        internal static string rsOutputName {
            get {
                return ResourceManager.GetString("rsOutputName", resourceCulture);
            }
        }
        internal static string rsPosName {
            get {
                return ResourceManager.GetString("rsPosName", resourceCulture);
            }
        }
        internal static string rsRDate {
            get {
                return ResourceManager.GetString("rsRDate", resourceCulture);
            }
        }
        internal static string rsReady {
            get {
                return ResourceManager.GetString("rsReady", resourceCulture);
            }
        }
        internal static string rsRecordIsUsed {
            get {
                return ResourceManager.GetString("rsRecordIsUsed", resourceCulture);
            }
        }
        internal static string rsRecordIsUsed2 {
            get {
                return ResourceManager.GetString("rsRecordIsUsed2", resourceCulture);
            }
        }
        internal static string rsReviser {
            get {
                return ResourceManager.GetString("rsReviser", resourceCulture);
            }
        }
        internal static string rsSaveDBFail {
            get {
                return ResourceManager.GetString("rsSaveDBFail", resourceCulture);
            }
        }
        internal static string rsSaveDBSuccess {
            get {
                return ResourceManager.GetString("rsSaveDBSuccess", resourceCulture);
            }
        }
        internal static string rsSaveFail {
            get {
                return ResourceManager.GetString("rsSaveFail", resourceCulture);
            }
        }
        internal static string rsSaveFailLog {
            get {
                return ResourceManager.GetString("rsSaveFailLog", resourceCulture);
            }
        }
        internal static string rsSaveFailLogNo {
            get {
                return ResourceManager.GetString("rsSaveFailLogNo", resourceCulture);
            }
        }
        internal static string rsSaveSuccess {
            get {
                return ResourceManager.GetString("rsSaveSuccess", resourceCulture);
            }
        }
        internal static string rsSendError {
            get {
                return ResourceManager.GetString("rsSendError", resourceCulture);
            }
        }
        internal static string rsSendFail {
            get {
                return ResourceManager.GetString("rsSendFail", resourceCulture);
            }
        }
        internal static string rsSendSuccess {
            get {
                return ResourceManager.GetString("rsSendSuccess", resourceCulture);
            }
        }
        internal static string rsSetDBDefault {
            get {
                return ResourceManager.GetString("rsSetDBDefault", resourceCulture);
            }
        }
        internal static string rsSetDBDefaultSelect {
            get {
                return ResourceManager.GetString("rsSetDBDefaultSelect", resourceCulture);
            }
        }
        internal static string rsTakeStockName {
            get {
                return ResourceManager.GetString("rsTakeStockName", resourceCulture);
            }
        }
        internal static string rsValueLostinReferenceTable {
            get {
                return ResourceManager.GetString("rsValueLostinReferenceTable", resourceCulture);
            }
        }
        internal static string rsWarning {
            get {
                return ResourceManager.GetString("rsWarning", resourceCulture);
            }
        }
        internal static string rsYes {
            get {
                return ResourceManager.GetString("rsYes", resourceCulture);
            }
        }
    }
}
