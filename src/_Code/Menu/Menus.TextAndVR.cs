/*
 * Lays out the menu's on-screen text and, in VR, mirrors each 2D GUI element as a 3D object on
 * layer 7 under a GUI3D container. ResizeText reads anchor codes and colour names from the
 * object's name (or an ancestor's), localizes quoted words, rescales and re-anchors the text, then
 * records it in GUITextsArray and passes it to VRCreateGUI. SetupVR has to run before any
 * VRCreateGUI call, because it creates GUI3D, the 3D lists and the shaders they use. VRSetupMenus
 * later turns the growable 2D and 3D lists into parallel typed arrays, pairing each element with
 * its 3D twin and its top-level menu object.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

public partial class Menus : MonoBehaviour
{
	public virtual void ResizeText(GUIText Target)
	{
		float scale = Settings.Scale;
		// The name is read as "Label codes", where codes is a comma list such as "-1,1,Red":
		// integers give the horizontal then vertical anchor (-1, 0, 1), and any other token is
		// matched against Colors by name.
		UnityScript.Lang.Array nameParts = Target.gameObject.name.Split(new char[]
		{
			' '
		});
		// -2 means "not given"; only -1, 0 and 1 move the text below, so a missing vertical code
		// leaves y unscaled.
		int horizontal = -2;
		int vertical = -2;
		if (nameParts.length > 1)
		{
			nameParts = nameParts[1].ToString().Split(new char[]
			{
				','
			});
			int parsed = 0;
			int index = 0;
			while (index < nameParts.length)
			{
				if (!int.TryParse(nameParts[index].ToString(), out parsed))
				{
					// A non-integer token recolours the material for every Colors entry whose Name
					// equals it; unmatched tokens are ignored.
					int colorIndex = 0;
					while (colorIndex < this.Colors.Length)
					{
						if (RuntimeServices.EqualityOperator(nameParts[index], this.Colors[colorIndex].Name))
						{
							Target.material.color = this.Colors[colorIndex].Col;
						}
						colorIndex++;
					}
				}
				else if (horizontal == -2)
				{
					horizontal = int.Parse(nameParts[index].ToString());
				}
				else
				{
					vertical = int.Parse(nameParts[index].ToString());
				}
				index++;
			}
		}
		// With no integer codes on the object itself, ancestors are climbed until one's second
		// word splits into at least two comma parts whose second part is an integer; e.g. a parent
		// named "Panel -1,1" yields horizontal -1 and vertical 1.
		if (horizontal == -2)
		{
			bool searching = true;
			int parsedAnchor = 0;
			Transform ancestor = Target.transform;
			while (searching)
			{
				// nameParts has length 1 when the current name has no space, or its second word
				// has no comma, so those cases climb further.
				if (nameParts.length != 1 && (nameParts.length <= 1 || int.TryParse(nameParts[1].ToString(), out parsedAnchor)))
				{
					searching = false;
				}
				else
				{
					ancestor = ancestor.parent;
					nameParts = ancestor.gameObject.name.Split(new char[]
					{
						' '
					});
					if (nameParts.length > 1)
					{
						nameParts = nameParts[1].ToString().Split(new char[]
						{
							','
						});
					}
				}
			}
			horizontal = int.Parse(nameParts[0].ToString());
			vertical = int.Parse(nameParts[1].ToString());
		}
		// Each pass replaces the first "key" in quotes with Loc.L(key) and re-splits, until no
		// quote is left in the text.
		UnityScript.Lang.Array quoted;
		for (quoted = Target.text.Split(new char[]
		{
			'"'
		}); quoted.length > 1; quoted = Target.text.Split(new char[]
		{
			'"'
		}))
		{
			Target.text = Target.text.Replace(RuntimeServices.op_Addition(RuntimeServices.op_Addition("\"", quoted[1].ToString()), "\""), Loc.L(quoted[1].ToString()));
			// If the key's second character is already upper case (e.g. "OK"), the whole text is
			// upper-cased.
			if (quoted[1].ToString().Length > 1 && quoted[1].ToString()[1].ToString() == quoted[1].ToString()[1].ToString().ToUpper())
			{
				Target.text = Target.text.ToUpper();
			}
		}
		// On the first pass the authored offset and size are saved; later passes restore them by
		// OriginalTextIndex, so texts must reach this method in the same order every time or they
		// get another text's values.
		if (this.FirstMenuInitialization)
		{
			this.OriginalTextPositions.Add(Target.pixelOffset);
			this.OriginalTextSizes.Add(Target.fontSize);
		}
		else
		{
			Target.pixelOffset = (Vector2)this.OriginalTextPositions[this.OriginalTextIndex];
			Target.fontSize = RuntimeServices.UnboxInt32(this.OriginalTextSizes[this.OriginalTextIndex]);
			this.OriginalTextIndex++;
		}
		// Halves then scales the font, e.g. size 20 at Scale 2 stays 20 and at Scale 3 becomes 30.
		Target.fontSize = (int)(Target.fontSize * scale / 2f);
		// Layout is authored against a 480x320 reference, swapped to 320x480 in portrait.
		int baseWidth = 480;
		int baseHeight = 320;
		if (App.IsPortrait)
		{
			baseWidth = 320;
			baseHeight = 480;
		}
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		// In VR the virtual screen is the reference landscape size times Scale, whatever the real
		// screen or orientation.
		if (Menus.IsVR)
		{
			screenWidth = (int)(480f * scale);
			screenHeight = (int)(320f * scale);
		}
		// Left anchor keeps the gap from -baseWidth, scaled by Scale/2, as a gap from the left
		// edge; e.g. x -470, Scale 2, width 1920: -960 - (-480 + 470) = -950.
		if (horizontal == -1)
		{
			Vector2 pixelOffset = Target.pixelOffset;
			pixelOffset.x = -screenWidth / 2 - (-baseWidth - Target.pixelOffset.x) * scale / 2f;
			Target.pixelOffset = pixelOffset;
		}
		else if (horizontal == 0)
		{
			Vector2 pixelOffset = Target.pixelOffset;
			pixelOffset.x = Target.pixelOffset.x * scale / 2f;
			Target.pixelOffset = pixelOffset;
		}
		else if (horizontal == 1)
		{
			Vector2 pixelOffset = Target.pixelOffset;
			pixelOffset.x = screenWidth / 2 - (baseWidth - Target.pixelOffset.x) * scale / 2f;
			Target.pixelOffset = pixelOffset;
		}
		// The vertical codes use the same three formulas on y with baseHeight and screenHeight.
		if (vertical == -1)
		{
			Vector2 pixelOffset = Target.pixelOffset;
			pixelOffset.y = -screenHeight / 2 - (-baseHeight - Target.pixelOffset.y) * scale / 2f;
			Target.pixelOffset = pixelOffset;
		}
		else if (vertical == 0)
		{
			Vector2 pixelOffset = Target.pixelOffset;
			pixelOffset.y = Target.pixelOffset.y * scale / 2f;
			Target.pixelOffset = pixelOffset;
		}
		else if (vertical == 1)
		{
			Vector2 pixelOffset = Target.pixelOffset;
			pixelOffset.y = screenHeight / 2 - (baseHeight - Target.pixelOffset.y) * scale / 2f;
			Target.pixelOffset = pixelOffset;
		}
		this.GUITextsArray.Add(Target);
		// The text is always recorded first, and VRCreateGUI appends its twin to GUITextsArray3D,
		// keeping the two lists index-aligned.
		this.VRCreateGUI(Target.gameObject, false, false);
	}

	/// <summary>
	/// Puts a newline between characters so the text reads top to bottom, e.g. "ABC" becomes
	/// "A\nB\nC"; an empty string gives an empty string.
	/// </summary>
	public static string VerticalText(string TheText)
	{
		string text = string.Empty;
		int i = 0;
		while (i < TheText.Length)
		{
			if (i != 0)
			{
				text = RuntimeServices.op_Addition(text, "\n");
			}
			text = RuntimeServices.op_Addition(text, TheText[i]);
			i++;
		}
		return text;
	}

	/// <summary>
	/// Wraps by turning the last space at or before every LineLength-th position into a newline,
	/// e.g. "aaa bbb ccc" with 5 gives "aaa\nbbb\nccc"; a word longer than LineLength stays whole.
	/// </summary>
	public virtual string BreakText(string text, int LineLength)
	{
		for (int i = LineLength; i < text.Length; i += LineLength)
		{
			int spaceIndex = text.LastIndexOf(" ", i);
			if (spaceIndex >= 0)
			{
				text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(text.Substring(0, spaceIndex), "\n"), text.Substring(spaceIndex + 1, text.Length - spaceIndex - 1));
				// Restarting the count from the break makes the next search window LineLength
				// characters after it; the text length never changes since one character replaces
				// another.
				i = spaceIndex;
			}
		}
		return text;
	}

	public static void InitializeVR()
	{
	}

	/// <summary>
	/// The choice is also stored under "GamepadAiming" through Saver.
	/// </summary>
	public static void ToggleGamepadAiming(bool Set)
	{
		Menus.VRGamepadAiming = Set;
		Saver.Set("GamepadAiming", Set);
	}

	public virtual void SetupVR()
	{
		if (Menus.IsVR)
		{
			Screen.lockCursor = true;
			// The child named "CameraLeft" becomes the left eye and any other child the right eye,
			// so with more children the last non-left one wins.
			foreach (Transform eye in Menus.OVRCameraController)
			{
				if (eye.name == "CameraLeft")
				{
					Menus.OVRCameraLeft = eye;
				}
				else
				{
					Menus.OVRCameraRight = eye;
				}
			}
			// The menu's own camera is turned off in VR; GUI is drawn through the 3D copies
			// instead.
			this.camera.enabled = false;
			this.GUI3D = new GameObject("-GUI3D");
			this.GUI3D.transform.parent = this.GUI.transform;
			// These lists must exist before VRCreateGUI appends to them.
			this.GUITexturesArray3D = new UnityScript.Lang.Array();
			this.GUITextsArray3D = new UnityScript.Lang.Array();
			this.VRTextureShader = new Material(Menus.VRTextureShaderString).shader;
			this.VRTextShader = new Material(Menus.VRTextShaderString).shader;
			this.VRDot = GameObject.CreatePrimitive(PrimitiveType.Quad);
			UnityEngine.Object.Destroy(this.VRDot.collider);
			this.VRDot.name = "VRDot";
			this.VRDot.layer = 7;
			this.VRDot.transform.parent = Menus.OVRCameraController;
			this.VRDot.renderer.material = new Material(this.VRTextureShader);
			// Queue 4999 draws the gaze dot after the other 3D GUI objects, whose queues are about
			// 3000 plus their depth.
			this.VRDot.renderer.sharedMaterial.renderQueue = 4999;
			this.VRDot.renderer.sharedMaterial.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition("VR/VRDot", Settings.Suffix));
			// Crosshair support is only set up when a Guns component sits on the same object.
			if (this.GetComponent("Guns") != null)
			{
				this.GunsModulePresent = true;
				Menus.VRCrosshairParent = new GameObject("VRCrosshairParent");
				Menus.VRCrosshairParent.transform.parent = this.GUI3D.transform;
				Menus.VRCrosshairParent.transform.localPosition = Vector3.zero;
				this.VRCrosshairH = (Texture2D)Resources.Load(RuntimeServices.op_Addition("VR/VRCrosshairH", Settings.Suffix));
				this.VRCrosshairV = (Texture2D)Resources.Load(RuntimeServices.op_Addition("VR/VRCrosshairV", Settings.Suffix));
			}
		}
	}

	/// <summary>
	/// Returns the ancestor of Tex that is a direct child of GUI, or Tex itself if it is one; Tex
	/// must lie strictly below GUI, otherwise the walk runs off the hierarchy root.
	/// </summary>
	public virtual GameObject VRFindMenuParent(GameObject Tex)
	{
		Transform current = Tex.transform;
		Transform result = null;
		while (current.gameObject != this.GUI)
		{
			result = current;
			current = current.parent;
		}
		return result.gameObject;
	}

	public virtual void VRSetupMenus()
	{
		if (Menus.IsVR)
		{
			// Index i of each 3D list has to be the twin of index i of the matching 2D list, which
			// holds when VRCreateGUI ran once per element in the same order.
			this.GUITextureParents = new GameObject[this.GUITexturesArray.length];
			this.GUITextures = new GUITexture[this.GUITexturesArray.length];
			this.GUITextures3D = new GameObject[this.GUITexturesArray.length];
			int index = 0;
			while (index < this.GUITextures.Length)
			{
				this.GUITextures[index] = (GUITexture)this.GUITexturesArray[index];
				this.GUITextures3D[index] = (GameObject)this.GUITexturesArray3D[index];
				this.GUITextureParents[index] = this.VRFindMenuParent(this.GUITextures[index].gameObject);
				if (this.GunsModulePresent)
				{
					if (this.GUITextures[index].name == "GunsCrosshairH1")
					{
						this.VRCrosshairH1 = this.GUITextures3D[index].transform;
						// Crosshair pieces are reparented under one VRCrosshairParent so a single
						// transform moves them all.
						this.VRCrosshairH1.parent = Menus.VRCrosshairParent.transform;
						this.GunsCrosshairH1 = this.GUITextures[index];
					}
					if (this.GUITextures[index].name == "GunsCrosshairH2")
					{
						this.VRCrosshairH2 = this.GUITextures3D[index].transform;
						this.VRCrosshairH2.parent = Menus.VRCrosshairParent.transform;
					}
					if (this.GUITextures[index].name == "GunsCrosshairV1")
					{
						this.VRCrosshairV1 = this.GUITextures3D[index].transform;
						this.VRCrosshairV1.parent = Menus.VRCrosshairParent.transform;
					}
					if (this.GUITextures[index].name == "GunsCrosshairV2")
					{
						this.VRCrosshairV2 = this.GUITextures3D[index].transform;
						this.VRCrosshairV2.parent = Menus.VRCrosshairParent.transform;
					}
					if (this.GUITextures[index].name == "GunsReloadShoot")
					{
						this.VRGunsReloadShoot = this.GUITextures3D[index].transform;
					}
					if (this.GUITextures[index].name == "GunsReloadLookDown")
					{
						this.VRGunsReloadLookDown = this.GUITextures3D[index].transform;
					}
				}
				index++;
			}
			this.GUITextParents = new GameObject[this.GUITextsArray.length];
			this.GUITexts = new GUIText[this.GUITextsArray.length];
			this.GUITexts3D = new GameObject[this.GUITextsArray.length];
			this.GUITextsMeshes3D = new TextMesh[this.GUITextsArray.length];
			index = 0;
			while (index < this.GUITexts.Length)
			{
				this.GUITexts[index] = (GUIText)this.GUITextsArray[index];
				this.GUITexts3D[index] = (GameObject)this.GUITextsArray3D[index];
				// Caches the TextMesh that VRCreateGUI added to each text twin.
				this.GUITextsMeshes3D[index] = (TextMesh)this.GUITexts3D[index].GetComponent("TextMesh");
				this.GUITextParents[index] = this.VRFindMenuParent(this.GUITexts[index].gameObject);
				if (this.GunsModulePresent)
				{
					if (this.GUITexts[index].name == "GunsPointFont1")
					{
						this.VRPointFont1 = this.GUITexts3D[index].transform;
					}
					if (this.GUITexts[index].name == "GunsPointFontShadow1")
					{
						this.VRPointFontShadow1 = this.GUITexts3D[index].transform;
					}
					if (this.GUITexts[index].name == "GunsPointFont2")
					{
						this.VRPointFont2 = this.GUITexts3D[index].transform;
					}
					if (this.GUITexts[index].name == "GunsPointFontShadow2")
					{
						this.VRPointFontShadow2 = this.GUITexts3D[index].transform;
					}
				}
				index++;
			}
		}
	}

	public virtual void VRSetupFade()
	{
		if (Menus.IsVR)
		{
			this.VRFade = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("VR/VRDarkCube", typeof(GameObject)));
			UnityEngine.Object.Destroy(this.VRFade.collider);
			this.VRFade.name = "Fade";
			this.VRFade.layer = 7;
			this.VRFade.transform.parent = this.GUI3D.transform;
			this.VRFade.renderer.material = new Material(this.VRTextureShader);
			// Sorts the fade like any other GUI twin: 3000 + depth + 10, e.g. FadeTexture depth 5
			// gives 3015.
			this.VRFade.renderer.sharedMaterial.renderQueue = (int)(3000f + this.FadeTexture.transform.localPosition.z + 10f);
		}
	}

	public virtual void VRToggleDot(bool Visible)
	{
		this.UseVRDot = Visible;
	}

	/// <summary>
	/// Builds the 3D twin only during FirstMenuInitialization; later calls do nothing, so the first
	/// pass's twins are reused.
	/// </summary>
	public virtual void VRCreateGUI(GameObject Target, bool IsTexture, bool IsDarkOrExit)
	{
		if (!Menus.IsVR)
		{
			return;
		}
		GameObject gameObject;
		TextMesh textMesh = null;
		if (this.FirstMenuInitialization)
		{
			if (IsTexture)
			{
				if (!IsDarkOrExit)
				{
					gameObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
				}
				else
				{
					gameObject = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("VR/VRDarkCube", typeof(GameObject)));
				}
				// The primitive's own collider is removed; only names with a word starting with
				// "B" get a thin 1x1 box collider and a kinematic, gravity-free rigidbody.
				UnityEngine.Object.Destroy(gameObject.collider);
				UnityScript.Lang.Array array = Target.name.Split(new char[]
				{
					' '
				});
				if (array.length > 1)
				{
					for (int i = 1; i < array.length; i++)
					{
						if (array[i].ToString().StartsWith("B"))
						{
							BoxCollider boxCollider = (BoxCollider)gameObject.AddComponent("BoxCollider");
							boxCollider.center = new Vector3(0f, 0f, 0f);
							boxCollider.size = new Vector3(1f, 1f, 1E-06f);
							Rigidbody rigidbody = (Rigidbody)gameObject.AddComponent("Rigidbody");
							rigidbody.isKinematic = true;
							rigidbody.useGravity = false;
						}
					}
				}
			}
			else
			{
				gameObject = new GameObject();
				gameObject.AddComponent("MeshRenderer");
				textMesh = (TextMesh)gameObject.AddComponent("TextMesh");
				textMesh.font = Target.guiText.font;
				// The text twin copies the font and anchor of the 2D GUIText; its content is not
				// set here.
				textMesh.anchor = Target.guiText.anchor;
			}
			gameObject.name = Target.name;
			gameObject.layer = 7;
			gameObject.transform.parent = this.GUI3D.transform;
			if (IsTexture)
			{
				gameObject.renderer.material = new Material(this.VRTextureShader);
			}
			else
			{
				gameObject.renderer.material = new Material(this.VRTextShader);
			}
			// Render order follows the 2D depth, e.g. localPosition.z 2 gives queue 3012, so
			// nearer-front 2D elements still draw later.
			gameObject.renderer.sharedMaterial.renderQueue = (int)(3000f + Target.transform.localPosition.z + 10f);
			if (IsTexture)
			{
				this.GUITexturesArray3D.Add(gameObject);
			}
			else
			{
				// Text twins render with the font's atlas texture.
				gameObject.renderer.sharedMaterial.mainTexture = textMesh.font.material.mainTexture;
				this.GUITextsArray3D.Add(gameObject);
			}
		}
	}
}
