/*
 * Shows a buff description panel while the pointer is held on this object. Pressing activates
 * BuffDescribe and fills txt_Buff according to taye, and releasing or moving off hides it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;  //引用UI 命名空间

public class OnButtonPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public int taye;
    public GameObject BuffDescribe;//Buf描述界面
    public Text txt_Buff;
    public void OnPointerDown(PointerEventData eventData)
    {
        describe();//按下
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        closeDescribe();//抬起
    }
    /// <summary>
    /// Exit also closes the panel, so dragging off the object without releasing does not leave it
    /// open.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        closeDescribe();//移出
    }

    public void describe()
    {
        BuffDescribe.SetActive(true);
        // Only taye values 1 to 12 set text; any other value shows the panel with whatever
        // txt_Buff last held.
        switch (taye)
        {
            case 1:
                txt_Buff.text = "buff1的描述";
                break;
            case 2:
                txt_Buff.text = "buff2的描述";
                break;
            case 3:
                txt_Buff.text = "buff3的描述";
                break;
            case 4:
                txt_Buff.text = "buff4的描述";
                break;
            case 5:
                txt_Buff.text = "buff5的描述";
                break;
            case 6:
                txt_Buff.text = "buff6的描述";
                break;
            case 7:
                txt_Buff.text = "buff7的描述";
                break;
            case 8:
                txt_Buff.text = "buff8的描述";
                break;
            case 9:
                txt_Buff.text = "buff9的描述";
                break;
            case 10:
                txt_Buff.text = "buff10的描述";
                break;
            case 11:
                txt_Buff.text = "buff11的描述";
                break;
            case 12:
                txt_Buff.text = "buff12的描述";
                break;
        }

    }
    public void closeDescribe()
    {
        BuffDescribe.SetActive(false);
    }
}
