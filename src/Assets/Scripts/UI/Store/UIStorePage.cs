/*
 * Shows a store page of chip packs and runs their purchase through Unity IAP. Start picks the
 * display amounts and product IDs from the login skin and pay code, registers the products, and
 * starts purchasing with this object as the listener. OnInitialized keeps the controller in a
 * static field and builds one item per product. A click goes through PurchaseButtonClick, a
 * confirmation box and InitiatePurchase. ProcessPurchase sends the receipt as JSON to
 * PurchaseHelper, and the PurchaseFinish event later updates the coin balance, shows the added
 * amount and confirms the pending purchase.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using ClientProto;

/// <summary>
/// UI for the store
/// </summary>
public class UIStorePage : MonoBehaviour,IStoreListener
{
    /// <summary>
    /// Default store IDs, used when the login has no pay code. PurchaseButtonClick also searches
    /// this array by position to find the amount to show.
    /// </summary>
    private readonly string[] m_ProductIds = {
        "com.alsatro.chi.new.10000gold",
        "com.alsatro.chi.new.25000gold",
        "com.alsatro.chi.new.50000gold",
        "com.alsatro.chi.new.100000gold",
        "com.alsatro.chi.new.200000gold",
        "com.alsatro.chi.new.500000gold"
    };

    /// <summary>
    /// ID templates used with a pay code on skin 5 or 6. Start rewrites them in place, so they are
    /// not readonly.
    /// </summary>
    private string[] m_NameChangeProductIds = {
        "PF.new.10000gold",
        "PF.new.25000gold",
        "PF.new.50000gold",
        "PF.new.100000gold",
        "PF.new.200000gold",
        "PF.new.500000gold"
    };

    /// <summary>
    /// ID templates used with a pay code on other skins, rewritten in place the same way as the
    /// skin 5/6 set.
    /// </summary>
    private string[] m_NameChangeProductIds_2 = {
        "PF.new2.10000gold",
        "PF.new2.25000gold",
        "PF.new2.50000gold",
        "PF.new2.100000gold",
        "PF.new2.200000gold",
        "PF.new2.500000gold"
    };

    private readonly string[] m_ProductNames = {
        "10000gold",
        "25000gold",
        "50000gold",
        "100000gold",
        "200000gold",
        "500000gold"
    };
    /// <summary>
    /// Display amounts, matched by index to product position. The skin 5/6 array holds the same
    /// values.
    /// </summary>
    private readonly string[] m_ProductNamesForShow = {
        "100,000",
        "275,000",
        "650,000",
        "1,400,000",
        "3,000,000",
        "8,000,000",
    };

    private readonly string[] m_ProductNamesShowForSkin5AndSkin6 = {
        "100,000",
        "275,000",
        "650,000",
        "1,400,000",
        "3,000,000",
        "8,000,000"
    };

    /// <summary>
    /// Amounts at one hundredth of the other arrays, for example 100,000 shown as 1,000. This
    /// matches the divide by 100 in OnResponseOnPurchaseFinish.
    /// </summary>
    private readonly string[] m_ProductNamesShowForSkin6 = {
        "1,000",
        "2,750",
        "6,500",
        "14,000",
        "30,000",
        "80,000",
    };

    [SerializeField] private Button m_CloseButton;
    [SerializeField] private GameObject m_ProductContent;
    [SerializeField] private GameObject m_ProductItemPrefab;
    /// <summary>
    /// Icons chosen by product index. CreateProductItems clamps the index to the last sprite.
    /// </summary>
    [SerializeField] private Sprite[] m_ChipsImageSprites;

    /// <summary>
    /// Spawned item views keyed by product definition id, so they can be destroyed before a
    /// rebuild.
    /// </summary>
    private Dictionary<string,UIStorePageItem> m_ProductItemsDic = new Dictionary<string, UIStorePageItem>();
    private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
    private ITransactionHistoryExtensions m_TransactionHistoryExtensions;
    /// <summary>
    /// Static, so it is shared by every instance of the page. OnDestroy resets it to null, which
    /// makes the next page run initialization again.
    /// </summary>
    public static IStoreController m_Controller = null;
    /// <summary>
    /// Product whose receipt is being handed to the server. While it is non-null,
    /// PurchaseButtonClick refuses new purchases.
    /// </summary>
    public static Product m_ProductWaitServer = null;
    private bool m_IsGooglePlayStoreSelected;
    private bool m_IsCloudMoolahStoreSelected;
    private bool m_FetchReceiptPayloadOnPurchase;
    /// <summary>
    /// Set when the player confirms a buy. Cleared by ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private bool m_PurchaseInProgress;
    /// <summary>
    /// Points at one of the display arrays, chosen in Start. Read by index in CreateProductItems
    /// and PurchaseButtonClick.
    /// </summary>
    private string[] _realProductNamesForShow = null;


    private void Start()
    {
        m_CloseButton.onClick.AddListener(OnClickCloseButton);
        // With a controller left from an earlier initialization, Start returns at this point. It
        // then skips choosing display names, registering products and listening for
        // PurchaseFinish.
        if (m_Controller != null)
        {
            Debug.Log("initialized ok");
            return;
        }
        // Skins 5 and 6 default to the skin 5/6 amounts. Skin 6 with the protocol flag, or GSC
        // with it on other skins, uses the one-hundredth amounts instead.
        if (LoginManager.IsSkin5 || LoginManager.IsSkin6)
        {
            _realProductNamesForShow = m_ProductNamesShowForSkin5AndSkin6;
            if (LoginManager.GetInstance().IsNeedProtocol() && LoginManager.IsSkin6)
            {
                _realProductNamesForShow = m_ProductNamesShowForSkin6;
            }
        }
        else
        {
            _realProductNamesForShow = m_ProductNamesForShow;
            if (LoginManager.GetInstance().IsNeedProtocol() && LoginManager.IsGSC())
            {
                _realProductNamesForShow = m_ProductNamesShowForSkin6;
            }
        }

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        // True only on Android when the module targets Google Play.
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android &&
            module.appStore == AppStore.GooglePlay;
        
        m_IsCloudMoolahStoreSelected = false;



        string strPayCode = LoginManager.GetInstance().GetPayCode();
        string[] tempProductIds = null;
        if (string.IsNullOrEmpty(strPayCode))
        {
            tempProductIds = m_ProductIds;
        }
        else
        {
            if (LoginManager.IsSkin5 || LoginManager.IsSkin6)
            {
                for (int i = 0; i < m_NameChangeProductIds.Length; i++)
                {
                    // Replace changes every occurrence of "PF" in each ID to the pay code.
                    m_NameChangeProductIds[i] = m_NameChangeProductIds[i].Replace("PF", strPayCode);
                }
                tempProductIds = m_NameChangeProductIds;
            }
            else
            {
                for (int i = 0; i < m_NameChangeProductIds_2.Length; i++)
                {
                    m_NameChangeProductIds_2[i] = m_NameChangeProductIds_2[i].Replace("PF", strPayCode);
                }
                tempProductIds = m_NameChangeProductIds_2;
            }
        }
        // Each ID is registered as a consumable, with the same string given as its Google Play
        // store ID.
        for (int i = 0; tempProductIds != null && i < tempProductIds.Length; i++)
        {
            builder.AddProduct(tempProductIds[i], ProductType.Consumable, new IDs
            {
                {
                    tempProductIds[i],
                    GooglePlay.Name
                },
            });
        }
        // Initialization is asynchronous. It ends in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("start initiialize now");
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.PurchaseFinish, OnResponseOnPurchaseFinish);
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("initialized success");
        m_Controller = controller;


        m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();


        m_TransactionHistoryExtensions = extensions.GetExtension<ITransactionHistoryExtensions>();

        // Clears any old items before logging and rebuilding from the controller's products.
        DestroyAllProductItems();
        Debug.Log("Available items:");
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join("-",
                    new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt,
                    }));
            }
        }
        // Every product is passed here, including those not available to purchase, in the
        // controller's order. That order must line up with the display-name indices.
        CreateProductItems(m_Controller.products.all);
        LogProductDefinitions();
    
        // Clears any stale pending product so new purchases are allowed.
        m_ProductWaitServer = null;
    }

    /// <summary>
    /// Used as the message-box callback for the "please wait" notice. It only closes the box.
    /// </summary>
    private static void OnOpenNetCall(MessageBoxResult cb)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);

    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }


        // Failure also clears the pending product, so the page does not stay blocked.
        m_ProductWaitServer = null;
    }

    private void OpenMessageBox(MessageBoxType type, string title, string content, MessageBoxCallback handler)
    {
        // The result of OpenPage is checked, and so is the component, before Init is called. If
        // either is missing, no box appears and the handler never runs.
        GameObject go = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (go)
        {
            UIMessageBoxPage page = go.GetComponent<UIMessageBoxPage>();
            if (page != null)
            {
                page.Init(type, title, content, handler);
            }
        }
    }

    private static void OnOpenAPPLoginTimeout(MessageBoxResult cb)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);

    }


    /// <summary>
    /// Closes the success box and fires the chips-changed event so other views can refresh the
    /// balance.
    /// </summary>
    private static void OnMessageWaitServerCallback(MessageBoxResult cb)
    {
        GlobalEventNotify.GetInstance().NotifyEvent((int)GlobalEventNotify.enNotify.enLobbyNotify_ChipsChanged, null);
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
    }

    /// <summary>
    /// Purchasing callback results 
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("purcase faild" + product.definition.id);
        Debug.Log(reason);
        // m_TransactionHistoryExtensions is set in OnInitialized, so this callback relies on
        // initialization having finished.
        Debug.Log("Store specific error code: " + m_TransactionHistoryExtensions.GetLastStoreSpecificPurchaseErrorCode());
        if (m_TransactionHistoryExtensions.GetLastPurchaseFailureDescription() != null)
        {
            Debug.Log("Purchase failure description message: " +
                m_TransactionHistoryExtensions.GetLastPurchaseFailureDescription().message);
        }

        OpenMessageBox(MessageBoxType.enMessageBoxType_OK, "Purchase Failed", string.Format("Purchase failed"), OnOpenAPPLoginTimeout);

        // Resets both guards so PurchaseButtonClick accepts the next attempt.
        m_PurchaseInProgress = false;
        m_ProductWaitServer = null;
    }

    public void PurchaseButtonClick(string productId)
    {
        // The checks run in this order. A receipt still being handed off shows a box, a started
        // purchase only logs, and a missing controller or unknown ID shows a tip.
        if (m_ProductWaitServer != null)
        {
            OpenMessageBox(MessageBoxType.enMessageBoxType_OK, "Purchasing", string.Format("Please wait. Purchasing is in progress."), OnOpenNetCall);
            return;
        }

        if (m_PurchaseInProgress)
        {
            Debug.Log("Please wait, purchase in progress");
            return;
        }

        if (m_Controller == null)
        {
            Debug.LogError("Purchasing is not initialized");
            ShowTipsPage("Store error");
            return;
        }

        if (m_Controller.products.WithID(productId) == null)
        {
            Debug.LogError("No product has id " + productId);
            ShowTipsPage("Store error");
            return;
        }


 
        // The amount is found by matching productId against the default IDs only. If no entry
        // matches, the prompt shows an empty amount. For example, the third default ID shows
        // _realProductNamesForShow[2].
        string showProducts = string.Empty;
        for (int i = 0; i < m_ProductIds.Length; i++)
        {
            if (m_ProductIds[i].Equals(productId))
            {
                showProducts = _realProductNamesForShow[i];
            }
        }
        OpenMessageBox(MessageBoxType.enMessageBoxType_OK_CACNEL, "BUY", string.Format("Do you want to buy {0} chips ?", showProducts), (cb) =>
        {
            UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
            switch (cb)
            {
                case MessageBoxResult.OK:
                    // The flag is set only after OK, so cancelling leaves purchasing open.
                    m_PurchaseInProgress = true;
                    m_Controller.InitiatePurchase(m_Controller.products.WithID(productId), "developerPayload");
                    break;
                case MessageBoxResult.CANCEL:
                    break;
            }
        });
    }

    private void DestroyAllProductItems()
    {
        foreach (KeyValuePair<string, UIStorePageItem> pair in m_ProductItemsDic)
        {
            // Destroys the GameObjects. Clear then drops the references so the dictionary and the
            // scene stay in step.
            Destroy(pair.Value.gameObject);
        }
        m_ProductItemsDic.Clear();
    }

    private void CreateProductItems(Product[] products)
    {
        DestroyAllProductItems();

        if (products == null)
        {
            Debug.LogError("Have no products form server.");
        }

        // Index i pairs each product with the display name and sprite at the same position. With 4
        // sprites, i = 5 uses m_ChipsImageSprites[3].
        for (int i = 0; i < products.Length; i++)
        {
            GameObject newItem = Instantiate(m_ProductItemPrefab.gameObject);
            // Passing false keeps the prefab's local layout values under the content parent.
            newItem.transform.SetParent(m_ProductContent.transform, false);
            newItem.SetActive(true);

            UIStorePageItem item = newItem.GetComponent<UIStorePageItem>();
            item.Init(_realProductNamesForShow[i], products[i], PurchaseButtonClick, m_ChipsImageSprites[i < m_ChipsImageSprites.Length ? i : m_ChipsImageSprites.Length - 1]);
            // If two products share a definition id, the later item replaces the earlier one in
            // the dictionary.
            m_ProductItemsDic[products[i].definition.id] = item;
        }
    }

    private void OnApplicationFocus(bool b)
    {
        if (b)
        {
            // Each time the app regains focus, purchase data is requested again.
            PurchaseHelper.RequestPurchaseData();
        }
    }

    private void OnClickCloseButton()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        _realProductNamesForShow = null;
        // Clearing the shared controller makes the next page instance register products and
        // initialize again.
        m_Controller = null;
        // GetInstanceWithoutCreate is used here, so teardown does not create the notifier.
        GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)GlobalEventNotify.enNotify.PurchaseFinish, OnResponseOnPurchaseFinish);
    }

    private void LogProductDefinitions()
    {           
        var products = m_Controller.products.all;
        foreach (var product in products)
        {
            Debug.Log(string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n",
                product.definition.id,
                product.definition.storeSpecificId,
                product.definition.type.ToString(),
                product.definition.enabled ? "enabled" : "disabled"));
        }
    }

    private void ShowTipsPage(string tips)
    {
        // Tips use the page registered as S_BIRDS_PARTY_RULE, expected to carry a UITipsPage
        // component.
        GameObject go = UIManager.OpenPage(UIManager.S_BIRDS_PARTY_RULE, false);
        if (go)
        {
            UITipsPage page = go.GetComponent<UITipsPage>();
            if (page != null)
            {
                page.OpenTipsPage(tips, 1f);
            }
        }
    }

#region IStore callback

    /// <summary>
    /// Confirm purchase
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // Clearing the flag here lets the player start another purchase once the receipt has been
        // sent.
        m_PurchaseInProgress = false;


        // The payouts are only logged. The chips are granted through the server response handled
        // in OnResponseOnPurchaseFinish.
        if (e.purchasedProduct.definition.payouts != null)
        {
            Debug.Log("Purchase complete, paying out based on defined payouts");
            foreach (var payout in e.purchasedProduct.definition.payouts)
            {
                Debug.Log(String.Format("Granting {0} {1} {2} {3}",
                    payout.quantity,
                    payout.typeString,
                    payout.subtype,
                    payout.data));
            }
        }
        // Set only around the PurchaseHelper call, then cleared before returning.
        m_ProductWaitServer = e.purchasedProduct;
        CS_SUBS_ADD_CHIPS info = new CS_SUBS_ADD_CHIPS();

        info.cmd = (Int32)S2C_MSG_CMD.UnityBuyCoinReq;
        info.productId = e.purchasedProduct.definition.id;
        info.receipt = e.purchasedProduct.receipt;
        info.transactionID = e.purchasedProduct.transactionID;

        string obj = JsonUtility.ToJson(info);
        // The server request carries the command, product ID, receipt and transaction ID as JSON.
        PurchaseHelper.Purchase(obj, false);

        m_ProductWaitServer = null;

        // Returning Complete tells Unity IAP the purchase is finished, so it is not re-delivered
        // as pending.
        return PurchaseProcessingResult.Complete;
    }
    private void OnResponseOnPurchaseFinish(int cmd, object data)
    {
        // Expects the event data to be an RspUnityBuyCoin. Any other type throws on the cast.
        RspUnityBuyCoin rsp = (RspUnityBuyCoin)data;
        LoginManager.GetInstance().SetAllCoin(rsp.GoldNum);
        if (LoginManager.GetInstance().IsNeedProtocol())
        {
            if (LoginManager.IsSkin6 || LoginManager.IsGSC())
            {
                // Divides the added amount to match the one-hundredth display arrays. For example,
                // addCoin 100000 is shown as 1000.
                rsp.addCoin = rsp.addCoin / 100;
            }
        }
        OpenMessageBox(MessageBoxType.enMessageBoxType_OK, "Purchase Success", string.Format("Purchase {0} success.", StringUtils.FormatBalanceStr(rsp.addCoin)), OnMessageWaitServerCallback);
        // confirm result
        m_Controller.ConfirmPendingPurchase(m_ProductWaitServer);
        // Clears the pending product after confirming it so later clicks are accepted.
        m_ProductWaitServer = null;
    }
#endregion
}
