/*
 * Fills the nickname and user code labels from master data when the dialog starts, and opens the
 * name edit modal; closing that modal refreshes the nickname.
 */
using UnityEngine;

using System.Collections.Generic;

public class ProfileDialog : UIWindow
{

    // Use this for initialization
    void Start()
    {
        SetUserNickname();
        SetUserCode();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetUserCode()
    {
        string UserCode = masterDataManager.Instance.userDataInfo.UserCode;
        Debug.Log("USERCODE IS " + UserCode);
        // GameObject.Find searches active scene objects by name. If no UserCodeNum object exists,
        // or it has no UILabel, the label is left unchanged.
        GameObject UserCodeObject = GameObject.Find("UserCodeNum");
        if (UserCodeObject != null)
        {
            UILabel usercodeLabel = UserCodeObject.GetComponent<UILabel>();
            if (usercodeLabel != null)
            {
                usercodeLabel.text = UserCode;
            }
        }
    }

    void SetUserNickname()
    {
        string NickName = masterDataManager.Instance.userDataInfo.Name;
        Debug.Log("NICKNAME IS " + NickName);
        GameObject NickNameObject = GameObject.Find("NickName");
        if (NickNameObject != null)
        {
            UILabel nicknameLabel = NickNameObject.GetComponent<UILabel>();
            if (nicknameLabel != null)
            {
                nicknameLabel.text = NickName;
            }
        }
    }

    /// <summary>
    /// The returned dictionary is ignored, and the nickname is reread from master data.
    /// </summary>
    public void UpdateName(Dictionary<string, object> dic)
    {
        SetUserNickname();
    }

    public void GoNameEdit()
    {
        // UpdateName is passed as the close callback, so the shown nickname follows any edit.
        UIManager.ShowModal("PopupNameEdit", null, UpdateName);
        Debug.Log("GO NAME EDIT");
    }

    public void BackButton()
    {
        OnBack();
    }

}
