/*
 * Base for store products: subclasses supply StoreId and ProductType, and equality, hashing and
 * the store availability check all compare StoreId alone.
 */
using App = _;
using System;
using UnityEngine.Purchasing;
using System.Linq;
using System.Collections.Generic;

public abstract class IAP
{
	public Product Product;
	public abstract string StoreId {
		get;
	}

	public abstract string ProductType {
		get;
	}

	public string id {
		// The getter is private; other code reads the value through Id.
		private get;
		set;
	}

	public string Id {
		get {
			return this.id;
		}
	}

	public void IsInStore(System.Action<bool> result)
	{
		// Asks PaymentsSystem about this single product and reports whether any returned product
		// shares its StoreId.
		App.GetSystem<PaymentsSystem>().AskForProducts(new List<IAP>{ this }, (HashSet<IAP> products) => {
			result(products.Any(t => t.StoreId == this.StoreId));
		});
	}

	public override string ToString ()
	{
		return this.StoreId + ", " + this.ProductType + ", product: " + this.Product;
	}

	public override bool Equals (object obj)
	{
		var iap = obj as IAP;
		if(iap == null)
		{
			return false;
		}

		// Two packs with the same price point id are equal even if their pack ids differ.
		return this.StoreId == iap.StoreId;
	}

	public override int GetHashCode ()
	{
		return this.StoreId.GetHashCode ();
	}
}
