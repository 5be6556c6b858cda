/*
 * Registers every key of GameCore.Products with Unity IAP as a non-consumable product at Start.
 * OnInitialized keeps the store controller and replaces GameCore's three price tables with ones
 * built from the products the store offers. BuyProductID needs that controller, so a purchase
 * asked for before initialisation ends in OnPurchaseFailedCallback at once. A purchase of an id in
 * GameCore.Products reaches OnPurchaseCompleteCallback; any other id, and any store failure,
 * reaches OnPurchaseFailedCallback with the product id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: initialised with GameCore.Products' ids, it fills GameCore.Prices, PricesInts and
/// Currencies (keyed by product id) and buys products, answering through the two callbacks.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {

	public static Purchaser Instance;

	public Action<string> OnPurchaseCompleteCallback;
	public Action<string> OnPurchaseFailedCallback;

	private IStoreController m_storeController;

	void Awake () {
		Instance = this;
	}

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		foreach (string id in GameCore.Products.Keys)
			builder.AddProduct (id, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyProductID (string productId) {
		// Null when the store is not initialised yet or the id was never registered; either way
		// the purchase fails at once, without reaching the store.
		Product product = m_storeController != null ? m_storeController.products.WithID (productId) : null;
		if (product == null || !product.availableToPurchase) {
			Debug.Log ("IAP: can't buy " + productId + (m_storeController == null ? ", the store is not ready" : ", unknown product"));
			failed (productId);
			return;
		}
		m_storeController.InitiatePurchase (product);
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		m_storeController = controller;

		// The display price is the currency's symbol then the price, e.g. "$0.99"; PricesInts
		// holds the bare price ("0.99") and Currencies the ISO code ("USD").
		Hashtable prices = new Hashtable ();
		Hashtable pricesInts = new Hashtable ();
		Hashtable currencies = new Hashtable ();
		foreach (Product product in controller.products.all) {
			if (!product.availableToPurchase)
				continue;
			string id = product.definition.id;
			string code = product.metadata.isoCurrencyCode;
			// Invariant culture keeps a decimal point whatever the device's locale, so 0.99 gives
			// "0.99" and not "0,99".
			string price = product.metadata.localizedPrice.ToString (CultureInfo.InvariantCulture);
			string symbol;
			try {
				symbol = CurrencyCodeMapper.GetSymbol (code);
			} catch (KeyNotFoundException) {
				// When GetSymbol throws KeyNotFoundException, the ISO code and a space go before
				// the price, e.g. "EUR 0.99".
				symbol = code + " ";
			}
			prices[id] = symbol + price;
			pricesInts[id] = price;
			currencies[id] = code;
		}
		// The tables are replaced whole, so a product the store doesn't offer has no entry in any
		// of them.
		GameCore.Prices = prices;
		GameCore.PricesInts = pricesInts;
		GameCore.Currencies = currencies;
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		Debug.Log ("IAP: initialisation failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
		string id = args.purchasedProduct.definition.id;
		if (GameCore.Products.ContainsKey (id)) {
			if (OnPurchaseCompleteCallback != null)
				OnPurchaseCompleteCallback (id);
		} else {
			Debug.Log ("IAP: unknown product " + id);
			failed (id);
		}
		// Complete is returned for unknown ids too, so Unity IAP treats every delivered
		// transaction as finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
		Debug.Log ("IAP: purchase of " + product.definition.id + " failed: " + failureReason);
		failed (product.definition.id);
	}

	void failed (string productId) {
		if (OnPurchaseFailedCallback != null)
			OnPurchaseFailedCallback (productId);
	}
}
