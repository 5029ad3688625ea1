/*
 * Shows short floating text notices using a pool of UI_NotifyItem copies made from a template
 * child. Init builds three inactive items up front. Each static Notify call takes the first
 * inactive item, or creates a new one, then activates it and passes it the text. Notify depends on
 * Instance, which is assigned in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class UI_Notify : MonoUIMenu
{
    public static UI_Notify Instance;
    public GameObject pf_textNotify;
    public List<UI_NotifyItem> listItem;

    void Start()
    {
        Instance = this;
        Init();
    }

    public override void Init()
    {
        base.Init();
        listItem = new List<UI_NotifyItem>();
        // Clones of an inactive template start inactive, so the three items made below all begin
        // free.
        pf_textNotify.gameObject.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            var item = CreateNotifyItem();
            listItem.Add(item);
        }
    }

    UI_NotifyItem CreateNotifyItem()
    {
        var go = Instantiate(pf_textNotify, transform);
        return go.GetComponent<UI_NotifyItem>();
    }

    UI_NotifyItem GetNotifyItem()
    {
        foreach (var i in listItem)
        {
            // An item counts as free while inactive. UI_NotifyItem.SetDisable_______________ is
            // what deactivates it.
            if (!i.gameObject.activeInHierarchy)
            {
                return i;
            }
        }
        return CreateNotifyItem();
    }

    public override void Show(bool b)
    {
        if (isShow != b)
        {
            if (b)
            {
                gameObject.SetActive(true);
            }
            else
            {
                // Hiding this menu destroys it instead of deactivating it.
                SelfDestroy();
            }
            isShow = b;
        }
    }

    public override void SelfDestroy()
    {
        base.SelfDestroy();
    }

    public static void Notify(string content)
    {
        var item = Instance.GetNotifyItem();
        item.gameObject.SetActive(true);
        item.Show(content);
    }

    public static void Notify(string content, Color color)
    {
        var item = Instance.GetNotifyItem();
        item.gameObject.SetActive(true);
        item.Show(content, color);
    }
}
