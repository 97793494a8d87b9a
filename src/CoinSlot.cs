/*
 * On any trigger entry, plays the slot sound, waits 0.75 seconds, then runs
 * TitleManager.StartGame.
 */
using UnityEngine;
using System.Collections;

public class CoinSlot : MonoBehaviour
{
    public TitleManager titleManager;

    IEnumerator OnTriggerEnter()
    {
        GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(0.75f);

        StartCoroutine(titleManager.StartGame());
    }
}
