using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FacebookSDK.Unity;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class UnityReceiptWrapper
{
    public string Store;
    public string TransactionId;
    public string Payload;
}

[Serializable]
public class BrarimexPayload
{
    public string brarimexTxId;
    public string portalId;
    public string backendId;
}

public class PaymentsSystem : AGameSystem, IStoreListener
{
    private event Action<HashSet<IAP>> AfterGet;
    private List<Action<HashSet<IAP>>> AfterGetSubscribers = new List<Action<HashSet<IAP>>>();
    
    /// <summary>
    /// Gets all goldpacks asked by others.
    /// </summary>
    public IEnumerable<GoldpackDTO> Goldpacks
    {
        get { return BothStoreAndBackend.OfType<GoldpackDTO>(); }
    }
    
    /// <summary>
    /// Gets all subscriptions asked by others.
    /// </summary>
    public IEnumerable<SubscribtionDTO> Subscriptions
    {
        get { return BothStoreAndBackendSubscriptions.OfType<SubscribtionDTO>(); }
    }
    
    /// <summary>
    /// Goldpacks are asked in different parts of the game, so we have to add them
    /// to the common hashset to be able to merge this request.
    /// </summary>
    private HashSet<string> AskForGoldpacks = new HashSet<string>();
    /// <summary>
    /// All products from backend that we can use.
    /// </summary>
    private HashSet<IAP> AllFromBackend = new HashSet<IAP>();
    
    /// <summary>
    /// All products both in backend and in android gp/ios hub.
    /// </summary>
    public HashSet<IAP> BothStoreAndBackend = new HashSet<IAP>();
    
    /// <summary>
    /// Subscriptions are asked in different parts of the game, so we have to add them
    /// to the common hashset to be able to merge this request.
    /// </summary>
    private HashSet<string> AskForSubscriptions = new HashSet<string>();
    /// <summary>
    /// All products from backend that we can use.
    /// </summary>
    private HashSet<IAP> AllFromBackendSubscriptions = new HashSet<IAP>();
    
    /// <summary>
    /// All products both in backend and in android gp/ios hub.
    /// </summary>
    public HashSet<IAP> BothStoreAndBackendSubscriptions = new HashSet<IAP>();

    private IStoreController StoreController;
    private IExtensionProvider ExtensionsProvider;

    public override void Restart()
    {
        if (_.WindowsManager != null)
        {
            _.WindowsManager.CloseWindow<IapShopWindow>();
            _.WindowsManager.CloseWindow<NewIapShopWindow>();
        }
        StoreController = null;
        ExtensionsProvider = null;
        IsInitializing = false;
        AskForGoldpacks = new HashSet<string>();
        GoldpacksReceived = false;
        AfterGet = null;
        AfterGetSubscribers = new List<Action<HashSet<IAP>>>();
        AllFromBackend = new HashSet<IAP>();
        BothStoreAndBackend = new HashSet<IAP>();
        OnShopChange = null;
        NextReinitializeDelay = null;
        blockShop = false;
    }
    
    private void OnApplicationPause(bool paused)
    {
        if (paused && _.WindowsManager != null && _.WindowsManager.GetWindowOnTop() != null)
        {
#if !UNITY_WEBGL
            if (_.WindowsManager.GetWindowOnTop().GetType() == typeof(WaitForServer) ||
                _.WindowsManager.GetWindowOnTop().GetType() == typeof(WaitForServerNew))
            {
                CloseWaitWindow();
            }
#endif
        }
    }

    internal void AskForProducts(IEnumerable<IAP> GoldpacksList, Action<HashSet<IAP>> afterGet, IEnumerable<IAP> SubscriptionsList = null, Action<HashSet<IAP>> afterGet2 = null)
    {
        refreshed = false;
        if (GoldpacksList != null)
        {
            foreach (var iap in GoldpacksList)
            {
                if (!BothStoreAndBackend.Any(t => t.StoreId == iap.StoreId))
                {
                    AllFromBackend.Add(iap);
                    AskForGoldpacks.Add(iap.StoreId);
                }
            }

            if (AskForGoldpacks.Count > 0)
            {
                Debug.Log("must ask shop for some ids: " +
                          (AllFromBackend.Count > 0
                              ? AllFromBackend.Select(t => t.StoreId).Aggregate((t, y) => t + ", " + y)
                              : "list is empty"));
                AfterGet += afterGet;
                AfterGetSubscribers.Add(afterGet);
            }
            else
            {
                if (afterGet != null)
                {
                    afterGet(BothStoreAndBackend);
                }
            }
        }

        if (SubscriptionsList != null)
        {
            foreach (var iap in SubscriptionsList)
            {
                if (!BothStoreAndBackendSubscriptions.Any(t => t.StoreId == iap.StoreId))
                {
                    AllFromBackendSubscriptions.Add(iap);
                    AskForSubscriptions.Add(iap.StoreId);
                }
            }
            
            if (afterGet2 != null)
            {
                afterGet2(BothStoreAndBackendSubscriptions);
            }
        }
        
        refreshed = true;
    }

