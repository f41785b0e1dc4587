using UnityEngine;

/// <summary>
/// A slot on the map that holds at most one prop. The prop is not a child of the slot.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public Prop CurrentPlaceProp;

    public void PlaceProp(Prop prop)
    {
        RemoveCurrentProp();
        CurrentPlaceProp = prop;
        if (prop != null)
        {
            prop.transform.position = transform.position;
        }
    }

    public void RemoveCurrentProp()
    {
        if (CurrentPlaceProp != null)
        {
            Destroy(CurrentPlaceProp.gameObject);
        }
        CurrentPlaceProp = null;
    }
}
