/*
 * Parses a JSON array of button entries from a text asset into ButtonIDInfo objects once in Awake.
 * All returns that same array, so it is null before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DialogButtonTypes : MonoBehaviour
{

    public TextAsset json;
    private ButtonIDInfo[] buttonIdInfo;

    void Awake()
    {

        buttonIdInfo = ((IList)MiniJSON.Json.Deserialize(json.text)).Cast<IDictionary<string, object>>()
            .Select(x => new ButtonIDInfo(x)).ToArray();
    }


    public ButtonIDInfo[] All
    {
        get { return buttonIdInfo; }
    }
}
