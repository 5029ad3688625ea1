/*
 * Pools and spawns ball-bonus units. CreateBall starts a coroutine that places amount units at a
 * world position, one per frame, and starts each unit's flight. GetPf reuses the first pooled unit
 * or clones the template under this transform. Units come back through Push_back_Pool, which
 * deactivates them and ignores one that is already pooled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_BallBonus : SingletonMono<UI_BallBonus>
{
    public UI_StarText targetFlyTo;
    public GameObject pfBonus;

    List<UI_BallBonusUnit> poolList = new List<UI_BallBonusUnit>();

    void Start()
    {
        // The template stays inactive; GetPf activates the clones itself.
        pfBonus.gameObject.SetActive(false);
    }

    UI_BallBonusUnit GetPf()
    {

        if (poolList.Count > 0)
        {
            UI_BallBonusUnit unit = poolList[0];
            poolList.RemoveAt(0);
            unit.gameObject.SetActive(true);
            return unit;
        }

        GameObject newGo = Instantiate(pfBonus, transform);
        newGo.SetActive(true);
        return newGo.GetComponent<UI_BallBonusUnit>();
    }

    public void Push_back_Pool(UI_BallBonusUnit o)
    {
        if (!poolList.Contains(o))
        {
            o.gameObject.SetActive(false);
            poolList.Add(o);
        }
    }

    public void CreateBall(Vector3 wpos, int amount)
    {
        StartCoroutine(Handle_CreateBall(wpos, amount));
    }

    IEnumerator Handle_CreateBall(Vector3 wpos, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            UI_BallBonusUnit unit = GetPf();
            unit.transform.position = wpos;
            unit.Init(this);

            yield return new WaitForEndOfFrame();
        }
    }
}
