/*
 * Holds plain settings shared by mission scenes; BaseEnemiesScene and TruckScene derive from it.
 */
using UnityEngine;

public class CustomSceneMangement : MonoBehaviour
{
    public string heading;
    public bool cave;
    public string sceneNameForAnalytics;
    public bool canTransform;
    public PlayerState stat;
    public bool hasSpawnPosition;
    public bool underWaterMission;
}
