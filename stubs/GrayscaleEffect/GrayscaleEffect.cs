// Stand-in for the grayscale camera image effect, written for this project: only its enabled flag.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour {
}
