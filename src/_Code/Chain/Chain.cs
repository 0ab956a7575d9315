using UnityEngine;

// A link of the chain in mode 6 (Anvil): Game.GunsHit counts the hits it took.
public class Chain : MonoBehaviour {

	public int Damage;
	
}
