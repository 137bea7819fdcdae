using System;
using System.Collections.Generic;

namespace AlvaTia.Data
{
    /// <summary>
    /// This class holds a complete configuration
    /// </summary>
    public class ConfigTemplate
    {
        /// <summary>
        /// Constructor that sets all variables to default values
        /// </summary>
        public ConfigTemplate()
        {
            // A new Guid on every construction, so every template, including each copy, gets its
            // own Id.
            Id = Guid.NewGuid().ToString();
            Description = string.Empty;
            Version = 0;
            // int.MinValue and DateTime.MinValue mean the template has never been published;
            // Publish overwrites both.
            PublishedVersion = int.MinValue;
            PublishedDate = DateTime.MinValue;
            Folder = string.Empty;

            CategoryList = new List<ConfigCategory>();
            Programs = new ConfigPrograms();
            Panels = new ConfigPanels();

        }

        public string Id { get; set; }
        public string Description { get; set; }
        public int Version { get; set; }
        public int PublishedVersion { get; set; }
        public DateTime PublishedDate { get; set; }
        public string Folder { get; set; }

        public List<ConfigCategory> CategoryList{get;set;}
        public ConfigPrograms Programs{get;set;}
        public ConfigPanels Panels { get; set; }

        /// <summary>
        /// This should be called just before a save operation (and before a publish operation)
        /// </summary>
        public void IncrementVersion()
        {
            Version++;
        }

        /// <summary>
        /// This method is called when a configuration gets published
        /// </summary>
        public void Publish()
        {
            // Call IncrementVersion first so the published number equals the version being saved.
            PublishedVersion = Version;
            PublishedDate = DateTime.Now;
        }

        /// <summary>
        /// This entire template object (!!) needs to be deep copied if we have an
        /// API request to publish. This method creates that copy. 
        /// </summary>
        /// <returns>A copy of ourselves</returns>
        public ConfigTemplate CreateCopy()
        {
            // The copy starts from constructor defaults: new Id, version 0, empty description and
            // folder, never published. Only the lists below are carried over.
            ConfigTemplate ret = new ConfigTemplate();
            foreach (ConfigCategory cc in this.CategoryList)
            {
                // Each item copies itself through its own override, which leaves out values
                // entered in a project. The cast throws if an override returns another type.
                ret.CategoryList.Add((ConfigCategory)cc.CreateCopy());
            }
            foreach (ConfigProgram cprog in this.Programs.ProgramList)
            {
                ret.Programs.ProgramList.Add((ConfigProgram)cprog.CreateCopy());
            }
            foreach (ConfigSettings csetting in this.Programs.Settings)
            {
                ret.Programs.Settings.Add((ConfigSettings)csetting.CreateCopy());
            }

            foreach (ConfigPanel cpanel in this.Panels.PanelList)
            {
                ret.Panels.PanelList.Add((ConfigPanel)cpanel.CreateCopy());
            }

            return ret;
        }
    }
}
