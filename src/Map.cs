using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level: spawn points, camera anchors, obstacle slots and the hazards ResetMap re-arms.
/// </summary>
public class Map : MonoBehaviour
{
    public int MapID;
    public Transform VehicleSpawn;
    public Transform NonVehicleSpawn;
    public Transform OverviewAnchor;
    public Transform CinematicView;
    public Bounds llInspectView;
    public Obstacle[] Obstacles;
    public FollowPlayer followPlayer;

    List<GameObject> hazards = new List<GameObject>();
    List<Vector3> homes = new List<Vector3>();

    void Awake()
    {
        Collect(transform);
        HideObstacles();
    }

    void Collect(Transform t)
    {
        if (t.GetComponent<Bomb>() != null || t.GetComponent<ArrowLauncher>() != null || t.GetComponent<ArrowRain>() != null)
        {
            hazards.Add(t.gameObject);
            homes.Add(t.localPosition);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i));
        }
    }

    /// <summary>
    /// Puts the hazards back where they spawned and re-enables them, which re-arms them in their
    /// OnEnable. Props on the obstacles are not children, so they are put back on their slot.
    /// </summary>
    public void ResetMap()
    {
        for (int i = 0; i < hazards.Count; i++)
        {
            Rearm(hazards[i], homes[i]);
        }
        foreach (Obstacle ob in Obstacles)
        {
            if (ob.CurrentPlaceProp != null)
            {
                Rearm(ob.CurrentPlaceProp.gameObject, ob.transform.position);
            }
        }
    }

    void Rearm(GameObject go, Vector3 home)
    {
        go.transform.localPosition = home;
        Rigidbody body = go.GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
        }
        // An object that was left inactive stays so.
        if (go.activeSelf)
        {
            go.SetActive(false);
            go.SetActive(true);
        }
    }

    public void ShowObstacles()
    {
        SetObstacles(true);
    }

    public void HideObstacles()
    {
        SetObstacles(false);
    }

    // Props are not children of the map, so they go with it here.
    void OnDestroy()
    {
        foreach (Obstacle ob in Obstacles)
        {
            ob.RemoveCurrentProp();
        }
    }

    void SetObstacles(bool show)
    {
        foreach (Obstacle ob in Obstacles)
        {
            ob.gameObject.SetActive(show);
        }
    }
}
