// Stands in for the in-app purchase plug-in (the type of Menus.iap): store prices, and billing that answers
// every purchase unpaid (cancelled). Only a test's own call to AnswerPaidForTest(true) makes one paid.
using System;
using System.Collections.Generic;

public class IAP
{
	static bool answerPaid;

	static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "gold0", "$0.99" }, { "gold1", "$1.99" }, { "gold2", "$4.99" }, { "gold3", "$9.99" }, { "gold4", "$19.99" },
		{ "gold0managed", "$0.99" }, { "gold1managed", "$1.99" }, { "gold2managed", "$4.99" },
		{ "gold3managed", "$9.99" }, { "gold4managed", "$19.99" },
		{ "doubler", "$2.99" }, { "propack", "$4.99" }, { "alllevels", "$1.99" }, { "bonuslevels", "$0.99" },
	};

	public static void AnswerPaidForTest(bool paid)
	{
		answerPaid = paid;
	}

	public string Price(string id)
	{
		string price;
		return prices.TryGetValue(id, out price) ? price : "$0.99";
	}

	public void Purchase(string id, Action<string, bool> done)
	{
		done(id, answerPaid);
	}

	public void Restore(Action<string> restored)
	{
	}
}
