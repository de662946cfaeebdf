using UnityEngine;

public class DeadDot : MonoBehaviour
{

    public SceneItemCollider ItemCollider;

    // Use this for initialization
    void Start()
    {
        // Only objects tagged Player react, and they must carry CharacterBase, because its
        // PlayerDead is called directly.
        this.ItemCollider.SetTriggerEnterEvent((obj) =>
        {
            if (obj.CompareTag("Player")) {
                obj.GetComponent<CharacterBase>().PlayerDead();
            }
        });
    }



    // Update is called once per frame
    void Update()
    {

    }
}