    public override void SlowUpdate()
    {
        if (AskForGoldpacks.Count > 0 && !IsInitializing)
        {
            bool someGoldpackIsNotInBothStoreAndBackend = false;
            foreach (var storeId in AskForGoldpacks)
            {
                if (!BothStoreAndBackend.Any(t => t.StoreId == storeId))
                {
                    someGoldpackIsNotInBothStoreAndBackend = true;
                }
            }

            if (someGoldpackIsNotInBothStoreAndBackend)
            {
                StoreController = null;
                ExtensionsProvider = null;
                GoldpacksReceived = false;
                AskForProducts();
            }
            else if (AfterGet != null)
            {
                AfterGet(BothStoreAndBackend);
            }

            AskForGoldpacks = new HashSet<string>();
        }

        if (NextReinitializeDelay != null && --NextReinitializeDelay <= 0)
        {
            NextReinitializeDelay = null;
            ReInitialize(null);
        }
    }
    
    private void AskForProducts()
    {
        Debug.Log("Asking payments for products: " +
                  AllFromBackend.Select(t => t.StoreId).Aggregate((t, y) => t + ", " + y));

        IsInitializing = true;
        var builder = ConfigurationBuilder.Instance(
            StandardPurchasingModule.Instance());

        foreach (var productId in AllFromBackend.Select(t => t.StoreId))
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }

        foreach (var productId in AllFromBackendSubscriptions.Select(t => t.StoreId))
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public static event Action OnShopChange;

    public void OnInitialized(IStoreController storeController, IExtensionProvider extensionsProvider)
    {
        StoreController = storeController;
        ExtensionsProvider = extensionsProvider;
        BothStoreAndBackend.Clear();
        BothStoreAndBackendSubscriptions.Clear();
        foreach (var iap in AllFromBackend)
        {
            var product =
                storeController.products.all.FirstOrDefault(
                    t => t.definition.id == iap.StoreId);
            if (product != null && product.availableToPurchase)
            {
                iap.Product = product;
                BothStoreAndBackend.Add(iap);
            }
        }

        foreach (var iap in AllFromBackendSubscriptions)
        {
            var product =
                storeController.products.all.FirstOrDefault(
                    t => t.definition.id == iap.StoreId);
            if (product != null && product.availableToPurchase)
            {
                iap.Product = product;
                BothStoreAndBackendSubscriptions.Add(iap);
            }
        }

        IsInitializing = false;

        if (BothStoreAndBackend.Count() > 0)
        {
            Debug.Log("Products in PaymentsSystem after store initialized: " +
                      BothStoreAndBackend.Select(t => t.StoreId).Aggregate((t, y) => t + ", " + y));
        }
        else
        {
            Debug.Log("There are no products in store.");
        }

        if (BothStoreAndBackend.Any(t => t.ProductType == BRARIMEX.ProductType.Goldpack.BackendType))
        {
            GoldpacksReceived = true;
        }

        if (AfterGet != null)
        {
            AfterGet(BothStoreAndBackend);
            foreach (var a in AfterGetSubscribers)
            {
                AfterGet -= a;
            }
        }

        if (OnShopChange != null)
        {
            OnShopChange();
        }
    }

    private bool IsInitializing;
    private bool GoldpacksReceived;
    public override void Initialize()
    {
        PreloaderSystem.OnGotInitialData += delegate { ReInitialize(null); };
    }
    
    public void UpdateSubscription(SubscribtionDTO sub)
    {
        IEnumerable<SubscribtionDTO> GetOldSubs =
            from subs in BothStoreAndBackendSubscriptions.Where(t => t is SubscribtionDTO && t.StoreId != sub.StoreId)
            select subs as SubscribtionDTO;

        GetOldSubs.Add(sub);
    }

