/*
 * Keeps the most recently awakened instance in a static field, alongside an assigned
 * GraphicRaycaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvansMain : MonoBehaviour {
    public static UICanvansMain Instance;
    public GraphicRaycaster graphicRaycaster;

    void Awake() {
        Instance = this;
    }

    void Start() { }
    private void Update() { }




}
