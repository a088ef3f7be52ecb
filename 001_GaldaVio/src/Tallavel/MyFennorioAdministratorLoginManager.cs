using System;

namespace GaldaVio.SimpleUserManagement.Pages
{
    /// <summary>
    /// The administrator's login to the administration pages and the values it keeps in the session
    /// (the file storage path being verified).
    /// </summary>
    internal sealed class MyFennorioAdministratorLoginManager
    {
        private static readonly MyFennorioAdministratorLoginManager instance = new MyFennorioAdministratorLoginManager();

        internal static MyFennorioAdministratorLoginManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Takes over the file storage path the administrator verified.
        /// </summary>
        internal void RestoreFileStorage()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forgets the values of the verification in progress.
        /// </summary>
        internal void ClearSessionValues()
        {
            throw new NotImplementedException();
        }
    }
}
