/*
 * Spawns bonus stars that fly to the star counter, reusing finished units through a pool.
 * CreateStar starts a coroutine that places amount units at wpos, initializes each, and plays a
 * sound. Units return themselves through Push_back_Pool when their flight ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_StarBonus : SingletonMono<UI_StarBonus>
{
    public UI_StarText targetFlyTo;
    public GameObject pfBonus;

    List<UI_StarBonusUnit> poolList = new List<UI_StarBonusUnit>();

    void Start()
    {
        // Hides the template so only its clones are visible.
        pfBonus.gameObject.SetActive(false);
    }

    UI_StarBonusUnit GetPf()
    {
        // Takes the oldest pooled unit first and reactivates it. A new clone is made only when the
        // pool is empty.
        if (poolList.Count > 0)
        {
            var model = poolList[0];
            poolList.RemoveAt(0);
            model.gameObject.SetActive(true);
            return model;
        }

        var go = Instantiate(pfBonus, transform);
        go.SetActive(true);

        return go.GetComponent<UI_StarBonusUnit>();
    }

    public void Push_back_Pool(UI_StarBonusUnit o)
    {
        // The check stops a unit from entering the pool twice, which would otherwise let GetPf
        // hand it out twice.
        if (poolList.Contains(o))
            return;
        o.gameObject.SetActive(false);
        poolList.Add(o);
    }

    public void CreateStar(Vector3 wpos, int amount)
    {
        StartCoroutine(Handle_CreateStar(wpos, amount));
    }

    IEnumerator Handle_CreateStar(Vector3 wpos, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            var unit = GetPf();
            unit.transform.position = wpos;
            unit.Init(this);
            SoundManager.Play_star_show();
            // WaitForSeconds uses scaled time. With amount 5, the last star appears about 0.16 s
            // after the first.
            yield return new WaitForSeconds(.04f);
        }
    }
}
