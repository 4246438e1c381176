using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A way of shooting the gull hands its input to each frame: plain Shooting or a power.
/// </summary>
public interface IShooter
{
	void HandleShooting(Vector3 Origin, Quaternion ShootDirection, float Inertia, GameObject Crosshair, int MaxLockons, ref Rect InputRegion);
	void Fire(Vector3 Origin, Quaternion ShootDirection, float Inertia, GameObject Crosshair);
	float Ammo { get; set; }
	float MaxAmmo { get; set; }
	bool DidShoot { get; }
	List<GameObject> LockOn { get; }
	float RechargeRate { get; }
}
