namespace BrineNex.DotsGame.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0" +
        ".0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.o" +
            "rg/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <stri" +
            "ng>Insulting:5</string>\r\n  <string>Easy:7</string>\r\n  <string>Medium:8</string>\r" +
            "\n  <string>Difficult:10</string>\r\n  <string>Genius:12</string>\r\n  <string>Insanit" +
            "y:14</string>\r\n</ArrayOfString>")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection GameLevels {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["GameLevels"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int CurrentLevel {
            get {
                return ((int)(this["CurrentLevel"]));
            }
            set {
                this["CurrentLevel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int CurrentSkin {
            get {
                return ((int)(this["CurrentSkin"]));
            }
            set {
                this["CurrentSkin"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ShowHintDefault {
            get {
                return ((bool)(this["ShowHintDefault"]));
            }
            set {
                this["ShowHintDefault"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.o" +
            "rg/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <stri" +
            "ng>Night Time:./Resources/Skins/NightTime.xaml</string>\r\n  <string>Spring Time:./R" +
            "esources/Skins/SpringTime.xaml</string>\r\n  <string>Bumble Bee:./Resources/Skins/BumbleBee.xaml</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection GameSkins {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["GameSkins"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection GameTimes {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["GameTimes"]));
            }
            set {
                this["GameTimes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection WinsLosses {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["WinsLosses"]));
            }
            set {
                this["WinsLosses"] = value;
            }
        }
    }
}
