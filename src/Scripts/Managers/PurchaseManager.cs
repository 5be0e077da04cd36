/*
 * Runs in-app purchases through Unity IAP. Start builds the catalogue from the PURCHASE JSON,
 * registering every entry as a consumable and keeping it in PurchaseDic by Id, then begins store
 * setup. The store answers through OnInitialized, which keeps the controller and extension
 * provider and copies localized price and text into PurchaseDic. OnBuy needs that setup to have
 * finished, and purchase success, purchase failure and OnBuy's own failure paths all stop the
 * shared busy indicator.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

using Solleren;

namespace Solleren {
    public class PurchaseManager : BaseManagerBehaviour<PurchaseManager>, IStoreListener {
        /// <summary>
        /// Static and set only in OnInitialized, and both must be non-null for IsInitialized.
        /// </summary>
        private static IStoreController s_StoreController;
        private static IExtensionProvider s_StoreExtensionProvider;

        public PurchaseManager() {
        }

        # region UniversalPurchaser

        /* Start is called before the first frame update */
        void Start () {
            PurchaseManager.Instance.InitializePurchasing();
        }

        private static bool IsInitialized {
get { return s_StoreController != null && s_StoreExtensionProvider != null; }
        }

        public static Dictionary<string, PurchaseClass> PurchaseDic { get; set; }

        private void SetPurchaseStoreData(Product[] products) {
            foreach (var product in products) {
                // A product id missing from PurchaseDic would throw here.
                var tmpPurchaseClass = PurchaseDic[product.definition.id];
                
                tmpPurchaseClass.StoreSpecificId    = product.definition.storeSpecificId;
                tmpPurchaseClass.CurrencyCode       = product.metadata.isoCurrencyCode;
                tmpPurchaseClass.Price              = product.metadata.localizedPrice;
                tmpPurchaseClass.PriceString        = product.metadata.localizedPriceString;
                tmpPurchaseClass.Title              = product.metadata.localizedTitle;
                tmpPurchaseClass.Description        = product.metadata.localizedDescription;

                // Writing the entry back keeps the changes even if PurchaseClass is a value type.
                PurchaseDic[product.definition.id] = tmpPurchaseClass; 
            }
        }

        private void InitializePurchasing() {
            // Once setup has succeeded, further calls do nothing.
            if (IsInitialized) {
                return;
            }

            var builder = ConfigurationBuilder.Instance(
                StandardPurchasingModule.Instance()
            );

            if (Utility.IsAndroid) {
                builder.Configure<IGooglePlayConfiguration>().SetPublicKey(string.Empty);
            }

            var tmpList = new HashSet<ProductDefinition>();

            PurchaseManager.PurchaseDic = new Dictionary<string, PurchaseClass>();

            var jsonStr = LoadManager.Instance.OnGetJson(JsonType.PURCHASE);

            var jsonListData = JsonHelper.getJsonArray<PurchaseClass>(jsonStr);

            foreach (var item in jsonListData) {
                tmpList.Add(
                    new ProductDefinition(item.Id, item.StoreSpecificId, ProductType.Consumable)
                );
                // Add throws on a duplicate Id in the JSON.
                PurchaseManager.PurchaseDic.Add(item.Id, item);
            }

            builder.AddProducts(tmpList);
            // This is asynchronous, and the store answers later through OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnBuy(string id) {
            if (IsInitialized) {
                // WithID returns null for an id not in the catalogue.
                Product product = s_StoreController.products.WithID(id);

                if (null != product && product.availableToPurchase) {
                    Utility.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    s_StoreController.InitiatePurchase(product);
                }
                else {
                    // No store callback follows on these paths, so the indicator is stopped here.
                    UtilityManager.Instance.OnIndicatorStop();
                    Utility.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else {
                UtilityManager.Instance.OnIndicatorStop();
                Utility.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            Utility.Log("Purchase OnInitialized Success.");
            s_StoreController = controller;
            s_StoreExtensionProvider = extensions;
            PurchaseManager.Instance.SetPurchaseStoreData(controller.products.all);
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            // Only logs, and the controller stays null, so later OnBuy calls take the
            // not-initialized path.
            Utility.Log("Purchase OnInitialized Failed:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
            Utility.Log("Purchase Buy Success");

            var tmpPurchaseClass = PurchaseManager.PurchaseDic[args.purchasedProduct.definition.id];
            UtilityManager.Instance.OnIndicatorStop();
            // Complete tells Unity IAP the transaction is done, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }
                                                                                       
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
            Utility.Log("Purchase Buy Failed : " + failureReason);
            UtilityManager.Instance.OnIndicatorStop();
        }
        # endregion
    }
}
