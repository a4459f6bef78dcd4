using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

/// <summary>
/// Board size in cm. CoP values are mapped and clamped to within ±width/2 and ±height/2.
/// </summary>
public static class WBBCharacteristics
{
    /// <summary>
    /// Distancia entre los centros de la primera casilla izquierda y la derecha (en cm).
    /// </summary>
    public static float width = 43.3f;

    /// <summary>
    /// Distancia entre los centros de la primera casilla superior y la inferior (en cm).
    /// </summary>
	public static float height = 23.8f;

}

/// <summary>
/// Singleton that starts the external board reader process and the UDP listener receiving its
/// samples. It survives scene loads.
/// </summary>
public class WBBManager : MonoBehaviour
{
    #region Fields
    [Header("Configuration")]
    [SerializeField]
    private bool debug = false;
    [SerializeField]
    private int listeningPort = 8051;
    [SerializeField]
    private string executableName = "WiiBalanceScale";
    [SerializeField]
    private string exeArguments = "8050 localhost 8051";

    #endregion
    #region InterfaceHealthCare
    /// <summary>
    /// UDP
    /// </summary>
    public UdpServer udpWiiBalance;
    private Process p;
    public static WBBManager wbbManager;

    #endregion

    #region Public Methods
    void Awake()
    {
        // Only the first instance launches the reader. Copies from reloaded scenes are destroyed
        // before they can start a second process.
        if(wbbManager == null)
        {
            Launch();
            wbbManager = this;
            DontDestroyOnLoad(this.gameObject);
        }else if (wbbManager != this)
        {
            Destroy(this.gameObject);
        }
    }

    void OnApplicationQuit()
    {
        try
        {
            if (p != null && !p.HasExited)
            {
                p.Kill();
                p.WaitForExit();
            }
            udpWiiBalance.OnApplicationQuit();
           
        }
        catch (Exception) { }
    }
    /// <summary>
    /// OnDisable, OnDestroy and OnApplicationQuit all stop the reader, since any of them may be the
    /// first to run when the object goes away.
    /// </summary>
    void OnDisable()
    {
        try
        {
            if (p != null && !p.HasExited)
            {
                p.Kill();
                p.WaitForExit();
            }
            udpWiiBalance.OnApplicationQuit();
        }
        catch (Exception) { }
    }

    void OnDestroy()
    {
        try
        {
            if (p != null && !p.HasExited)
            {
                p.Kill();
                p.WaitForExit();
            }
            udpWiiBalance.OnApplicationQuit();
        }
        catch(Exception) { }
    }

    public void Destroy()
    {
        try
        {
            if (p != null && !p.HasExited)
            {
                p.Kill();
                p.WaitForExit();
            }
            udpWiiBalance.OnApplicationQuit();
        }
        catch (Exception e) {
            Console.WriteLine("Hello\nWorld");
            UnityEngine.Debug.Log("WBB Crash: " + e);
        }
    }

    public void Launch()
    {
        p = new Process();
        openWii();
        udpWiiBalance = new UdpServer(listeningPort, 0);
    }

    public Vector2 getWbbSize()
    {
        return new Vector2(WBBCharacteristics.width, WBBCharacteristics.height);
    }


	/// <summary>
	/// Gets the wbb center of pressure in cm.
	/// </summary>
	/// <returns>The wbb center of pressure in cm.</returns>
	public Vector2 getCoP()
	{
        // State 0 marks a working board. In any other state the CoP is reported as the origin.
        if (udpWiiBalance != null && udpWiiBalance.state() == 0)
            return new Vector2(udpWiiBalance.x(), udpWiiBalance.y());
		return new Vector2(0.0f, 0.0f);
	}

    public double getTime()
    {
        if (udpWiiBalance != null && udpWiiBalance.state() == 0)
            return udpWiiBalance.time();
        // Returns -1 when no live board is reported.
        return -1;
    }

	/// <summary>
	/// Gets the wbb center pressure referenced to a certain range, being the C0P between 2 extremes that vary between the minimum and maximum value allowed.
	/// </summary>
	/// <returns>The center pressure in the specified referential.</returns>
	/// <param name="x_min">X minimum.</param>
	/// <param name="x_max">X max.</param>
	/// <param name="y_min">Y minimum.</param>
	/// <param name="y_max">Y max.</param>
	public Vector2 getCoPinRange( float x_min, float x_max, float y_min, float y_max )
	{
        if (udpWiiBalance != null && udpWiiBalance.state() == 0)
        {
            // Wii Balance Board Coordinates range (-width/2, width/2), (-height/2, height/2)
            float x = (x_max - x_min) * ((udpWiiBalance.x() - (-WBBCharacteristics.width / 2) ) / (WBBCharacteristics.width / 2 - (-WBBCharacteristics.width / 2))) + x_min;
            float y = (y_max - y_min) * ((udpWiiBalance.y() - (-WBBCharacteristics.height / 2)) / (WBBCharacteristics.height / 2 - (-WBBCharacteristics.height / 2))) + y_min;
            
            if (x > x_max)
            {
                x = x_max;
            }
            if (x < x_min)
            {
                x = x_min;
            }
            if (y > y_max)
            {
                y = y_max;
            }
            if (y < y_min)
            {
                y = y_min;
            }
            return new Vector2(x, y);
        }
        return new Vector2(0.0f, 0.0f);
	}


	/// <summary>
	/// Gets the state of the Wii from the socket.
	/// </summary>
	/// <returns>The wii state.</returns>
	public int getWiiState()
	{
        if (udpWiiBalance != null)
            return udpWiiBalance.state();
        return 1;
	}

	/// <summary>
	/// Gets the total sum of the weight acting on the sensors in kg.
	/// </summary>
	/// <returns>The wbb weight.</returns>
	public float getWbbWeight()
	{
        // The weight is returned whatever the state, so it may come from the last sample received
        // before the board went offline.
        if (udpWiiBalance != null)
            return udpWiiBalance.weight();
        return 0.0f;
	}

    public void openWii()
    {
        // The executable is looked up under StreamingAssets, so it must ship in that folder in
        // builds.
        p.StartInfo.FileName = Path.Combine(Application.streamingAssetsPath, "WiiBalanceREAMP_Console/" + executableName + ".exe");
        p.StartInfo.Arguments = exeArguments;
        if (!debug)
        {
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden; // Oculta la ventana del programa WiiBalance
        }
        // Start throws if the file is missing. Awake then stops before it registers this instance.
        p.Start();    
    }

    public void closeWii()
    {
        UnityEngine.Debug.Log(p);
        if(p != null && !p.HasExited)
        {
            p.Kill();
            p.WaitForExit();
        }
    }

    public void ResetWii()
    {
        closeWii();
        // Espera a que se descoenecte completamente
        do { } while (IsWbbOnline());
        openWii();
    }

    public bool IsWbbOnline()
    {
        // The last sample stays stored after the reader exits, so the process check is needed to
        // report the board offline.
        if (p.HasExited || getWiiState() != 0 )
        {
            return false;
        } else
        {
            return true;
        }
    }

	#endregion
}
