/*
 * A vehicle part whose hinge joint becomes a free-spinning motor. Its force and target speed come
 * from the vehicle, scaled by one shared factor.
 */
using UnityEngine;

public class VehicleWheel : VehiclePart {

	private HingeJoint hingeJoint
	{
		get { return GetComponent<HingeJoint>(); }
		set { ;}
	}

	public void InitWheel(float partmasspow)
	{
		hingeJoint.motor = new JointMotor
		{
			force = vehicle.WheelForce * partmasspow,
			targetVelocity = vehicle.WheelTorque * partmasspow,
			freeSpin = true,
		};
		hingeJoint.useMotor = true;
	}

	public void StopWheel()
	{
		if (hingeJoint != null) hingeJoint.useMotor = false;
	}

}
