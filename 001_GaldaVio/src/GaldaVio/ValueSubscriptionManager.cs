/*
 * Bridges process-value and station events from two COM listeners to polling clients, each of
 * which has its own message queue and error queue. Listener callbacks and outgoing requests are
 * queued on a worker, which unpacks event lists, converts values and keeps the newest entry per
 * key in a last-value cache before copying it into every client's queue. Clients connect to get an
 * id, subscribe to keys (receiving the cached value or triggering a request), and drain their
 * queues with GetMessages and GetErrors. Start must run before events flow, and Close undoes it.
 * Separate locks guard the cache, the message queues, the error queues and the started flag.
 */
using System;
using System.Collections.Generic;
using ESFCPROJECTOBJECTSLib;
using ESFCSTATIONOBJECTSLib;
using ESFCCOMMONLib;
using ESFCPVOBJECTSLib;

using log4net;

internal sealed class ValueSubscriptionManager : IJobStore
{
	private static readonly ILog Log = LogManager.GetLogger(typeof(ValueSubscriptionManager));

	private PacketListener	packetListener;
	private	StationEventListener	stationListener;

	/// <summary>
	/// Ids come from this counter under messagesLock, so each client connected to this instance
	/// gets a distinct id starting at 0.
	/// </summary>
	private int	nextClientId = 0;
	private readonly	object	messagesLock = new object();
	/// <summary>
	/// Pending entries per client. Broadcast appends to every list, and GetMessages swaps in an
	/// empty list and returns the old one.
	/// </summary>
	private IDictionary<int, IList<EntryEventArgs>>	clientMessages = new Dictionary<int, IList<EntryEventArgs>>();

	private readonly	object	errorsLock = new object();
	/// <summary>
	/// Exceptions raised by queued requests, per client. Entries are added together with
	/// clientMessages in ConnectClient.
	/// </summary>
	private IDictionary<int, IList<Exception>>	clientErrors = new Dictionary<int, IList<Exception>>();

	private readonly	object	cacheLock = new object();
	/// <summary>
	/// Holds the last entry per key. A key's presence is what lets UpdateAndPublish accept live
	/// values for it. Subscribe and RequestArchive insert placeholders stamped DateTime(0), so any
	/// real update counts as newer.
	/// </summary>
	private IDictionary<GuidPairKey, TimedKey>	lastValues = new Dictionary<GuidPairKey, TimedKey>();

	/// <summary>
	/// Holds the queued listener requests and packet processing. Start and Close start and stop it.
	/// </summary>
	private	ActionQueueWorker	worker = new ActionQueueWorker();

	private bool	isStarted = false;

	private readonly	object	stateLock = new object();

	internal ValueSubscriptionManager(PacketListener listener, StationEventListener stationEventListener)
	{
		packetListener = listener;
		stationListener = stationEventListener;
	}

	public Guid	GetDomainId()
	{
		return packetListener.GetGuid();
	}

	public int	GetClientCount()
	{
		lock (messagesLock)
		{
			return clientMessages.Count;
		}
	}

	public bool IsStarted()
	{
		lock (stateLock)
		{
			return isStarted;
		}
	}

	/// <summary>
	/// Handlers are registered only when packetListener is set, and stationListener is then used
	/// without its own check. Repeated calls do nothing further, and the method always returns
	/// true.
	/// </summary>
	public bool Start()
	{
		lock (stateLock)
		{
			if (!isStarted)
			{
				if (packetListener != null)
				{
					packetListener.Attach();
					packetListener.AddPacketHandler(new PacketListener.PacketHandler(OnProjectEvent));
					stationListener.AddPacketHandler(new StationEventListener.PacketHandler(OnStationEvent));
				}
				isStarted = true;
				worker.Start();
			}
		}
		return true;
	}

	public void Close()
	{
		lock (stateLock)
		{
			if (isStarted)
			{
				isStarted = false;
				if (packetListener != null)
				{
					// Handlers are removed before the worker stops, so no new packets are queued
					// afterwards. Detach comes last.
					packetListener.RemovePacketHandler(new PacketListener.PacketHandler(OnProjectEvent));
					stationListener.RemovePacketHandler(new StationEventListener.PacketHandler(OnStationEvent));
				}
				worker.Stop();
				if (packetListener != null)
				{
					packetListener.Detach();
				}
			}
		}
	}

