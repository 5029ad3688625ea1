/*
 * Pools and spawns bar-bonus units. CreateBar places amount units at a world position, one per
 * frame, and starts each unit's flight. GetPf reuses the first pooled unit or clones the inactive
 * template. Push_back_Pool deactivates a returned unit and skips one that is already pooled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_BarBonus : SingletonMono<UI_BarBonus>
{
    public Transform targetFlyTo;
    public GameObject pfBonus;

    List<UI_BarBonusUnit> poolList = new List<UI_BarBonusUnit>();

    void Start()
    {
        pfBonus.gameObject.SetActive(false);
    }

    UI_BarBonusUnit GetPf()
    {

        if (poolList.Count > 0)
        {
            UI_BarBonusUnit unit = poolList[0];
            poolList.RemoveAt(0);
            unit.gameObject.SetActive(true);
            return unit;
        }

        GameObject newGo = Instantiate(pfBonus, transform);
        newGo.SetActive(true);
        return newGo.GetComponent<UI_BarBonusUnit>();
    }

    public void Push_back_Pool(UI_BarBonusUnit o)
    {
        if (!poolList.Contains(o))
        {
            o.gameObject.SetActive(false);
            poolList.Add(o);
        }
    }

    public void CreateBar(Vector3 wpos, int amount)
    {
        StartCoroutine(Handle_CreateBar(wpos, amount));
    }

    IEnumerator Handle_CreateBar(Vector3 wpos, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            UI_BarBonusUnit unit = GetPf();
            unit.transform.position = wpos;
            unit.Init(this);

            yield return new WaitForEndOfFrame();
        }
    }
}
