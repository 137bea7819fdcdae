using System;
using System.Linq;

namespace AlvaTia.Data
{
    /// <summary>
    /// This is used when publishing a configuration.
    /// Adds additional properties to the configuration properties
    /// </summary>
    public class ConfigProject : ConfigTemplate
    {
        /// <summary>
        /// Constructor that sets all variables to default values
        /// </summary>
        public ConfigProject()
        {
            // The base constructor runs first, so a project also gets a new Id and the
            // never-published markers.
            this.ProjectName = string.Empty;
            this.Programmer = string.Empty;
            this.CustomerName = string.Empty;
            this.BuildingName = string.Empty;
            this.RoomName = string.Empty;
            // Local time. LastModifiedDate and LastDownloaded stay at DateTime.MinValue until
            // assigned.
            this.CreationDate = DateTime.Now;
        }

        public string ProjectName { get; set; }
        public string CustomerName{get;set;}
        public string BuildingName { get; set; }
        public string RoomName { get; set; }
        public string Programmer { get; set; }
        public DateTime CreationDate{get;set;}
        public DateTime LastModifiedDate { get; set; }
        public DateTime LastDownloaded { get; set; }

        /// <summary>
        /// Builds the program instance name from the building and room names
        /// </summary>
        /// <returns>The building name followed by the room name</returns>
        public string GetVC4ProgramInstanceName()
        {
            // No separator is added: building "North" and room "101" give "North101"; two empty
            // names give an empty string.
            return string.Format("{0}{1}", this.BuildingName, this.RoomName);
        }
    }
}
