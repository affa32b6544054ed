/*
 * Registers the panels in UIList under their GameObject names and opens or closes them by that
 * name. Opening activates the object, calls Init on the first open only, then calls Open. Closing
 * deactivates the object, then calls Close.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoSingleton<UIManager>
{
    public List<UIBase> UIList;

    private Dictionary<string, UIBase> _uis = new Dictionary<string, UIBase>();  //存储已有的UI
    private List<string> _openedList = new List<string>();  //存储已经Open的UI

    public override void Init()
    {
        base.Init();

        for (int i = 0; i < UIList.Count; i++)
        {
            // Two panels with the same GameObject name make Dictionary.Add throw, which stops
            // registration.
            _uis.Add(UIList[i].gameObject.name, UIList[i]);
        }
    }

    public void Open(string uiname)
    {
        if (_uis.ContainsKey(uiname))
        {
            UIBase ui = _uis[uiname];
            ui.gameObject.SetActive(true);
            // _openedList is never cleared, so Init runs at most once per panel even after Close.
            if (!_openedList.Contains(uiname))
            {
                ui.Init();
                _openedList.Add(uiname);
            }

            ui.Open();
        }
        else
        {
            // An unknown name only logs an error; nothing throws.
            Debug.LogError("Can\'t find ui with name:" + uiname);
        }
    }

    public void Close(string uiname)
    {
        if (_uis.ContainsKey(uiname))
        {
            UIBase ui = _uis[uiname];
            ui.gameObject.SetActive(false);
            ui.Close();
        }
        else
        {
            Debug.LogError("Can\'t find ui with name:" + uiname);
        }
    }
}
