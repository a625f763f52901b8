using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A small dialog made of named parts: ShowDlg shows the child named after the dialog, sets the
/// given labels under it and reports a tap on any of the given buttons by the button's name.
/// </summary>
public class SimpleFunctionalDlgUIController : UIControllerBase
{
    public event Action<string> EventOnButtonClick;

    private Transform _dlgRoot;

    public void ShowDlg(string dlgName, IEnumerable<string> buttonNames, Dictionary<string, string> labels)
    {
        if (_dlgRoot != null)
        {
            _dlgRoot.gameObject.SetActive(false);
        }
        _dlgRoot = transform.Find(dlgName);
        _dlgRoot.gameObject.SetActive(true);
        if (labels != null)
        {
            foreach (KeyValuePair<string, string> label in labels)
            {
                _dlgRoot.Find(label.Key).GetComponent<UILabel>().text = label.Value;
            }
        }
        foreach (string buttonName in buttonNames)
        {
            string name = buttonName;
            GameObject button = _dlgRoot.Find(name).gameObject;
            button.GetComponent<UIButton>();
            UIEventListener.Get(button).onClick = go =>
            {
                if (EventOnButtonClick != null)
                {
                    EventOnButtonClick(name);
                }
            };
        }
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnButtonClick = null;
    }
}