    private int? NextReinitializeDelay;

    public void ReInitialize(int? nextReinitializeDelay)
    {
        Restart();
        NextReinitializeDelay = nextReinitializeDelay;
        if (BothStoreAndBackend != null)
        {
            BothStoreAndBackend.Clear();
        }

        if (BothStoreAndBackendSubscriptions != null)
        {
            BothStoreAndBackendSubscriptions.Clear();
        }

        AllFromBackend.Clear();
        AskForGoldpacks.Clear();
        AllFromBackendSubscriptions.Clear();
        AskForSubscriptions.Clear();

        _.Endpoints.SendAndRespond<PurchasablesDTO>(_.Platform.GetGoldpacksMessage, null, false, delegate(PurchasablesDTO msg)
        {
            AskForProducts(msg.goldpacks.Select(t => t as IAP), null, msg.subscriptions.Select(s => s as IAP), null);
        });
    }

    public void RefreshPurchasables()
    {
        if (BothStoreAndBackend != null)
        {
            BothStoreAndBackend.Clear();
        }

        if (BothStoreAndBackendSubscriptions != null)
        {
            BothStoreAndBackendSubscriptions.Clear();
        }

        AllFromBackend.Clear();
        AskForGoldpacks.Clear();
        AllFromBackendSubscriptions.Clear();
        AskForSubscriptions.Clear();

        _.Endpoints.SendAndRespond<PurchasablesDTO>(_.Platform.GetGoldpacksMessage, null, false, delegate(PurchasablesDTO msg)
        {
            AskForProducts(msg.goldpacks.Select(t => t as IAP), null, msg.subscriptions.Select(s => s as IAP), null);            
        });        
    }

    public void OpenGoldpacksWindow()
    {
        RefreshPurchasables();
        StartCoroutine(OpenGoldpackShop());
    }

    public IEnumerator OpenGoldpackShop()
    {
        OpenWaitWindow();
        bool success = false;
        while (!success)
        {
            if (BothStoreAndBackend.Count() > 0 && IsInitialized() && refreshed)
            {
                CloseWaitWindow();
                if (_.Model.IsPaymentsRedesignOn)
                {
                    _.WindowsManager.OpenWindow<NewIapShopWindow>().Init();
                }
                else
                {
                    _.WindowsManager.OpenWindow<IapShopWindow>().Init();
                }
                success = true;
            }
            yield return null;
        }
    }

    public bool IsInitialized()
    {
        return StoreController != null && GoldpacksReceived;
    }

    public void BuyProduct(IAP iap, Action action = null)
    {
        if (iap != null && iap.Product != null && iap.StoreId != null)
        {
            Debug.Log("User has clicked buy product " + iap.Id);

            if (!iap.Product.availableToPurchase)
            {
                Debug.LogWarning("Product: " + iap.Product.definition.id + " is not available for purchase. " +
                                 iap.Id);
                return;
            }

            OpenWaitWindow();

            WWWForm initRequest = new WWWForm();
            initRequest.AddField("id", iap.Id);
            initRequest.AddField("goldpack", iap.Product.definition.id);
            initRequest.AddField("currency", iap.Product.metadata.isoCurrencyCode);
            initRequest.AddField("price", iap.Product.metadata.localizedPrice.ToString());
            initRequest.AddField("uid", GetSystem<LoginSystem>().portalId);
            initRequest.AddField("provider", _.Platform.Provider);
            initRequest.AddField("type", iap.ProductType);

            _.Service.callHttpPost(_.BuildParams.FbApiUrl() + "mobilePayment/init",
                delegate(string msg)
                {
                    JS.Data m = JS.JSON.parse(msg);
                    var str = m["init"]["txid"].AsString();
                    var brarimexPayload = new BrarimexPayload {brarimexTxId = str, portalId = _.GetSystem<LoginSystem>().portalId, backendId = _.BuildParams.CurrentUrl};

                    _.Platform.StoreBrarimexPayload(iap.Product, brarimexPayload);
                    
                    StoreController.InitiatePurchase(iap.Product, JsonUtility.ToJson(brarimexPayload));
                }, initRequest).then(InitPaymentFailed);

            _.GetSystem<PaymentsSystem>().blockShop = false;
            if (action != null) action();
        }
        else
        {
            Debug.LogWarning("IAP is " + iap + " iap.product is " + iap.Product + " iap.Id is " + iap.Id);
        }
    }

