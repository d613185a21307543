/*
 * Starts Unity IAP once, at Start: each key of the scene's IapCostTextManager becomes a consumable
 * product, and the controller from a successful init is kept in m_StoreController. Without an
 * IapCostTextManager the store still starts, with no products. On failure only a log line is
 * written.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Opens the store with the products whose prices IapCostTextManager shows.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Null until OnInitialized runs, and stays null if init fails, so readers must check it.
    /// </summary>
    public IStoreController m_StoreController;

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
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("store init failed: " + error);
    }
}
