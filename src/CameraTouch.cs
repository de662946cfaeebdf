/*
 * Handles touch input for the edit camera: one finger drags the view within the level borders, and
 * two fingers pinch to change the orthographic size between min and max. The raw drag moves a
 * separate cameraWatch transform, and this object's position is a clamped copy of it; the watch is
 * snapped back to the clamped position whenever the finger is not moving. The isDouble flag means
 * the next pinch must record new starting finger positions and a new starting size; every branch
 * other than an active pinch sets it back to true. While the game is in the Gaming state, the size
 * is forced to min every frame.
 */
using UnityEngine;

public class CameraTouch : MonoBehaviour
{
    /// <summary>
    /// 是否放大手势
    /// </summary>
    /// <param name="oP1"></param>
    /// <param name="oP2"></param>
    /// <param name="nP1"></param>
    /// <param name="nP2"></param>
    /// <returns></returns>
    private bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        // leng1 and leng2 are the old and new distances between the two points; equal distances
        // count as not enlarging.
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            // 放大手势  
            return true;
        }
        else
        {
            // 缩小手势  
            return false;
        }
    }
    public float max = 6.8f;
    public float min = 4.6f;
    public Transform cameraWatch;
    bool isDouble = true;
    int isforward;
    Vector2 oposition1;
    Vector2 oposition2;


    public Transform meshroot;
    float defaultSize;
    float osize;


    void Start()
    {
        //开启多点触摸
        Input.multiTouchEnabled = true;
        // screenSize is read once here and is used to scale pinch distances to the screen.
        defaultSize = Camera.main.orthographicSize;
        screenSize = new Vector2(Screen.width, Screen.height);
    }

    Vector2 screenSize;



    Vector2 m_screenPos;
    Vector3 startPos;
    Vector3 targetPos;
    void Update()
    {
        if (InitGame.status == GameStatus.Gaming)
        {
            Camera.main.orthographicSize = min;
        }
        // Touches are handled only when InputController.clickCount is 0 or
        // UIEditMainWindow.moveModeCount is odd.
        if (Input.touchCount > 0 && (InputController.Instance.clickCount == 0 || !(UIEditMainWindow.moveModeCount%2==0)) )
        {
             if (Input.touchCount == 1 )
            {
                // Dragging is allowed when SceneEditController.status is 0, or in the Edit state
                // while moveModeCount is odd.
                if (SceneEditController.status == 0 || ((UIEditMainWindow.moveModeCount % 2 == 1) && InitGame.status == GameStatus.Edit))
                {
                    isDouble = true;

                    Touch touch = Input.touches[0];

                 
                    if (touch.phase == TouchPhase.Began)
                    {
                        
                        m_screenPos = Input.touches[0].position;
                       
                    }
                    if (touch.phase == TouchPhase.Moved)
                    {

                        // Moves the watch opposite to the finger's delta, scaled by deltaTime, so
                        // the scene follows the finger.
                        cameraWatch.Translate(-new Vector3(Input.touches[0].deltaPosition.x * Time.deltaTime,
                    Input.touches[0].deltaPosition.y * Time.deltaTime, 0)); 
                        // The clamp insets here are EditMesh.Instance.x / 3.1 and y / 4.2,
                        // slightly different from CameraController's divisors.
                        transform.position = new Vector3(Mathf.Clamp(cameraWatch.position.x, EditMesh.Instance.borederMin.x + (EditMesh.Instance.x / 3.1f), EditMesh.Instance.borderMax.x - (EditMesh.Instance.x / 3.1f)),
                                                   Mathf.Clamp(cameraWatch.position.y, EditMesh.Instance.borederMin.y + (EditMesh.Instance.y / 4.2f), EditMesh.Instance.borderMax.y - (EditMesh.Instance.y / 4.2f)),

                                                   transform.position.z
                                               );

                    }
                    else
                    {
                        // On any other phase the watch is pulled back onto the clamped position,
                        // so dragging past a border does not build up.
                        cameraWatch.transform.position = transform.position;
                    }



                }
                else
                {
                    isDouble = true;
                }
            }
            else if (Input.touchCount > 1 && InitGame.status == GameStatus.Edit)
            {


                Vector2 nposition1 = new Vector2();
                Vector2 nposition2 = new Vector2();

                for (int i = 0; i < 2; i++)
                {
                    Touch touch = Input.touches[i];


                    if (touch.phase == TouchPhase.Ended)
                        break;
                    if (touch.phase == TouchPhase.Moved)
                    {

                        if (i > 0)
                        {

                            // On the first frame the second touch moves, the starting positions
                            // and the current size are recorded as the pinch baseline.
                            if (isDouble)
                            {
                                oposition1 = Input.touches[0].position;
                                oposition2 = Input.touches[1].position;
                                osize = Camera.main.orthographicSize;

                                isDouble = false;
                            }


                            nposition1 = Input.touches[0].position;
                            nposition2 = Input.touches[1].position;


                        }



                    }
                }


                float backDistance = Vector2.Distance(nposition1, nposition2);
                float distance = Vector2.Distance(oposition1, oposition2);


                // Whichever axis the fingers are farther apart on decides whether the change is
                // measured against the screen's width or its height; if both separations are
                // equal, neither branch runs.
                Vector2 dis = new Vector3(Mathf.Abs(nposition1.x - nposition2.x), Mathf.Abs(nposition1.y - nposition2.y));

                float m_size = min;

                if (dis.x > dis.y)
                {
                    // Size = (1 - (new distance - old distance) / screen width) * starting size.
                    // For example, a width of 1920, distances of 400 then 592 and a size of 6 give
                    // (1 - 0.1) * 6 = 5.4. Spreading the fingers makes the size smaller, which
                    // zooms in.
                    m_size = (1 - (backDistance / screenSize.x - distance / screenSize.x)) * osize;
                    // A result outside the open range (min, max) is ignored rather than clamped,
                    // so the size stays at its last accepted value.
                    if (m_size > min && m_size < max)
                    {
                        
                        
                        Camera.main.orthographicSize = m_size;
                    }
                }

                if (dis.y > dis.x)
                {
                    m_size = (1 - (backDistance / screenSize.y - distance / screenSize.y)) * osize;
                    if (m_size > min && m_size < max)
                    {
                     
                        
                        

                        Camera.main.orthographicSize = m_size;
                    }

                }
            }
            else
            {
                isDouble = true;
            }



        }
        else
        {

            isDouble = true;


        }
    }
}
