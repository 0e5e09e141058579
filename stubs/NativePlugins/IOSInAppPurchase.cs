// Stand-in for IOS Native's StoreKit billing (IOSInAppPurchaseManager, IOSStoreKitResult, InAppPurchaseState,
// IOSProductTemplate, IOSStoreKitVerificationResponse): every purchase fails unpaid; only a test's own
// AnswerPaidForTest call makes one succeed.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Deferred,
	Failed
}

public class IOSProductTemplate
{
}

public class IOSStoreKitResult
{
	internal IOSStoreKitResult(string productIdentifier, InAppPurchaseState state, string receipt, Error error)
	{
		ProductIdentifier = productIdentifier;
		State = state;
		Receipt = receipt;
		Error = error;
	}

	public string ProductIdentifier { get; }
	public InAppPurchaseState State { get; }
	public string Receipt { get; }
	public Error Error { get; }
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON;
}

public class IOSInAppPurchaseManager : Singleton<IOSInAppPurchaseManager>
{
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;

	private readonly List<IOSProductTemplate> products = new List<IOSProductTemplate>();

	// Stays empty: the store here sells nothing.
	public List<IOSProductTemplate> Products
	{
		get { return products; }
	}

	// Answers OnStoreKitInitComplete with a succeeded Result.
	public void LoadStore()
	{
		NativeHost.Record("store loaded");
		if (OnStoreKitInitComplete != null)
		{
			OnStoreKitInitComplete(new Result());
		}
	}

	// Answers at once through OnTransactionComplete: Failed, unpaid.
	public void BuyProduct(string productId)
	{
		NativeHost.Record("purchase: " + productId + " (unpaid)");
		Complete(new IOSStoreKitResult(productId, InAppPurchaseState.Failed, "", new Error(2, "unpaid")));
	}

	// Test only: answers OnTransactionComplete with Purchased for productId.
	public void AnswerPaidForTest(string productId)
	{
		NativeHost.Record("purchase: " + productId + " (paid by a test)");
		Complete(new IOSStoreKitResult(productId, InAppPurchaseState.Purchased, "test receipt", null));
	}

	private static void Complete(IOSStoreKitResult result)
	{
		if (OnTransactionComplete != null)
		{
			OnTransactionComplete(result);
		}
	}

	internal static void ClearEvents()
	{
		OnTransactionComplete = null;
		OnStoreKitInitComplete = null;
		OnVerificationComplete = null;
	}
}