	public int	ConnectClient()
	{
		int		clientId = -1;

		// Both queues for the new id are created inside one messagesLock section, so GetMessages
		// and GetErrors find them together.
		lock (messagesLock)
		{
			clientId = nextClientId;
			nextClientId = nextClientId + 1;

			clientMessages.Add(clientId, new List<EntryEventArgs>());
			lock (errorsLock) clientErrors.Add(clientId, new List<Exception>());
		}

		if (Log.IsInfoEnabled)
		{
			Log.Info("Client connected: " + clientId);
		}

		return clientId;
	}

	public void	DisconnectClient(int clientId)
	{
		if (Log.IsInfoEnabled)
		{
			Log.Info("Client disconnected: " + clientId);
		}

		// The two queues are removed in separate lock sections, and unknown ids are ignored.
		// Entries still queued for the client are discarded.
		lock (messagesLock)
		{
			IList<EntryEventArgs>	messages	= null;
			if (clientMessages.TryGetValue(clientId, out messages))
			{
				clientMessages.Remove(clientId);

				if (Log.IsDebugEnabled)
				{
					if (clientMessages.Count == 0)
					{
						Log.Info("No more connected clients");
					}
				}
			}
		}

		lock (errorsLock)
		{
			IList<Exception>	errors	= null;
			if (clientErrors.TryGetValue(clientId, out errors))
			{
				clientErrors.Remove(clientId);

				if (Log.IsDebugEnabled)
				{
					if (clientErrors.Count == 0)
					{
						Log.Info("Another issue: All the exceptions serving the clients are handled");
					}
				}
			}
		}
	}

	public void	Subscribe(int clientId, HashSet<GuidPairKey> keys)
	{
		// This is the only place where cacheLock and messagesLock are held together.
		// UpdateAndPublish releases cacheLock before Broadcast takes messagesLock.
		lock (cacheLock)
		{
			lock (messagesLock)
			{
				foreach (GuidPairKey key in keys)
				{
					TimedKey	cached	= null;
					// A cached key is delivered to this client only. If no reply has arrived yet,
					// this is the placeholder with a null value.
					if (lastValues.TryGetValue(key, out cached))
					{
						IList<EntryEventArgs>	messages	= null;
						if (clientMessages.TryGetValue(clientId, out messages))
						{
							messages.Add(new EntryEventArgs(cached));
						}
					}
					else
					{
						// The placeholder's tick-0 timestamp lets the first real value pass the
						// not-older check. Later subscribers find the placeholder, so RequestValue
						// is queued only once per key.
						lastValues[key] = new TimedValueItem(new DateTime(0), GetDomainId(), key.GetSecondId(), null);
						worker.Enqueue(() =>
						{
							try
							{
								packetListener.RequestValue(key.GetSecondId());
							}
							catch (Exception ex)
							{
								// The failure is recorded for the subscribing client if it is
								// still connected; otherwise it is dropped.
								lock (errorsLock)
								{
									if (clientErrors.ContainsKey(clientId)) clientErrors[clientId].Add(ex);
								}
							}
						});
					}
				}
			}
		}
	}

	public void	AddEntries(IList<TimedValueItem> items)
	{
		// Each item goes through the same check as live values, so items for uncached keys or
		// older than the cached entry are dropped.
		foreach (TimedValueItem item in items)
		{
			UpdateAndPublish(item);
		}
	}

	public void	RequestArchive(int clientId, GuidPairKey key, int index)
	{
		worker.Enqueue(() =>
		{
			try
			{
				TimedKey placeholder = new TimedValueItem(new DateTime(0), GetDomainId(), key.GetSecondId(), null);
				// The placeholder is added only when the key is missing, so an existing cached
				// value is kept. Archive replies arrive through ProcessArchiveResponse, which
				// bypasses the cache.
				lock (cacheLock) if (!lastValues.ContainsKey(key)) lastValues[key] = placeholder;
				packetListener.SendArchiveRequest(key.GetSecondId(), index);
			}
			catch (Exception ex)
			{
				lock (errorsLock)
				{
					if (clientErrors.ContainsKey(clientId)) clientErrors[clientId].Add(ex);
				}
			}
		});
	}

