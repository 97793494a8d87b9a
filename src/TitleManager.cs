/*
 * Drives the title screen. On web player builds it streams MainGame, shows its progress and holds
 * off starting until it is fully loaded. The Fire button or the coin slot calls StartGame, which
 * waits for that flag, then sets it false. StartGame then plays the title sound, hides the text
 * and eases the 3D title to its end pose while fading this object's audio, and finally loads
 * MainGame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
    public Text insertCoinText;
    public Transform title3D;
    public Vector3 titleEndPos = new Vector3(-1.2f, 1.5f, -10.2f);
    public Vector3 titleEndRotation = new Vector3(-0.6f, 175, -19.8f);
    public float startTimeLength = 5f;
    
    bool canStartGame = true;

    #region Initialisation

    IEnumerator Start()
    {
        // Speeds up all deltaTime motion, so the default 5 second title move takes about 3.3 real
        // seconds.
        Time.timeScale = 1.5f;

        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            float progress = 0;
            // On other platforms the flag keeps its initial true and starting is never blocked.
            canStartGame = false;

            while (progress < 1)
            {
                progress = Application.GetStreamProgressForLevel("MainGame");
                // At 0.5 this shows "50 percent loaded"; the "##" format prints nothing for zero.
                insertCoinText.text = (progress * 100f).ToString("##") + " percent loaded";
                yield return null;
            }

            insertCoinText.text = "Insert Coin";
            canStartGame = true;
        }

    }

    #endregion

    #region Title Logic

    void Update()
    {
        if (Input.GetButtonDown("Fire"))
            StartCoroutine(StartGame());
    }

    public IEnumerator StartGame()
    {
        while (canStartGame == false)
            yield return null;
        // A second press or a coin while the title flies away waits here until the level loads.
        canStartGame = false;

        title3D.GetComponent<AudioSource>().Play();

        insertCoinText.enabled = false;

        Vector3 startPos = title3D.position;
        Quaternion startRotation = title3D.rotation;
        Quaternion endRotation = Quaternion.Euler(titleEndRotation);
        float t = 0;
        // Each frame t advances by deltaTime divided by startTimeLength.
        float timeRatio = 1 / startTimeLength;
        while (t < 1)
        {
            t += Time.deltaTime * timeRatio;
            // An ease-in curve: at t=0.5 it gives 1-cos(π/4) ≈ 0.29, so the motion starts slowly
            // and speeds up, and Lerp clamps any overshoot of t to 1.
            float easeIn = Mathf.Lerp(0, 1, 1 - Mathf.Cos(t * Mathf.PI * 0.5f));
            title3D.position = Vector3.Lerp(startPos, titleEndPos, easeIn);
            title3D.rotation = Quaternion.Slerp(startRotation, endRotation, easeIn);
            // Volume reaches zero once t passes about 0.67, since t*1.5 reaches 1 there and Lerp
            // clamps.
            GetComponent<AudioSource>().volume = Mathf.Lerp(1f, 0, t * 1.5f);
            yield return null;
        }

        Application.LoadLevel("MainGame");
    }

    #endregion
}
