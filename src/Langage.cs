/*
 * Concatenates the DataTools.GetLanguage text for each entry in keys, in order and with no
 * separator, into this object's Text component once on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Langage : MonoBehaviour
{
    public string[] keys;

    void Awake()
    {
        string content = string.Empty;
        for (int i = 0; i < keys.Length; i++)
        {
            content = content + DataTools.GetLanguage(keys[i]);
        }

        Text txt = gameObject.GetComponent<Text>();
        if (txt != null)
        {
            txt.text = content;
        }
    }
}