	public void	SendValue(int clientId, TimedValueItem item)
	{
		// Only ValueBase2 values are sent. Anything else, including null, is just logged as a
		// warning.
		if (item.GetValue() is ValueBase2)
		{
			worker.Enqueue(() =>
			{
				try
				{
					// The typed SendValueEvent overload is chosen for double, string and blob
					// values; other ValueBase2 kinds fall back to their boxed value.
					if (item.GetValue() is DoubleValue)
					{
						packetListener.SendValueEvent(item.GetKey().GetSecondId(), (item.GetValue() as DoubleValue).GetValue());
					}
					else if (item.GetValue() is StringValue)
					{
						packetListener.SendValueEvent(item.GetKey().GetSecondId(), (item.GetValue() as StringValue).GetValue());
					}
					else if (item.GetValue() is BlobValue)
					{
						packetListener.SendValueEvent(item.GetKey().GetSecondId(), (item.GetValue() as BlobValue).GetValue());
					}
					else
					{
						packetListener.SendValueEvent(item.GetKey().GetSecondId(), (item.GetValue() as ValueBase2).GetBoxedValue());
					}

				}
				catch (Exception ex)
				{
					lock (errorsLock)
					{
						if (clientErrors.ContainsKey(clientId)) clientErrors[clientId].Add(ex);
					}
				}
			});
		}
		else
		{
			if (Log.IsWarnEnabled)
			{
				if (item.GetValue() != null)
				{
					Log.Warn("Charlie! Something strange - this value is not array, but " + item.GetValue().ToString());
				}
				else
				{
					Log.Warn("Charlie! Something strange - null value");
				}
			}
		}
	}

	public IDictionary<string, object>	GetSchedule(Guid id)
	{
		return packetListener.GetSchedule(id);
	}

	public void	SetSchedule(Guid id, IDictionary<string, object> properties)
	{
		packetListener.SetSchedule(id, properties);
	}

	public IDictionary<string, object>	GetArchiveProperties(Guid id)
	{
		return packetListener.GetArchiveProperties(id);
	}

	public void	SetArchiveProperties(Guid id, IDictionary<string, object> properties)
	{
		packetListener.SetArchiveProperties(id, properties);
	}

	public IDictionary<string, object>	GetSceneObject(Guid id)
	{
		return packetListener.GetSceneObject(id);
	}

	public void	SetSceneObject(Guid id, IDictionary<string, object> properties)
	{
		packetListener.SetSceneObject(id, properties);
	}

	public IDictionary<string, object>	GetGlobalProperties()
	{
		return packetListener.GetGlobalProperties();
	}

	public void	SetGlobalProperties(object target, IDictionary<string, object> properties)
	{
		packetListener.SetGlobalProperties(target, properties);
	}

	internal void	OnProjectEvent(PacketListener sender, ValueEventArgs<ESFCPROJECTOBJECTSLib.IEsfAPacket> args)
	{
		// The packet is processed later by the worker, not inside the listener's callback.
		worker.Enqueue(() =>
		{
			ProcessProjectPacket(args.GetValue());
		});
	}

	internal void	OnStationEvent(StationEventListener sender, ValueEventArgs<ESFCSTATIONOBJECTSLib.IEsfAPacket> args)
	{
		worker.Enqueue(() =>
		{
			ProcessStationPacket(args.GetValue());
		});
	}

	private void	ProcessProjectPacket(ESFCPROJECTOBJECTSLib.IEsfAPacket packet)
	{
		IEsfAEventList	events = GetProjectEventList(packet);
		if (events != null)
		{
			ProcessEventList(events);
		}
	}

	private void	ProcessStationPacket(ESFCSTATIONOBJECTSLib.IEsfAPacket packet)
	{
		IEsfAEventList	events = GetStationEventList(packet);
		if (events != null)
		{
			ProcessEventList(events);
		}
	}

