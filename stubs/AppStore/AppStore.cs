// Stand-in for the app store that StoreKit talks to. It is not a store: it knows no products and declines every
// purchase, unless a test's own call adds a product, marks one paid or marks one refunded.
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
	public static class AppStore
	{
		static readonly Dictionary<string, string[]> products = new Dictionary<string, string[]>();
		static readonly HashSet<string> paying = new HashSet<string>(), refunded = new HashSet<string>();

		public static bool CanMakePayments { get { return true; } }
		public static IEnumerable<string> Products { get { return products.Keys; } }

		internal static void Reset()
		{
			products.Clear();
			paying.Clear();
			refunded.Clear();
		}

		/// <summary>Only a test calls this.</summary>
		public static void AddProduct(string productIdentifier, string formattedPrice, string currencyCode)
		{
			products[productIdentifier] = new[] { formattedPrice, currencyCode };
		}

		/// <summary>Only a test calls this: the next purchases of the product are paid.</summary>
		public static void MarkPaid(string productIdentifier)
		{
			paying.Add(productIdentifier);
		}

		/// <summary>Only a test calls this.</summary>
		public static void MarkRefunded(string productIdentifier)
		{
			refunded.Add(productIdentifier);
		}

		public static bool Sells(string productIdentifier)
		{
			return products.ContainsKey(productIdentifier);
		}

		public static string GetFormattedPrice(string productIdentifier)
		{
			return Sells(productIdentifier) ? products[productIdentifier][0] : null;
		}

		public static string GetCurrencyCode(string productIdentifier)
		{
			return Sells(productIdentifier) ? products[productIdentifier][1] : null;
		}

		public static bool Purchase(string productIdentifier)
		{
			bool paid = Sells(productIdentifier) && paying.Contains(productIdentifier);
			Host.billingCalls.Add("store Purchase " + productIdentifier + (paid ? ": paid" : ": declined"));
			return paid;
		}

		public static bool IsRefunded(string productIdentifier)
		{
			return refunded.Contains(productIdentifier);
		}
	}
}
