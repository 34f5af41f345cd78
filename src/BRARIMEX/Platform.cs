using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BRARIMEX
{
    /// <summary>
    /// What differs between the stores the game is built for: the names sent to the servers, the
    /// sound file extension, the store links and the store's goldpack list.
    /// </summary>
    public class Platform
    {
        public readonly string Provider;
        public readonly string OperatingSystem;
        public readonly string Extension;
        public readonly string ReviewAppLink;
        public readonly string ProductionBundleId = "com.example.fishing";
        public readonly string DevelopmentBundleId = "com.example.fishing.dev";

        public readonly MessageType GetGoldpacksMessage = new GoldpacksMessageType();

        private Platform(string provider, string operatingSystem, string extension, string reviewAppLink)
        {
            Provider = provider;
            OperatingSystem = operatingSystem;
            Extension = extension;
            ReviewAppLink = reviewAppLink;
        }

        public static Platform FromRuntime(RuntimePlatform runtime)
        {
            switch (runtime)
            {
                case RuntimePlatform.IPhonePlayer:
                    return new Platform("apple", "ios", ".mp3", "itms-apps://itunes.apple.com/app/id0");
                default:
                    return new Platform("google", "android", ".ogg", "market://details?id=" + Application.identifier);
            }
        }

        /// <summary>
        /// The store link that the server's required-protocol reply gave.
        /// </summary>
        public string showAppLink
        {
            get { return LoginSystem.AppLink; }
        }

        // The payload that each purchase started with, by product id (StoreBrarimexPayload).
        private readonly Dictionary<string, BrarimexPayload> payloads = new Dictionary<string, BrarimexPayload>();

        /// <summary>
        /// What the portal's confirmPurchase verifies: the product's id and the store's receipt.
        /// </summary>
        public object GetBackendReceiptFromProduct(Product product)
        {
            return new Dictionary<string, string> { { "product_id", product.definition.id }, { "receipt", product.receipt } };
        }

        /// <summary>
        /// The status of each receipt from confirmPurchase's reply ({statuses: [{status, product_id}]}).
        /// </summary>
        public List<CommonPurchaseBrarimexPaymentsStatus> GetConfirmationStatuses(object confirmation)
        {
            return JS.Serialization.Deserialize<List<CommonPurchaseBrarimexPaymentsStatus>>(((JS.Data)confirmation)["statuses"]);
        }

        public void StoreBrarimexPayload(Product product, BrarimexPayload payload)
        {
            payloads[product.definition.id] = payload;
        }

        /// <summary>
        /// True when the receipt carries the payload that this product's purchase was started with.
        /// </summary>
        public bool VerifyBrarimexPayloadForProduct(Product product)
        {
            BrarimexPayload payload;
            return payloads.TryGetValue(product.definition.id, out payload) && product.GetReceipt().Payload == JsonUtility.ToJson(payload);
        }

        private class GoldpacksMessageType : MessageType
        {
            public GoldpacksMessageType() : base(typeof(PurchasablesDTO), "getGoldpacks")
            {
            }
        }
    }
}
