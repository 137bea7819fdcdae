/*
 * Describes one panel target by its IP address, IP ID, SSH flag and the file selected through the
 * folder base. It counts as set only when it has a real address and a chosen file.
 */
using System;
using static AlvaTia.CrestronToolBoxUtil.ToolBoxComm;

namespace AlvaTia.Data
{
    public class ConfigPanel : ConfigFolder
    {
        public ConfigPanel(int AddedVersion) : base(AddedVersion)
        {
            this.IPAddress = String.Empty;
            this.IpId = 0;
            this.UseSSH = false;
        }

        public String IPAddress { get; set; }
        public Boolean UseSSH { get; set; }
        public byte IpId { get; set; }
        
        /// <summary>
        /// The copy is built with version 0 and takes only the description, folder and IP ID. Its
        /// address, selected file and SSH flag stay at the constructor defaults.
        /// </summary>
        public override ConfigItem CreateCopy()
        {
            ConfigPanel newObj = new ConfigPanel(0);
            newObj.Description = this.Description;
            newObj.Folder = this.Folder;
            newObj.IpId = this.IpId;
            return newObj;
        }

        public override bool IsValueSet()
        {
            return this.IPAddress != String.Empty && this.IPAddress != "0.0.0.0" && this.SelectedFile != String.Empty;
        }
    }
}
