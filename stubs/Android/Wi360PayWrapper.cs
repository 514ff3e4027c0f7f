// Stand-in for the wi360 billing SDK (com.wi360.pay.sdk.Wi360PayWrapper), reached over the Android bridge. It is not
// a payment service: it records each call and answers every payment with a failure code, unless a test's own call
// sets answerPaid.
using UnityEngine;

namespace Android
{
	public static class Wi360PayWrapper
	{
		/// <summary>Only a test sets this.</summary>
		public static bool answerPaid;

		public static void Pay(object activity, string productName, int sum, string alias, string sellerUserId, string gameObjectName, string method)
		{
			Host.billingCalls.Add("wi360 Pay " + productName + " " + sum + (answerPaid ? ": paid" : ": not paid"));
			GameObject.Find(gameObjectName).SendMessage(method, answerPaid ? "0" : "1");
		}
	}
}
