/*
 * Draws a UI hand image at the mouse position instead of the system cursor while the mouse is
 * inside the coin camera's view. Outside that view it shows the system cursor and drops a carried
 * coin. It also gives CoinControl its highlight, open or closed hand and screen-to-world helpers.
 */
using UnityEngine;

public class CursorControl : MonoBehaviour
{
    public Camera coinCamera;
    public CoinControl coin;
    public Sprite openHand;
    public Sprite closedHand;
    public Color highlightColor = new Color(0, 1, 1, 0.6f);
    public Color defaultColor = Color.gray;

    #region Initialisation

    void Start()
    {
        GetComponent<UnityEngine.UI.Image>().color = defaultColor;
    }

    #endregion

    #region Cursor Control

    void Update()
    {
        Vector3 mousePos = Input.mousePosition;
        // Raw pixel coordinates are used directly as the anchored position.
        GetComponent<RectTransform>().anchoredPosition = mousePos;

        // Viewport coordinates run 0..1 across the camera's area, so this tests whether the mouse
        // is over that camera.
        Rect cameraRect = new Rect(0, 0, 1, 1);
        if (cameraRect.Contains(coinCamera.ScreenToViewportPoint(mousePos)))
        {
            GetComponent<UnityEngine.UI.Image>().enabled = true;
            ShowHardwareCursor(false);
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().enabled = false;
            ShowHardwareCursor(true);
            // Runs every frame outside the view, but only acts while the coin is carried.
            coin.DropCoinIfManualControl();
        }
    }

    #endregion

    #region Public Functions

    public void ShowHardwareCursor(bool cursorActive)
    {
        Cursor.visible = cursorActive;
    }

    public void CursorHighlight(bool highlightActive)
    {
        GetComponent<UnityEngine.UI.Image>().color = highlightActive ? highlightColor : defaultColor;
    }

    public void SetHandClosed(bool handClosed)
    {
        GetComponent<UnityEngine.UI.Image>().sprite = handClosed ? closedHand : openHand;
    }

    public Vector3 GetWorldPosition(float targetHeight)
    {
        Vector3 cursorPos = Input.mousePosition;

        // The depth passed is the camera's height above targetHeight: with the camera at y=10 and
        // height 4.2 it is 5.8, which lands on the plane y=targetHeight when the camera looks
        // straight down.
        Vector3 worldPosAtHeight = coinCamera.ScreenToWorldPoint(
            new Vector3(cursorPos.x, cursorPos.y, coinCamera.transform.position.y - targetHeight)
            );
        
        return worldPosAtHeight;
    }

    #endregion
}
