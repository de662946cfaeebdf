/*
 * Implements a marker item with no behaviour beyond what SceneItemBase provides, since its Start
 * and Update are empty.
 */
using UnityEngine;

public class StartPointItem : SceneItemBase
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
