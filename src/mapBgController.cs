/*
 * Chooses the battle background sprite on Awake. A sprite named by Saver.Checkpoint wins;
 * otherwise custom2 3 loads 'a' and 4 to 6 load 'ship', and any other value keeps the Image's
 * existing sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class mapBgController : MonoBehaviour
{
	void Awake()
    {
        if (Saver.Checkpoint != null)
        {
            GetComponent<Image>().sprite = Resources.Load("Atlas/BG_combat/" + Saver.Checkpoint, typeof(Sprite)) as Sprite;
        }
        else if (DataTools.custom2 == 3)
        {
            GetComponent<Image>().sprite = Resources.Load("Atlas/BG_combat/a", typeof(Sprite)) as Sprite;
        }
        else if (DataTools.custom2 == 4 || DataTools.custom2 == 5 || DataTools.custom2 == 6)
        {
            GetComponent<Image>().sprite = Resources.Load("Atlas/BG_combat/ship", typeof(Sprite)) as Sprite;
        }
    }
}
