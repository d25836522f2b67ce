/*
 * Applies one named color preset when the object wakes. Awake searches for the preset whose name
 * equals nameActivePresets. It then writes that preset's colors onto materials and its sprites and
 * colors onto UI images. Other presets are left untouched.
 */
using UnityEngine;

public class ColorizedPresets : MonoBehaviour
{

    public string nameActivePresets;
    public ColorizedPreset[] presets;

    void Awake()
    {
        // Stays 0 when no name matches, so the first preset is applied. With an empty array
        // nothing is applied.
        int activeIndex = 0;
        for (int i = 0; i < presets.Length; ++i)
        {
            if (presets[i].name == nameActivePresets)
            {
                activeIndex = i;
                break;
            }
        }

        for (int i = 0; i < presets.Length; ++i)
        {
            if (i == activeIndex)
            {
                for (int j = 0; j < presets[i].materialColors.Length; ++j)
                {
                    // This writes to the referenced Material itself, so every renderer sharing
                    // that material changes color.
                    presets[i].materialColors[j].material.color = presets[i].materialColors[j].materialColor;
                }

                for (int j = 0; j < presets[i].images.Length; ++j)
                {
                    presets[i].images[j].image.sprite = presets[i].images[j].sprite;
					presets[i].images[j].image.color = presets[i].images[j].imageColor;
                }
            }
        }
    }
}


/// <summary>
/// A named bundle of material colors and image looks that are applied together.
/// </summary>
[System.Serializable]
public struct ColorizedPreset
{
    public string name;
    public MaterialColor[] materialColors;
    public ImageColor[] images;
}


[System.Serializable]
public struct MaterialColor
{
    public Material material;
    public Color materialColor;
}


[System.Serializable]
public struct ImageColor
{
    public UnityEngine.UI.Image image;
    public Sprite sprite;
	public Color imageColor;
}
