/*
 * A character with no behaviour beyond its base class.
 */
using UnityEngine;

public class CharacterStick : CharacterBase
{
    void Start()
    {

    }

    void Update()
    {

    }
}
