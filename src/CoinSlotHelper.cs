/*
 * Guides a falling coin into the slot. On the first trigger entry by a coin that is not being
 * lifted, it turns the coin toward targetRotation each frame. It also moves the coin's x and z
 * toward targetPosition in step with how far it has dropped, while physics keeps control of
 * height.
 */
using UnityEngine;
using System.Collections;

public class CoinSlotHelper : MonoBehaviour
{
    public Vector3 targetRotation = new Vector3(0, 0, 90);
    public Vector3 targetPosition = new Vector3(14.21f, 3f, -2.31f);

    bool triggered;

    IEnumerator OnTriggerEnter(Collider coin)
    {
        // The collider must carry CoinControl; triggered is never reset, so this runs once.
        if (triggered == true || coin.GetComponent<CoinControl>().pickingUp == true)
            yield break;

        triggered = true;

        Quaternion fromRotation = coin.transform.rotation;
        Quaternion toRotation = Quaternion.Euler(targetRotation);
        Vector3 startPos = coin.transform.position;

        while (coin.transform.position.y > targetPosition.y)
        {
            // Falling from y=5 toward 3, at y=4 t is 0.5, halfway to the target pose.
            float t = Mathf.InverseLerp(startPos.y, targetPosition.y, coin.transform.position.y);
            coin.transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);

            coin.transform.position = new Vector3(Mathf.Lerp(startPos.x, targetPosition.x, t), coin.transform.position.y, Mathf.Lerp(startPos.z, targetPosition.z, t));

            yield return null;
        }
    }
}
