/*
 * Moves a marker to the board's centre of pressure each frame, clamped to half the board size on
 * each axis. It does so only while the reported weight exceeds 20; otherwise the marker rests at
 * the origin. The board size is read once in Start, so wbbManager must be assigned by then.
 */
using UnityEngine;

public class WBBViewer : MonoBehaviour
{
    #region Inspector
    [SerializeField]
    public WBBManager wbbManager = null;
    [SerializeField]
    public Transform CoP = null;
    #endregion

    #region Private Fields
    private Vector2 WiiBalanceBoardSize;
    private Vector3 ViewerScale;
    #endregion

    private void Start()
    {
        if (wbbManager != null)
        {
            WiiBalanceBoardSize = wbbManager.getWbbSize();
        }
        ViewerScale = this.transform.localScale;
    }

    private void Update()
    {
        if (wbbManager != null)
        {
            Vector2 position = wbbManager.getCoP();

            float x = position.x;
            float y = position.y;
            float width = WiiBalanceBoardSize.x;
            float height = WiiBalanceBoardSize.y;


            // Example with width 43.3: x = 30 becomes 21.65 and x = -30 becomes -21.65.
            if (x > 0f)
            {
                x = x > width / 2f ? width / 2f : x;
            }
            if (y > 0f)
            {
                y = y > height / 2f ? height / 2f : y;
            }
            if (x < 0f)
            {
                x = x < -(width / 2f) ? -width / 2f : x;
            }
            if (y < 0f)
            {
                y = y < -(height / 2f) ? -height / 2f : y;
            }

            float scale = ViewerScale.x;
            scale = 1;
            // getCoP returns zero unless the board state is 0, so a disconnected board also leaves
            // the marker at the origin.
            if(wbbManager.getWbbWeight() > 20.0f)
                CoP.localPosition = new Vector3(x * scale, y * scale);
            else
                CoP.localPosition = new Vector3(0 * scale, 0 * scale);
        }
    }
}
