/*
 * Host callbacks the configuration web page relies on: reading the template and flags, applying
 * single item updates, and saving.
 */
using AlvaTia.Data;

namespace PelraRio
{
    /// <summary>
    /// WebConfig Listener Interface (C# Project)
    /// </summary>
    public interface IWebConfigListener
    {
        #region METHODS
        ConfigTemplate GetData();
        void UpdateItem(WebConfigItem item);
        void SaveFile();
        bool IsPremium();
        bool IsAuthEnabled();
        ushort GetValueUpdateType();
        #endregion // METHODS
    }
}
