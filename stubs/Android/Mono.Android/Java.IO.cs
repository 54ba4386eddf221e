// Stand-in for Mono.Android's Java.IO: files and file streams over the host's file system, and the
// I/O exception.
namespace Java.IO
{
    /// <summary>
    /// A path in the file system (java.io.File).
    /// </summary>
    public partial class File : Java.Lang.Object
    {
        /// <summary>
        /// The file at <paramref name="pathname"/>.
        /// </summary>
        public File(string pathname)
        {
            Path = pathname;
        }

        /// <summary>
        /// The file <paramref name="child"/> inside <paramref name="parent"/>.
        /// </summary>
        public File(File parent, string child)
        {
            Path = parent == null ? child : System.IO.Path.Combine(parent.Path, child);
        }

        /// <summary>
        /// The path as given.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The absolute path.
        /// </summary>
        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(Path); }
        }

        /// <summary>
        /// The last part of the path.
        /// </summary>
        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        /// <summary>
        /// Whether the file or folder exists.
        /// </summary>
        public bool Exists()
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        /// <summary>
        /// Creates the folder and its missing parents; false when it could not be made or existed.
        /// </summary>
        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }

            try
            {
                System.IO.Directory.CreateDirectory(Path);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the file (or empty folder); false when nothing was deleted.
        /// </summary>
        public bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(Path))
                {
                    System.IO.File.Delete(Path);
                    return true;
                }

                if (System.IO.Directory.Exists(Path))
                {
                    System.IO.Directory.Delete(Path);
                    return true;
                }
            }
            catch (System.IO.IOException)
            {
            }

            return false;
        }

        /// <summary>
        /// Sets who may read the file (the host's files are readable already).
        /// </summary>
        public bool SetReadable(bool readable, bool ownerOnly)
        {
            return Exists();
        }

        /// <summary>
        /// The path.
        /// </summary>
        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>
    /// An open file (java.io.FileDescriptor); here, the path of the file.
    /// </summary>
    public sealed partial class FileDescriptor : Java.Lang.Object
    {
        private FileDescriptor(string path)
        {
            Path = path;
        }

        /// <summary>
        /// The path of the file.
        /// </summary>
        internal string Path { get; }

        /// <summary>
        /// The descriptor of the file at <paramref name="path"/>.
        /// </summary>
        internal static FileDescriptor ForPath(string path)
        {
            return new FileDescriptor(path);
        }
    }

    /// <summary>
    /// An I/O failure (java.io.IOException).
    /// </summary>
    public partial class IOException : Java.Lang.Exception
    {
        /// <summary>
        /// An I/O failure without a message.
        /// </summary>
        public IOException()
        {
        }

        /// <summary>
        /// An I/O failure with <paramref name="message"/>.
        /// </summary>
        public IOException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Reads a file (java.io.FileInputStream).
    /// </summary>
    public partial class FileInputStream : Java.Lang.Object
    {
        private readonly string path;

        /// <summary>
        /// Opens <paramref name="file"/> for reading.
        /// </summary>
        public FileInputStream(File file)
        {
            if (!System.IO.File.Exists(file.Path))
            {
                throw new IOException($"{file.Path}: open failed: ENOENT (No such file or directory)");
            }

            path = file.Path;
        }

        /// <summary>
        /// The channel over the file.
        /// </summary>
        public Java.Nio.Channels.FileChannel Channel
        {
            get { return new Java.Nio.Channels.FileChannel(path); }
        }
    }

    /// <summary>
    /// Writes a file (java.io.FileOutputStream); opening it empties the file.
    /// </summary>
    public partial class FileOutputStream : Java.Lang.Object
    {
        private readonly string path;

        /// <summary>
        /// Opens <paramref name="file"/> for writing, creating or emptying it.
        /// </summary>
        public FileOutputStream(File file)
        {
            path = file.Path;
            System.IO.File.WriteAllBytes(path, new byte[0]);
        }

        /// <summary>
        /// The channel over the file.
        /// </summary>
        public Java.Nio.Channels.FileChannel Channel
        {
            get { return new Java.Nio.Channels.FileChannel(path); }
        }
    }
}
