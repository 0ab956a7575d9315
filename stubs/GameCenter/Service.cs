// Stands in for Game Center / Google Play Games (leaderboards, achievements, realtime multiplayer) that
// Menus calls: it keeps the scores it is sent in memory for the process; achievements are accepted and not
// kept; realtime multiplayer is not available, so invites and messages go nowhere.
using System.Collections.Generic;
using System.Linq;

namespace GameCenter
{
	public static class Service
	{
		static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

		public static bool RealtimeAvailable
		{
			get { return false; }
		}

		public static void ReportScore(string boardId, long score, string player)
		{
			Dictionary<string, long> board;
			if (!boards.TryGetValue(boardId, out board)) boards[boardId] = board = new Dictionary<string, long>();
			long best;
			if (!board.TryGetValue(player, out best) || score > best) board[player] = score;
		}

		public static List<KeyValuePair<string, long>> Scores(string boardId)
		{
			Dictionary<string, long> board;
			if (!boards.TryGetValue(boardId, out board)) return new List<KeyValuePair<string, long>>();
			return board.OrderByDescending(s => s.Value).ToList();
		}

		public static void ReportAchievement(string id, float percent)
		{
		}

		public static void Invite(int mode)
		{
		}

		public static void Send(string target, string method, string message)
		{
		}
	}
}
