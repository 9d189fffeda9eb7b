/*
 * Holds a purchase id with success, failure and optional cancel callbacks. The three-argument
 * constructor leaves CanceledPurchaseCallback null; only the four-argument one sets it. The fields
 * have no setters and are assigned only in the constructors, so the values stay as constructed,
 * and callers read them through the properties to invoke the right callback.
 */
using System;

public class Purchase
{
	public Purchase(PurchaseIDType purchaseID, Action successCallback, Action failedCallback)
	{
		_successPurchaseCallback = successCallback;
		_failedPurchaseCallback = failedCallback;
		_purchaseID = purchaseID;
	}

	public Purchase(PurchaseIDType purchaseID, Action successCallback, Action failedCallback, Action canceledCallback)
	{
		_successPurchaseCallback = successCallback;
		_failedPurchaseCallback = failedCallback;
		_canceledPurchaseCallback = canceledCallback;
		_purchaseID = purchaseID;
	}

	#region Fields

	private PurchaseIDType _purchaseID;
	private Action _successPurchaseCallback;
	private Action _canceledPurchaseCallback;
	private Action _failedPurchaseCallback;

	#endregion

	#region Properties
	
	public PurchaseIDType PurchaseID
	{
		get { return _purchaseID; }
	}

	public Action SuccessPurchaseCallback
	{
		get { return _successPurchaseCallback; }
	}

	public Action CanceledPurchaseCallback
	{
		get { return _canceledPurchaseCallback;	}
	}

	public Action FailedPurchaseCallback
	{
		get { return _failedPurchaseCallback; }
	}

	#endregion
}
