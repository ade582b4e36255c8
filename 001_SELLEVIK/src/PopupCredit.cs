/*
 * Shows the credits popup; it adds nothing to the base UIWindow setup.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public class PopupCredit : UIWindow
{
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize( data,  cb );
    }
}
