namespace Melvitia.Turtle.Main.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Melvitia.Turtle.Main.Models.ProgramSettings.ConnectionOptions ConnectionOptions {
            get {
                return ((Melvitia.Turtle.Main.Models.ProgramSettings.ConnectionOptions)(this["ConnectionOptions"]));
            }
            set {
                this["ConnectionOptions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Melvitia.Turtle.Main.Models.ProgramSettings.DisplayOptions DisplayOptions {
            get {
                return ((Melvitia.Turtle.Main.Models.ProgramSettings.DisplayOptions)(this["DisplayOptions"]));
            }
            set {
                this["DisplayOptions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Melvitia.Turtle.Main.Models.ProgramSettings.WindowSettings WindowOptions {
            get {
                return ((Melvitia.Turtle.Main.Models.ProgramSettings.WindowSettings)(this["WindowOptions"]));
            }
            set {
                this["WindowOptions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModel ProgramOptions {
            get {
                return ((Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModel)(this["ProgramOptions"]));
            }
            set {
                this["ProgramOptions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Melvitia.Turtle.Main.Models.ProgramSettings.FileOptions FileOptions {
            get {
                return ((Melvitia.Turtle.Main.Models.ProgramSettings.FileOptions)(this["FileOptions"]));
            }
            set {
                this["FileOptions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AppVersion {
            get {
                return ((string)(this["AppVersion"]));
            }
            set {
                this["AppVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowLicOnStart {
            get {
                return ((bool)(this["ShowLicOnStart"]));
            }
            set {
                this["ShowLicOnStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ProgStartedAtFirst {
            get {
                return ((bool)(this["ProgStartedAtFirst"]));
            }
            set {
                this["ProgStartedAtFirst"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Melvitia.VisionDataModel.Reports.ReportModel ReportData {
            get {
                return ((Melvitia.VisionDataModel.Reports.ReportModel)(this["ReportData"]));
            }
            set {
                this["ReportData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ClientId {
            get {
                return ((string)(this["ClientId"]));
            }
            set {
                this["ClientId"] = value;
            }
        }
    }
}
