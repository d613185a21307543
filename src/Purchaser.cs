using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Opens the store with the products whose prices IapCostTextManager shows, and buys them. A
/// purchase counts only when the store reports it paid.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public IStoreController m_StoreController;
    IExtensionProvider m_StoreExtensionProvider;

    private GameManager gm { get { return GameManager.instance; } }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        IapCostTextManager cost_text_mgr = Object.FindObjectOfType<IapCostTextManager>();
        if (cost_text_mgr != null)
        {
            foreach (string id in cost_text_mgr.Keys)
            {
                builder.AddProduct(id, ProductType.Consumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("store init failed: " + error);
    }

    /// <summary>Called only for a paid purchase.</summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("purchased");
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("purchase failed: " + failureReason);
        gm.mm.Pop_Message("구매에 실패했습니다");
    }
}
