/*
 * Holds the health value that JetController inherits and updates.
 */
using UnityEngine;

public class PlayerCarHealth : MonoBehaviour
{
    public float currentHealth;
}
