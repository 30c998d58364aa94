// Stand-ins for the camera image effects (GrayscaleEffect and Vignetting of the old Standard Assets,
// CC_Vintage in the UnityStandardAssets.ImageEffects namespace that GUIScript imports) and for the
// ParticlePlayground package that eventManager imports: nothing is rendered here, so each effect is a
// plain Behaviour that is switched on and off, and ParticlePlayground holds only its manager's name.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class CC_Vintage : MonoBehaviour { }
}

namespace ParticlePlayground
{
    public class PlaygroundC : MonoBehaviour { }
}

public class GrayscaleEffect : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
