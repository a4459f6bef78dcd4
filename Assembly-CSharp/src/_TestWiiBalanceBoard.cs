using UnityEngine;

public class _TestWiiBalanceBoard : MonoBehaviour
{
    [SerializeField]
    public WBBManager wbbManager;
    [SerializeField]
    public Transform CoP;
    [SerializeField]
    public UnityEngine.UI.Text x_value, y_value;
    [SerializeField]

    public UnityEngine.UI.Text x_norm, y_norm;
    private Vector2 WiiBalanceBoardSize;


    /// <summary>
    /// Launch runs before getWbbSize is read. Without a manager the size is zero and Update does
    /// nothing.
    /// </summary>
    public void Start()
    {
        if(wbbManager != null)
        {
            wbbManager.Launch();
        }
        if (wbbManager != null)
            WiiBalanceBoardSize = wbbManager.getWbbSize();
        else
        {
            WiiBalanceBoardSize = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// The reader launched in Start ends with the scene: the manager's object is inactive here,
    /// so its own OnDestroy does not run. The manager may be destroyed first with the scene, and
    /// then compares equal to null, so the reference itself is checked.
    /// </summary>
    public void OnDestroy()
    {
        if ((object)wbbManager != null)
            wbbManager.Destroy();
    }

    public void Update()
    {
        if(wbbManager != null)
        {
           
                Vector2 CoPinRange = wbbManager.getCoP();
                float x = CoPinRange.x;
                float y = CoPinRange.y;

                float x_size = WiiBalanceBoardSize.x;
                float y_size = WiiBalanceBoardSize.y;

                // Limitar el CoP al margen de la placa
                if (x > 0)
                {
                    x = (x > (x_size / 2)) ? x_size / 2 : x;
                }
                if (y > 0)
                {
                    y = (y > (y_size / 2)) ? y_size / 2 : y;
                }
                if (x < 0)
                {
                    x = (x < (-x_size / 2)) ? -x_size / 2 : x;
                }
                if (y < 0)
                {
                    y = (y < (-y_size / 2)) ? -y_size / 2 : y;
                }

                // The marker moves 20 display units per CoP unit.
                float trace_size = 20;
                // Below a reading of 20 from getWbbWeight the board counts as unoccupied. The
                // marker is then centred and the normalised values show zero.
                if (wbbManager.getWbbWeight() > 20)//superamos el limite de peso
                {
                    CoP.localPosition = new Vector3(x * trace_size, y * trace_size);
                    // The normalised CoP is mapped to -1..1 on both axes.
                    Vector2 CoPinRange_norm = wbbManager.getCoPinRange(-1f, 1, -1f, 1);
                    Vector2 CoPinRangeOut = wbbManager.getCoP();
                    x_norm.text = CoPinRange_norm.x.ToString("#.#");
                    y_norm.text = CoPinRange_norm.y.ToString("#.#");
                    x_value.text = CoPinRangeOut.x.ToString("##.#");
                    y_value.text = CoPinRangeOut.y.ToString("##.#");
                }
                else
                {
                    CoP.localPosition = new Vector3(0, 0);
                    y_norm.text = "0.00";
                    x_norm.text = "0.00";
                }
            

        }
        
    }
}
