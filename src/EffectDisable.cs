/*
 * Shows a particle effect for a set time, then hides it. Two paths hide it: a per-frame timer in
 * Update and a delayed CloseEffect call.
 */
using UnityEngine;

public class EffectDisable : MonoBehaviour {

    private ParticleSystem m_particle;
    private float m_time;

    private float tmp_time;

    void Awake()
    {
        m_particle = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {

    }

    void Start()
    {

    }



    void Update()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        tmp_time += Time.deltaTime;
        if (tmp_time > m_time)
        {
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Activates the object first so the particle can play, then resets the timer. For example, the
    /// default 1.5 hides it after about 1.5 seconds.
    /// </summary>
    public void PlayEffect(float time = 1.5f)
    {
        gameObject.SetActive(true);
        m_particle.Play();
        m_time = time;
        tmp_time = 0;

        Invoke("CloseEffect", time);
    }

    public void CloseEffect()
    {
        gameObject.SetActive(false);
        m_particle.Stop();
    }

}
