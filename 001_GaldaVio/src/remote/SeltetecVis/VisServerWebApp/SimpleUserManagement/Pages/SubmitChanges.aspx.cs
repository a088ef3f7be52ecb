/*
 * A confirmation page for administrator changes: one integer page mode taken from the query string
 * picks the label shown on load and the work done when the user submits or cancels. Page_Load
 * turns the mode into a localized confirmation text. SubmitButton_Click sends the same mode to a
 * handler that writes query values into a ConfigurationMigrator, updates an alarm sheet, deletes a
 * named configuration, or commits pending state held by singleton managers, and then redirects on
 * success. CancelButton_Click throws away that pending state for the two verify modes and returns
 * to the settings page. Input comes from the query string, plus one session entry read while a
 * sheet is updated.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using GaldaVio.Model;
using GaldaVio.Model.JsonModel;

namespace GaldaVio.SimpleUserManagement.Pages
{
    public partial class SubmitChanges : System.Web.UI.Page
    {
        /// <summary>
        /// These are the mode values read from the query string. Page_Load, SubmitButton_Click and
        /// CancelButton_Click each switch on them, so a new mode needs a case in all three.
        /// </summary>
        private const int SAVE_CONFIG = 0;
        private const int DELETE_SETTINGS = 1;
        private const int EDIT_SETTINGS = 2;
        private const int ADD_SETTINGS = 3;
        private const int VERIFY_SETTINGS = 4;
        private const int DELETE_CONFIG = 5;
        private const int VERIFY_FILESTORAGEPATH = 6;

        protected void Page_Load(object sender, EventArgs e)
        {
            Head.Title = ManageUsersStrings.ChangesPageTitle;

            try
            {
                // Convert.ToInt32 returns 0 for a null string, so a request with no mode parameter
                // is treated as SAVE_CONFIG. A value such as "abc" throws and is caught below. A
                // number outside 0 to 6 matches no case and leaves the label as it was.
                switch (Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.Constants.AdministratorPageMode]))
                {
                    case SAVE_CONFIG:
                        submitLabel.Text = GetLocalResourceObject("MSG__APPSSETTINGS_SAVE_CONFIG").ToString();
                        break;
                    case DELETE_SETTINGS:
                        submitLabel.Text = GetLocalResourceObject("DeleteSettingsStaticLabel").ToString();
                        break;
                    case EDIT_SETTINGS:
                        submitLabel.Text = GetLocalResourceObject("EditSettingsStaticLabel").ToString();
                        break;
                    case ADD_SETTINGS:
                        submitLabel.Text = GetLocalResourceObject("AddSettingsStaticLabel").ToString();
                        break;
                    case VERIFY_SETTINGS:
                    // Both verify modes reuse the edit label, because the page only asks the user
                    // to confirm the change.
                    case VERIFY_FILESTORAGEPATH:
                        submitLabel.Text = GetLocalResourceObject("EditSettingsStaticLabel").ToString();
                        break;
                    case DELETE_CONFIG:
                        submitLabel.Text = GetLocalResourceObject(ResourceStringTable.GetString(-386586646)).ToString();
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception in the block above ends up here, for example a mode that is not
                // numeric.
                submitLabel.Text = ManageUsersStrings.ErrNoPageModeSpecified;
            }
        }

        /// <summary>
        /// A setting is written only when its key appears in the query string, so keys that are
        /// absent keep their stored values. A key that is present but empty is passed on exactly as
        /// given.
        /// </summary>
        private void EditConfiguration()
        {
            string[] queryParams = Request.QueryString.AllKeys;

            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.NEWCHDBFILEPATH)
                && Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.NEWCHDBFILEPATH].ToLowerInvariant().Equals(GaldaVio.Constants.TrueText))
            {
                // Alarms are reset before any setting is changed, and only when the flag parameter
                // is present and its lower-cased value equals TrueText.
                AlarmAccessManager.GetInstance().ResetAlarms();
            }

            ConfigurationMigrator conf = new ConfigurationMigrator();

            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.DBLOCATION))
                conf.TryUpdateSetting(GaldaVio.SimpleUserManagement.GlobalConstants.DBLOCATION, Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.DBLOCATION]);

            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.DBATTACHMENTS))
                conf.TryUpdateSetting(GaldaVio.SimpleUserManagement.GlobalConstants.DBATTACHMENTS, Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.DBATTACHMENTS]);

            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.DBTHUMBNAILS))
                conf.TryUpdateSetting(GaldaVio.SimpleUserManagement.GlobalConstants.DBTHUMBNAILS, Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.DBTHUMBNAILS]);

            if (queryParams.Contains(ResourceStringTable.GetString(-386572554)))
                conf.TryUpdateSetting(ResourceStringTable.GetString(-386572554), Request.QueryString[ResourceStringTable.GetString(-386572554)]);

            if (queryParams.Contains(ResourceStringTable.GetString(-386572416)))
                conf.TryUpdateSetting(ResourceStringTable.GetString(-386572416), Request.QueryString[ResourceStringTable.GetString(-386572416)]);

            // This derived setting takes only the file name from the same query value and joins it
            // onto the DbAttachments directory. For example, "C:\data\vis.db" becomes
            // Path.Combine(DbAttachments, "vis.db").
            if (queryParams.Contains(ResourceStringTable.GetString(-386572554)))
                conf.TryUpdateSetting(GaldaVio.SimpleUserManagement.GlobalConstants.DBTHUMBNAILATTACHMENTS, Path.Combine(GaldaVio.SimpleUserManagement.Constants.DbAttachments, Path.GetFileName(Request.QueryString[ResourceStringTable.GetString(-386572554)])));

            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_IP))
                conf.TryUpdateSetting(GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_IP, Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_IP]);

            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_PORT))
                conf.TryUpdateSetting(GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_PORT, Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_PORT]);

            // The running process is reconfigured only when both IP and port were supplied. Its
            // values are read back through GetSettingValue after the updates above.
            if (queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_IP) && queryParams.Contains(GaldaVio.SimpleUserManagement.GlobalConstants.VIS_SERVER_PORT))
            {
                ISessionContext sessionContext = Application[GaldaVio.Constants.GlobalObjectKey] as ISessionContext;

                ProcessConfiguration processConfiguration = new ProcessConfiguration(
                                                                            conf.GetSettingValue(ResourceStringTable.GetString(-386505005)),
                                                                            conf.GetSettingValue(ResourceStringTable.GetString(-386593552))
                                                                           );
                // If there is no application-level context or no configuration, the live
                // reconfiguration is skipped. The settings are still saved below.
                if (sessionContext != null)
                    sessionContext.GetConfiguration()?.Configure(processConfiguration);
            }

            // Saving happens once, after every TryUpdateSetting call, so all edits from one
            // request are persisted together.
            conf.SaveConfiguration();

            // In Web Forms, Response.Redirect(string) ends the response, so nothing after this
            // call runs for the request.
            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.WELCOME_PAGE);
            return;
        }

        private void EditSettings()
        {
            UpdateProjectInformation();

            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.MANAGE_SETTINGS);
        }

        private void UpdateProjectInformation()
        {
            // The sheet to edit is chosen by the PROJECTID query value. Convert.ToInt32 turns a
            // missing id into 0.
            AlarmSheetConfig sheetConfig = AlarmAccessManager.GetInstance().GetAlarmById(Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.PROJECTID]));
            // A session entry that is missing, or that is not a Dictionary<GuidPairKey, bool>,
            // gives null here.
            IDictionary<GuidPairKey, bool> dicAccesses = Session[GaldaVio.SimpleUserManagement.Constants.EditedProjectAccesses] as Dictionary<GuidPairKey, bool>;
            // The entry is cleared right after it is read, even when no sheet is found, so a later
            // request cannot apply the same edited accesses again.
            Session[GaldaVio.SimpleUserManagement.Constants.EditedProjectAccesses] = null;

            if (sheetConfig != null)
            {
                sheetConfig.SheetName = Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.PROJECT_NAME];
                sheetConfig.StartSheet = Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.DESCRIPTION];
                // An empty field falls back to a fixed resource value before conversion. A missing
                // parameter is null rather than string.Empty, so it goes straight to
                // Convert.ToInt32 and becomes 0. Text that is not a number throws, and this method
                // does not catch it.
                sheetConfig.Width = Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.CATEGORYID] == string.Empty ? ResourceStringTable.GetString(-386572365) : Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.CATEGORYID]);

                sheetConfig.Height = Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.PROJECT_TYPE_ID] == string.Empty ? ResourceStringTable.GetString(-386572365) : Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.PROJECT_TYPE_ID]);
                sheetConfig.InactivityTimeoutInSeconds = Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.LIBRARY_ID] == string.Empty ? ResourceStringTable.GetString(-386572365) : Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.LIBRARY_ID]);
                // A flag is true only when it matches TRUE_STRING exactly. A missing parameter or
                // any other spelling gives false.
                sheetConfig.IsPermanent = Request.QueryString[GaldaVio.SimpleUserManagement.Constants.CanAccessBackgroundMap] == GaldaVio.SimpleUserManagement.GlobalConstants.TRUE_STRING;

                sheetConfig.ScaleType = Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.KIOSKMODE_ID] == string.Empty ? ResourceStringTable.GetString(-386572365) : Request.QueryString[GaldaVio.SimpleUserManagement.GlobalConstants.KIOSKMODE_ID]);
                sheetConfig.DisplayAlarmSheets = Request.QueryString[GaldaVio.SimpleUserManagement.Constants.IsFeaturedProject] == GaldaVio.SimpleUserManagement.GlobalConstants.TRUE_STRING;
                sheetConfig.SwitchToSuitableSheet = Request.QueryString[ResourceStringTable.GetString(-386588440)] == GaldaVio.SimpleUserManagement.GlobalConstants.TRUE_STRING;

                // The edited access states are attached to the sheet before UpdateAlarm stores it,
                // so both are saved together.
                sheetConfig.SetAlarmStates(dicAccesses);
                AlarmAccessManager.GetInstance().UpdateAlarm(sheetConfig);
            }


        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            // Unlike Page_Load, this switch has no try/catch, so a mode that is not numeric throws
            // out of the click handler.
            switch (Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.Constants.AdministratorPageMode]))
            {
                case SAVE_CONFIG:
                    EditConfiguration();
                    break;
                case EDIT_SETTINGS:
                    EditSettings();
                    break;
                case ADD_SETTINGS:
                    AddSettings();
                    break;
                case VERIFY_SETTINGS:
                    VerifyConfig();
                    break;
                case VERIFY_FILESTORAGEPATH:
                    VerifyFileStorage();
                    break;
                case DELETE_CONFIG:
                    DeleteConfiguration();
                    break;
                case DELETE_SETTINGS:
                    // This mode does nothing on submit. The page simply renders again without a
                    // redirect.
                    break;
            }
        }

        /// <summary>
        /// Deleting by the ConfigurationName query value counts as success only when DeleteByName
        /// returns true.
        /// </summary>
        private void DeleteConfiguration()
        {
            bool deleted = false;
            try
            {
                SqliteDataAccess dataAccess = new SqliteDataAccess(ConnectionFactory.GetConnection());
                deleted = dataAccess.DeleteByName(Request.QueryString[GaldaVio.SimpleUserManagement.Constants.ConfigurationName]);
            }
            catch (Exception)
            {
            }
            if (!deleted)
            {
                // On failure the server error is shown on this page and no redirect happens, so
                // the user stays on the confirmation screen.
                submitLabel.Text = ErrorMessages.GetServerError();
                return;
            }
            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.MANAGE_SETTINGS);
        }

        private void VerifyConfig()
        {
            // This commits the pending id held by the singleton manager. CancelButton_Click clears
            // the same pending id instead.
            AlarmAccessManager.GetInstance().SavePendingDomId();

            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.MANAGE_SETTINGS);
        }

        private void VerifyFileStorage()
        {
            MyFennorioAdministratorLoginManager.GetInstance().RestoreFileStorage();
            // Unlike the other handlers, this one returns to the user management page rather than
            // the settings page.
            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.MANAGE_USERS);
        }

        private void AddSettings()
        {
            ConfigurationMigrator conf = new ConfigurationMigrator();

            // One fixed key is set to a fixed value, both taken from the resource table, and
            // nothing from the query string is used.
            conf.TryUpdateSetting(ResourceStringTable.GetString(-386586111), ResourceStringTable.GetString(-386572365));

            conf.SaveConfiguration();

            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.WELCOME_PAGE);
        }

        protected void CancelButton_Click(object sender, EventArgs e)
        {
            // Only the two verify modes hold pending state that must be discarded. All other
            // modes, including unknown numbers, just fall through to the redirect.
            switch (Convert.ToInt32(Request.QueryString[GaldaVio.SimpleUserManagement.Constants.AdministratorPageMode]))
            {
                case VERIFY_SETTINGS:
                    AlarmAccessManager.GetInstance().ClearPendingDomId();
                    break;

                case VERIFY_FILESTORAGEPATH:
                    MyFennorioAdministratorLoginManager.GetInstance().ClearSessionValues();
                    break;

                case SAVE_CONFIG:
                case DELETE_SETTINGS:
                case EDIT_SETTINGS:
                case ADD_SETTINGS:
                    break;
            }

            // Cancel always returns to the settings page, whatever the mode.
            Response.Redirect(GaldaVio.SimpleUserManagement.Constants.MANAGE_SETTINGS);

            base.OnLoad(e);
        }
    }
}
