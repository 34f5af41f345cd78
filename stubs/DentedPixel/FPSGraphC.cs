// Stand-in for DentedPixel's FPS Graph plug-in (DentedPixelPerformance.FPSGraphC): an FPS overlay component that draws nothing.
using UnityEngine;

namespace DentedPixelPerformance
{
    public class FPSGraphC : MonoBehaviour { }
}
