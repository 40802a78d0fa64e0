/*
 * Records which analytics events were sent, in a JSON file under local storage, so an event can be
 * limited to once a day or resent only when its payload differs. One lazily created instance loads
 * the file into a single Hashtable in its constructor. The "ts" entry holds the midnight timestamp
 * of the last daily send. Each "_payload-" entry holds the last payload sent under that event
 * name. Both send paths update the table and then rewrite the whole file through persistData.
 */
using UnityEngine;
using System.Collections;
using Engine.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenriVik;
using System.Linq;
	
public class EventStateManager
{
	private Engine.Storage.LocalFileStore _eventStore;


	private static EventStateManager _instance;

	private string dataFileName;
	private Hashtable _eventDataHt;

	private EventStateManager(string dataFile) {
		dataFileName = dataFile;
		// The store is rooted in an "events" folder under local storage; if the file is missing,
		// the table stays empty.
		_eventStore = new LocalFileStore(Path.Combine(LTGame.LocalStorageRoot, "events"));
		_eventDataHt = new Hashtable ();

		if (_eventStore.FileExists (dataFile)) {
			long dataFileSize = _eventStore.GetFileSize (dataFile);

			byte[] datafileBytes = new byte[dataFileSize];
			int bytesRead = _eventStore.FileRead (dataFile, datafileBytes, dataFileSize);
			string encodedData = Encoding.UTF8.GetString (datafileBytes);
			// A file that does not decode to a JSON object falls back to an empty table rather
			// than null.
			_eventDataHt = MiniJSON.jsonDecode (encodedData) as Hashtable ?? new Hashtable ();
		}
	}

	private static string EVENT_DATA_FILE = "eventdata";
	public static EventStateManager Instance {
		get {
			// Created on first access, so the file is read once per run.
			return _instance ?? (_instance = new EventStateManager(EVENT_DATA_FILE));
		}
	}

	public bool isEventSentToday() {
		if(_eventDataHt != null && _eventDataHt.ContainsKey("ts")) {
			long unixTimeStampOfSentEvent = Convert.ToInt64(_eventDataHt["ts"]);
			long unixTimeAtMidnightToday = ToUnixTime(DateTime.Today); //12am is midnight

			// sendEventForToday stores today's midnight, so a send earlier today gives a
			// difference of 0 and returns true, while a stored midnight from yesterday gives 86400
			// and returns false.
			if((unixTimeAtMidnightToday - unixTimeStampOfSentEvent) < 86400) {
				//86400 = 24h * 60m * 60s
				//Edge case, it's been under 24 hours, aka still "today".
				return true;
			}
		}
		return false;
	}

	private void persistData() {
		string dataString = MiniJSON.jsonEncode(_eventDataHt);
		byte[] data = System.Text.Encoding.UTF8.GetBytes(dataString);
		// The whole table is re-encoded and written on every call, so the file mirrors every key
		// held in memory.
		_eventStore.FileWrite(dataFileName, data, data.Length);
	}


	public void sendEventForToday(string eventName, Dictionary<string, string> payload) {
		long unixTimeAtMidnightToday = ToUnixTime (DateTime.Today); //12am is midnight
		// Midnight rather than the current time is stored so that isEventSentToday can compare
		// whole days.
		_eventDataHt ["ts"] = unixTimeAtMidnightToday;
		Bossalytics.SendEvent (eventName, payload);
		persistData ();
	}

	public void sendEventOnPayloadChange(string eventName, Dictionary<string, string> payload) {
		if(payload==null || payload.Count < 1) {
			throw new InvalidOperationException("This method cannot be called without a payload");
		}
		// Sorting the keys makes the text comparison independent of insertion order.
		var newPayload = new SortedDictionary<string, string>(payload);
		bool payloadHasChanged = true;
		string storedPayload = null;
		string lastTrackedEventPayloadKey = "_payload-" + eventName;
		if(_eventDataHt != null && _eventDataHt.ContainsKey(lastTrackedEventPayloadKey)) {
			Hashtable storedPayloadHt = (Hashtable)_eventDataHt[lastTrackedEventPayloadKey];
			var storedPayloadDict = HashtableToDictionary(storedPayloadHt);
			storedPayload = getSortedKeyValuePairsAsText(storedPayloadDict); //serialized value of the Payload dictionary

			string newPayloadMsg = getSortedKeyValuePairsAsText(newPayload);
			if(newPayloadMsg.Equals(storedPayload)) { //payload hasn't changed. No need to send it.
				payloadHasChanged = false;
			}
		}
		// The event is sent when no payload was stored under this name or when the serialized text
		// differs.
		if(payloadHasChanged) {
			Bossalytics.SendEvent (eventName, payload);
			var newPayloadHashtable = new Hashtable(payload);
			_eventDataHt[lastTrackedEventPayloadKey] = newPayloadHashtable;
			persistData();
		}
	}

	public static SortedDictionary<string, string> HashtableToDictionary(Hashtable table) {
		// Keys and values are turned into strings; two keys with the same ToString text make
		// ToDictionary throw.
		return new SortedDictionary<string, string>(
			table
			.Cast<DictionaryEntry>()
			.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value == null ? null : kvp.Value.ToString())
			);
	}

	public static SortedDictionary<K,V> HashtableToDictionaryGeneric<K,V>(Hashtable table) {
		return new SortedDictionary<K, V>(
			table
			.Cast<DictionaryEntry>()
			.ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value)
			);
	}

	/// <summary>
	/// Builds one "key:value" line per key in sorted order, e.g. {b:"2", a:"1"} gives "a:1\nb:2\n";
	/// a null value writes just "key:", so it compares equal to an empty string.
	/// </summary>
	private static string getSortedKeyValuePairsAsText(SortedDictionary<string, string> sortedDict) {
		var stringBuilder = new StringBuilder();
		foreach (var key in sortedDict.Keys) {
			stringBuilder.Append(key).Append(":");
			string value = sortedDict[key];
			if (value != null) {
				stringBuilder.Append(value);
			}
			stringBuilder.Append("\n");
		}
		return stringBuilder.ToString();
	}

	public static long ToUnixTime(DateTime date)
	{
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Seconds since the Unix epoch, with any fractional part rounded by Convert.ToInt64.
		return Convert.ToInt64((date - epoch).TotalSeconds);
	}

	public static DateTime FromUnixTime(long unixTime) {
		var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The result has DateTimeKind.Utc.
		return epoch.AddSeconds(unixTime);
	}
}
