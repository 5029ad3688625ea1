/*
 * After a 0.4 s pause it eases toward the target star, adding 10 per second to the lerp speed so
 * the steps grow. The target is taken once, and the flight ends within 0.01 units. It then plays
 * the target's effect, adds one ball and returns itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_BallBonusUnit : MonoObjectGame
{
    UI_BallBonus control;

    float speed = 0;
    readonly float speedMax = 5f;
    readonly float gap = 1.5f;

    public void Init(UI_BallBonus parent)
    {
        control = parent;
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(0.4f);

        Vector3 To = control.targetFlyTo.star.transform.position;
        float speed = 0;

        while (true)
        {
            if (Vector3.Distance(transform.position, To) < 0.01f)
            {
                break;
            }

            speed += MyUtils.GetDeltaTime() * 10f;

            transform.position = Vector3.Lerp(transform.position, To, MyUtils.GetDeltaTime() * speed);
            yield return new WaitForEndOfFrame();
        }

        control.targetFlyTo.Play();
        SingletonMono<GameControl>.Instance.AddBall(1);
        control.Push_back_Pool(this);
    }
}
