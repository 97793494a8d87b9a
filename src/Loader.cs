using System.Collections;
using UnityEngine;

public class Loader : MonoBehaviour
{
    public RectTransform barInnerCover;

    #region Initialisation

    void Start()
    {
        // Only web player builds stream scenes. On other platforms Title is already available, so
        // it loads at once.
        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            StartCoroutine(LoadingProgressBar());
        else
            Application.LoadLevel("Title");
    }

    IEnumerator LoadingProgressBar()
    {
        // Get the starting size of the bar's cover
        Vector2 startSizeDelta = barInnerCover.sizeDelta;

        // Wait until the title scene has streamed in
        while (!Application.CanStreamedLevelBeLoaded("Title"))
        {
            // Get the load progress % and lerp the width of the cover to represent this
            float loadPercent = Application.GetStreamProgressForLevel("Title");
            // The cover shrinks from its starting width to zero as progress goes from 0 to 1,
            // showing more of the bar underneath.
            barInnerCover.sizeDelta = new Vector2(Mathf.Lerp(startSizeDelta.x, 0.0f, loadPercent), barInnerCover.sizeDelta.y);
            yield return null;
        }

        // Switch to the scene
        Application.LoadLevel("Title");
    }

    #endregion
}
