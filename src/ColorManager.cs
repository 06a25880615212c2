/*
 * Sets the main camera's background to the configured color at the given index; an index outside
 * the array throws.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager instance = null;

    [SerializeField]
    private Color[] colors;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetColor(int colorID)
    {
        Camera.main.backgroundColor = colors[colorID];
    }
}
