/*
 * Sets up Unity IAP with the products in the static list and turns completed or restored purchases
 * into rewards. Init registers every listed product and starts initialisation. OnInitialized
 * stores the controller, and BuyProduct and RestorePurchases do nothing until it has arrived. Both
 * purchase paths go through Grant, which acts only on the remove-ads product and just logs any
 * other ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public struct IAPProduct
{
    public string productID;
    public ProductType productType;
}

/// <summary>
/// 内购: Unity IAP 商店监听
/// </summary>
public class StoreManager : IStoreListener
{
    public const string REMOVE_ADS = "selnera_space_vortex_004";

    /// <summary>
    /// Adding an entry here registers it with the store in Init, but Grant still needs a branch for
    /// it before a purchase has any effect.
    /// </summary>
    public static IAPProduct[] products = new IAPProduct[]
    {
        new IAPProduct { productID = REMOVE_ADS, productType = ProductType.NonConsumable },
    };

    private IStoreController m_controller;

    public void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPProduct product in products)
        {
            builder.AddProduct(product.productID, product.productType);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(string productId)
    {
        if (m_controller == null)
        {
            Debug.Log("BuyProduct: store not initialized");
            return;
        }
        m_controller.InitiatePurchase(productId);
    }

    public void RestorePurchases()
    {
        if (m_controller == null)
        {
            return;
        }
        foreach (Product product in m_controller.products.all)
        {
            if (product.hasReceipt)
            {
                Grant(product.definition.id);
            }
        }
    }

    void Grant(string productId)
    {
        Debug.Log("Purchased: " + productId);
        if (productId == REMOVE_ADS)
        {
            MainGame.ADManager.instance.RemoveAds();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store init failed: " + error);
    }

    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is finished, so it is not delivered again;
    /// the reward has already been applied in Grant by then.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Grant(e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + reason);
    }
}
