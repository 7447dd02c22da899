/*
 * Keeps one persistent object that downloads a JSON document from linkId at start and walks it
 * down to the ad ID section for gameName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alledor.MiniJSONlordavio;
public class LoadAPIID : MonoBehaviour
{
    public static LoadAPIID instance;
    string checkStr;
    public string  linkId,gameName;

    void Awake()
    {

        // A later copy destroys its own GameObject, so the first instance is the one that survives
        // scene loads.
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(GetDataInternet());
    }
	
    IEnumerator GetDataInternet()
    {
        WWW w=new WWW(linkId);
        yield return w;
        // On a download error nothing is parsed.
        if (w.error != null)
        {

        }
        else
        {
            checkStr = w.text;
            Debug.Log(w);
            Dictionary<string, object> dict = Json.Deserialize(checkStr) as Dictionary<string, object>;
            // Expects the path gameName, then "admod", then "id"; a missing key throws
            // KeyNotFoundException and a value of another type throws InvalidCastException inside
            // the coroutine.
            Dictionary<string, object> gameData = (Dictionary<string, object>)dict[gameName];
            Dictionary<string, object> admod = (Dictionary<string, object>)gameData["admod"];
            Dictionary<string, object> ids = (Dictionary<string, object>)admod["id"];
        }
    }
}
