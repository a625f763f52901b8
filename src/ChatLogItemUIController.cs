/*
 * Holds one chat line's bound label, whose text SetContent replaces.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;

public class ChatLogItemUIController : MonoBehaviour
{
    [AutoBind]
    public UILabel ChatLogUIItem;

    public void SetContent(string content)
    {
        ChatLogUIItem.text = content;
    }

    internal float GetHight()
    {
        return 0;
    }
}
