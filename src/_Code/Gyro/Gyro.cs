using UnityEngine;
using System.Collections;

// Aiming: by the gyroscope (only on devices that have one, when the setting is on), else by swipes with
// their sensitivity. A component of the Camera object; Guns turns the aim with Swipe and points the camera
// with ApplyAim.
public class Gyro : MonoBehaviour
{
	public static bool UseGyro;
	public static float SwipeSensitivity = 1;

	//degrees the aim turns for one pixel of swipe at sensitivity 1
	public static float SwipeDegrees = 0.1f;

	//the aim: x = pitch (down), y = yaw (right), in degrees from straight ahead
	Vector2 Aim = Vector2.zero;

	//the device's attitude taken as straight ahead
	Quaternion Straight = Quaternion.identity;

	public virtual void Awake()
	{
		UseGyro = SystemInfo.supportsGyroscope && Saver.Get("UseGyro") != "0";
		SwipeSensitivity = Saver.Get("SwipeSensitivity") == string.Empty ? 1 : Saver.GetFloat("SwipeSensitivity");
	}

	public static void ToggleGyro(bool Use)
	{
		UseGyro = Use && SystemInfo.supportsGyroscope;
		Saver.Set("UseGyro", UseGyro);
		Saver.Save();
	}

	public static void AdjustSwipeSensitivity(float Sensitivity)
	{
		SwipeSensitivity = Sensitivity;
		Saver.Set("SwipeSensitivity", Sensitivity);
		Saver.Save();
	}

	//centres the aim when a match starts: with the gyroscope, the device's present attitude is straight ahead
	public virtual IEnumerator ReorientGyro()
	{
		Aim = Vector2.zero;
		Input.gyro.enabled = UseGyro;
		yield return null;
		Straight = DeviceAttitude();
	}

	//the gyroscope's attitude (right-handed, z up) in the game's axes, upright when the device is
	public virtual Quaternion DeviceAttitude()
	{
		Quaternion Attitude = Input.gyro.attitude;
		return Quaternion.Euler(90, 0, 0) * new Quaternion(Attitude.x, Attitude.y, -Attitude.z, -Attitude.w);
	}

	//a moving touch turns the aim by its delta times the sensitivity
	public virtual void Swipe(Vector2 Delta)
	{
		Aim.y = Mathf.Clamp(Aim.y + Delta.x * SwipeSensitivity * SwipeDegrees, -60, 60);
		Aim.x = Mathf.Clamp(Aim.x - Delta.y * SwipeSensitivity * SwipeDegrees, -45, 45);
	}

	//points the camera along the aim, raised by the gun's recoil; with the gyroscope the aim is the device's
	//turn from straight ahead
	public virtual void ApplyAim(float Recoil)
	{
		if (UseGyro)
		{
			Vector3 Turn = (DeviceAttitude() * Quaternion.Inverse(Straight)).eulerAngles;
			Aim = new Vector2(Mathf.DeltaAngle(0, Turn.x), Mathf.DeltaAngle(0, Turn.y));
		}
		transform.eulerAngles = new Vector3(Aim.x - Recoil, Aim.y, 0);
	}
}
