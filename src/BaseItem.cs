/*
 * Runs the life cycle shared by pickup items: a 3 s spawn phase with particles playing and the
 * collider off, a pickable phase, then a 0.3 s shrink and destruction. Start begins it with a
 * random 10–20 s lifetime counted from activation. For example, an item given 12 s is pickable
 * from 3 s to 12 s and gone at 12.3 s.
 */
using UnityEngine;

public class BaseItem : MonoBehaviour {
    public AnimationCurve popAnimation;
    public ItemTypes currentType = ItemTypes.None;
    public ParticleSystem spawnSystem;
    public GameObject sprite;

    protected float livingTime; // how long until deactivate
    protected float spawnTimer;

    private float deactivateTimer;


    void Start() {
        // The sprite starts invisible; the pop tween, delayed by 3 s, grows it as the spawn phase
        // ends.
        sprite.transform.localScale = new Vector3(0, 0, 0);
        float timer = Random.Range(10f, 20f);
        activate(timer);
    }

    protected virtual void Update() {
        if (livingTime > 0) {
            livingTime -= Time.deltaTime;
            if (livingTime <= 0) {
                deactivate();
            }
        }

        if (deactivateTimer > 0) {
            deactivateTimer -= Time.deltaTime;
            if (deactivateTimer <= 0) {
                destroyItem();
            }
        }

        if (spawnTimer > 0) {
            spawnTimer -= Time.deltaTime;
            if (spawnTimer <= 0) {
                finishActivate();
            }
        }
    }

    public virtual void activate(float timer) {
        livingTime = timer;
        spawnTimer = 3;
        spawnSystem.Play();
        // The collider stays off until finishActivate, so the item cannot be touched while
        // spawning.
        collider.enabled = false;

        TweenScale tweenScale = TweenScale.Begin(sprite.gameObject, 0.3f, new Vector3(1, 1, 1));
        tweenScale.from = new Vector3(0, 0, 0);
        tweenScale.animationCurve = popAnimation;
        tweenScale.delay = 3;
    }

    public virtual void finishActivate() {
        spawnSystem.Stop();
        collider.enabled = true;
    }

    public virtual void deactivate() {
        deactivateTimer = 0.3f;
        // Shrinks the whole object rather than just the sprite; destroyItem runs once
        // deactivateTimer expires.
        TweenScale tweenScale = TweenScale.Begin(gameObject, 0.3f, new Vector3(0, 0, 0));
        tweenScale.from = new Vector3(1, 1, 1);
    }

    public void destroyItem() {
        collider.enabled = false;
        Destroy(gameObject);
    }
}
