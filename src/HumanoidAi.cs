/*
 * An HEnemy with an extra pointer object added.
 */
using UnityEngine;

public class HumanoidAi : HEnemy
{
    public GameObject pointer;
}
