/*
 * Handles seagull effects: a crossfade to the Gliding animation, the knock-back sound, and a trail
 * emitter switched by the player gull's speed.
 */
using UnityEngine;

public class SeagullAudio : MonoBehaviour {

	private GullBehaviour seagullSpeed;
    Transform trailEffect;
	AudioController audioController;

    void Awake()
    {
		seagullSpeed = GameObject.Find("gull_Player").GetComponent<GullBehaviour>();
        trailEffect = transform.Find("Seagull_Trail");
    }

	void Start () {
		audioController = AudioController.instance;
	}
	
	void PlayGlideAnimation()
    {
        animation.CrossFade("Gliding", 0.2f);
    }

    void PlayKnockBack()
    {
        audioController.playSoundEffect(SoundEffects.KnockBackSounds);
    }
 
	void TrailParticle()
    {
        // At exactly 14.5 the first branch wins and the trail emits; only lower speeds turn
        // emission off.
        if (seagullSpeed.gullSpeed >= 14.5f)
        {
            trailEffect.particleEmitter.emit = true;
        }
        else if (seagullSpeed.gullSpeed <= 14.5f)
        {
            trailEffect.particleEmitter.emit = false;
        }
    }

    public void StopTrail()
    {
        if (trailEffect.particleEmitter.emit)
        {
            trailEffect.particleEmitter.emit = false;
        }
    }
}
