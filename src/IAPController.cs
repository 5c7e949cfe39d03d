/*
 * Registers one non-consumable product with Unity IAP as soon as it is constructed and receives
 * the store callbacks. On successful initialization it keeps the store controller and extensions
 * and caches the save controller from GameController.current. If the product already has a
 * receipt, it tells the main menu to apply the ads-free state. Failures are only logged, and
 * purchases are acknowledged as complete.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;
    private SaveController saveController;
    private string productID = "YOUR_ADSFREE_PRODUCT_ID";

    public IAPController()
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);  
        builder.AddProduct(productID, ProductType.NonConsumable);
        // Initialization finishes later through OnInitialized or OnInitializeFailed, so
        // GameController.current and its main menu controller must exist by the time the callback
        // runs.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        saveController = GameController.current.GetSaveController();
        this.controller = controller;
        this.extensions = extensions;

        Debug.Log("SUCCESSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSS");

        // A receipt on this non-consumable product means it was bought before, so BuyAdsFree is
        // applied again on each start.
        if (controller.products.WithID(productID).hasReceipt)
        {
            GameController.current.GetMainMenuController().BuyAdsFree();
            Debug.Log("AM MAI CUMPARAT");
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("FAILEDDDDDDDDDDDDDD    " + error.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Returning Complete tells the store that no further confirmation is pending. No reward is
        // granted inside this method.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("FAILED    " + p.ToString());
    }
}
