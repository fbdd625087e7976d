using UnityEngine;

/// <summary>
/// One item of the store, set on the Interface prefab; Purchased is above zero once bought.
/// </summary>
[System.Serializable]
public class StoreItem
{
	public string Name;
	public string Description;
	public string Cost;
	public string ProductId;
	public int Purchased;
}

/// <summary>
/// The store on the Interface object: names, descriptions and costs of the items, and purchases
/// through StoreKit. A purchase stays active until StoreKit answers; only a successful answer for
/// the asked product marks it bought.
/// </summary>
public class StoreInterface : MonoBehaviour
{
	public StoreItem[] StoreList = new StoreItem[0];

	private bool Buying;
	private bool Bought;
	private int BuyIndex;

	void Awake()
	{
		// A purchase is remembered under its product id, so it shows as bought on later runs.
		foreach (StoreItem item in StoreList)
			item.Purchased = PlayerPrefs.GetInt("Purchased" + item.ProductId, item.Purchased);
	}

	void OnEnable()
	{
		StoreKitManager.purchaseSuccessful += purchaseSuccessful;
		StoreKitManager.purchaseCancelled += purchaseCancelled;
	}

	void OnDisable()
	{
		StoreKitManager.purchaseSuccessful -= purchaseSuccessful;
		StoreKitManager.purchaseCancelled -= purchaseCancelled;
	}

	public string RequestNameWithIndex(int index)
	{
		return StoreList[index].Name;
	}

	public string RequestDescWithIndex(int index)
	{
		return StoreList[index].Description;
	}

	public string RequestCostWithIndex(int index)
	{
		return StoreList[index].Cost;
	}

	/// <summary>
	/// Asks StoreKit for one of the item; BuyActive stays true until it answers.
	/// </summary>
	public void Buy(int index)
	{
		if (Buying)
			return;
		Buying = true;
		Bought = false;
		BuyIndex = index;
		StoreKitBinding.purchaseProduct(StoreList[index].ProductId, 1);
	}

	/// <summary>
	/// The editor's path: the same request as Buy, logged, so it is not paid either.
	/// </summary>
	public void TestBuy(int index)
	{
		Debug.Log("TestBuy " + StoreList[index].ProductId);
		Buy(index);
	}

	public bool BuyActive()
	{
		return Buying;
	}

	public bool DidBuy()
	{
		return Bought;
	}

	void purchaseSuccessful(string productId)
	{
		if (!Buying || productId != StoreList[BuyIndex].ProductId)
			return;
		StoreList[BuyIndex].Purchased = 1;
		PlayerPrefs.SetInt("Purchased" + productId, 1);
		Bought = true;
		Buying = false;
	}

	void purchaseCancelled(string error)
	{
		if (Debug.isDebugBuild)
			Debug.Log("purchaseCancelled " + error);
		Buying = false;
	}
}
