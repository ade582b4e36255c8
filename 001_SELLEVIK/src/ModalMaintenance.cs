/*
 * Maintenance notice window that fills its message and title labels from the Message and Title
 * keys of the init data, with a button that opens a fixed external page.
 */
using System;
using System.Collections.Generic;

public class ModalMaintenance : UIWindow
{
    [UnityEngine.SerializeField]
    private UILabel message;
    [UnityEngine.SerializeField]
    private UILabel title;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        if(data.ContainsKey("Message")) {
            message.text = (string)data["Message"];            
        }
        if(data.ContainsKey("Title")) {
            title.text = (string)data["Title"];            
        }
    }
    public void OnTwitter() {
        // Opens the page in the system browser.
        UnityEngine.Application.OpenURL("https://twitter.com/example_game_account");
    }
}
