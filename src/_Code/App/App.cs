using UnityEngine;

public class App {

	/// <summary>
	/// Pairs the ID a score is posted under with its display name. Array position, not the ID,
	/// decides which mode a board belongs to, so inserting a board shifts every mode board after
	/// it.
	/// </summary>
	public class Leaderboard {
		public string ID;
		public string Name;

		public Leaderboard(string id, string name)
		{
			ID = id;
			Name = name;
		}
	}

	public static string Name = "Shooting Showdown 2";
	public static string SystemName = "ShootingShowdown2";
	public static string MultiplayerName = "ShootingShowdown2";
	public static bool IsPortrait = false;

	// Four boards that are not modes (the IDs the scripts score under), then one per mode in
	// Game.ModeNames order: the scripts read Leaderboards[mode - 1 + NonModeBoards].
	public static Leaderboard[] Leaderboards = new Leaderboard[] {
		new Leaderboard("level", "Level"),
		new Leaderboard("totalWins", "Wins"),
		new Leaderboard("careerCoins", "Coins"),
		new Leaderboard("friends", "Friends"),
		new Leaderboard("ceramic", "Ceramic"),
		new Leaderboard("dice", "Dice"),
		new Leaderboard("crafter", "Crafter"),
		new Leaderboard("silhouette", "Silhouette"),
		new Leaderboard("bulbs", "Bulbs"),
		new Leaderboard("anvil", "Anvil"),
		new Leaderboard("robot", "Robot"),
		new Leaderboard("stoplight", "Stoplight"),
		new Leaderboard("balloon", "Balloon"),
		new Leaderboard("race", "Race"),
		new Leaderboard("ufo", "UFO"),
		new Leaderboard("fireworks", "Fireworks"),
		new Leaderboard("tire", "Tire"),
		new Leaderboard("mole", "Mole"),
		new Leaderboard("slot", "Slot"),
		new Leaderboard("oyster", "Oyster")
	};

	// Read by Menus.ReportYourSimData, the report of a falling-pieces game's match (this game reports through Menus.ReportMatchGenerator).
	public static string IawAction = "0";
	public static string IawActionPerPiece = "0";
	public static bool IsSurvival = false;
	public static float OpponentStackHeight = 0;
	public static float AIPieceSpeed = 1;
	public static float AIMissPieceSpeedFactor = 1;
	public static float AIWpm = 0;

	public static void RegulateOpponentWPM()
	{
	}

	// Menus.SyncTime takes Time.time / (AppFPS * AdnannFactor) seconds off the server's time.
	public static float AppFPS = 30;
	/// <summary>
	/// With these defaults the divisor is 30 * 1000 = 30000, so 60 seconds of Time.time takes 0.002
	/// seconds off the server time.
	/// </summary>
	public static float AdnannFactor = 1000;
	
}
