// Stand-in for Microsoft Sync Framework 2.1's FileSyncProvider (Microsoft.Synchronization.Files, not on NuGet):
// one replica folder (with its subfolders) that can be mirrored one way into another.
using System.IO;

namespace Microsoft.Synchronization.Files
{
    public class FileSyncProvider
    {
        public FileSyncProvider(string rootDirectoryPath)
        {
            RootDirectoryPath = rootDirectoryPath;
        }

        public string RootDirectoryPath { get; private set; }

        /// <summary>
        /// Makes the destination replica equal to this one: new and changed files are copied,
        /// files and folders this replica no longer has are removed from the destination.
        /// </summary>
        public void SynchronizeTo(FileSyncProvider destination)
        {
            Mirror(new DirectoryInfo(RootDirectoryPath), new DirectoryInfo(destination.RootDirectoryPath));
        }

        private static void Mirror(DirectoryInfo source, DirectoryInfo target)
        {
            if (!source.Exists)
            {
                throw new DirectoryNotFoundException(source.FullName);
            }
            target.Create();
            foreach (FileInfo file in target.GetFiles())
            {
                if (!File.Exists(Path.Combine(source.FullName, file.Name)))
                {
                    file.Delete();
                }
            }
            foreach (DirectoryInfo dir in target.GetDirectories())
            {
                if (!Directory.Exists(Path.Combine(source.FullName, dir.Name)))
                {
                    dir.Delete(true);
                }
            }
            foreach (FileInfo file in source.GetFiles())
            {
                FileInfo copy = new FileInfo(Path.Combine(target.FullName, file.Name));
                if (!copy.Exists || copy.Length != file.Length || copy.LastWriteTimeUtc != file.LastWriteTimeUtc)
                {
                    file.CopyTo(copy.FullName, true);
                    File.SetLastWriteTimeUtc(copy.FullName, file.LastWriteTimeUtc);
                }
            }
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                Mirror(dir, new DirectoryInfo(Path.Combine(target.FullName, dir.Name)));
            }
        }
    }
}
