/*
 * Provides one lazily created object that survives scene loads and runs parameterless delegates
 * after a delay using its own coroutines. Because it owns those coroutines, calling
 * StopAllCoroutines on it cancels every pending call. It also splits a count of seconds into
 * minutes and seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MyTools : MonoBehaviour
{
    public struct toMin
    {
        public int min;
        public int sec;

        public toMin(int minC, int secC)
        {
            min = minC;
            sec = secC;
        }
    }

    public static MyTools _instance;

    public static MyTools Instance()
    {
        // On the first call this builds a "MyTools" GameObject and keeps it across scene loads;
        // every later call returns the same instance.
        if (_instance == null)
        {
            GameObject toolGO = new GameObject("MyTools");
            toolGO.AddComponent<MyTools>();
            _instance = toolGO.GetComponent<MyTools>();
            DontDestroyOnLoad(_instance);
        }
        return _instance;
    }

    private IEnumerator DelayedVoidExecution(Delegate toEx, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The delegate is invoked with no arguments, so it must take no parameters.
        toEx.DynamicInvoke(new object[] { });
    }
    

    /// <summary>
    /// simmilar to unity's invoke, but uses coroutines and lambdas;
    /// </summary>
    public void InvokeWithParams(Delegate toEx, float delay)
    {
        StartCoroutine(DelayedVoidExecution(toEx, delay));
    }

    public static toMin ConvertToMinutes(int timeInSeconds)
    {
        // For example, 125 gives (2, 5) and 45 gives (0, 45); a negative input is below 60, so it
        // is returned unchanged as the seconds.
        if (timeInSeconds < 60)
            return new toMin(0, timeInSeconds);
        else 
            return new toMin(Mathf.FloorToInt(timeInSeconds/60), timeInSeconds%60);
    }

}