    private static void InitPaymentFailed(string result)
    {
        throw new Exception("Error during payment initialization. Error: " + result);
    }

    internal void ConsumeAllGoldpacks()
    {
        foreach (var product in StoreController.products.all)
        {
            ConfirmPendingPurchase(product);
        }
    }

    public void ConfirmPendingPurchase(Product p)
    {
        Debug.Log("Confirming pending purchase of product: " + p.ToStringBrarimex());
        StoreController.ConfirmPendingPurchase(p);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        blockShop = true;
        Product p = e.purchasedProduct;
        if (p.definition.type != ProductType.Consumable)
        {
            Debug.LogError("We sell only consumable products and " + p.ToStringBrarimex() + " is not consumable.");
            var window = _.WindowsManager.OpenWindow<YesNoWindow>();
            window.Init("We sell only consumable products and " + p.definition.id + " is not consumable. Do you want to consume it anyway?", () =>
            {
                Debug.LogWarning("Player clicked to consume goldpack " + p.ToStringBrarimex() + ".");
                ConfirmPendingPurchase(p);
                _.WindowsManager.CloseWindow(window);
            });
            return PurchaseProcessingResult.Pending;
        }

        Debug.Log("purchased product: " + p.ToStringBrarimex() + " confirming...");

        if (p.GetReceipt().Payload != "{ \"this\" : \"is a fake receipt\" }")
        {
            if (!_.Platform.VerifyBrarimexPayloadForProduct(p))
            {
                Debug.LogError("Brarimex payload for product is not right, will not consume nor continue purchase.");
                return PurchaseProcessingResult.Pending;
            }
        }

        if (!_.Initializer.ReleaseMode && _.BuildParams == BuildData.FishFb) {
            throw new System.Exception("Zacząłeś płatność na wersji developerskiej (możliwe że na fishdev-3, fishdev-mobile, fishdev-...) i teraz jestes na fish-fb, przejdź z powrotem na deva lub wyłącz tryb developerski aby kontynuować tą płatność. Product: " + p.ToStringBrarimex());
        }

        _.Service.Call(_.BuildParams.PortalApiUrl(), "confirmPurchase", AfterConfirmPurchase,
            _.Platform.GetBackendReceiptFromProduct(p), p.metadata.localizedPrice, p.metadata.isoCurrencyCode,
            _.Platform.Provider).then(delegate(string result) { throw new Exception("Error during payment verification");});

        return PurchaseProcessingResult.Pending;
    }

    private float timer;
    public bool blockShop;
    public bool refreshed;

    private void AfterConfirmPurchase(JS.Data serverResult)
    {
        blockShop = true;
        timer = 0;
        CloseWaitWindow();
        List<CommonPurchaseBrarimexPaymentsStatus> statusesFromServerResult = null;
        try
        {
            statusesFromServerResult = _.Platform.GetConfirmationStatuses(serverResult);
        }
        catch (ArgumentException e)
        {
            throw new Exception("There was an exception thrown by _.platform.getStatusesFromServerResult on json: " +
                                serverResult + ". Exception: " + e.Message);
        }

       Debug.LogWarning(statusesFromServerResult);
        if (statusesFromServerResult != null)
        {
            foreach (var paymentsStatus in statusesFromServerResult)
            {
                CheckIfConfirmed(paymentsStatus);
            }
        }

        StartCoroutine(AfterPurchase());
    }

    IEnumerator AfterPurchase()
    {
        yield return new WaitForSeconds(2);
        blockShop = false;
        _.GetSystem<PaymentsSystem>().ReInitialize(null);
    }

