/*
 * After 0.4 s it eases toward the target with a growing lerp speed, reading the target's position
 * again each frame. It stops within 0.20 units, adds one bar and returns itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_BarBonusUnit : MonoObjectGame
{
    UI_BarBonus control;

    float speed = 0;
    readonly float speedMax = 5f;
    readonly float gap = 1.5f;

    public void Init(UI_BarBonus parent)
    {
        control = parent;
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(0.4f);

        float speed = 0;

        while (true)
        {
            if (Vector3.Distance(transform.position, control.targetFlyTo.transform.position) < 0.20f)
            {
                break;
            }

            speed += MyUtils.GetDeltaTime() * 10f;

            transform.position = Vector3.Lerp(transform.position, control.targetFlyTo.transform.position, MyUtils.GetDeltaTime() * speed);
            yield return new WaitForEndOfFrame();
        }

        SingletonMono<GameControl>.Instance.AddBar(1);
        control.Push_back_Pool(this);

    }
}
