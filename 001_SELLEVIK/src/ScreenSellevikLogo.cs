/*
 * Runs the first logo screen. It loads client data and sound settings, counts start-ups while the
 * stored start-up state is below 3, and wipes the local save directory once that count passes 3.
 * It then animates the logo and changes to ScreenAllalioLogo.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ScreenSellevikLogo : UIScreen
{
    [SerializeField]
    private GameObject goLogo;

    //-------------------------------------------------------------------
    // public methods
    //-------------------------------------------------------------------
    public override void OnBack()
    {
        //ロゴではバック無効
    }

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        //セーブデータの初期化
        ClientDataMgr.LoadAll();
        GameSoundManager.Instance.updateBGMSetting();
        GameSoundManager.Instance.updateSESetting();

        int deviceState = ClientDataMgr.GetClientData( ClientDataMgr.DATA_ID.START_UP_STATE, 0 );

        int startCount = 0;
        // A stored state below 3 counts this launch, and the state is then set to 1 and saved.
        // With a stored count of 4, startCount is 4 and the saved count becomes 5, so the wipe
        // below runs.
        if( deviceState < 3 )
        {
            startCount = ClientDataMgr.GetClientData( ClientDataMgr.DATA_ID.START_UP_STATE_COUNT, 0 );
            ClientDataMgr.SetClientData( ClientDataMgr.DATA_ID.START_UP_STATE_COUNT, startCount + 1 );
        }

        if( startCount > 3 )
        {
            VersionDataMgr.ResetAll();

            // The local database connection is closed before its directory is deleted, and version
            // data is rebuilt afterwards.
            NpLocalDbController.closeConnection();

            string dirPath = AssetManager.SavPath() + "/" + AssetManager.GetSaveDirectoryName();

            Directory.Delete(dirPath, true);

            VersionDataMgr.InitTable();
            VersionDataMgr.LoadAll();
        }

        ClientDataMgr.SetClientData( ClientDataMgr.DATA_ID.START_UP_STATE, 1);
        ClientDataMgr.SaveAll();

        // Alpha animation on goLogo whose completion chains to OnLogoEnd, and from there to the
        // screen change.
        Util.ToAlpha(goLogo, 0.0f, 1.0f, 0.9f, 0.5f, false, () =>
        {
            OnLogoEnd();
        });
    }
    
    private void OnLogoEnd()
    {
        Util.ToAlpha(goLogo, 1.0f, 0.0f, 0.9f, 1.4f, false, () =>
        {
            OnCautionComplete();
        });
    }

    private void OnCautionComplete()
    {
        UIManager.ChangeScreen("ScreenAllalioLogo", null, string.Empty, false);
    }

}
