namespace ZENLETIX.SimplSharp.Library.File.Utilities
{
    using global::System.IO;

    /// <summary>
    /// Reads and writes whole text files.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// Gets the text of the file at the passed path.
        /// </summary>
        public static string ReadFile(string path)
        {
            return global::System.IO.File.ReadAllText(path);
        }

        /// <summary>
        /// Writes the text to the file at the passed path, creating its folder when missing.
        /// </summary>
        public static void WriteFile(string path, string text)
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            global::System.IO.File.WriteAllText(path, text);
        }
    }
}
