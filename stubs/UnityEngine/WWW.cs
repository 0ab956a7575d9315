// Stand-in for Unity's WWW and WWWForm (the engine can't run here): no network; a request is
// answered in-process a frame later by the game-server stand-in (GameServer.Server.Answer) with
// the form's fields plus the query string's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value ?? ""; }
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	}

	public sealed class WWW : IDisposable
	{
		internal static readonly List<WWW> pending = new List<WWW>();
		readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		readonly string url;
		readonly int askedInFrame;
		bool done;
		string answer = "";

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			int q = url.IndexOf('?');
			if (q >= 0)
				foreach (string pair in url.Substring(q + 1).Split('&'))
				{
					if (pair.Length == 0) continue;
					int eq = pair.IndexOf('=');
					if (eq < 0) fields[UnEscapeURL(pair)] = "";
					else fields[UnEscapeURL(pair.Substring(0, eq))] = UnEscapeURL(pair.Substring(eq + 1));
				}
			if (form != null) foreach (KeyValuePair<string, string> kv in form.fields) fields[kv.Key] = kv.Value;
			askedInFrame = Time.frame;
			pending.Add(this);
		}

		public bool isDone { get { return done; } }
		public string error { get { return null; } }
		public string text { get { return done ? answer : ""; } }
		public void Dispose() { pending.Remove(this); }

		// called at the start of every frame: requests asked in an earlier frame get their answer
		internal static void AnswerPending()
		{
			foreach (WWW w in pending.ToArray())
			{
				if (w.askedInFrame >= Time.frame) continue;
				pending.Remove(w);
				try { w.answer = GameServer.Server.Answer(w.url, w.fields) ?? ""; }
				catch (Exception e) { Debug.LogException(e); }
				w.done = true;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
