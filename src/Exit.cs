/*
 * Quits the application when a pointer presses down on this UI object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Exit : MonoBehaviour, IPointerDownHandler
{
    public Button btn;

    public void OnPointerDown(PointerEventData eventData)
    {
        Application.Quit();
    }
}
