/*
 * Registers itself with InputController, if one exists, on Start. CheckGuiRaycastObjects raycasts
 * this object's GraphicRaycaster at the mouse position and adds the number of UI hits to
 * InputController.clickCount. The pointer handlers are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIParry : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    private void Awake()
    {

    }

    public void CheckGuiRaycastObjects()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        // Needs a GraphicRaycaster on the same GameObject. Hits are added to clickCount and never
        // reset here, so the count builds up across calls.
        GetComponent<GraphicRaycaster>().Raycast(eventData, list);
        InputController.Instance.clickCount+= list.Count;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }

    // Use this for initialization
    void Start()
    {
        if (InputController.Instance != null)
        {
            InputController.Instance.parrys.Add(this);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
