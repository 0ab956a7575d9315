/*
 * Declares an empty Menu component with no fields or methods.
 */
#pragma warning disable 0108
using UnityEngine;


public class Menu : MonoBehaviour {

	
	
}
