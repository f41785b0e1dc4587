using UnityEngine;

/// <summary>
/// An item the player places on an obstacle slot.
/// </summary>
public class Prop : MonoBehaviour
{
    public int PropID;
}
