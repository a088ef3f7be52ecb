using System;
using System.IO;
using Xunit;

public class FileSyncJobTests
{
    [Fact]
    public void RunSyncMirrorsTheRemoteFolderIntoTheLocalOne()
    {
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string remote = Path.Combine(root, "remote");
        string local = Path.Combine(root, "local");
        try
        {
            Directory.CreateDirectory(Path.Combine(remote, "pages"));
            Directory.CreateDirectory(Path.Combine(local, "old"));
            File.WriteAllText(Path.Combine(remote, "pages", "new.xml"), "new");
            File.WriteAllText(Path.Combine(remote, "changed.xml"), "second version");
            File.WriteAllText(Path.Combine(local, "changed.xml"), "first");
            File.WriteAllText(Path.Combine(local, "removed.xml"), "gone");
            File.WriteAllText(Path.Combine(local, "old", "removed.xml"), "gone");

            new FileSyncJob(remote, local).RunSync();

            Assert.Equal("new", File.ReadAllText(Path.Combine(local, "pages", "new.xml")));
            Assert.Equal("second version", File.ReadAllText(Path.Combine(local, "changed.xml")));
            Assert.False(File.Exists(Path.Combine(local, "removed.xml")));
            Assert.False(Directory.Exists(Path.Combine(local, "old")));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
