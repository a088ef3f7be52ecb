using System;
using System.IO;
using System.Web;
using log4net;

namespace GaldaVio.SimpleUserManagement.Pages
{
    /// <summary>
    /// The administrator's login to the administration pages and the values it keeps in the session: the file
    /// storage (a folder holding a saved database of the server) that the administrator chose to restore.
    /// </summary>
    internal sealed class MyFennorioAdministratorLoginManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MyFennorioAdministratorLoginManager));

        private static readonly MyFennorioAdministratorLoginManager instance = new MyFennorioAdministratorLoginManager();

        internal static MyFennorioAdministratorLoginManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Restores the server's database (its users, sheets and accesses) from the chosen file storage, then
        /// forgets the choice.
        /// </summary>
        internal void RestoreFileStorage()
        {
            string storage = HttpContext.Current.Session[ResourceStringTable.GetString(-386505003)] as string;
            if (!string.IsNullOrEmpty(storage))
            {
                string database = ResourceStringTable.GetString(-386500821);
                string folder = Path.Combine(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory, ResourceStringTable.GetString(-386575634));
                try
                {
                    File.Copy(Path.Combine(storage, database), Path.Combine(folder, database), true);
                    log.Info(ResourceStringTable.GetString(-386505004) + storage);
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
            ClearSessionValues();
        }

        /// <summary>
        /// Forgets the values of the verification in progress.
        /// </summary>
        internal void ClearSessionValues()
        {
            HttpContext.Current.Session.Remove(ResourceStringTable.GetString(-386505003));
        }
    }
}
