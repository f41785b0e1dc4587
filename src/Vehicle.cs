/*
 * Drives a physics vehicle built from parts, with the first part as the chassis. StartSimulate
 * hands the parts to physics under this object, collects the wheels and starts their motors. Stop
 * later turns the motors off. Engine sound plays from Start onward and follows the sound setting
 * on every fixed step. Its pitch tracks chassis speed until Stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    public float WheelTorque;
    public float WheelForce;
    public int VehicleID;

    public VehiclePart[] ListVehiclePart;
    /// <summary>
    /// Both accessors read element 0 and ignore assignment, so the part list must not be empty.
    /// </summary>
    private VehiclePart Chassis
    {
        get { return ListVehiclePart[0]; }
        set { }
    }
    public Transform ChassisTransform
    {
        get { return ListVehiclePart[0].transform; }
        set { }
    }

    public int PartBreakForce;
    public EngineAudio EngineRunAudio;

    List<VehicleWheel> listVehicleWheel = new List<VehicleWheel>();

    public Vector3 steerPos;
    public GameObject[] fakes;
    private void Start()
    {
        EngineRunAudio.audio.loop = true;
        EngineRunAudio.Play(GameData.Instance.VOLUME_3D_MULTIPLIER);
    }

    public void StartSimulate(float partmasspow)
    {
        foreach (VehiclePart vehiclePart in ListVehiclePart)
        {
            vehiclePart.transform.parent = transform;
            vehiclePart.rigidbody.isKinematic = false;
            // Wheels are found by component, so any part that carries VehicleWheel gets a motor.
            if (vehiclePart.GetComponent<VehicleWheel>() != null) listVehicleWheel.Add(vehiclePart.GetComponent<VehicleWheel>());
        }
        foreach (VehicleWheel item in listVehicleWheel)
        {
            item.InitWheel(partmasspow);
        }
        // EngineRunAudio.isPlaying works as a stopped flag. False lets FixedUpdate drive the
        // pitch, and Stop sets it to true.
        EngineRunAudio.isPlaying = false;
        foreach (var item in fakes)
        {
            Destroy(item, 3f);
        }
    }

    private void FixedUpdate()
    {
        if (!GameConfig.Instance.sound)
        {
            if (EngineRunAudio.audio.isPlaying)
            {
                EngineRunAudio.audio.Stop();
            }
            return;
        }
        // Sound turned back on restarts the engine audio stopped above.
        if (!EngineRunAudio.audio.isPlaying)
        {
            EngineRunAudio.Play(GameData.Instance.VOLUME_3D_MULTIPLIER);
        }
        if (EngineRunAudio.isPlaying == false)
        {
            // Pitch grows with chassis speed: 25 units per second gives a pitch of 1.5.
            EngineRunAudio.pitch = 1 + Chassis.rigidbody.velocity.magnitude / 50;
        }
    }

    public void Stop()
    {
        EngineRunAudio.isPlaying = true;
        foreach (VehicleWheel item in listVehicleWheel)
        {
            item.StopWheel();
        }
    }

    public void AddAudioComponent()
    {
        if (ListVehiclePart.Length == 0) Debug.LogError("No Vehicle Part, please add part on Inspector");
        var original = Resources.Load("VehicleAudio") as GameObject;
        foreach (var vp in ListVehiclePart)
        {
            // This return leaves the whole method, so the first part that already has either audio
            // ends the loop for all later parts.
            if (vp.BreakAudio != null || vp.CrashAudio != null) return;
            var audio = Object.Instantiate(original);
            audio.transform.parent = vp.transform;
            audio.transform.localPosition = Vector3.zero;
            audio.transform.localScale = Vector3.one;
            audio.name = "VehicleAudio";
            // The prefab's first child supplies the break sounds and its second child the crash
            // sounds.
            vp.BreakAudio = audio.transform.GetChild(0).GetComponent<RandomAudio>();
            vp.CrashAudio = audio.transform.GetChild(1).GetComponent<RandomAudio>();
        }
    }
}