	/// <summary>
	/// Walks the list with a position cursor: EsfGetNext returns the element at position and
	/// advances it through ref, and 0 marks the end. Null elements are skipped.
	/// </summary>
	private void	ProcessEventList(IEsfAEventList events)
	{
		uint position = events.EsfGetHeadPosition();
		int count = events.EsfGetCount();
		while (position != 0)
		{
			IEsfAEvent evt = events.EsfGetNext(ref position);
			if (evt != null)
			{
				ProcessEvent(evt);
			}
		}
	}

	private void	ProcessEvent(IEsfAEvent evt)
	{
		// Only PV events (value changes, value responses and archive responses) and station
		// alarm-state events are handled; all other categories are ignored.
		EsfAFacility	facility		= (EsfAFacility)evt.EsfGetCategory();

		if (facility == EsfAFacility.EsfAFacilityPV)
		{
			EsfAEventPV		reason		= (EsfAEventPV)evt.EsfGetReason();

			object			argument	= evt.EsfGetArgVARIANT();

			Guid			id			= evt.EsfGetArgGUID();

			ESFCCOMMONLib._FILETIME		fileTime		= evt.EsfGetTimeStamp();

			DateTime		timestamp		= FileTimeToDateTime(fileTime);

			// Live changes and both response kinds are treated alike: the value is converted and
			// passed through the cache check.
			if (reason == EsfAEventPV.EsfAPVValueChange ||
				reason == EsfAEventPV.EsfAPVValueResponse ||
				reason == EsfAEventPV.EsfAPVValueResponseFromCache)
			{
				IEsfAPVValue	value		= argument as IEsfAPVValue;

				if (value != null)
				{
					ProcessValue(value, id, timestamp);
				}
			}
			else if (reason == EsfAEventPV.EsfAPVArchiveResponse)
			{
				IEsfALogProjectArchiveResponse	response		= argument as IEsfALogProjectArchiveResponse;

				if (response != null)
				{
					ProcessArchiveResponse(response, id, timestamp);
				}
			}
		}
		else if (facility == EsfAFacility.EsfAFacilityStation)
		{
			ESFCSTATIONOBJECTSLib.EsfAStaEvent stationReason = 
				(ESFCSTATIONOBJECTSLib.EsfAStaEvent)evt.EsfGetReason();
			if (stationReason == ESFCSTATIONOBJECTSLib.EsfAStaEvent.EsfAStaAlarmStateCreated ||
				stationReason == ESFCSTATIONOBJECTSLib.EsfAStaEvent.EsfAStaAlarmStateChanged)
			{
				Guid projectId = evt.EsfGetDomID();
				Guid alarmId = evt.EsfGetArgGUID();

				// Alarm events are broadcast only when IsAlarmOn reports the alarm on. They bypass
				// the cache and reach every connected client.
				if (stationListener.IsAlarmOn(projectId, alarmId))
				{
					Log.Debug("Alarm state changed: project=" + projectId + ", station=" + alarmId);


					ESFCCOMMONLib._FILETIME 
						fileTime = evt.EsfGetTimeStamp();
					DateTime
						timestamp = FileTimeToDateTime(fileTime);

					Broadcast(new TimedIdentifier(timestamp, projectId, alarmId));
				}
			}
		}
	}

	/// <summary>
	/// Collects all samples into one MessageInfo for the domain and event id, each sample carrying
	/// its own timestamp; null values are skipped. The message is broadcast without any cache or
	/// timestamp check, and a count of 0 publishes nothing.
	/// </summary>
	private void	ProcessArchiveResponse(IEsfALogProjectArchiveResponse response, Guid id, DateTime timestamp)
	{
		int	count = response.EsfGetValueCount();

		Log.Debug("Number of archived values in a packet: " + count + " - this is good!!!!!!!");

		if (count > 0)
		{
			MessageInfo	message = new MessageInfo(timestamp, GetDomainId(), id);
			Guid	valueInterfaceId = typeof(IEsfAPVValue).GUID;

			for (int index = 0; 
				 index < count;
				 index = index + 1)
			{
				IEsfAPVValue	value = (IEsfAPVValue)response.EsfGetValueAt(index, ref valueInterfaceId);
				if (value != null)
				{
					Log.Debug("cmc.   [" + value + value.EsfGetValue() + " - " + value.EsfGetValue());
					ESFCPVOBJECTSLib._FILETIME
						fileTime		= value.EsfGetTimestamp();
					DateTime
						valueTime		= PvFileTimeToDateTime(fileTime);
					ValueBase2			converted	= ValueConverterFactory.Instance.CreateFromValue(value.EsfGetValue());
					message.AddSample(valueTime, converted);
				}
			}
			Publish(message);
		}
	}

