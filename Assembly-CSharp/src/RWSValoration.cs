/*
 * Wraps the per-direction RWS control values; the constructor keeps the passed array, not a copy.
 */
using UnityEngine;

public class RWSValoration
{
    public float[] directionControlArray = new float[6];

    public RWSValoration() { }

    public RWSValoration(float[] directionControlArray) {
        this.directionControlArray = directionControlArray;
    }

}
