/*
 * Drives a zombie's Animator clips, hit particles, sounds and death visuals on request from other
 * code. Walk, Idle, Attack, Damage and Death each start a named Animator state, and Damage and
 * Death also move the hit particle system to the hit point and restart it there. Death may swap
 * the head or the whole body for an effect object, picks one of two fall clips with an optional
 * extra effect, then disables the whole object after showCorpseTime seconds. The TimeLine_ and
 * Timeline_ methods raise completion events or play the matching sound.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ZombieAnimator : MonoBehaviour {
	public AudioSource attack;
	public AudioSource death;
	public AudioSource hit;

	public ParticleSystem hitEffect;

	public GameObject head;
	public GameObject headEffect;
	public float headEffectChance = 0.3f;
	public GameObject body;
	public GameObject fullExplosionEffect;
	public float fullExplosionChance = 0.3f;

	public GameObject[] deathFallBackEffects = new GameObject[0];
	public GameObject[] deathFallForwardEffects = new GameObject[0];

	public float showCorpseTime = 2.0f;

	public event Action OnAttackComplete;
	public event Action OnDamageComplete;
	public event Action OnDeathComplete;

	private Animator animator;

	private void Awake() {
		this.animator = this.GetComponent<Animator>();
	}

	private void Start() {
		// Start throws unless every reference used later without a null check is assigned; the two
		// effect arrays may stay empty.
		if (this.hitEffect == null ||
			this.attack == null ||
			this.death == null ||
			this.hit == null ||
			this.head == null ||
			this.headEffect == null ||
			this.body == null ||
			this.fullExplosionEffect == null) {
			throw new Exception("ZombieAnimator: not all initialize!");
		}
		// Stopping the system here means it plays only when Damage or Death start it.
		this.hitEffect.Stop();
	}

	private void Update () {}

	public void Walk() {
		// Each call picks one of the two walk clips with equal odds.
		if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f) {
			this.animator.Play("Walk-Slow");
		} else {
			this.animator.Play("Walk-Normal");	
		}
	}

	public void Idle() {		
		this.animator.Play("Idle");
	}

	public void Attack() {
		this.animator.Play("Attack");
	}

	public void Damage(Vector3 hitPosition) {		
		this.animator.Play("Damage");

		this.hitEffect.transform.position = hitPosition;
		// Clear removes particles left over from an earlier hit before replaying at the new
		// position.
		this.hitEffect.Clear();
		this.hitEffect.Play();
	}

	public void Death(Vector3 hitPosition) {
		this.hitEffect.transform.position = hitPosition;
		this.hitEffect.Clear();
		this.hitEffect.Play();

		// The body roll happens only if the head roll fails, so with both chances at 0.3 the full
		// explosion occurs with probability 0.7 × 0.3 = 0.21, and neither effect with 0.49.
		if (UnityEngine.Random.Range(0.0f, 1.0f) < this.headEffectChance) {
			this.head.SetActive(false);
			this.headEffect.SetActive(true);
		} else if (UnityEngine.Random.Range(0.0f, 1.0f) < this.fullExplosionChance) {
			this.body.SetActive(false);
			this.fullExplosionEffect.SetActive(true);
		}

		if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f) {
			this.animator.Play("Death-FallBack");

			if (this.deathFallBackEffects.Length > 0) {
				// The integer overload of Range excludes its upper bound, so i is always a valid
				// index.
				int i = UnityEngine.Random.Range(0, this.deathFallBackEffects.Length);
				GameObject go = this.deathFallBackEffects[i];
				go.SetActive(true);
			}
		} else {
			this.animator.Play("Death-Forward");
			
			if (this.deathFallForwardEffects.Length > 0) {
				int i = UnityEngine.Random.Range(0, this.deathFallForwardEffects.Length);
				GameObject go = this.deathFallForwardEffects[i];
				go.SetActive(true);
			}
		}

		StartCoroutine(this.HideBody());
	}

	private IEnumerator HideBody() {
		yield return new WaitForSeconds(this.showCorpseTime);
		this.gameObject.SetActive(false);
	}

	public void TimeLine_OnAttackFinish() {
		// The null check skips the call when nothing is subscribed.
		if (this.OnAttackComplete != null) {
			this.OnAttackComplete();
		}
	}

	public void TimeLine_OnDamageFinish() {
		if (this.OnDamageComplete != null) {
			this.OnDamageComplete();
		}
	}

	public void Timeline_Attack() {
		this.attack.Play();
	}

	public void Timeline_Death() {
		this.death.Play();
	}

	public void Timeline_Hit() {
		this.hit.Play();
	}
}
