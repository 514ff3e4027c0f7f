// Stand-in for the egame billing SDK (cn.legame.EgamePayManager), reached over the Android bridge. It is not a
// payment service: it records each call and answers every purchase unpaid, with the fail callback, unless a
// test's own call sets answerPaid.
using UnityEngine;

namespace Android
{
	public class EgamePayManager
	{
		static EgamePayManager instance;

		/// <summary>Only a test sets this.</summary>
		public static bool answerPaid;

		string callbackObject, successMethod, failMethod;

		internal static void Reset()
		{
			instance = null;
			answerPaid = false;
		}

		public static EgamePayManager GetInstance()
		{
			return instance ?? (instance = new EgamePayManager());
		}

		public void SetupEgame(object activity, object context)
		{
			Host.billingCalls.Add("egame SetupEgame");
		}

		public void SetPurchaseCallback(string gameObjectName, string onSuccess, string onFail)
		{
			callbackObject = gameObjectName;
			successMethod = onSuccess;
			failMethod = onFail;
		}

		public void Buy(string alias, string description)
		{
			Host.billingCalls.Add("egame Buy " + alias + " " + description + (answerPaid ? ": paid" : ": not paid"));
			GameObject.Find(callbackObject).SendMessage(answerPaid ? successMethod : failMethod, alias);
		}

		public void ShowMoreGame()
		{
			Host.billingCalls.Add("egame ShowMoreGame");
		}
	}
}
