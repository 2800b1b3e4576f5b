/*
 * Only holds a sprite array assigned in the Inspector.
 */
using UnityEngine;

public class number : MonoBehaviour
{
    public Sprite[] spr;
}
