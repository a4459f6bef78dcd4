using UnityEngine;

/// <summary>
/// Per-direction results of the limits of stability test, one entry per direction k at 45·k
/// degrees. The arrays passed in are kept as they are, not copied.
/// </summary>
public class LoSValoration
{
    public float[] reactionTimeArray = new float[8];
    public float[] maxDistanceArray = new float[8];
    public float[] maxDistancePixelsArray = new float[8];
    public float[] directionTimeArray = new float[8];

    public LoSValoration() { }

    public LoSValoration(float[] reactionTimeArray, float[] maxDistanceArray, float[] maxDistancePixelsArray, float[] directionTimeArray) {
        this.reactionTimeArray = reactionTimeArray;
        this.maxDistanceArray = maxDistanceArray;
        this.maxDistancePixelsArray = maxDistancePixelsArray;
        this.directionTimeArray = directionTimeArray;
    }

}
