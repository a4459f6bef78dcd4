/*
 * Holds one sample of balance-board data: four corner sensor readings, total weight, a 2D or 3D
 * position and a timestamp parsed from text. Fields are set independently through the constructors
 * or setters, so any field that is not set keeps its default zero. The two string helpers join the
 * vector components with semicolons.
 */
using UnityEngine;

public class DatoSensor
{
    //Variables Romberg
    public float topLeft;
    public float topRight;
    public float botLeft;
    public float botRight;
    public float weight;
    public Vector2 x_y;
    public Vector3 x_y_z;
    public double dateTime;


    public DatoSensor() { }

    public DatoSensor(Vector2 _x_y)
    {
        x_y = _x_y;
    }

    public DatoSensor(Vector3 _x_y_z)
    {
        x_y_z = _x_y_z;
    }

    public DatoSensor(float _topLeft, float _topRight, float _botLeft, float _botRight)
    {
        this.topLeft = _topLeft;
        this.topRight = _topRight;
        this.botLeft = _botLeft;
        this.botRight = _botRight;
    }

    /// <summary>
    /// Set de los valores de los sensores
    /// </summary>
    /// <param name="_topLeft">Sensor superior izquierdo</param>
    /// <param name="_topRight">Sensor superior derecho</param>
    /// <param name="_botLeft">Sensor inferior izquieo</param>
    /// <param name="_botRight">Sensor inferior derecho</param>
    public void set(float _topLeft, float _topRight, float _botLeft, float _botRight)
    {
        this.topLeft = _topLeft;
        this.topRight = _topRight;
        this.botLeft = _botLeft;
        this.botRight = _botRight;
    }

    public void setVector(Vector2 _x_y)
    {
        this.x_y = _x_y;
    }

    public void setVector3(Vector3 _x_y_z)
    {
        this.x_y_z = _x_y_z;
    }

    public void setHora(string time)
    {
        // double.Parse uses the current culture. It throws FormatException on non-numeric text and
        // ArgumentNullException on null.
        this.dateTime = double.Parse(time);
    }

    public void setWeight(float w)
    {
        this.weight = w;
    }

    public string VectorToString()
    {
        // Gives text such as "1.5;-2". Each float uses its default ToString, so the decimal
        // separator follows the current culture.
        return x_y.x + ";" + x_y.y;
    }
    public string Vector3ToString()
    {
        return x_y_z.x + ";" + x_y_z.y + ";" + x_y_z.z;
    }
}
