using log4net;
using GaldaVio.Dom.Dynamic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Web;

internal abstract class DynamicRequestHandlerBase : IDynamicResponder
{
	private readonly object _syncRoot = new object();
	protected DynamicRequestHandlerBase()
	{
	}
	private static readonly ILog _logger = LogManager.GetLogger(typeof(DynamicRequestHandlerBase));
	public virtual void Enter(ClientSession requestContext)
	{
	}
	public virtual void Leave(ClientSession requestContext)
	{
	}
	public virtual ServerResponse Login(RequestTracker tracker, ClientSession requestContext, string user, string password)
	{
		return BeginResponse(requestContext);
	}
	public virtual ServerResponse HandleClientInfo(ClientSession requestContext, IDictionary<string, string> requestParameters)
	{
		return BeginResponse(requestContext);
	}
	public virtual ServerResponse HandleEvent(ClientSession requestContext, IDictionary<string, Object> requestParameters)
	{
		return BeginResponse(requestContext);
	}
	public virtual ServerResponse Poll(ClientSession requestContext, IDictionary<string, string> requestParameters)
	{
		return BeginResponse(requestContext);
	}
	public virtual ServerResponse Reload(ClientSession requestContext, IDictionary<string, Object> requestParameters)
	{
		return BeginResponse(requestContext);
	}
	public virtual ServerResponse Logout(ClientSession requestContext, IDictionary<string, Object> requestParameters)
	{
		return BeginResponse(requestContext);
	}
	internal ServerResponse BeginResponse(ClientSession requestContext)
	{
		return CreateResponse(requestContext);
	}
	internal IList<ClientDomOperation> BuildLoginFailedOps(ClientSession requestContext, string user)
	{
		return BuildCloseOps(requestContext, user, true, 1);
	}
	internal IList<ClientDomOperation> BuildMaxSessionsOps(ClientSession requestContext, string user)
	{
		return BuildCloseOps(requestContext, user, true, 2);
	}
	internal IList<ClientDomOperation> BuildCloseOps(ClientSession requestContext, string user, bool changeState, int reason)
	{
		CultureInfo culInfo = new CultureInfo("en-US");
		try
		{
			foreach (string lang in HttpContext.Current.Request.UserLanguages)
			{
				if (lang.StartsWith("*"))
				{
					break;
				}
				if (lang.StartsWith("en-US"))
				{
					culInfo = new CultureInfo("en-US");
					break;
				}
			}
		}
		catch (Exception) { }
		Thread.CurrentThread.CurrentUICulture = culInfo;
		string msg;
		switch (reason)
		{
			case 1:
				msg = ErrorMessages.GetLoginFailed();
				break;
			case 2:
				msg = ErrorMessages.GetMaxSessions();
				break;
			default:
				msg = ErrorMessages.GetConnectionClosed();
				break;
		}
		if (_logger.IsInfoEnabled)
		{
			_logger.Info("Writing '" + user + "' delay message: " + msg);
		}
		IList<ClientDomOperation> domOperations = ClientDomOperation.CreateWithEmptyData("ServerCloseMessage");
		IDictionary<string, object> domData = domOperations[0].Data[0];
		domData.Add("closeConnection", false);
		domData.Add("title", ErrorMessages.GetConnectionTitle());
		domData.Add("message", msg);
		if (changeState)
		{
			requestContext.ChangeState(ClientSession.ClosedState);
		}
		requestContext.SetCurrentRevision(requestContext.GetCurrentRevision() + 1);
		return domOperations;
	}
	internal IList<ClientDomOperation> BuildThrottledOps(ClientSession requestContext, string user)
	{
		IList<ClientDomOperation> domOperations = BuildCloseOps(requestContext, user, false, 0);
		if (_logger.IsInfoEnabled)
		{
			_logger.Info("Sending cancel request to the external process for: '" + user + "', n.polls: " + requestContext.GetCurrentRevision() + ", session guid: " + requestContext.GetConnection().GetThrottleSeconds());
		}
		IDictionary<string, object> domData = domOperations[0].Data[0];
		domData["message"] = string.Format(ErrorMessages.GetWaitSeconds(), requestContext.GetConnection().GetThrottleSeconds());
		domData.Add("n_polls", requestContext.GetConnection().GetThrottleSeconds().ToString());
		requestContext.ChangeState(ClientSession.ErrorState);
		return domOperations;
	}
	internal IList<ClientDomOperation> BuildWaitOps(ClientSession requestContext, long waitSeconds)
	{
		IList<ClientDomOperation> domOperations = ClientDomOperation.CreateWithEmptyData("ServerCloseMessage");
		if (_logger.IsInfoEnabled)
		{
			_logger.Info("Send long pending message to the client");
		}
		IDictionary<String, Object> domData = domOperations[0].Data[0];
		domData.Add("closeConnection", false);
		domData.Add("title", PassThrough("Scene object load"));
		domData.Add("message", string.Format(ErrorMessages.GetWaitSeconds(), waitSeconds));

		return domOperations;
	}
	internal IList<ClientDomOperation> BuildLoggedInOps(ClientSession requestContext, string user)
	{
		if (_logger.IsInfoEnabled)
		{
			_logger.Info("Retrieving error from the client request of the external process for: '" + user + "'");
		}
		requestContext.SetSheetId(requestContext.GetConnection().GetRouter().GetSheetId(user));
		requestContext.GetConnection().SetUserName(user);
		int timeoutSeconds = requestContext.GetConnection().GetRouter().GetInactivityTimeoutSeconds(user);
		ProxyContext connection = requestContext.GetConnection();
		System.DateTime t = new DateTime(0);
		t = t.AddSeconds(timeoutSeconds);
		connection.SetInactivityTimeoutTicks(t.Ticks);
		IList<ClientDomOperation> domOperations = ClientDomOperation.CreateWithEmptyData("ServerCloseMessage");
		IDictionary<string, object> domData = domOperations[0].Data[0];
		domData.Add("closeConnection", true);
		domData.Add("errorCode", requestContext.GetKey());
		requestContext.SetIsDirty(true);
		requestContext.ChangeState(ClientSession.ReadingState);
		return domOperations;
	}
	internal int CheckLogin(RequestTracker tracker, ClientSession requestContext, string user, string password)
	{
		int ret = 0;
		lock (_syncRoot)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug("Begin direct script generation");
			}
			SessionManager.EnforceLimit(tracker);
			AlarmSiteSynchronizer.GetInstance().SynchronizeSites(requestContext.GetConnection());
			ret = requestContext.GetConnection().GetRouter().CheckLogin(user, password, requestContext.GetConnection());
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug("End modification of the element");
			}
		}
		return ret;
	}
	internal bool IsSessionActive(ClientSession requestContext)
	{
		return requestContext.GetConnection().GetRouter().IsSessionActive(HttpContext.Current.Session.SessionID);
	}
	internal ServerResponse ResetState(ClientSession requestContext)
	{
		return ExecuteSafely(requestContext, (current) =>
		{
			current.SetRevision(0);
			current.SetServerRevision(0);
			return BuildInfoOps(ErrorMessages.GetLoggedOut());
		}
		);
	}
	internal bool CheckReset(ClientSession requestContext, IDictionary<string, object> requestParameters)
	{
		bool isReload = false;
		object paramValue;
		if (requestParameters.TryGetValue(RequestParameters.PARAM_NAME_RELOAD, out paramValue))
		{
			isReload = true;
			requestContext.GetPendingUpdates().Clear();
			requestContext.SetServerRevision(0);
			requestContext.SetRevision(0);
			requestParameters[RequestParameters.PARAM_NAME_ACTIVE_WIDGET] = RequestParameters.WIDGET_RELOAD;
		}
		return isReload;
	}
	internal ServerResponse ProcessReset(ClientSession requestContext, IDictionary<string, object> requestParameters)
	{
		ServerResponse serverResponse = null;
		if (CheckReset(requestContext, requestParameters))
		{
			serverResponse = CreateResponse(requestContext);
			serverResponse.DomOps = ClientDomOperation.CreateWithEmptyData(ClientOps.UpdateControls);
			if (requestContext.GetCompletion() != null)
			{
				requestContext.GetCompletion().Complete();
			}
		}
		else
		{
			serverResponse = new ServerResponse(requestContext.GetRevision());
		}
		return serverResponse;
	}
	internal ServerResponse ProcessPendingReset(ClientSession requestContext, IDictionary<string, object> requestParameters)
	{
		if (CheckReset(requestContext, requestParameters))
		{
			ServerResponse response = BuildResetResponse(requestContext, requestParameters);
			requestContext.SetServerRevision(0);
			requestContext.SetRevision(0);
			return response;
		}
		return BeginResponse(requestContext);
	}
	internal ServerResponse BuildResetResponse(ClientSession requestContext, IDictionary<string, object> requestParameters)
	{
		ServerResponse serverResponse = CreateResponse(requestContext);
		serverResponse.DomOps = ClientDomOperation.CreateWithEmptyData(ClientOps.UpdateControls);
		return serverResponse;
	}
	internal ServerResponse ExecuteSafely(ClientSession requestContext, Func<ClientSession, IList<ClientDomOperation>> func)
	{
		ServerResponse serverResponse = null;
		try
		{
			serverResponse = CreateResponse(requestContext);
			serverResponse.DomOps = func(requestContext);
		}
		catch (ConfigException exc)
		{
			if (!exc.IsLogged())
			{
				if (_logger.IsErrorEnabled)
				{
					_logger.Error(exc.Message, exc);
					exc.SetLogged(true);
				}
			}
			serverResponse.DomOps = BuildErrorOps(exc);
		}
		catch (Exception e)
		{
			if (_logger.IsErrorEnabled)
			{
				_logger.Error(e.Message, e);
			}
			serverResponse.DomOps = BuildErrorOps(e);
		}

		return serverResponse;
	}
	internal ServerResponse ExecuteWithParams(ClientSession requestContext, IDictionary<string, string> requestParameters, Func<ClientSession, IList<ClientDomOperation>> func)
	{
		ServerResponse serverResponse = null;
		try
		{
			serverResponse = CreateResponse(requestContext);
			serverResponse.DomOps = func(requestContext);

		}
		catch (ConfigException exc)
		{
			if (!exc.IsLogged())
			{
				if (_logger.IsErrorEnabled)
				{
					_logger.Error(exc.Message, exc);
					exc.SetLogged(true);
				}
			}
			serverResponse.DomOps = BuildErrorOps(exc);
		}
		catch (Exception e)
		{
			if (_logger.IsErrorEnabled)
			{
				_logger.Error(e.Message, e);
			}
			serverResponse.DomOps = BuildErrorOps(e);
		}
		return serverResponse;
	}
	internal IList<ClientDomOperation> BuildErrorOps(Exception e)
	{
		IList<ClientDomOperation> domOperations = ClientDomOperation.CreateWithEmptyData("ServerCloseMessage");
		IDictionary<String, Object> domData = domOperations[0].Data[0];
		domData.Add("title", PassThrough("Scene object load"));
		domData.Add("message", e.Message);
		if (e is ConfigException)
		{
			domData.Add("code", ((ConfigException)e).GetCode());
		}
		domData.Add("type", e.GetType().ToString());
		return domOperations;
	}
	internal IList<ClientDomOperation> BuildInfoOps(string message)
	{
		return BuildServerMessageOps(message, ClientOps.ServerInfoMessage);
	}
	internal IList<ClientDomOperation> BuildWarningOps(string message)
	{
		return BuildServerMessageOps(message, ClientOps.ServerWarningMessage);
	}
	internal IList<ClientDomOperation> BuildMessageOps(string message)
	{
		return BuildServerMessageOps(message, ClientOps.ServerMessage);
	}
	private IList<ClientDomOperation> BuildServerMessageOps(string message, string op)
	{
		IList<ClientDomOperation> domOperations = ClientDomOperation.CreateWithEmptyData(op);
		IDictionary<String, Object> domData = domOperations[0].Data[0];
		domData.Add("title", PassThrough("message"));
		domData.Add("message", message);
		return domOperations;
	}
	internal ClientDomOperation CreateRequestOp(ClientSession requestContext, DomDocument document)
	{
		ClientDomOperation domOperation = new ClientDomOperation(ClientOps.KickOff);
		Dictionary<string, Object> domData = new Dictionary<string, Object>();
		domData.Add("isAlive", document.scaleX.ToString());
		domData.Add("vedActivated", document.scaleY.ToString());
		domData.Add("onGoingUserLogon", document.scaledWidth.ToString());
		domData.Add("onGoingAuthentication", document.scaledHeight.ToString());
		domData.Add("sceneObjectGuid", requestContext.GetConnection().GetUserName());
		domData.Add("layout", requestContext.GetStartPage());
		domData.Add("sceneObjectClass", requestContext.GetConnection().GetRouter().GetSheetId(requestContext.GetConnection().GetUserName()));
		domData.Add("waitControllerStepCounter", requestContext.GetSheetId());
		string language = "*";
		try
		{
			foreach (string lang in HttpContext.Current.Request.UserLanguages)
			{
				if (lang.StartsWith("*"))
				{
					break;
				}
				if (lang.StartsWith("en-US"))
				{
					language = "en-US";
					break;
				}
			}
		}
		catch (Exception) { }
		domData.Add("language", language);
		domOperation.Data.Add(domData);

		return domOperation;
	}
	internal ClientDomOperation CreateRequestDataOp(ClientSession requestContext)
	{
		ClientDomOperation domOperation = new ClientDomOperation(ClientOps.KickOff);
		Dictionary<string, Object> domData = new Dictionary<string, Object>();
		domData.Add("sceneObjectGuid", requestContext.GetConnection().GetUserName());
		domData.Add("layout", requestContext.GetStartPage());
		domData.Add("sceneObjectClass", requestContext.GetConnection().GetRouter().GetSheetId(requestContext.GetConnection().GetUserName()));
		string language = "*";
		try
		{
			foreach (string lang in HttpContext.Current.Request.UserLanguages)
			{
				if (lang.StartsWith("*"))
				{
					break;
				}
				if (lang.StartsWith("en-US"))
				{
					language = "en-US";
					break;
				}
			}
		}
		catch (Exception) { }
		domData.Add("language", language);
		domOperation.Data.Add(domData);

		return domOperation;
	}
	internal ServerResponse HandleLogin(RequestTracker tracker, ClientSession requestContext, string user, string password)
	{
		return ExecuteSafely(requestContext, (session) =>
		{
			IList<ClientDomOperation> domOperations = null;
			switch (CheckLogin(tracker, session, user, password))
			{
				case 0:
					LoadSettings(session, user);
					domOperations = BuildLoggedInOps(session, user);
					break;
				case 1:
					if (session.GetConnection().GetRetries() == 1)
					{
						domOperations = BuildThrottledOps(session, user);
					}
					else
					{
						domOperations = BuildLoginFailedOps(session, user);
					}
					break;
				case 2:
					domOperations = BuildMaxSessionsOps(session, user);
					break;
			}
			return domOperations;
		}
		);
	}
	internal static ServerResponse CreateResponse(ClientSession requestContext)
	{
		requestContext.SetRevision(requestContext.GetRevision() + 1);
		return new ServerResponse(requestContext.GetRevision());
	}
	internal void LoadSettings(ClientSession requestContext, String user)
	{
		requestContext.SetStartPage(requestContext.GetConnection().GetRouter().GetFileName(user));
		requestContext.SetPageWidth(requestContext.GetConnection().GetRouter().GetPageWidth(user));
		requestContext.SetPageHeight(requestContext.GetConnection().GetRouter().GetPageHeight(user));
		requestContext.SetSwitchToSuitableSheet(requestContext.GetConnection().GetRouter().IsSwitchToSuitableSheet(user));
		if (requestContext.GetPageWidth() == 0)
		{
			requestContext.SetPageWidth(Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["MinWaitMillisecondsBeforeRefreshTemplateServerSide"]));
		}
		if (requestContext.GetPageHeight() == 0)
		{
			requestContext.SetPageHeight(Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["MinWaitMillisecondsBeforeRefreshRootServerSide"]));
		}
	}
	internal static string PassThrough(string value)
	{
		return value;
	}
}
