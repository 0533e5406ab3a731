// SDK stand-in: GameSparks core data classes, JSON and typed requests, sent to the in-process Server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace GameSparks.Core
{
	public static class GS
	{
		public static Action<bool> GameSparksAvailable;
		public static bool Available;
		public static bool Authenticated;
		static List<KeyValuePair<GSRequestData, Action<GSObject>>> pending = new List<KeyValuePair<GSRequestData, Action<GSObject>>>();
		static List<KeyValuePair<GSRequestData, Action<GSObject>>> ready = new List<KeyValuePair<GSRequestData, Action<GSObject>>>();

		public static int DurableQueueCount
		{
			get { return pending.Concat(ready).Count(p => p.Key.Durable); }
		}

		/// <summary>
		/// The GameSparks SDK sends each request over its network connection to the GameSparks
		/// service; here the request is only queued, and the in-process Server answers it at the
		/// second GS.Update after this call, so the callback never runs inside Send.
		/// </summary>
		public static void Send(GSRequestData request, Action<GSObject> callback)
		{
			pending.Add(new KeyValuePair<GSRequestData, Action<GSObject>>(request, callback));
		}

		// Called each frame by the platform: answers what was sent before the previous frame's call.
		public static void Update()
		{
			List<KeyValuePair<GSRequestData, Action<GSObject>>> due = ready;
			ready = pending;
			pending = new List<KeyValuePair<GSRequestData, Action<GSObject>>>();
			try
			{
				while (due.Count > 0)
				{
					KeyValuePair<GSRequestData, Action<GSObject>> p = due[0];
					due.RemoveAt(0);
					Dictionary<string, object> answer;
					try
					{
						answer = GameSparks.Server.Handle((Dictionary<string, object>)GSJson.From(p.Key.JSON));
					}
					catch (Exception e)
					{
						answer = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "error", e.Message } } } };
					}
					GSObject response = new GSObject((Dictionary<string, object>)GSJson.From(GSJson.To(answer)));
					if (response.GetString("@class") == ".AuthenticationResponse" && !response.ContainsKey("error"))
					{
						Authenticated = true;
					}
					p.Value(response);
				}
			}
			finally
			{
				ready.InsertRange(0, due);
			}
			GameSparks.Server.DeliverMessages();
		}
	}

	public class GSData
	{
		protected Dictionary<string, object> data = new Dictionary<string, object>();

		public GSData()
		{
		}

		public GSData(IDictionary<string, object> data)
		{
			foreach (KeyValuePair<string, object> pair in data)
			{
				this.data[pair.Key] = wrap(pair.Value);
			}
		}

		static object wrap(object value)
		{
			if (value is GSData || value is string || value == null)
			{
				return value;
			}
			if (value is IDictionary<string, object>)
			{
				return new GSData((IDictionary<string, object>)value);
			}
			if (value is IEnumerable)
			{
				return ((IEnumerable)value).Cast<object>().Select(wrap).ToList();
			}
			return value;
		}

		public IDictionary<string, object> BaseData
		{
			get { return data; }
		}

		public string JSON
		{
			get { return GSJson.To(this); }
		}

		public bool ContainsKey(string key)
		{
			return data.ContainsKey(key);
		}

		object get(string key)
		{
			object value;
			data.TryGetValue(key, out value);
			return value;
		}

		static double? number(object value)
		{
			double d;
			if (value is string)
			{
				return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : (double?)null;
			}
			if (value is bool)
			{
				return (bool)value ? 1 : 0;
			}
			if (value is IConvertible)
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			return null;
		}

		public string GetString(string key)
		{
			object value = get(key);
			if (value == null || value is string)
			{
				return (string)value;
			}
			if (value is IConvertible)
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			return GSJson.To(value);
		}

		public float? GetFloat(string key)
		{
			double? d = number(get(key));
			return d.HasValue ? (float)d.Value : (float?)null;
		}

		public long? GetLong(string key)
		{
			double? d = number(get(key));
			return d.HasValue ? (long)d.Value : (long?)null;
		}

		public long? GetNumber(string key)
		{
			return GetLong(key);
		}

		public int? GetInt(string key)
		{
			double? d = number(get(key));
			return d.HasValue ? (int)d.Value : (int?)null;
		}

		public bool? GetBoolean(string key)
		{
			object value = get(key);
			if (value is string)
			{
				return ((string)value).ToLowerInvariant() == "true" || number(value) > 0;
			}
			double? d = number(value);
			return d.HasValue ? d.Value != 0 : (bool?)null;
		}

		public GSData GetGSData(string key)
		{
			return get(key) as GSData;
		}

		List<object> list(string key)
		{
			return get(key) as List<object>;
		}

		public List<GSData> GetGSDataList(string key)
		{
			List<object> l = list(key);
			return l == null ? null : l.OfType<GSData>().ToList();
		}

		public List<object> GetObjectList(string key)
		{
			return list(key);
		}

		public List<string> GetStringList(string key)
		{
			List<object> l = list(key);
			return l == null ? null : l.Select(v => v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture)).ToList();
		}

		public List<int> GetIntList(string key)
		{
			List<object> l = list(key);
			return l == null ? null : l.Select(v => (int)(number(v) ?? 0)).ToList();
		}
	}

	public class GSObject : GSData
	{
		public GSObject()
		{
		}

		public GSObject(IDictionary<string, object> data) : base(data)
		{
		}
	}

	public class GSRequestData : GSObject
	{
		public bool Durable;

		public GSRequestData AddString(string key, string value)
		{
			data[key] = value;
			return this;
		}

		public GSRequestData AddNumber(string key, long value)
		{
			data[key] = value;
			return this;
		}

		public GSRequestData AddBoolean(string key, bool value)
		{
			data[key] = value;
			return this;
		}

		public GSRequestData AddObject(string key, GSData value)
		{
			data[key] = value;
			return this;
		}

		public GSRequestData AddStringList(string key, List<string> value)
		{
			data[key] = value == null ? null : value.Cast<object>().ToList();
			return this;
		}
	}

	public class GSEnumerable<T> : IEnumerable<T>
	{
		List<object> items;
		Func<GSData, T> wrap;

		public GSEnumerable(List<object> items, Func<GSData, T> wrap)
		{
			this.items = items ?? new List<object>();
			this.wrap = wrap;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.OfType<GSData>().Select(wrap).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public static class GSJson
	{
		public static object From(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return from(doc.RootElement);
			}
		}

		static object from(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					return e.EnumerateObject().ToDictionary(p => p.Name, p => from(p.Value));
				case JsonValueKind.Array:
					return e.EnumerateArray().Select(from).ToList();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					string raw = e.GetRawText();
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
			}
			return null;
		}

		public static string To(object value)
		{
			StringBuilder sb = new StringBuilder();
			write(sb, value);
			return sb.ToString();
		}

		static void write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string)
			{
				sb.Append(JsonSerializer.Serialize((string)value));
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is double || value is float || value is decimal)
			{
				string s = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
				sb.Append(s.IndexOfAny(new char[] { '.', 'E', 'N', 'I' }) < 0 ? s + ".0" : s);
			}
			else if (value is GSData || value is IDictionary<string, object>)
			{
				IDictionary<string, object> d = value is GSData ? ((GSData)value).BaseData : (IDictionary<string, object>)value;
				sb.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> pair in d)
				{
					sb.Append(first ? "" : ",").Append(JsonSerializer.Serialize(pair.Key)).Append(':');
					write(sb, pair.Value);
					first = false;
				}
				sb.Append('}');
			}
			else if (value is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value)
				{
					sb.Append(first ? "" : ",");
					write(sb, item);
					first = false;
				}
				sb.Append(']');
			}
			else if (value is IConvertible)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				sb.Append(JsonSerializer.Serialize(value.ToString()));
			}
		}
	}

	public abstract class GSTypedRequest<TReq, TResp> where TReq : GSTypedRequest<TReq, TResp> where TResp : GSTypedResponse
	{
		protected GSRequestData request = new GSRequestData();

		public GSTypedRequest(string requestType)
		{
			request.AddString("@class", "." + requestType);
		}

		protected abstract GSTypedResponse BuildResponse(GSObject response);

		public TReq SetDurable(bool durable)
		{
			request.Durable = durable;
			return (TReq)this;
		}

		public void Send(Action<TResp> callback)
		{
			GS.Send(request, response =>
			{
				if (callback != null)
				{
					callback((TResp)BuildResponse(response));
				}
			});
		}
	}

	public class GSTypedResponse
	{
		protected GSData response;

		public GSTypedResponse(GSData response)
		{
			this.response = response;
		}

		public bool HasErrors
		{
			get { return response.ContainsKey("error"); }
		}

		public GSData Errors
		{
			get { return response.GetGSData("error"); }
		}

		public GSData ScriptData
		{
			get { return response.GetGSData("scriptData"); }
		}

		public GSData BaseData
		{
			get { return response; }
		}
	}
}
