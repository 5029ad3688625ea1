/*
 * Shop panel that forwards restore and buy clicks to PurchaseHandler, passing the product name
 * given by the button. Closing the panel destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopIAP : MonoUIMenu
{

    public void OnClick_retore(){
        PurchaseHandler.Instance.Restore();
    }

    public void OnClick_Buy(string name){
        SoundManager.Play_btn_click();

        PurchaseHandler.Instance.Purchase(name);
    }

    public void OnClick_Close(){
        SoundManager.Play_btn_click();

        SelfDestroy();
    }
}
