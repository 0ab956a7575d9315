using System.Collections.Generic;
using UnityEngine;

public class Loc {

	// The game's texts. Only English ships; other languages read the English text.
	// A key that is not here comes back as itself.
	static Dictionary<string, string> English = new Dictionary<string, string> {
		{ "Accuracy", "Accuracy" },
		{ "Added", "Friend added!" },
		{ "Adding", "Adding" },
		{ "AlreadyFriends", "You are already friends" },
		{ "Balanced", "Balanced" },
		{ "BonusMatch", "Bonus Match" },
		{ "BonusMatchBody", "Your next match is a bonus match!" },
		{ "CLAIM", "CLAIM" },
		{ "Connecting to store", "Connecting to store" },
		{ "Defeat", "Defeat" },
		{ "Disconnected", "Disconnected" },
		{ "Defeats", "Defeats" },
		{ "Doubler_1", "Watch a video to earn" },
		{ "Doubler_2", "double gold" },
		{ "Draw", "Draw" },
		{ "Finding match", "Finding match" },
		{ "FriendBody_1", "Add me as a friend in" },
		{ "FriendLast", "Enter my code in the Friends menu." },
		{ "FriendSubject", "Let's play Shooting Showdown 2" },
		{ "GO_GiveUp", "I give up!" },
		{ "GO_PlayAgain", "Play again?" },
		{ "Game Over", "Game Over" },
		{ "GetMoreNow", "Get more now?" },
		{ "Getting Scores", "Getting scores" },
		{ "Gyroscope", "Gyroscope" },
		{ "High Score", "High Score" },
		{ "Indoor", "Indoor" },
		{ "LengthWarning_1", "The code must be" },
		{ "LengthWarning_2", "characters long" },
		{ "MatchmakingFailed", "Matchmaking failed" },
		{ "MinCharacters", "Minimum characters" },
		{ "NewMap", "New map" },
		{ "No", "No" },
		{ "NoCode", "No player has this code" },
		{ "NoGyroscope", "No gyroscope" },
		{ "NoVibration", "No vibration" },
		{ "NotEnough", "Not enough gold" },
		{ "Outdoor", "Outdoor" },
		{ "PR_Claimed", "Prize claimed" },
		{ "PR_ComeBack", "Come back later for another prize!" },
		{ "Paused", "Paused" },
		{ "PausedWaiting", "The game is paused." },
		{ "PurchaseFailed", "Purchase not completed" },
		{ "Quit", "Quit" },
		{ "Recoil", "Recoil" },
		{ "Reload Speed", "Reload Speed" },
		{ "RemoveAds", "Remove ads" },
		{ "Resume", "Resume" },
		{ "TryLater", "Please try again later." },
		{ "Vibration", "Vibration" },
		{ "Victories", "Victories" },
		{ "Victory", "Victory" },
		{ "Weapons", "Weapons" },
		{ "Yes", "Yes" },
		{ "YouDisconnected", "The connection to your opponent has been interrupted" }
	};

	public static string L(string Key)
	{
		string Text;
		if (English.TryGetValue(Key, out Text)) return Text;
		return Key;
	}
	
}
