/*
 * Moves its object horizontally with the main camera at a fixed ratio while keeping its own local
 * y, and puts every child sprite on the "back" sorting layer.
 */
using UnityEngine;

public class BackgroundMover : MonoBehaviour
{

    public float moveSpeedX;
    public float moveSpeedY;
    public float maxY;
    public float offsetY;
    Transform cameraParent;
    Vector3 originPos;

    void Start()
    {
        cameraParent = Camera.main.transform;
        InitGame.Instance.onGameRestart += () =>
        {
            originPos = cameraParent.position;
        };
        InitGame.Instance.onGameOver += () =>
        {
            originPos = Vector3.one;
        };
        foreach (var v in GetComponentsInChildren<SpriteRenderer>())
        {
            v.sortingLayerID = SortingLayer.NameToID("back");
        }

    }


    void Update()
    {

        // Local x is the camera's x times moveSpeedX; for example, a camera at 10 with a speed of
        // 0.5 gives 5.
        transform.localPosition = new Vector3(cameraParent.position.x * moveSpeedX, transform.localPosition.y);

    }
}
