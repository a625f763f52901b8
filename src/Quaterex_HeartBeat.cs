/*
 * A single persistent MonoBehaviour that turns Unity's Update, FixedUpdate and OnDestroy callbacks
 * into C# events, so code outside MonoBehaviours, such as GameClient, can run each frame and clean
 * up. The instance getter creates its GameObject on first use and keeps it across scene loads only
 * in play mode. Update raises TickCount by one before raising onUpdating.
 */
using System;

using UnityEngine;

public class Quaterex_HeartBeat : MonoBehaviour
{//共享MonoBehaviour的函数原型

    public event Action onUpdating;
    public event Action onFixedUpdating;
    public event Action onDestroying;

    /// <summary>
    /// Counts Update calls; it is static, so every instance shares it.
    /// </summary>
    public static long TickCount;

    private static Quaterex_HeartBeat _instance = null;
    public static Quaterex_HeartBeat instance
    {
        get
        {
            if (_instance == null)
            {
                // Create a gameobject and add the script.
                var gameObj = new GameObject("[Singleton]HeartBeat", typeof(Quaterex_HeartBeat));
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(gameObj);
                }
                _instance = gameObj.GetComponent<Quaterex_HeartBeat>();

                Debug.Log("[SingletonBehaviour] An inst of Quaterex_HeartBeat is needed in the scene, so '" + gameObj + "' was created with DontDestroyOnLoad.");
            }
            return _instance;
        }
    }

    void Awake()
    {
        // A second component, e.g. one placed by hand in a scene, is only logged, not removed.
        if ((_instance != null) && (_instance != this))
        {
            Debug.LogError("There should never be more than 1 heart beat singleton instance.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        TickCount++;

        if (onUpdating != null)
        {
            onUpdating();
        }
    }

    void FixedUpdate()
    {
        if (onFixedUpdating != null)
        {
            onFixedUpdating();
        }
    }

    void OnDestroy()
    {
        if (onDestroying != null)
        {
            onDestroying();
        }
    }
}
