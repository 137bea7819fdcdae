/*
 * Holds connection and program configuration: an address, an SSH flag, an auth token, a list of
 * settings and a list of programs. IsValueSet decides whether the whole configuration is usable by
 * calling IsSettingsSet first and then IsProgramsSet. Each of those defers to the IsValueSet of
 * the contained entries.
 */
using System;
using System.Collections.Generic;

namespace AlvaTia.Data
{
    public class ConfigPrograms : ConfigValueSet
    {
        private string _IPAddress = null;
        private bool _UseSSH = false;
        private List<ConfigProgram> _ProgramList = null;
        private List<ConfigSettings> _Settings = null;
        private string _AuthToken = null;

        /// <summary>
        /// Starts every field with non-null empty defaults so the validation loops can run at once;
        /// a new instance still fails IsSettingsSet because its address is empty.
        /// </summary>
        public ConfigPrograms()
        {
            this.IPAddress = String.Empty;
            this.AuthToken = String.Empty;
            this.UseSSH = false;
            this.ProgramList = new List<ConfigProgram>();
            this.Settings = new List<ConfigSettings>();
        }

        public String IPAddress { get => _IPAddress; set => _IPAddress = value; }
        public bool UseSSH { get => _UseSSH; set => _UseSSH = value; }
        public List<ConfigProgram> ProgramList { get => _ProgramList; set => _ProgramList = value; }
        public List<ConfigSettings> Settings { get => _Settings; set => _Settings = value; }
        public string AuthToken { get => _AuthToken; set => _AuthToken = value; }

        public override bool IsValueSet()
        {
            // check some settings to see if the config should be considered valid.
            bool ret = IsSettingsSet();
            if (ret == false) { return false; }

            ret = IsProgramsSet();
            if (ret == false) { return false; }

            return true;
        }

        public bool IsSettingsSet()
        {
            // check if IP Address is set
            bool ret = (IPAddress != string.Empty && IPAddress != "0.0.0.0" && IPAddress != "http://0.0.0.0");
            if (ret == false) { return false; }

            ret = (!(IPAddress.StartsWith("http://") || IPAddress.StartsWith("https://")) || String.IsNullOrEmpty(AuthToken) == false);
            if (ret == false) { return false; }

            // check to see if any setting not acceptable.
            foreach (ConfigSettings cs in Settings)
            {
                ret = cs.IsValueSet();
                if (ret == false) { return false; }
            }

            return true;
        }

        public bool IsProgramsSet()
        {
            // An empty program list counts as set and returns true; the first entry that fails
            // stops the check.
            foreach (ConfigProgram cp in ProgramList)
            {
                bool ret = cp.IsValueSet();
                if (ret == false) { return false; }
            }
            return true;
        }
    }
}
