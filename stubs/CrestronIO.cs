// Stand-in for the Crestron control processor's file API (Crestron.SimplSharp.CrestronIO) and
// reflection (Crestron.SimplSharp.Reflection), over System.IO and System.Reflection. As on a virtual
// control server, the application root is the current directory, so files land under ./User/.
using System;
using System.Runtime.CompilerServices;

namespace Crestron.SimplSharp.CrestronIO
{
    public static class Directory
    {
        public static string GetApplicationRootDirectory()
        {
            return System.IO.Directory.GetCurrentDirectory();
        }
    }

    public static class Path
    {
        public const char DirectorySeparatorChar = '/';
        public const char AltDirectorySeparatorChar = '\\';

        public static string Combine(string path1, string path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }
    }

    public static class File
    {
        public static bool Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        public static void Delete(string path)
        {
            System.IO.File.Delete(path);
        }
    }

    /// <summary>A readable stream over one of this machine's streams.</summary>
    public class Stream : IDisposable
    {
        internal readonly System.IO.Stream Inner;

        internal Stream(System.IO.Stream inner)
        {
            Inner = inner;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return Inner.Read(buffer, offset, count);
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class MemoryStream : System.IO.MemoryStream
    {
    }
}

namespace Crestron.SimplSharp.Reflection
{
    using Crestron.SimplSharp.CrestronIO;

    public class Assembly
    {
        private readonly System.Reflection.Assembly assembly;

        private Assembly(System.Reflection.Assembly assembly)
        {
            this.assembly = assembly;
        }

        /// <summary>The assembly whose code calls this, which holds that code's resources.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Assembly GetExecutingAssembly()
        {
            return new Assembly(System.Reflection.Assembly.GetCallingAssembly());
        }

        public Stream GetManifestResourceStream(string name)
        {
            var stream = assembly.GetManifestResourceStream(name);
            return stream == null ? null : new Stream(stream);
        }
    }
}
