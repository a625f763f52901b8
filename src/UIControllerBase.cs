using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the screen controllers: actions put off to the next frame's Update.
/// </summary>
public class UIControllerBase : MonoBehaviour
{
    private readonly List<KeyValuePair<int, Action>> _nextUpdateActions = new List<KeyValuePair<int, Action>>();

    /// <summary>
    /// Drops the controller's handlers and pending actions.
    /// </summary>
    public virtual void ClearContext()
    {
        _nextUpdateActions.Clear();
    }

    protected virtual void Update()
    {
        foreach (KeyValuePair<int, Action> pair in _nextUpdateActions.ToArray())
        {
            if (pair.Key < Time.frameCount && _nextUpdateActions.Remove(pair))
            {
                pair.Value();
            }
        }
    }

    /// <summary>
    /// Runs the action in the Update of a later frame than this one.
    /// </summary>
    protected void ExcuteNextUpdate(Action action)
    {
        _nextUpdateActions.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }
}
