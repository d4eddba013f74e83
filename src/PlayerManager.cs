/*
 * Tracks which player form, jet or robot, is current and swaps between the two. Awake publishes
 * the instance. Start subscribes to the robot's death, which fails the level with healthDown.
 * playerState must match the active object, because the swap chooses its direction from
 * playerState alone.
 */
using Invector.CharacterController;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public enum Player
    {
        car,
        robot
    }

    public static PlayerManager instance;
    public Transform currentPlayer;
    public GameObject car;
    public GameObject robot;
    public GameObject minimapPlayer;
    public Player playerState;
    public bool underWater;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        robot.GetComponent<vCharacter>().onDead.AddListener(OnRobotDead);
    }

    void OnRobotDead()
    {
        LocalGameManager.instance.Fail(LevelFailReason.healthDown);
    }

    public void TransformPlayerwithoutVideo()
    {
        // The other form takes the current one's pose and becomes the current player.
        GameObject from = playerState == Player.car ? car : robot;
        GameObject to = playerState == Player.car ? robot : car;
        to.transform.SetPositionAndRotation(from.transform.position, from.transform.rotation);
        from.SetActive(false);
        to.SetActive(true);
        currentPlayer = to.transform;
        // For example, from car: the robot takes the jet's pose, the jet hides, currentPlayer
        // becomes the robot and the state becomes robot.
        playerState = playerState == Player.car ? Player.robot : Player.car;
    }
}
