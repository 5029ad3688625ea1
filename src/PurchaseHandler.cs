using UnityEngine;

/// <summary>
/// Buys and restores through the store; only a paid answer grants anything. Product ids and star
/// amounts are set in the inspector.
/// </summary>
public class PurchaseHandler : SingletonPersistent<PurchaseHandler>
{
    public string remove_ads_id;
    public string[] star_ids;
    public int[] star_amounts;

    public void Purchase(string productId)
    {
        if (!Store.Buy(productId))
        {
            UI_Notify.Notify("Purchase failed");
            return;
        }

        if (productId == remove_ads_id)
        {
            RemoveAds();
        }
        else
        {
            SingletonMono<GameControl>.Instance.AddStar(star_amounts[System.Array.IndexOf(star_ids, productId)]);
            SingletonMono<GameControl>.Instance.ui_mainMenu.Refresh_Star();
        }
    }

    /// <summary>
    /// Only remove-ads is restored; stars are used up, so owning them gives nothing back.
    /// </summary>
    public void Restore()
    {
        if (!Store.Restore().Contains(remove_ads_id))
        {
            UI_Notify.Notify("Nothing to restore");
            return;
        }
        RemoveAds();
    }

    /// <summary>
    /// Saves the flag and does what GameControl.Start does for a saved one.
    /// </summary>
    void RemoveAds()
    {
        GameData.userData.is_remove_ads = true;
        GameData.Save();
        AdsControl.is_remove_ads = true;
        SingletonPersistent<AdsControl>.Instance.CloseBanner();
        SingletonMono<GameControl>.Instance.ui_mainMenu.btn_remove_ads.interactable = false;
    }
}
