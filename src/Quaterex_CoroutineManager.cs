/*
 * A persistent singleton component runs coroutines and can call an action once one ends. The
 * instance getter creates the host object on first use and, while playing, keeps it across scene
 * loads. Clear stops everything it runs.
 */
using UnityEngine;
using System;
using System.Collections;

public class Quaterex_CoroutineManager : MonoBehaviour
{
  private static Quaterex_CoroutineManager _instance = null;

  public static Quaterex_CoroutineManager instance
  {
    get
    {
      if (_instance == null)
      {
        GameObject gameObj = new GameObject("[Singleton]CoroutineManager", typeof(Quaterex_CoroutineManager));
        if (Application.isPlaying)
        {
          DontDestroyOnLoad(gameObj);
        }
        _instance = gameObj.GetComponent<Quaterex_CoroutineManager>();
        Debug.Log("[SingletonBehaviour] An inst of Quaterex_CoroutineManager is needed in the scene, so '" + gameObj + "' was created with DontDestroyOnLoad.", gameObj);
      }
      return _instance;
    }
  }

  void Awake()
  {
    // This only logs; the second instance stays alive.
    if ((_instance != null) && (_instance != this))
    {
      Debug.LogError("There should never be more than 1 coroutine manager singleton instance.");
    }
  }

  public void StartCoroutine(IEnumerator coroutine, Action stopAction)
  {
    this.StartCoroutine(PerformCoroutineAndAction(coroutine, stopAction));
  }

  private IEnumerator PerformCoroutineAndAction(IEnumerator coroutine, Action stopAction)
  {
    // Yielding on the nested coroutine delays stopAction until that coroutine completes. If Clear
    // runs first, stopAction never runs.
    yield return this.StartCoroutine(coroutine);
    if (stopAction != null)
    {
      stopAction();
    }
  }

  internal void Clear()
  {
    this.StopAllCoroutines();
  }
}
