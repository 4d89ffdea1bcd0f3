// Stand-in for the ImageEffectScanlines screen effect: written from what src/ calls; not the effect's code.
using UnityEngine;

public class ImageEffectScanlines : MonoBehaviour
{
    public float scanLinesStrength = 1f;
}
