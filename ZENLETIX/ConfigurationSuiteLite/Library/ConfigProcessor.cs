/*
 * Ties a group of registered components to a JSON settings file and a web configuration page.
 * Configure stores the id, the file path, the web root and up to ten categories, then registers
 * the processor with Registrar. In IProcessor.RegistrationFinished the components are gathered and
 * sorted, and a template is built from their states. Saved file values are then pushed into the
 * components, the template is written back to disk, and the web page is started. Web edits reach
 * every component through the IWebConfigListener members, and the page's debug and submit events
 * are raised again to this class's listeners.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using ZENLETIX.ConfigurationSuiteLite.Library.Events;
using ZENLETIX.ConfigurationSuiteLite.Library.Model;
using ZENLETIX.ConfigurationSuiteLite.Library.Registration;
using ZENLETIX.SimplSharp.Library.File.Utilities;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;

using AlvaTia.Data;
using AlvaTia.Json;

using Newtonsoft.Json;

using PelraRio;

namespace ZENLETIX.ConfigurationSuiteLite.Library
{
    public class ConfigProcessor : IProcessor, IWebConfigListener, IDisposable
    {
        /// <summary>
        /// Configure copies at most this many categories, so any entries past the tenth are
        /// dropped.
        /// </summary>
        static int MAX_CATEGORIES = 10;

        #region Events

        public event UInt16EventHandler OnInitializedUpdate;

        public event UInt16EventHandler OnBusyUpdate;

        public event StringEventHandler OnDebugMessage;

        public event UInt16EventHandler OnCategorySubmitted;

        #endregion

        #region Properties

        private string FilePath { get; set; }
        private ushort ProcessorID { get; set; }

        /// <summary>
        /// This list is set only in RegistrationFinished; BuildNewTemplate, UpdateComponents and
        /// UpdateItem iterate it, so they rely on that call having run first.
        /// </summary>
        private List<IComponent> myComponents = null;
        private string CWSRoot { get; set; }
        public string ReferenceName = null;
        public bool Ready = false;

        private StringList Categories = null;
        /// <summary>
        /// This template is what the web page reads through GetData and what SaveConfig serializes.
        /// It is built from component states, not read straight from the file.
        /// </summary>
        ConfigTemplate Config = null;

        WebConfig WebConfig = null;

        #endregion

        public ConfigProcessor()
        {
            FilePath = string.Empty;
            ProcessorID = 0;
            // The processor subscribes to program status events so that it disposes itself when
            // the program stops.
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironment_ProgramStatusEventHandler;
        }

        private void CrestronEnvironment_ProgramStatusEventHandler(eProgramStatusEventType programEventType)
        {
            if (programEventType != eProgramStatusEventType.Stopping)
                return;

            Dispose();
        }

        #region Private Methods

        void Trace(string msg)
        {
            // The reference name is used when it is set, otherwise the processor id; id 3 with
            // message "x" gives "Config(3)[x]".
            var name = String.IsNullOrEmpty(ReferenceName) ? ProcessorID.ToString() : ReferenceName;
            var str = String.Format("Config({0})[{1}]", name, msg);

            if (OnDebugMessage != null)
                OnDebugMessage(this, new StringEventArgs(str));
        }

        void Trace(string msg, params object[] args)
        {
            // A mismatch between the format string and its args is caught and logged, so tracing
            // never throws to the caller.
            try
            {
                var str = String.Format(msg, args);
                Trace(str);
            }
            catch (Exception e)
            {
                ErrorLog.Exception("Trace", e);
            }
        }

        void processInitialized(bool state)
        {
            if (OnInitializedUpdate != null)
                OnInitializedUpdate(this, new UInt16EventArgs(Convert.ToUInt16(state)));
        }

        void processBusy(bool state)
        {
            if (OnBusyUpdate != null)
                OnBusyUpdate(this, new UInt16EventArgs(Convert.ToUInt16(state)));
        }

        #endregion

        #region Public Methods

        public void Configure(ushort ProcessorID, string FilePath, string CWSRoot, StringList Categories)
        {
            StringList filteredCategories = new StringList();
            this.FilePath = FilePath;
            this.ProcessorID = ProcessorID;
            this.CWSRoot = CWSRoot;

            // With 14 categories supplied, only the first 10 in enumeration order are kept.
            var total = Categories.Count <= MAX_CATEGORIES ? Categories.Count : MAX_CATEGORIES;

            for (var i = 0; i < total; i++)
            {
                filteredCategories.Add(Categories.ElementAt(i).Key, Categories.ElementAt(i).Value);
            }
            this.Categories = filteredCategories;

            var appRoot = Directory.GetApplicationRootDirectory();
            // A leading separator is stripped because Path.Combine returns a rooted second
            // argument unchanged and would drop appRoot. If the root is empty, the path is
            // combined as given.
            if (appRoot.Length > 0)
            {
                FilePath = FilePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                FilePath = FilePath.Replace("USER", "User");
                if (FilePath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                    FilePath = FilePath.Substring(1);
            }
            this.FilePath = Path.Combine(appRoot, FilePath);

            // Component setup does not happen here; it happens in IProcessor.RegistrationFinished.
            Registrar.Register(this);
        }

        private ConfigTemplate BuildNewTemplate()
        {
            ConfigTemplate template = new ConfigTemplate();

            if (Categories != null)
            {
                foreach (var cat in Categories)
                {
                    // Each category's Id is the key as text and its Description is the value. Its
                    // items are the States of the components in that category, in the Position
                    // order set during registration.
                    var configCategory = new ConfigCategory(0);
                    template.CategoryList.Add(configCategory);
                    configCategory.Id = cat.Key.ToString();
                    configCategory.Description = cat.Value;

                    var childComponents = myComponents.FindAll(x => x.Category == cat.Key);
                    var itemList = (from obj in childComponents select obj.State).ToList();

                    if (itemList != null) configCategory.ItemList = itemList;
                }
            }
            return template;
        }

        /// <summary>
        /// Gets Config from file.
        /// </summary>
        private ConfigTemplate GetFileTemplate(string FilePath)
        {
            ConfigTemplate data = null;
            try
            {
                var text = FileUtil.ReadFile(FilePath);
                // Returns null when the file is missing, unreadable or not valid JSON; the caller
                // treats null as "no saved values".
                data = JsonConvert.DeserializeObject<ConfigTemplate>(text, ConfigDeserializerSettingsFactory.Create());
            }
            catch (Exception e)
            {
                // No file is a first start; a file that can't be read or parsed is logged, as the
                // defaults are then saved over it.
                if (File.Exists(FilePath)) ErrorLog.Exception("GetFileTemplate", e);
            }

            return data;
        }

        private void UpdateComponents(ConfigTemplate FromFileTemplate)
        {
            if (FromFileTemplate != null)
            {
                // Every category's items are flattened into one list, and each item is offered to
                // every component, which decides for itself whether the item applies. When no file
                // data exists, the components Refresh instead.
                var itemResults = FromFileTemplate.CategoryList.Select(x => x.ItemList).Aggregate(new List<ConfigItem>().AsEnumerable(), (current, list) => current.Concat(list)).ToList();

                foreach (var item in itemResults)
                {
                    foreach (var com in myComponents)
                        com.UpdateItem(item);
                }
            }
            else
            {
                foreach (var com in myComponents)
                    com.Refresh();
            }
        }

        void InitWebConfig()
        {
            WebConfig = new WebConfig(this, CWSRoot);
            WebConfig.OnDebug += WebConfig_OnDebug;
            WebConfig.OnSubmit += WebConfig_OnSubmit;
            WebConfig.Configure();
        }

        void SaveConfig()
        {
            try
            {
                // Formatting.None writes compact single-line JSON. Write errors are logged, not
                // thrown.
                var json = JsonConvert.SerializeObject(Config, Formatting.None, ConfigSerializerSettingsFactory.Create());
                FileUtil.WriteFile(FilePath, json);
            }
            catch (Exception e)
            {
                ErrorLog.Exception("SaveFile", e);
            }
        }

        #endregion

        #region IProcessor Interface

        ushort IProcessor.Id
        {
            get
            {
                return ProcessorID;
            }
        }

        string IProcessor.FilePath
        {
            get
            {
                return FilePath;
            }
        }

        string IProcessor.CWSRoot
        {
            get
            {
                return CWSRoot;
            }
        }

        /// <summary>
        /// The order of steps matters. Components get the processor before the template is built,
        /// file values are applied after it, and saving replaces a missing or bad file with current
        /// values. The web page starts last, and busy stays high for the whole sequence.
        /// </summary>
        void IProcessor.RegistrationFinished()
        {
            processBusy(true);
            myComponents = Registrar.GetMyComponents(this);

            // Sort them based on their Position property.
            myComponents.Sort((x, y) => x.Position.CompareTo(y.Position));

            // UpdateProcessor
            if (myComponents != null)
            {
                foreach (var obj in myComponents)
                    obj.UpdateProcessor(this);
            }

            // Build the Config to Web templates.
            Config = BuildNewTemplate();

            // On first start, or with a corrupt file, fileData is null, so UpdateComponents
            // refreshes the components instead of applying values.
            var fileData = GetFileTemplate(FilePath);

            UpdateComponents(fileData);

            SaveConfig();
            InitWebConfig();

            processBusy(false);
            // BuildNewTemplate always returns a new template, so Ready is true at this point.
            Ready = !(Config == null);
            processInitialized(Ready);
            Trace("IProcess.RegistrationFinished: {0}", myComponents.Count);
        }

        void IProcessor.DebugMessage(string msg)
        {
            Trace(msg);
        }

        #endregion

        #region IWebConfigListener Interface

        ConfigTemplate IWebConfigListener.GetData()
        {
            return Config;
        }

        void IWebConfigListener.SaveFile()
        {
            SaveConfig();
        }

        /// <summary>
        /// Web edits are broadcast the same way as file items: every component sees every item.
        /// </summary>
        void IWebConfigListener.UpdateItem(WebConfigItem item)
        {
            foreach (var com in myComponents)
                com.UpdateItem(item);
        }

        bool IWebConfigListener.IsPremium()
        {
            return false;
        }

        bool IWebConfigListener.IsAuthEnabled()
        {
            return false;
        }

        /// <summary>
        /// This value is reported to the web page as it stands. It starts at 0 and changes only
        /// through SetValueUpdateType.
        /// </summary>
        ushort valueUpdateType = 0;
        ushort IWebConfigListener.GetValueUpdateType()
        {
            return valueUpdateType;
        }

        public void SetValueUpdateType(ushort value)
        {
            valueUpdateType = value;
        }

        #endregion

        #region WebConfig Event Handlers

        private void WebConfig_OnDebug(object sender, DebugEventArgs e)
        {
            if (OnDebugMessage != null)
                OnDebugMessage(this, new StringEventArgs(e.Payload));
        }

        private void WebConfig_OnSubmit(object sender, SubmitEventArgs e)
        {
            // The payload is forwarded unchanged as the submitted category's number.
            if (OnCategorySubmitted != null)
                OnCategorySubmitted(this, new UInt16EventArgs(e.Payload));
        }

        #endregion

        #region IDisposable Interface

        /// <summary>
        /// Runs on program stop as well as when called directly. The null checks let it run before
        /// registration has finished. Clearing Ready and Config makes GetData return null and
        /// leaves the processor not ready until it is configured again.
        /// </summary>
        public void Dispose()
        {
            if (myComponents != null)
            {
                foreach (var com in myComponents)
                    Registrar.Unregister(com);
            }

            Registrar.Unregister(this);

            if (WebConfig != null)
            {
                WebConfig.Dispose();
                WebConfig = null;
            }

            ReferenceName = null;
            Ready = false;
            Categories = null;
            Config = null;
        }
        
        #endregion
    }
}
