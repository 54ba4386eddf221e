// Stand-in for Mono.Android's Java.Nio.Channels: a file channel over a host file.
namespace Java.Nio.Channels
{
    /// <summary>
    /// A channel for reading and writing a file (java.nio.channels.FileChannel).
    /// </summary>
    public partial class FileChannel : Java.Lang.Object
    {
        private readonly string path;

        internal FileChannel(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The file's size in bytes.
        /// </summary>
        public long Size()
        {
            return new System.IO.FileInfo(path).Length;
        }

        /// <summary>
        /// Copies up to <paramref name="count"/> bytes of <paramref name="src"/> into this file at
        /// <paramref name="position"/>; returns the number copied.
        /// </summary>
        public long TransferFrom(FileChannel src, long position, long count)
        {
            using (var input = System.IO.File.OpenRead(src.path))
            using (var output = System.IO.File.OpenWrite(path))
            {
                output.Position = position;
                var buffer = new byte[81920];
                long copied = 0;
                int read;
                while (copied < count && (read = input.Read(buffer, 0, (int)System.Math.Min(buffer.Length, count - copied))) > 0)
                {
                    output.Write(buffer, 0, read);
                    copied += read;
                }

                return copied;
            }
        }
    }
}
