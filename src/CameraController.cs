/*
 * Places the camera on a followed character each frame, inside the EditMesh borders. It also
 * rescales the current ground so the ground keeps the same size relative to the camera's zoom.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject background;
    public GameObject character;
    public GameObject target;
    public float backgroundScale = 1;
    public float height = 3;
    public float  minFlow=1;
    public float clamp=3;
    public   float offsetUp = 2.5f;
    public float offsetDown = 4.5f;
    /// <summary>
    /// The orthographic size at which the ground keeps its configured scale unchanged.
    /// </summary>
    float defaultSize=5.4f;

    public bool isDebug;
    float fixation;
    public static CameraController Instacne;

    BackGroundEffect groundEffect;


    private void Awake()
    {
        Instacne = this;
    }
    void Start()
    {
        fixation = transform.position.z;
        // When target is set, it replaces character as the object the camera follows.
        if(target!=null)
        {
            character = target;
        }

        groundEffect = GetComponent<BackGroundEffect>();
}

  
    void Update()
    {
        
        moveback();
        // The ground's scale is orthographicSize / 5.4 times its own scale; for example, size 6.8
        // and scale 1 give about 1.26.
        groundEffect.GetCurrentGround().transform.localScale =
    Vector2.one * (Camera.main.orthographicSize / defaultSize) * groundEffect.GetCurrentScale();
    }
    /// <summary>
    /// 移动相机
    /// </summary>
    public void moveback()
    {
        if (character != null)
        {
            if (isDebug==false)
            {
                // The clamp range is pulled in from the EditMesh borders. Horizontally it shrinks
                // by a third of EditMesh.Instance.x on each side; vertically by
                // EditMesh.Instance.y divided by offsetDown at the bottom and by offsetUp at the
                // top. For example, x borders of 0 and 30 with x 12 keep the camera between 4 and
                // 26.
                transform.position =
                    new Vector3(
                            Mathf.Clamp(character.transform.position.x, EditMesh.Instance.borederMin.x+(EditMesh.Instance.x/3), EditMesh.Instance.borderMax.x-(EditMesh.Instance.x/3)),
                            Mathf.Clamp(character.transform.position.y, EditMesh.Instance.borederMin.y+(EditMesh.Instance.y/offsetDown), EditMesh.Instance.borderMax.y-(EditMesh.Instance.y/offsetUp)),

                            transform.position.z
                        );
            }
            else
            {
                // If the character is less than minFlow above the camera, the camera jumps to
                // minFlow below the character; otherwise it eases toward height above the
                // character. With minFlow 1 and the camera at y 5, a character at 5.5 puts the
                // camera at 4.5.
                transform.position =
                    new Vector3(
                        character.transform.position.x,


                             ((character.transform.position.y - transform.position.y) < minFlow) ?

                             character.transform.position.y - minFlow :
                             (Mathf.Lerp(transform.position.y, character.transform.position.y + height, Time.deltaTime * clamp))
                             ,

                            transform.position.z
                        );
            }

        }

    }
}
