/*
 * Turns a text key into the string shown to the player. A static dictionary holds each key with
 * its English text, and L is the only way in, so adding a text means adding a pair to the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class Loc {

	// The game's texts. Only English ships; other languages read the English text.
	// A key that is not here comes back as itself.
	static Dictionary<string, string> English = new Dictionary<string, string> {
		{ "Added", "Friend added!" },
		{ "AlreadyFriends", "You are already friends" },
		{ "BonusMatch", "Bonus Match" },
		{ "BonusMatchBody", "Your next match is a bonus match!" },
		{ "Doubler_1", "Watch a video to earn" },
		{ "Doubler_2", "double gold" },
		{ "FriendBody_1", "Add me as a friend in" },
		{ "FriendLast", "Enter my code in the Friends menu." },
		{ "FriendSubject", "Let's play Shooting Showdown 2" },
		{ "GO_GiveUp", "I give up!" },
		{ "GO_PlayAgain", "Play again?" },
		{ "GetMoreNow", "Get more now?" },
		{ "Getting Scores", "Getting scores" },
		{ "LengthWarning_1", "The code must be" },
		{ "LengthWarning_2", "characters long" },
		{ "MatchmakingFailed", "Matchmaking failed" },
		{ "MinCharacters", "Minimum characters" },
		{ "NewMap", "New map" },
		{ "NoCode", "No player has this code" },
		{ "NoGyroscope", "No gyroscope" },
		{ "NoVibration", "No vibration" },
		{ "NotEnough", "Not enough gold" },
		{ "PR_Claimed", "Prize claimed" },
		{ "PR_ComeBack", "Come back later for another prize!" },
		{ "PausedWaiting", "The game is paused." },
		{ "PurchaseFailed", "Purchase not completed" },
		{ "RemoveAds", "Remove ads" },
		{ "TryLater", "Please try again later." },
		{ "YouDisconnected", "The connection to your opponent has been interrupted" }
	};

	/// <summary>
	/// Example: L("NoCode") returns "No player has this code", while an unknown key such as "Score"
	/// returns "Score", so a missing entry yields its key rather than an error. A null key makes
	/// TryGetValue throw ArgumentNullException.
	/// </summary>
	public static string L(string Key)
	{
		string Text;
		// Keys match exactly, case and spaces included, so "Getting Scores" must be passed with
		// its space and capital S.
		if (English.TryGetValue(Key, out Text)) return Text;
		return Key;
	}
	
}
