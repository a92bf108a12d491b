/*
 * Emits particles from the assigned emitter when ShowEffect is invoked.
 */
using UnityEngine;

public class SpAnimEventHandle : MonoBehaviour {

    public ParticleEmitter fx;

    void ShowEffect()
    {
        fx.Emit();
    }
}
