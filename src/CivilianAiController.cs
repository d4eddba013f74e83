/*
 * Makes a civilian surrender once the current player comes within distanceToSurrender, playing the
 * surrender sound only the first time.
 */
using UnityEngine;

public class CivilianAiController : MonoBehaviour
{
    public bool isSurrended;
    public float distanceToSurrender = 10f;

    void Update()
    {
        if (!isSurrended && Vector3.Distance(transform.position, PlayerManager.instance.currentPlayer.position) <= distanceToSurrender)
        {
            isSurrended = true;
            SoundManager.Instance.EffectsSounds(SoundManager.Instance.surrender);
        }
    }
}
