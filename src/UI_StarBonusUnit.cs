using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animates one bonus star in two phases. First it drifts to a random nearby point, then waits 0.2
/// s, then accelerates toward the star counter's star transform. On arrival it plays the counter's
/// animation, adds one star through GameControl, plays a sound and returns itself to the pool.
/// </summary>
public class UI_StarBonusUnit : MonoObjectGame
{
    UI_StarBonus control;
    float speed;
    float speedMax = 10;
    float gap = 1.5f;

    public void Init(UI_StarBonus parent)
    {
        control = parent;
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        Vector3 From = transform.position;
        Vector3 To = transform.position;
        // Stars beyond x = ±3 only drift inward. For example, a star at x = 4 moves left by
        // between 0 and 1.5 units.
        if (From.x < -3)
            To.x += Random.Range(0, gap);
        else if (From.x > 3)
            To.x += Random.Range(0, -gap);
        else
            To.x += Random.Range(-gap, gap);
        To.y += Random.Range(-gap, gap);

        var time = Time.realtimeSinceStartup;

        float speedTime = Random.Range(1f, 2f);

        while (true)
        {
            // The exact comparison works because the Lerp fraction grows with real time. It
            // reaches 1 after 1/speedTime seconds (0.5 to 1 s), and then Lerp returns To exactly.
            if (transform.position == To)
                break;
            transform.position =
                Vector3.Lerp(transform.position, To, (Time.realtimeSinceStartup - time) * speedTime);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);

        To = control.targetFlyTo.star.transform.position;
        float speed = 0;
        while (true)
        {
            if (Vector3.Distance(transform.position, To) < 0.01f)
                break;
            // The speed grows by 10 per second of delta time, so the star accelerates. The loop
            // ends once the star is within 0.01 units of the target.
            speed += MyUtils.GetDeltaTime() * 10;
            transform.position = Vector3.Lerp(transform.position, To, MyUtils.GetDeltaTime() * speed);
            yield return new WaitForEndOfFrame();
        }
        control.targetFlyTo.Play();
        GameControl.Instance.AddStar(1);
        SoundManager.Play_star_hide();
        control.Push_back_Pool(this);
    }
}
