/*
 * Defines the abstract store through which product lists and purchases are requested, and a
 * controller that holds one store. A concrete store implements the two request methods and reports
 * results by invoking the delegate fields: the product list, a purchased, failed or verified
 * product id, a cancel, or an error text. The controller's finalizer detaches its handlers from
 * those fields. IsReady mirrors IsAuthorized, so a store counts as usable only after a subclass
 * authorizes it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// This class is abstract manager used to manage in app purchases.
/// </summary>
namespace GameCore
{
	internal abstract class InAppStoreBase
	{
		public delegate void ProductIdCallback(string pProductId);
		public delegate void SimpleCallback();
		public delegate void ErrorCallback(string pError);
		public System.Action<System.Collections.Generic.List<InAppProductData>> OnProductListReceived;
		public InAppStoreBase.ProductIdCallback OnPurchased;
		public InAppStoreBase.ProductIdCallback OnPurchaseFailed;
		public InAppStoreBase.ProductIdCallback OnVerified;
		public InAppStoreBase.SimpleCallback OnCancelled;
		public InAppStoreBase.ErrorCallback OnError;
		protected bool IsDisposed = false;
		protected bool IsBusy = false;
		protected bool IsAuthorized = false;
		protected string[] ProductIds;
		public abstract void StartPurchase(string pProductId);
		public abstract void RequestProductList();
		/// <summary>
		/// Keeps the array as given; IsAuthorized starts false here, so IsReady stays false until a
		/// subclass sets it.
		/// </summary>
		public InAppStoreBase(string[] pProductIds)
		{
			this.ProductIds = pProductIds;
		}
		internal bool IsReady
		{
			get
			{
				return this.IsAuthorized;
			}
		}
		public virtual void Dispose()
		{
			this.IsDisposed = true;
		}
	}
	internal partial class InAppPurchaseController
	{
		/// <summary>
		/// StoreTag is static, so each new controller overwrites the value seen by all instances.
		/// </summary>
		internal InAppPurchaseController(string a_AndroidKey)
		{
			StoreTag = a_AndroidKey;
		}
		private InAppStoreBase store;
		private bool isInitialized = false;
		private string[] productIds;
		public System.Action<System.Collections.Generic.List<InAppProductData>> OnProductsLoaded;
		public System.Action OnPurchaseCompleted;
		public System.Action OnRestoreCompleted;
		private System.Collections.Generic.List<InAppProductData> products;
		internal InAppStoreBase.ProductIdCallback purchaseHandler;
		internal static string StoreTag = string.Empty;
		internal bool IsInternetAvailable
		{
			get
			{
				// Example: a ready store with NetworkReachability.NotReachable gives false; a null
				// store gives false before IsReady is read.
				return this.store != null && this.store.IsReady && Application.internetReachability != NetworkReachability.NotReachable;
			}
		}
		~InAppPurchaseController()
		{
			// A new delegate built from the same target and method compares equal to an attached
			// one, so each line removes that handler; removing one that is not attached leaves the
			// field unchanged.
			this.store.OnProductListReceived -= new System.Action<List<InAppProductData>>(this.OnStoreProductList);
			this.store.OnPurchased -= new InAppStoreBase.ProductIdCallback(this.OnStorePurchased);
			this.store.OnPurchaseFailed -= new InAppStoreBase.ProductIdCallback(this.OnStorePurchaseFailed);
			this.store.OnVerified -= new InAppStoreBase.ProductIdCallback(this.OnStoreVerified);
			this.store.OnCancelled -= new InAppStoreBase.SimpleCallback(this.OnStoreCancelled);
			this.store.OnError -= new InAppStoreBase.ErrorCallback(this.OnStoreError);
		}
	}
}