	private void	ProcessValue(IEsfAPVValue value, Guid id, DateTime timestamp)
	{
		object raw = value.EsfGetValue();
		if (raw != null)
		{
			Type	type = raw.GetType();
			Log.Debug("EsfAPVValueChange: " + GetDomainId() + " - " + id + " -> " + type.ToString());

			if (type == typeof(double) ||
				type == typeof(int) ||
				type == typeof(uint) ||
				type == typeof(Int16) ||
				type == typeof(SByte) ||
				type == typeof(UInt16) ||
				type == typeof(Byte) ||
				type == typeof(float) ||
				type == typeof(decimal) ||
				type == typeof(bool))
			{
				HandleNumericValue(id, timestamp, raw);
			}
			else if (type == typeof(DateTime))
			{
				HandleDateTimeValue(id, timestamp, raw);
			}
			else if (type == typeof(string))
			{
				HandleStringValue(id, timestamp, raw);
			}
			else
			{
				if (Log.IsErrorEnabled)
				{
					Log.Error("EsfAPVValueChange: " + GetDomainId() + " - " + id + " -> Cannot serve: ");
				}
			}
		}
	}

	private void	HandleNumericValue(Guid id, DateTime timestamp, object raw)
	{
		UpdateAndPublish(CreateNumericItem(id, timestamp, raw));
	}

	/// <summary>
	/// An entry is accepted only if its key is already cached and it is not older than the cached
	/// entry; equal timestamps are accepted. Example: cached at 10:00:05, an entry at 10:00:03 is
	/// dropped, while one at 10:00:05 replaces it and is broadcast.
	/// </summary>
	private void	UpdateAndPublish(TimedKey entry)
	{
		if (entry == null)
		{
			return;
		}

		bool	publish	= true;

		lock (cacheLock)
		{
			TimedKey	cached	= null;
			if (lastValues.TryGetValue(entry.GetKey(), out cached))
			{
				if (entry.GetTimestamp() < cached.GetTimestamp())
				{
					publish	= false;

					if (Log.IsDebugEnabled)
					{
						Log.Debug("EsfAPVValueChange: " + GetDomainId() + " - " + entry.GetKey().GetSecondId() + " -> will not enqueue - setting is newer!");
					}
				}
			}
			else
			{
				// Keys never subscribed or archive-requested have no cache entry, so their values
				// are dropped here.
				publish	= false;
			}

			if (publish)
			{
				UpdateCache(entry);
			}
		}

		if (publish)
		{
			// Broadcast runs after cacheLock is released, so the two locks are not held together
			// on this path.
			Broadcast(entry);
		}
	}

	/// <summary>
	/// Broadcasts without touching the cache. It is used for archive messages, which must not
	/// replace the live value.
	/// </summary>
	private void	Publish(TimedKey entry)
	{
		if (entry == null)
		{
			return;
		}

		Broadcast(entry);
	}

	private void	UpdateCache(TimedKey entry)
	{
		lastValues[entry.GetKey()] = entry;

		if (Log.IsDebugEnabled)
		{
			if (entry is TimedValueItem)
			{
				Log.Debug("EsfAPVValueChange: " + GetDomainId() + " - " + entry.GetKey().GetSecondId()  + " -> change LVC with new value " + (entry as TimedValueItem).GetValue().ToString());
			}
			else
			{
				Log.Debug("EsfAPVValueChange: " + GetDomainId() + " - " + entry.GetKey().GetSecondId()  + " -> change LVC - value is null");
			}
		}
	}

