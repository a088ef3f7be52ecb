using log4net;
using GaldaVio.SystemGlue.ComGlue;
using System;
using System.Runtime.InteropServices;

sealed class PacketListener : ESFCPROJECTOBJECTSLib.IEsfAPacketListener
{
	private StationEventListener _station;
	private ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr _esfProjectCtlr;
	private uint _esfProjCtlrEventListenerId;
	private Guid _domainGuid;
	private bool _isAttached;
	private bool _isListening;

	internal delegate void PacketHandler(PacketListener sender, ValueEventArgs<ESFCPROJECTOBJECTSLib.IEsfAPacket> e);
	private event PacketHandler _packetHandlers = (sender, e) => { };

	internal PacketListener(StationEventListener aStation, Guid aGuid, ESFCPROJECTOBJECTSLib.IEsfALogProjectCtlr anEsfLogProjectCtlr)
	{
		_station = aStation;
		SetListening(false);
		SetGuid(aGuid);
		_esfProjectCtlr = anEsfLogProjectCtlr;
	}

	private static readonly ILog _logger = LogManager.GetLogger(typeof(PacketListener));

	internal Guid GetGuid()
	{
		return _domainGuid;
	}

	internal void SetGuid(Guid aGuid)
	{
		_domainGuid = aGuid;
	}

	internal Boolean IsAttached()
	{
		return _isAttached;
	}

	internal void SetAttached(Boolean attached)
	{
		_isAttached = attached;
	}

	internal Boolean IsListening()
	{
		return _isListening;
	}

	internal void SetListening(Boolean listening)
	{
		_isListening = listening;
	}

	internal void AddPacketHandler(PacketHandler handler)
	{
		_packetHandlers += handler;
	}

	internal void RemovePacketHandler(PacketHandler handler)
	{
		_packetHandlers -= handler;
	}

	internal void Attach()
	{
		try
		{
			if (!IsAttached())
			{
				EsfAddEventListener();
				SetAttached(true);
				_station.ActivateDomain(this);
				SetListening(true);

				if (_logger.IsInfoEnabled)
				{
					_logger.Info("Event pool activated");
				}
			}
		}
		catch (System.Exception excep)
		{
			throw new ConfigException(14, false, excep, Array.Empty<string>());
		}
	}

	private void EsfAddEventListener()
	{
		_esfProjCtlrEventListenerId = _esfProjectCtlr.EsfAddEventListener(this);
	}

	internal void Detach()
	{
		try
		{
			if (IsAttached())
			{
				_station.DeactivateDomain(this);
				SetListening(false);

				EsfDelEventListener();
				SetAttached(false);

				if (_logger.IsInfoEnabled)
				{
					_logger.Info("Event pool deactivated");
				}
			}
		}
		catch (System.Exception excep)
		{
			throw new ConfigException(15, false, excep, Array.Empty<string>());
		}
	}

	private void EsfDelEventListener()
	{
		_esfProjectCtlr.EsfDelEventListener(_esfProjCtlrEventListenerId);
	}

	public void EsfOnPacket(ESFCPROJECTOBJECTSLib.IEsfAPacket evt)
	{
		_packetHandlers(this, new ValueEventArgs<ESFCPROJECTOBJECTSLib.IEsfAPacket>(evt));
	}

	internal void ReleaseProject()
	{
		try
		{
			if (_esfProjectCtlr != null)
			{
				if (Marshal.IsComObject(_esfProjectCtlr)) Marshal.ReleaseComObject(_esfProjectCtlr);
				_esfProjectCtlr = null;
			}
		}
		catch (System.Exception excep)
		{
			throw new ConfigException(16, false, excep, Array.Empty<string>());
		}
	}

	internal void RequestValue(Guid aGuid)
	{
		try
		{
			ESFCCOMMONLib.IEsfAEvent anEvent = new ESFCCOMMONLib.EsfCStdEvent() as ESFCCOMMONLib.IEsfAEvent;
			if (anEvent != null)
			{

				anEvent.EsfSetCategory((uint)ESFCCOMMONLib.EsfEventCategory.EsfSceneObjectActivityEvent);
				anEvent.EsfSetArgGUID(aGuid);
				anEvent.EsfSetReason((uint)ESFCCOMMONLib.EsfPerspectiveType.EsfPerspectiveNone);
				ESFCCOMMONLib._FILETIME aCurFileTime = GetCurrentTime();
				anEvent.EsfSetTimeStamp(aCurFileTime);

				EsfAppendEventTail(anEvent);
				if (_logger.IsDebugEnabled)
				{
					_logger.Debug($"Connection '{GetGuid()}' sending a close event for session: {aGuid}");
				}
			}
		}
		catch (System.Exception e)
		{
			throw new ConfigException(17, false, e, Array.Empty<string>());
		}
	}

