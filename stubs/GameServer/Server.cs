// Stands in for the studio's PHP game server (GameReport.php, GameRetrieve.php, claiming.php, prize.php,
// checkUnlocks.php, friends.php, gametime.php, firstScript.php). The engine's WWW asks it in-process.
// What it stores is kept in one file (env SS2_SERVER_STORE, default "server.store") shared by every device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer
{
	public static class Server
	{
		static string StorePath
		{
			get { return Environment.GetEnvironmentVariable("SS2_SERVER_STORE") ?? "server.store"; }
		}

		public static string Answer(string url, IDictionary<string, string> fields)
		{
			string script = url.Split('?')[0];
			script = script.Substring(script.LastIndexOf('/') + 1);
			switch (script)
			{
				case "GameReport.php": return Report(fields);
				case "GameRetrieve.php": return Retrieve(fields);
				case "claiming.php":
				case "prize.php": return "1";
				case "checkUnlocks.php": return "1:" + CodeOf(Field(fields, "tag")) + ":" + Secret(Field(fields, "tag"));
				case "friends.php": return AddFriend(Field(fields, "tag"), Field(fields, "code").ToUpperInvariant());
				case "gametime.php": return Now();
				case "firstScript.php": return "1:" + Now();
			}
			return "";
		}

		static string Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
		}

		static string Field(IDictionary<string, string> fields, string name)
		{
			string value;
			return fields != null && fields.TryGetValue(name, out value) && value != null ? value : "";
		}

		// The store: one record a line, values separated by tabs.
		static List<string[]> Records(string kind)
		{
			if (!File.Exists(StorePath)) return new List<string[]>();
			return File.ReadAllLines(StorePath).Select(line => line.Split('\t')).Where(r => r[0] == kind).ToList();
		}

		static void Store(params string[] values)
		{
			string line = string.Join("\t", values.Select(v => v.Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ')));
			File.AppendAllText(StorePath, line + "\n");
		}

		// match <id> <device> <mode> <name> <seed> <prefix> <action>
		static string Report(IDictionary<string, string> fields)
		{
			double seed;
			double.TryParse(Field(fields, "RandomSeed"), NumberStyles.Float, CultureInfo.InvariantCulture, out seed);
			string id = (Records("match").Count + 1).ToString(CultureInfo.InvariantCulture);
			Store("match", id, Field(fields, "DeviceID"), Field(fields, "GameMode"), Field(fields, "PlayerName"),
				((long)Math.Round(seed)).ToString(CultureInfo.InvariantCulture), Field(fields, "MatchPrefix"), Field(fields, "MatchAction"));
			return "1";
		}

		// A match reported by another device: the one asked for by id (a rematch), else the newest of the
		// asked mode, else the newest. Served as "mode,id,name,seed,,,,MatchPrefix,,,,MatchAction".
		static string Retrieve(IDictionary<string, string> fields)
		{
			List<string[]> others = Records("match").Where(r => r[2] != Field(fields, "DeviceID")).ToList();
			others.Reverse();
			string[] m = others.FirstOrDefault(r => r[1] == Field(fields, "OpponentDatabaseID"))
				?? others.FirstOrDefault(r => r[3] == Field(fields, "GameMode"))
				?? others.FirstOrDefault();
			if (m == null) return "";
			return m[3] + "," + m[1] + "," + m[4] + "," + m[5] + ",,,," + m[6] + ",,,," + m[7];
		}

		// code <device> <CODE>: six letters, handed out once per device.
		static string CodeOf(string device)
		{
			List<string[]> codes = Records("code");
			string[] known = codes.FirstOrDefault(r => r[1] == device);
			if (known != null) return known[2];
			var random = new Random(StableHash(device));
			string code;
			do
			{
				code = new string(Enumerable.Range(0, 6).Select(i => (char)('A' + random.Next(26))).ToArray());
			}
			while (codes.Any(r => r[2] == code));
			Store("code", device, code);
			return code;
		}

		static string Secret(string device)
		{
			return (StableHash("secret" + device) % 1000000).ToString(CultureInfo.InvariantCulture);
		}

		static int StableHash(string text)
		{
			int hash = 17;
			foreach (char c in text) hash = unchecked(hash * 31 + c);
			return hash & 0x7fffffff;
		}

		// friend <device> <CODE>: 1 added, 2 no such code (or the device's own), 3 already friends.
		static string AddFriend(string device, string code)
		{
			if (!Records("code").Any(r => r[2] == code && r[1] != device)) return "2";
			if (Records("friend").Any(r => r[1] == device && r[2] == code)) return "3";
			Store("friend", device, code);
			return "1";
		}
	}
}