    public void CheckIfConfirmed(CommonPurchaseBrarimexPaymentsStatus status)
    {
        if (status != null && status.status != null)
        {
            if (status.status == "ok" || status.status == "dup")
            {
                if (status.status == "dup")
                {
                    Debug.LogWarning("Purchase was verified as duplicate: " + JsonUtility.ToJson(status));
                }

                if (status.status == "ok")
                {
                    if (_.Model.IsPaymentsRedesignOn)
                    {
                        _.WindowsManager.OpenWindow<MessageSmallWindowNew>().Init(GetLockit("itemBought"));
                    }
                    else
                    {
                        _.WindowsManager.OpenWindow<MessageSmallWindow>().Init(GetLockit("itemBought"));
                    }
                }

                if (status.product_id != null && StoreController.products.WithID(status.product_id) != null)
                {
                    Product p = StoreController.products.WithID(status.product_id);
                    if (p != null)
                    {
                        if (status.status == "ok")
                        {
                            Dictionary<string, string> eventValue = new Dictionary<string, string>();
                            eventValue.Add("af_currency", p.metadata.isoCurrencyCode);
                            eventValue.Add("af_revenue", p.metadata.localizedPrice.ToString());
                            AppsFlyer.trackRichEvent("af_purchase", eventValue);
                        }
                        ConfirmPendingPurchase(p);
                    }
                    else
                    {
                        _.WindowsManager.OpenWindow<ReportWindow>().Init("There is no product id " +
                                                                        status.product_id +
                                                                        " in our purchases. Maybe it wasn't added in the backend model?" +
                                                                        JsonUtility.ToJson(status), true);
                    }
                }
            }
            else
            {
                throw new Exception("Status is not ok while parsing receipt: " + status);
            }
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        switch (failureReason)
        {
            case PurchaseFailureReason.UserCancelled:
                FB.LogAppEvent("purchase_canceled");
                break;
            default:
                _.WindowsManager.OpenWindow<ReportWindow>().Init(string.Format(
                    "OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.ToStringBrarimex(),
                    failureReason), true);
                break;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        throw new Exception("OnInitializeFailed InitializationFailureReason:" + error);
    }

    private void OpenWaitWindow()
    {
#if !UNITY_WEBGL
        if (_.Model.IsPaymentsRedesignOn)
        {
            _.WindowsManager.OpenWindow<WaitForServerNew>();
        }
        else
        {
            _.WindowsManager.OpenWindow<WaitForServer>();
        }
#endif
    }

    private void CloseWaitWindow()
    {
#if !UNITY_WEBGL
        if (_.Model.IsPaymentsRedesignOn)
        {
            _.WindowsManager.CloseWindow<WaitForServerNew>();
        }
        else
        {
            _.WindowsManager.CloseWindow<WaitForServer>();
        }
#endif
    }
}

public static class ProductExtension
{
    public static string ToStringBrarimex(this Product p)
    {
        return p.definition.ToStringBrarimex() + ", available: " +
               p.availableToPurchase + (!String.IsNullOrEmpty(p.transactionID) ? ", transaction id: " + p.transactionID : String.Empty) + ", " + p.metadata.ToStringBrarimex() +
               (p.hasReceipt ? ", receipt: " + p.receipt.Truncate(60): "no receipt");
    }

    public static UnityReceiptWrapper GetReceipt(this Product p)
    {
        if (!p.hasReceipt)
        {
            throw new Exception("Product " + p.ToStringBrarimex() + " doesn't have receipt.");
        }

        if (p.receipt == null)
        {
            throw new Exception("Receipt in product: " + p.ToStringBrarimex() + " is null.");
        }

        return JsonUtility.FromJson<UnityReceiptWrapper>(p.receipt);
    }
}

public static class ProductDefinitionExtension
{
    public static string ToStringBrarimex(this ProductDefinition def)
    {
        return "Id: " + def.id + ", store Id: " + def.storeSpecificId + ", " + def.type;
    }
}

public static class ProductMetadataExtension
{
    public static string ToStringBrarimex(this ProductMetadata meta)
    {
        return meta.localizedPrice + " " + meta.isoCurrencyCode + " " + meta.localizedDescription + " (" +
               meta.localizedPriceString + ", " + meta.localizedTitle + ")";
    }
}

namespace BRARIMEX
{
    public class ProductType
    {
        public readonly string BackendType;
        public ProductType(string backendType)
        {
            BackendType = backendType;
        }
        
        public override string ToString()
        {
            return BackendType;
        }
        
        public static readonly ProductType Goldpack = new ProductType("goldpack");
            
        public static readonly ProductType Gempack = new ProductType("gempack");
        
        public static readonly ProductType Promopack = new ProductType("promopack");
            
        public static readonly ProductType Subscription = new ProductType("subscription");
    }
}