	/// <summary>
	/// Each client gets its own EntryEventArgs around the same entry. Clients that connect later
	/// never see it.
	/// </summary>
	private void	Broadcast(TimedKey entry)
	{
		lock (messagesLock)
		{
			foreach (KeyValuePair<int, IList<EntryEventArgs>> client in clientMessages)
			{
				client.Value.Add(new EntryEventArgs(entry));
			}
		}
	}

	private TimedValueItem	CreateNumericItem(Guid id, DateTime timestamp, object raw)
	{
		// For example, a raw int 42 becomes DoubleValue 42.0.
		DoubleValue	value	= new DoubleValue(ValueConverterFactory.Instance.CreateFromValue(raw).ToDouble());
		return new TimedValueItem(timestamp, GetDomainId(), id, value);
	}

	private void	HandleDateTimeValue(Guid id, DateTime timestamp, object raw)
	{
		ValueBase2	value	= ValueConverterFactory.Instance.CreateFromValue(raw);
		UpdateAndPublish(new TimedValueItem(timestamp, GetDomainId(), id, value));
	}

	private void	HandleStringValue(Guid id, DateTime timestamp, object raw)
	{
		ValueBase2	value	= ValueConverterFactory.Instance.CreateFromValue(raw);
		StringValue	text	= value as StringValue;
		// The string is cut at the first '\0', so "AB\0\0" becomes "AB". A string without one is
		// left unchanged.
		int	terminator	= text.GetValue().IndexOf('\0');
		if (terminator >= 0)
		{
			text.SetValue(text.GetValue().Remove(terminator));
		}
		UpdateAndPublish(new TimedValueItem(timestamp, GetDomainId(), id, value));
	}

	private DateTime FileTimeToDateTime(ESFCCOMMONLib._FILETIME fileTime)
	{
		// Joins the two 32-bit halves into a count of 100-ns ticks since 1601-01-01 UTC. For
		// example, high 2 and low 5 give 2*4294967296+5 = 8589934597 ticks, about 859 seconds
		// after that epoch.
		return DateTime.FromFileTimeUtc(((long) fileTime.dwHighDateTime << 32) + fileTime.dwLowDateTime);
	}

	private DateTime PvFileTimeToDateTime(ESFCPVOBJECTSLib._FILETIME fileTime)
	{
		return DateTime.FromFileTimeUtc(((long) fileTime.dwHighDateTime << 32) + fileTime.dwLowDateTime);
	}

	private IEsfAEventList GetProjectEventList(ESFCPROJECTOBJECTSLib.IEsfAPacket packet)
	{
		Guid	eventListInterfaceId = typeof(IEsfAEventList).GUID;
		// The event list is the packet's element 0, requested by the IEsfAEventList interface id.
		// The result is null when that element is not an event list.
		return packet.EsfGetAt(0, ref eventListInterfaceId) as IEsfAEventList;
	}

	private IEsfAEventList GetStationEventList(ESFCSTATIONOBJECTSLib.IEsfAPacket packet)
	{
		Guid	eventListInterfaceId = typeof(IEsfAEventList).GUID;
		return packet.EsfGetAt(0, ref eventListInterfaceId) as IEsfAEventList;
	}

	public IList<EntryEventArgs> GetMessages(int clientId)
	{
		lock (messagesLock)
		{
			IList<EntryEventArgs> messages	= null;
			// The old list is replaced under the lock, so the caller gets a list that Broadcast no
			// longer appends to. An unknown id gets a fresh empty list.
			if (clientMessages.TryGetValue(clientId, out messages))
			{
				// clear history
				clientMessages[clientId] = new List<EntryEventArgs>();
			}
			else
			{
				messages	= new List<EntryEventArgs>();
			}

			return messages;
		}
	}

	public IList<Exception> GetErrors(int clientId)
	{
		lock (errorsLock)
		{
			IList<Exception> errors	= null;
			// Drains the same way as GetMessages: a connected client's errors are returned once,
			// and an unknown id gets an empty list.
			if (clientErrors.TryGetValue(clientId, out errors))
			{
				// clear history
				clientErrors[clientId] = new List<Exception>();
			}
			else
			{
				errors	= new List<Exception>();
			}

			return errors;
		}
	}
}
