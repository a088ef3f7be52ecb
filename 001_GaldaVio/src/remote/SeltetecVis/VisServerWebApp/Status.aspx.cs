namespace GaldaVio.Status
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    using GaldaVio.App;

    using log4net;

    public class _Status : Page
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(_Status));

        protected HtmlHead Head;
        protected HtmlForm StatusForm;
        protected HtmlTable connectionTable;
        public HtmlGenericControl statusDiv;
        public HtmlGenericControl copyrightDiv;

        public void Page_Load(object sender, EventArgs e)
        {
            try
            {
                this.Head.Title = "SELTETEC Visualisation";

                List<string> connectionInfo = null;
                IDictionary<string, IDictionary<uint, List<string>>> connInfoTable = new Dictionary<string, IDictionary<uint, List<string>>>();

                lock (SessionManager.SyncRoot)
                {
                    foreach (RequestTracker requestTracker in SessionManager.Sessions)
                    {
                        IDictionary<uint, List<string>> devConnInfos = new Dictionary<uint, List<string>>();

                        foreach (KeyValuePair<uint, ClientSession> cr in requestTracker.ClientSessions())
                        {
                            ClientSession clientSession = cr.Value;
                            connectionInfo = new List<string>();
                            connectionInfo.Add(requestTracker.RemoteAddress());
                            connectionInfo.Add(clientSession.GetKey().ToString());
                            connectionInfo.Add(clientSession.GetClientInfo().Address());
                            connectionInfo.Add(clientSession.GetClientInfo().Port());
                            connectionInfo.Add(clientSession.GetClientInfo().UserName());
                            connectionInfo.Add(clientSession.GetClientInfo().Name());
                            connectionInfo.Add(clientSession.GetClientInfo().Screen().GetWidth().ToString());
                            connectionInfo.Add(clientSession.GetClientInfo().Screen().GetHeight().ToString());

                            devConnInfos.Add(clientSession.GetKey(), connectionInfo);
                        }

                        connInfoTable[requestTracker.SessionId()] = devConnInfos;
                    }
                }

                foreach (KeyValuePair<string, IDictionary<uint, List<string>>> rows in connInfoTable)
                {
                    HtmlTableRow htmlTableRow = new HtmlTableRow();
                    HtmlTableCell htmlTableCell = new HtmlTableCell();

                    foreach (KeyValuePair<uint, List<string>> cells in rows.Value)
                    {
                        htmlTableCell.InnerText = rows.Key == string.Empty ? "(no username)" : rows.Key;
                        htmlTableRow.Cells.Add(htmlTableCell);

                        foreach (string cell in cells.Value)
                        {
                            htmlTableCell = new HtmlTableCell();
                            htmlTableCell.InnerText = cell;
                            htmlTableRow.Cells.Add(htmlTableCell);
                        }

                        this.connectionTable.Rows.Add(htmlTableRow);
                        htmlTableRow = new HtmlTableRow();
                        htmlTableCell = new HtmlTableCell();
                    }
                }

                DateTime startTime = (DateTime)Application["StartTimeLocal"];
                double epoch = startTime.Ticks / 10000000.0;
                ISessionContext globalObject = (ISessionContext)Application["VisServerGlobalObject"];

                string copyright = string.Empty;
                if (globalObject.GetConfiguration() != null)
                {
                    IJobStore jobStore = globalObject.GetConfiguration().GetCurrent();
                    if (jobStore != null)
                    {
                        copyright += " CLOUD: " + jobStore.GetClientCount();
                    }
                }

                this.copyrightDiv.InnerHtml = "<p>Server started from local time (Epoch time): " + epoch + "<br/>"
                            + globalObject.GetAppConfiguration().GetMaxSessions()
                            + copyright;

                if (typeof(AppConfiguration).ToString() == "Seltetec.Mgc.Sa.Server.App.GlobalExtension")
                {
                    this.copyrightDiv.Style.Add("bottom", "40px");
                }

                try
                {
                    this.statusDiv.InnerHtml = Global.sharedStore.GetStatus();
                }
                catch (Exception)
                {
                    this.statusDiv.InnerHtml = string.Empty;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }
    }
}
