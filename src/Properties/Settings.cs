/*
 * Holds one shared settings instance, read through Default; the class declares no settings of its
 * own.
 */
#pragma warning disable 1591

namespace ProjectAddin.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once at type initialization, and every Default read returns this same object.
        /// </summary>
        private static Settings defaultInstance = new Settings();
        
        public static Settings Default {
            get {
                return Settings.defaultInstance;
            }
        }
    }
}

#pragma warning restore 1591