	internal void SendArchiveRequest(Guid aGuid, int maxValues)
	{
		try
		{
			ESFCPROJECTOBJECTSLib.IEsfALogProjectArchiveRequest anArchiveRequest = new ESFCPROJECTOBJECTSLib.EsfCLogProjectArchiveRequest() as ESFCPROJECTOBJECTSLib.IEsfALogProjectArchiveRequest;
			if (anArchiveRequest != null)
			{
				ESFCPROJECTOBJECTSLib._FILETIME aCurFileTime = GetCurrentProjectTime();
				long aMinLong = new DateTime(1980, 01, 01, 0, 0, 0).ToFileTimeUtc();
				ESFCPROJECTOBJECTSLib._FILETIME minFileTime;
				minFileTime.dwHighDateTime = (UInt32)(aMinLong >> 32);
				minFileTime.dwLowDateTime = (UInt32)(aMinLong & 0xffffffff);

				anArchiveRequest.EsfSetArchiveGUID(aGuid);
				anArchiveRequest.EsfSetTimeFrom(minFileTime);
				anArchiveRequest.EsfSetTimeTo(aCurFileTime);
				anArchiveRequest.EsfSetMaxValues(maxValues);

				ESFCCOMMONLib.IEsfAEvent anEvent = new ESFCCOMMONLib.EsfCStdEvent() as ESFCCOMMONLib.IEsfAEvent;
				if (anEvent != null)
				{
					anEvent.EsfSetCategory((uint)ESFCCOMMONLib.EsfEventCategory.EsfSceneObjectActivityEvent);
					anEvent.EsfSetReason((uint)ESFCCOMMONLib.EsfPerspectiveType.EsfPerspectiveProject);
					anEvent.EsfSetArgGUID(aGuid);
					anEvent.EsfSetArgVARIANT(anArchiveRequest);
					ESFCCOMMONLib._FILETIME aCurrentFileTime = GetCurrentTime();
					anEvent.EsfSetTimeStamp(aCurrentFileTime);

					EsfAppendEventTail(anEvent);
					if (_logger.IsDebugEnabled)
					{
						_logger.Debug($"Connection '{GetGuid()}' sending a request for archivied events for session: {aGuid}");
					}
				}
			}
		}
		catch (System.Exception e)
		{
			throw new ConfigException(17, false, e, Array.Empty<string>());
		}
	}

	internal void SendValueEvent(Guid aGuid, Object aSwitchObj)
	{
		try
		{
			ESFCCOMMONLib.IEsfAEvent anEvent = new ESFCCOMMONLib.EsfCStdEvent() as ESFCCOMMONLib.IEsfAEvent;
			if (anEvent != null)
			{
				anEvent.EsfSetCategory((uint)ESFCCOMMONLib.EsfEventCategory.EsfSceneObjectActivityEvent);
				anEvent.EsfSetArgGUID(aGuid);
				anEvent.EsfSetReason((uint)ESFCCOMMONLib.EsfPerspectiveType.EsfPerspectiveSession);
				anEvent.EsfSetArgVARIANT(aSwitchObj);
				ESFCCOMMONLib._FILETIME aCurFileTime = GetCurrentTime();
				anEvent.EsfSetTimeStamp(aCurFileTime);

				EsfAppendEventTail(anEvent);
				if (_logger.IsDebugEnabled)
				{
					_logger.Debug($"Connection '{GetGuid()}' sending a switch event for session: {aGuid}, switch: {aSwitchObj}");
				}
			}
		}
		catch (System.Exception e)
		{
			throw new ConfigException(18, false, e, Array.Empty<string>());
		}
	}

	internal System.Collections.Generic.IDictionary<String, Object> GetSchedule(Guid aGuid)
	{
		try
		{
			return ScheduleStore.LoadSchedule(_esfProjectCtlr, aGuid);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(25, false, e, Array.Empty<string>());
		}
	}

