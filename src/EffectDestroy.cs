/*
 * Polls the ParticleSystem on this object every frame and destroys the whole GameObject once it
 * stops playing.
 */
using UnityEngine;
using System.Collections;

public class EffectDestroy : MonoBehaviour {

    private ParticleSystem m_particle;

    void Start()
    {
        m_particle = GetComponent<ParticleSystem>();
        StartCoroutine(CreateParticle());
    }

    private IEnumerator CreateParticle()
    {
        while (m_particle.isPlaying)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
