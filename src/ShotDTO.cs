/*
 * Holds a projectile hit's point, surface normal, damage and death type as settable properties.
 */
using UnityEngine;

/// <summary>
/// Данные о попадании снаряда
/// </summary>
public class ShotDTO {
	
	public ShotDTO(Vector3 pt, Vector3 n, float d, DeathType t){
		Point = pt;
		Normal = n;
		Damage = d;
		DeathType = t;
	}
	
	public Vector3 Point { get; set; }
	public Vector3 Normal { get; set; }
	public float Damage { get; set; }
	public DeathType DeathType { get; set; }
}
