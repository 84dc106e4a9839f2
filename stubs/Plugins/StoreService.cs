// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid (a purchase fails, a restore finds nothing) unless a test sets TestPaid.
using System;

namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason { PaymentDeclined, UserCancelled }

	public static class StoreService
	{
		// Set only by a test: the purchase goes through and a restore finds it.
		public static bool TestPaid;
		// Set only by a test: the user cancels the purchase (when not paid).
		public static bool TestCancelled;

		public static bool IsInitialized { get { return true; } }

		public static void Purchase(string productId, Action onSuccess, Action<PurchaseFailureReason> onFail)
		{
			if (TestPaid)
			{
				Console.WriteLine("store: purchased " + productId);
				onSuccess();
				return;
			}
			PurchaseFailureReason reason = TestCancelled ? PurchaseFailureReason.UserCancelled : PurchaseFailureReason.PaymentDeclined;
			Console.WriteLine("store: purchase of " + productId + " failed: " + reason);
			onFail(reason);
		}

		public static void Restore(Action<bool> onDone)
		{
			Console.WriteLine("store: restore found " + (TestPaid ? "a purchase" : "nothing"));
			onDone(TestPaid);
		}
	}
}