	internal void SetSchedule(Guid aGuid, System.Collections.Generic.IDictionary<String, Object> infos)
	{
		try
		{
			ScheduleStore.SaveSchedule(_esfProjectCtlr, aGuid, infos);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(26, false, e, Array.Empty<string>());
		}
	}

	internal System.Collections.Generic.IDictionary<String, Object> GetArchiveProperties(Guid aGuid)
	{
		try
		{
			return AioSelector.LoadArchiveProperties(_esfProjectCtlr, aGuid);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(35, false, e, Array.Empty<string>());
		}

	}
	internal void SetArchiveProperties(Guid aGuid, System.Collections.Generic.IDictionary<String, Object> infos)
	{
		try
		{
			AioSelector.SaveArchiveProperties(_esfProjectCtlr, aGuid, infos);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(34, false, e, Array.Empty<string>());
		}
	}

	internal System.Collections.Generic.IDictionary<String, Object> GetSceneObject(Guid aGuid)
	{
		try
		{
			return StoreSceneObject.GetSceneData(_esfProjectCtlr, aGuid);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(29, false, e, Array.Empty<string>());
		}
	}

	internal void SetSceneObject(Guid aGuid, System.Collections.Generic.IDictionary<String, Object> infos)
	{
		try
		{
			StoreSceneObject.SetSceneData(_esfProjectCtlr, aGuid, infos);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(30, false, e, Array.Empty<string>());
		}
	}

	internal System.Collections.Generic.IDictionary<String, Object> GetGlobalProperties()
	{
		try
		{
			return SheetConverter.LoadGlobalProperties(_esfProjectCtlr);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(33, false, e, Array.Empty<string>());
		}
	}
	internal void SetGlobalProperties(Object owner, System.Collections.Generic.IDictionary<String, Object> infos)
	{
		try
		{
			SheetConverter.SaveGlobalProperties(owner, _esfProjectCtlr, infos);
		}
		catch (System.Exception e)
		{
			throw new ConfigException(32, false, e, Array.Empty<string>());
		}
	}

	private ESFCCOMMONLib._FILETIME GetCurrentTime()
	{
		ESFCCOMMONLib._FILETIME aCurFileTime;
		Int64 aCurLong = DateTime.UtcNow.ToFileTime();
		aCurFileTime.dwHighDateTime = (UInt32)(aCurLong >> 32);
		aCurFileTime.dwLowDateTime = (UInt32)(aCurLong & 0xffffffff);
		return aCurFileTime;
	}

	private ESFCPROJECTOBJECTSLib._FILETIME GetCurrentProjectTime()
	{
		ESFCPROJECTOBJECTSLib._FILETIME aCurFileTime;
		Int64 aCurLong = DateTime.UtcNow.ToFileTime();
		aCurFileTime.dwHighDateTime = (UInt32)(aCurLong >> 32);
		aCurFileTime.dwLowDateTime = (UInt32)(aCurLong & 0xffffffff);
		return aCurFileTime;
	}

	private void EsfAppendEventTail(ESFCCOMMONLib.IEsfAEvent anEvent)
	{
		ESFCCOMMONLib.IEsfAEventList anEventList = new ESFCCOMMONLib.EsfCStdEventList() as ESFCCOMMONLib.IEsfAEventList;
		if (anEventList != null)
		{
			anEventList.EsfAddTail(anEvent);

			EsfAppendEventListTail(anEventList);
		}
	}

	private void EsfAppendEventListTail(ESFCCOMMONLib.IEsfAEventList anEvtList)
	{
		ESFCCOMMONLib.IEsfAPacket aPacket = new ESFCCOMMONLib.EsfCStdPacket() as ESFCCOMMONLib.IEsfAPacket;
		if (aPacket != null)
		{
			aPacket.EsfAdd(anEvtList);

			EsfSendEsfPacketCmds(aPacket);
		}
	}

	private void EsfSendEsfPacketCmds(ESFCCOMMONLib.IEsfAPacket aPacket)
	{
		if (aPacket != null && _esfProjectCtlr != null)
		{
			_esfProjectCtlr.EsfSendPVCmds((ESFCPROJECTOBJECTSLib.IEsfAPacket)aPacket);
		}
	}
}
