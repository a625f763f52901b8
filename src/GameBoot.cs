using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;

/// <summary>
/// The boot scene's one script: starts the client and its login screen.
/// </summary>
public class GameBoot : MonoBehaviour
{
    void Start()
    {
        GameClient client = GameClient.instance;
        UITaskManager.Instance.StartUITask<LoginTask>(typeof(LoginTask).Name, null);
    }
}
