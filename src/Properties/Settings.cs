namespace CYNERO.Properties
{
    /// <summary>
    /// 用户设置，保存在用户的配置文件中
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings()
        {
            // Mono's settings provider saves a setting that has been neither read nor changed as
            // an empty value, so every setting is marked changed before a save.
            this.SettingsSaving += delegate
            {
                foreach (global::System.Configuration.SettingsProperty p in this.Properties)
                {
                    this[p.Name] = this[p.Name];
                }
            };
        }

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        public byte TempLimit
        {
            get { return ((byte)(this["TempLimit"])); }
            set { this["TempLimit"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public ushort SleepTime
        {
            get { return ((ushort)(this["SleepTime"])); }
            set { this["SleepTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192.168.200.201")]
        public string IPAddr
        {
            get { return ((string)(this["IPAddr"])); }
            set { this["IPAddr"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.255.0")]
        public string IPMask
        {
            get { return ((string)(this["IPMask"])); }
            set { this["IPMask"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192.168.200.1")]
        public string IPGateway
        {
            get { return ((string)(this["IPGateway"])); }
            set { this["IPGateway"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2615")]
        public string Port
        {
            get { return ((string)(this["Port"])); }
            set { this["Port"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte InvTypeCfg
        {
            get { return ((byte)(this["InvTypeCfg"])); }
            set { this["InvTypeCfg"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint InvParam
        {
            get { return ((uint)(this["InvParam"])); }
            set { this["InvParam"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int Lines
        {
            get { return ((int)(this["Lines"])); }
            set { this["Lines"] = value; }
        }
    }
}
