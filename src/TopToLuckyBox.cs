/*
 * Fetches lucky box info from the server when pressed and instantiates prefabs with it. buttonAct
 * shows a wait message and sends the request. DataReceive closes the message and, only for
 * non-null data, stores the data as arg.
 */
using UnityEngine;
using Baccarat;

public class TopToLuckyBox : DCTapToAction 
{
    public GameObject prefabObj;

    public string prefabName;
    object arg;
    public bool isNGUI = true;

    public override void buttonAct()
    {
        GameObjectProvider.Instance.StartupObject("waitMessage",null);

        ServerControl.Instance.GetLuckyBoxItem(DataReceive);
    }

    void DataReceive(Baccarat.MessageSet.Res_LuckyBoxInfo data)
    {
        GameObjectProvider.Instance.QuitObject("waitMessage");
        
        if(data != null)
        {
            arg = data;
            OpenPrefabs();
        }
    }

    /// <summary>
    /// Instantiates both by object and by name, choosing the NGUI method or the plain one by
    /// isNGUI.
    /// </summary>
    void OpenPrefabs()
    {
        if(isNGUI)
        {
            GameObjectProvider.Instance.InstancePrefabNGUI(prefabObj, arg);
            GameObjectProvider.Instance.InstancePrefabNGUI(prefabName, arg);
        }
        else
        {
            GameObjectProvider.Instance.InstancePrefab(prefabObj, arg);
            GameObjectProvider.Instance.InstancePrefab(prefabName, arg);
        }
    }
}
