/*
 * Base MonoBehaviour that caches the game client and its singleton managers in Awake for
 * subclasses to use. The first access to GameClient.instance runs the client's startup.
 * playerContext is read only once, so it stays null if Awake runs before a game start creates one.
 */
using UnityEngine;
using Quaterex;
using Quaterex.ProjectM.Core;

public class Quaterex_Behaviour : MonoBehaviour
{
    protected GameClient gameClient { get; private set; }
    protected TaskManager taskManager { get; private set; }
    protected ResourceManager resManager { get; private set; }
    protected SceneManager sceneManager { get; private set; }
    protected PlayerContext playerContext { get; private set; }

    void Awake()
    {
        gameClient = GameClient.instance;
        taskManager = TaskManager.instance;
        resManager = ResourceManager.instance;
        sceneManager = SceneManager.instance;
        playerContext = gameClient.playerContext;
    }
}
