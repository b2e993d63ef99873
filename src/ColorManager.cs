/*
 * Picks a background and pillar colour from the saved level and applies them to the camera and
 * both pillar materials.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	public Color[] BackgroundColors;
	public Color[] pillarColors;
	public Camera MainCamera;
	public Material pillarMaterial;
	public Material pillarMaterial2;
	int _colorID;
	// Start is called before the first frame update
	public void Start()
	{

		// Levels cycle through the palette: with 4 colours, level 1 gives 0 and level 5 gives
		// (5-1)%4 = 0 again. pillarColors must be at least as long as BackgroundColors.
		_colorID = (PlayerPrefs.GetInt("level", 1) - 1) % BackgroundColors.Length;
		MainCamera.backgroundColor = BackgroundColors[_colorID];
		pillarMaterial.color = pillarColors[_colorID];
		pillarMaterial.SetColor("_FogColor", BackgroundColors[_colorID]);
		pillarMaterial2.SetColor("_FogColor", BackgroundColors[_colorID]);
	}
}
