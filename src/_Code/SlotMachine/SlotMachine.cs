using UnityEngine;
using System.Collections;

// The slot machine of mode 15 (on Game.SlotMachine): a hit on it starts three wheels, each next hit stops one.
// Three equal symbols pay out: symbol 0, 1 or 2 is the index Game.SlotMachineFinished turns into 1, 2 or 3 gold bars.
public class SlotMachine : MonoBehaviour
{
	public static int Symbols = 3;

	int[] Results = new int[3];
	float[] Angles = new float[3];
	int StoppedWheels = 3;

	//spins the three wheels; where they stop follows from the seed, so both players' machines agree
	public virtual void StartMachine(float Seed)
	{
		int Number = (int)Mathf.Floor((Seed + 1) * 5000);
		for (int i = 0; i < Results.Length; i++)
		{
			Results[i] = Number % Symbols;
			Number /= Symbols;
		}
		StoppedWheels = 0;
	}

	//stops the next wheel; the third one ends the spin
	public virtual void StopWheel()
	{
		if (StoppedWheels >= Results.Length) return;

		Angles[StoppedWheels] = Results[StoppedWheels] * 360f / Symbols;
		Wheel(StoppedWheels).localEulerAngles = new Vector3(Angles[StoppedWheels], 0, 0);
		StoppedWheels++;

		if (StoppedWheels == Results.Length)
		{
			int Index = -1;
			if (Results[0] == Results[1] && Results[1] == Results[2]) Index = Results[0];
			GameObject.Find("Camera").GetComponent<Game>().SlotMachineFinished(Index);
		}
	}

	public virtual void ResetMachine()
	{
		StoppedWheels = Results.Length;
		for (int i = 0; i < Angles.Length; i++)
		{
			Angles[i] = 0;
			Wheel(i).localEulerAngles = Vector3.zero;
		}
	}

	public virtual void Update()
	{
		for (int i = StoppedWheels; i < Angles.Length; i++)
		{
			Angles[i] = Mathf.Repeat(Angles[i] + 720 * Time.deltaTime, 360);
			Wheel(i).localEulerAngles = new Vector3(Angles[i], 0, 0);
		}
	}

	public virtual Transform Wheel(int Index)
	{
		return transform.Find("Wheel" + Index);
	}
}
