/*
 * Runs timed callbacks as coroutines on one shared Scheduler component obtained through Singleton.
 * DoFor calls a routine each frame with progress from 0 to 1 across the duration, then calls it
 * once more with 1 and then onComplete. Schedule and Queue run an action once after a delay.
 */
using System;
using System.Collections;
using UnityEngine;


public class Scheduler : MonoBehaviour
{
  public static Scheduler Instance
  {
    get
    {
      return Singleton.GetOrCreateComponent<Scheduler>();
    }
  }



  public static void DoFor(float duration, Action<float> routine, Action onComplete = null)
  {
    Instance.StartCoroutine(DoForWorker(routine, duration, onComplete));

  }

  static IEnumerator DoForWorker(Action<float> progressAction, float duration, Action onComplete = null)
  {
      var elapsedTime = 0.0f;

      // Because of <=, duration 1 with 0.25 s frames reports 0, 0.25, 0.5, 0.75 and 1, then 1
      // again after the loop.
      while (elapsedTime <= duration)
      {
        var progressPct = Mathf.Clamp01(elapsedTime / duration);

        progressAction.SafeInvoke(progressPct);

        // Time.deltaTime follows Time.timeScale, so a timeScale of 0 stalls the progress.
        elapsedTime += Time.deltaTime;

        yield return null;

      }

      progressAction.SafeInvoke(1.0f);

      onComplete.SafeInvoke();

  }


  public static void Schedule(Action action, float delay)
  {
    Instance.Queue(action, delay);
  }


  public void Queue(Action action, float delay)
  {
    StartCoroutine(PerformActionRoutine(action, delay));
  }


  IEnumerator PerformActionRoutine(Action action, float delay)
  {
    // WaitForSeconds also counts scaled time.
    yield return new WaitForSeconds(delay);

    action.SafeInvoke();
  }

  IEnumerator DoForRoutine(Action action, float delay)
  {
    yield return new WaitForSeconds(delay);

    action.SafeInvoke();
  }
}
