/*
 * Lets pointer down, up and click pass through this UI element. Each event is re-sent to every
 * other object the EventSystem finds under the pointer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 脚本名称：穿透脚本
/// 脚本作用：实现UI (Button与Image)的穿透，将点击事件传递到下方物体【把脚本直接挂在Image或Text上】
/// </summary>
public class UI_Penetrate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public System.Action myAction;

    private bool inDrag = false;


    //****************************
    //如果脚本挂载的是Image，要将Raycast Target选中
    //****************************

    //设置一个Image的透明度值 ！
    void SetImageColor(float i)
    {
        GetComponent<Image>().color = new Color(255, 255, 255, i);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
  
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        // RaycastAll gathers every UI hit at the pointer position, sorted nearest first.
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;

        for (int i = 0; i < results.Count; i++)
        {
            // The object that received the original event is skipped so it does not handle it a
            // second time. Every other hit, near or far, gets the event.
            if (current != results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                //RaycastAll后ugui会自己排序，如果你只想响应透下去的最近的一个响应，这里ExecuteEvents.Execute后直接break就行。
            }
        }
    }

}
