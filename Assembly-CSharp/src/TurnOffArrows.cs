/*
 * Hides the assigned parent object when called and does nothing if none is assigned.
 */
using UnityEngine;

public class TurnOffArrows : MonoBehaviour
{
    public GameObject parent;
    public void TurnOff()
    {
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }
}
