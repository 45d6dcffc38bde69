/*
 * Per-user application settings held by ApplicationSettingsBase. Each property reads and writes
 * the indexer entry named after it, and when no stored value exists the DefaultSettingValue string
 * is converted to the property's type. Changes persist only once ApplicationSettingsBase.Save is
 * called.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace DVRConfig
{
    [DefaultMember("Item")]
    public sealed class UserSettings : ApplicationSettingsBase
    {
        [DefaultSettingValue("0")]
        [UserScopedSetting]
        public Int32 TabSelectedIndex
        {
            // The unboxing cast must match the stored type exactly, so this entry must hold an
            // Int32.
            get { return (System.Int32)this["TabSelectedIndex"];  }
            set { this["TabSelectedIndex"] = value;  }
        }

        [DefaultSettingValue("1")]
        [UserScopedSetting]
        public UInt16 FileCounterStart
        {
            // Unboxed as UInt16; the default "1" is converted to that type before it is read here.
            get { return (System.UInt16)this["FileCounterStart"]; }
            set { this["FileCounterStart"] = value; }
        }

        [DefaultSettingValue("")]
        [UserScopedSetting]
        public String LastUsedConfiguration
        {
            // An empty default gives an empty string until a configuration path is stored.
            get {return (System.String)this["LastUsedConfiguration"]; }
            set { this["LastUsedConfiguration"] = value; }
        }

        [DefaultSettingValue("1")]
        [UserScopedSetting]
        public Int32 BackdropSelectedIndex
        {
            get { return (System.Int32)this["BackdropSelectedIndex"]; }
            set { this["BackdropSelectedIndex"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public String CustomBackdrop
        {
            get { return (System.String)this["CustomBackdrop"]; }
            set { this["CustomBackdrop"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool OverlayLocked
        {
            get { return(bool)this["OverlayLocked"];  }
            set { this["OverlayLocked"]= value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("true")]
        public bool AutoCapture
        {
            get { return(bool)this["AutoCapture"];  }
            set { this["AutoCapture"]= value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public String CFCardDownloadDirectory
        {
            get { return (System.String)this["CFCardDownloadDirectory"]; }
            set { this["CFCardDownloadDirectory"] = value; }
        }
    }   // UserSettings
}
