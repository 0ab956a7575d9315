/*
 * Names the Android app stores the code tells apart: Google and Amazon.
 */
using UnityEngine;

public enum AndroidStorefronts {
	Google,
	Amazon
}
