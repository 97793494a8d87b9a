/*
 * Lets the player lift a physics coin with the mouse, carry it under the cursor and drop or flick
 * it. A mouse press makes the rigidbody kinematic and runs the Pickup coroutine. It raises the
 * coin to one height, then rises to a second height while rotating and drifting under the cursor.
 * After that, Update pins the coin to the cursor at the second height. Mouse release, right-click
 * or F ends carrying through DropCoin, which cancels the lift and gives the coin back to physics.
 */
using UnityEngine;
using System.Collections;

public class CoinControl : MonoBehaviour
{
    public CursorControl cursor;
    public AudioClip coinSound;
    public AudioClip pickupSound;
    public float pickupSpeed = 3.5f;
    public Vector3 pickupTargetRotation = new Vector3(0, 0, 82);
    public float pickupTargetHeight1 = 3.5f;
    public float pickupTargetHeight2 = 4.2f;

    bool highlighted;
    /// <summary>
    /// True only after Pickup finishes; while set, Update moves the coin to the cursor every frame.
    /// </summary>
    bool manualControl;

    bool m_pickingUp;
    public bool pickingUp { get { return m_pickingUp; } }

    #region Control

    /// <summary>
    /// Any collision swaps the shared AudioSource clip to the coin sound and restarts it.
    /// </summary>
    void OnCollisionEnter()
    {
        GetComponent<AudioSource>().clip = coinSound;
        GetComponent<AudioSource>().Play();
    }

    void OnMouseOver() { cursor.CursorHighlight(true); }
    void OnMouseExit() { cursor.CursorHighlight(false); }
    void OnMouseDown()
    {
        GetComponent<AudioSource>().clip = pickupSound;
        GetComponent<AudioSource>().Play();

        cursor.SetHandClosed(true);

        // Stopping first keeps a repeated press from leaving two lift coroutines moving the
        // transform.
        StopAllCoroutines();
        StartCoroutine(Pickup());
    }

    void OnMouseUp() { DropCoin(); }

    /// <summary>
    /// Restores the non-kinematic rigidbody and wakes it so gravity acts at once, then clears both
    /// flags so Update stops following the cursor.
    /// </summary>
    public void DropCoin()
    {
        cursor.SetHandClosed(false);

        StopAllCoroutines();
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().WakeUp();

        m_pickingUp = false;
        manualControl = false;
    }

    #endregion


    IEnumerator Pickup()
    {
        GetComponent<Rigidbody>().isKinematic = true;

        m_pickingUp = true;

        // Rises at pickupSpeed units per second: from y=0 at 3.5 it reaches 3.5 in about one
        // second; if the coin already starts above this height the loop is skipped.
        while (transform.position.y < pickupTargetHeight1)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + (Time.deltaTime * pickupSpeed), transform.position.z);
            yield return null;
        }

        Quaternion fromRotation = transform.rotation;
        Quaternion toRotation = Quaternion.Euler(pickupTargetRotation);
        Vector3 startPos = transform.position;

        while (transform.position.y < pickupTargetHeight2)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + (Time.deltaTime * pickupSpeed), transform.position.z);
            // Maps height 3.5..4.2 onto 0..1, so at y=3.85 t=0.5 and the coin is halfway through
            // its turn and halfway from its start x,z to the cursor.
            float t = Mathf.InverseLerp(pickupTargetHeight1, pickupTargetHeight2, transform.position.y);
            transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);

            // The cursor is re-read each frame, so the coin homes in on a moving target.
            Vector3 worldCursorPos = cursor.GetWorldPosition(pickupTargetHeight2);
            transform.position = new Vector3(Mathf.Lerp(startPos.x, worldCursorPos.x, t), transform.position.y, Mathf.Lerp(startPos.z, worldCursorPos.z, t));

            yield return null;
        }

        m_pickingUp = false;

        manualControl = true;
    }

    void Update()
    {
        if (manualControl == true)
        {
            transform.position = cursor.GetWorldPosition(pickupTargetHeight2);

            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.F))
            {
                // DropCoin runs first so the torque and the upward force of 250 to 280 act on a
                // non-kinematic body.
                DropCoin();
                GetComponent<AudioSource>().clip = coinSound;
                GetComponent<AudioSource>().Play();

                GetComponent<Rigidbody>().AddTorque(Random.Range(15f, 40f), 0, Random.Range(20f, 40f));
                GetComponent<Rigidbody>().AddForce(0, Random.Range(250f, 280f), 0);
            }
        }
    }

    /// <summary>
    /// Has no effect during the lift itself, only once the coin is being carried.
    /// </summary>
    public void DropCoinIfManualControl()
    {
        if (manualControl == true)
            DropCoin();
    }
}
