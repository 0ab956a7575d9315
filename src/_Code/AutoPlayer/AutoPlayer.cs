using UnityEngine;

// Shoots for a simulated player: a shot along Direction from Origin, handed to Game.GunsHit as a real one is.
public class AutoPlayer {

	public static void SimulateShot(Vector3 Direction, Vector3 Origin, bool WasYou) {
		RaycastHit Hit;
		if (Physics.Raycast(Origin, Direction, out Hit)) {
			BulletInfo Bullet = new BulletInfo();
			Bullet.RayHit = Hit;
			Bullet.Origin = Origin;
			Bullet.WasYou = WasYou;
			Game.Menu.SendMessage("GunsHit", Bullet);
		}
	}
	
}
