/*
 * Receives balance-board readings as UTF-8 JSON datagrams on a background thread and keeps only
 * the latest one. The constructor starts the thread, which binds the port and loops on a blocking
 * Receive until stopThread is set. The accessors read the last parsed object from the main thread.
 * Before any message arrives they return defaults: state 1, zeros and an empty string.
 */
using UnityEngine;
using System;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine.UI;

public class UdpServer
{
    // Estructura Json con la que se recibirá.
    private class WbbJson
    {
        public int state;
        public float weight;
        public float x;
        public float y;
        public double timestamp;
    }

    public bool stopThread;

    public UdpServer(int _port, int wii_movil)
    {
        // create thread for reading UDP messages
        port = _port;

        // IsBackground lets the process exit even while Receive is still blocked.
        receiveThread = new Thread(new ThreadStart(ReceiveData));
        receiveThread.IsBackground = true;
        receiveThread.Start();
    }

    private void ReceiveData()
    {
        client = new UdpClient(port);
        while (!stopThread)
        {
            try
            {
                // receive bytes
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = client.Receive(ref anyIP);

                // encode UTF8-coded bytes to text format
                string text = Encoding.UTF8.GetString(data);

                // A malformed datagram makes FromJson throw, so the catch logs it and the previous
                // reading is kept. JsonUtility fills only fields named state, weight, x, y and
                // timestamp.
                wbbData = JsonUtility.FromJson<WbbJson>(text);
                
            }
            catch (Exception err)
            {
                Debug.Log(err.ToString());
            }
        }
    }

    // last received UDP message
    private WbbJson wbbData;

    // the thread that executes ReceiveData
    private Thread receiveThread;
    // receiver object
    private UdpClient client;
    private UdpClient clientMovil;
    private int port;


    /// <summary>
    /// Closing the client makes the blocked Receive throw; the loop catches that and then sees
    /// stopThread.
    /// </summary>
    public void OnApplicationQuit()
    {
        stopThread = true;
        try
        {
            client.Close();
        } catch (Exception) { }
        try
        {
            clientMovil.Close();
        } catch (Exception) { }
    }

    public int state()
    {
        if (wbbData == null)
        {
            return 1;
        }
        return wbbData.state;
    }

    public float x()
    {
        if (wbbData == null)
            return 0.0f;
        return wbbData.x;
    }

    public float y()
    {
        if (wbbData == null)
            return 0.0f;
        return wbbData.y;
    }

    public float weight()
    {
        if (wbbData == null)
            return 0.0f;
        return wbbData.weight;
    }
    public double time()
    {
        if (wbbData == null)
            return 0.0f;
        return wbbData.timestamp;
    }
    public string VectorToString()
    {
        if (wbbData == null)
            return "";
        return wbbData.x + ";" + wbbData.y;
    }
}
