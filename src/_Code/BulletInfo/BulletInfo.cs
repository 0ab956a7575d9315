using UnityEngine;

// What a shot hit: Guns fills it, Game.GunsHit reads it.
public class BulletInfo {

	public RaycastHit RayHit;
	public Vector3 Origin;
	public bool WasYou;
	
}
