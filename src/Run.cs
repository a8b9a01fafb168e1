using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action once after a delay of game time, through a coroutine on a hidden runner object
/// that is made on first use and made again if it was destroyed.
/// </summary>
public class Run : MonoBehaviour
{
    private static Run runner;

    public static void After(float seconds, System.Action action)
    {
        // A destroyed runner compares equal to null, so a new one replaces it.
        if (runner == null)
        {
            GameObject go = new GameObject("~Run");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<Run>();
        }

        runner.StartCoroutine(runner.IE_After(seconds, action));
    }

    private IEnumerator IE_After(float seconds, System.Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
