using System;

namespace AlvaTia.Data
{
    /// <summary>
    /// This is the base config item. The application will actually use derived classes
    /// but this shows the common members
    /// </summary>
    public abstract class ConfigItem : ConfigValueSet
    {
        /// <summary>
        /// Overrides build the copy with AddedVersion 0 and leave out the entered value.
        /// </summary>
        public abstract ConfigItem CreateCopy();

        public ConfigItem(int AddedVersion)
        {
            // A fresh Guid per instance, so a copy never shares an Id with its source.
            Id = Guid.NewGuid().ToString();
            Description = string.Empty;
            this.AddedVersion = AddedVersion;
        }

        public string Id { get; set; }
        public string Description { get; set; }
        public int AddedVersion { get; set; }
    }

}
