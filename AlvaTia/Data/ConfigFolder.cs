/*
 * Abstract base that adds a folder path and a selected file name to a configuration item; both
 * start as empty strings.
 */
using System;

namespace AlvaTia.Data
{
    public abstract class ConfigFolder : ConfigItem
    {
        public ConfigFolder(int AddedVersion) : base(AddedVersion)
        {
            this.Folder = String.Empty;
            this.SelectedFile = String.Empty;
        }

        public String Folder { get; set; }
        public String SelectedFile { get; set; }
    }
}
