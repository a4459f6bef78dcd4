/*
 * Carries the averaged results of one Romberg exercise: repetitions, anteroposterior and
 * mediolateral excursion, mean speed and mean position. The empty constructor leaves every value
 * at zero.
 */
using UnityEngine;

public class RombergValoration
{
    public float repetitions,
        rombergAnteposterior,
        rombergMediolateral,
        rombergVelmedia;
    public Vector2 rombergPosMedia = new Vector2(0,0);

    public RombergValoration() { }

    public RombergValoration(float reps, float ante, float medio, float vel, Vector2 pos ) {
        repetitions = reps;
        rombergAnteposterior = ante;
        rombergMediolateral = medio;
        rombergVelmedia = vel;
        rombergPosMedia = pos;
    }
}
