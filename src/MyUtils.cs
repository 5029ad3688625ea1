using System.Collections;
using System.Globalization;
using UnityEngine;

public static class MyUtils
{
    private const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

    /// <summary>
    /// Counts SmoothSlowMotion calls, so an older slow motion stops when a newer one starts.
    /// </summary>
    private static int slowMotionRun;
    private static bool isSlowMotion;
    private static float timeScaleBeforeSlowMotion = 1f;

    public static float GetDeltaTime()
    {
        return Time.deltaTime;
    }

    public static float GetFixedTime()
    {
        return Time.fixedDeltaTime;
    }

    public static bool CheckInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static string GenerateRandomPassword()
    {
        string password = string.Empty;
        for (int i = 0; i < 12; i++)
        {
            password += chars[Random.Range(0, chars.Length)];
        }
        return password;
    }

    public static string GenerateRandomPLayerName()
    {
        return "Player" + Random.Range(1000, 10000);
    }

    /// <summary>
    /// 999 stays 999, 1234 gives 1.2K, 3456789 gives 3.4M; the decimal is cut, not rounded.
    /// </summary>
    public static string ConvertNumberLongToShort(long value)
    {
        if (value < 1000)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        if (value < 1000000)
        {
            return (value / 100 / 10f).ToString(CultureInfo.InvariantCulture) + "K";
        }
        return (value / 100000 / 10f).ToString(CultureInfo.InvariantCulture) + "M";
    }

    public static string convertNumberToStringWithCommas(int value)
    {
        return value.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Maps an angle into -180..180, e.g. 350 gives -10.
    /// </summary>
    public static float normalAngle2(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle < -180f)
        {
            angle += 360f;
        }
        return angle;
    }

    /// <summary>
    /// Draws an index with chance rates[i] / sum of rates.
    /// </summary>
    public static int RandomIndexWithArrayRate(int[] rates)
    {
        int sum = 0;
        foreach (int rate in rates)
        {
            sum += rate;
        }

        int value = Random.Range(0, sum);
        for (int i = 0; i < rates.Length; i++)
        {
            value -= rates[i];
            if (value < 0)
            {
                return i;
            }
        }
        return rates.Length - 1;
    }

    /// <summary>
    /// Drops Time.timeScale to timeScale at once, holds it for slowTime real seconds, then brings it
    /// back in ten steps over backTime real seconds to what it was before the first slow motion.
    /// The waits run in scaled time, so nothing moves while the game is paused.
    /// </summary>
    public static void SmoothSlowMotion(float timeScale, float slowTime, float backTime)
    {
        if (!isSlowMotion)
        {
            timeScaleBeforeSlowMotion = Time.timeScale;
            isSlowMotion = true;
        }
        Time.timeScale = timeScale;
        SingletonMono<GameControl>.Instance.StartCoroutine(SlowMotion(++slowMotionRun, timeScale, slowTime, backTime));
    }

    static IEnumerator SlowMotion(int run, float timeScale, float slowTime, float backTime)
    {
        yield return new WaitForSeconds(slowTime * timeScale);
        for (int i = 1; i <= 10 && run == slowMotionRun; i++)
        {
            Time.timeScale = Mathf.Lerp(timeScale, timeScaleBeforeSlowMotion, i / 10f);
            yield return new WaitForSeconds(backTime / 10f * Time.timeScale);
        }
        if (run == slowMotionRun)
        {
            isSlowMotion = false;
        }
    }
}
