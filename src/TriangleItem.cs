/*
 * A scene item type that adds no behaviour of its own.
 */
using UnityEngine;

public class TriangleItem : SceneItemBase
{
    private void Start()
    {
        
    }

    private void Update()
    {
     
    }

}
