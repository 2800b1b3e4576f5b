/*
 * Holds four stat levels for the player or a monster, written by other scripts.
 */
using UnityEngine;

public class Characteristics : MonoBehaviour
{
    public int Strength;
    public int Speed;
    public int Health;
    public int Attacks;
}
