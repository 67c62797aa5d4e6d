/*
 * Adds a stun pickup that hides its stunned visual while spawning and shows it when pickable. It
 * also wobbles its sprite once a second by tweening from -9 degrees about z back to zero along
 * bounceCurve.
 */
using UnityEngine;

public class ItemStun : BaseItem {
    public GameObject stunned;
    public AnimationCurve bounceCurve;

    private float bounceTimer;

    protected override void Update() {
        base.Update();

        // The wobble starts at activation, runs during the spawn phase too, and rearms itself
        // every second.
        if (bounceTimer > 0) {
            bounceTimer -= Time.deltaTime;
            if (bounceTimer <= 0) {
                TweenRotation tweenRotation = TweenRotation.Begin(sprite, 0.2f, Quaternion.Euler(0, 0, 0));
                tweenRotation.from = new Vector3(0, 0, -9);
                tweenRotation.duration = 0.2f;
                tweenRotation.animationCurve = bounceCurve;
                tweenRotation.style = UITweener.Style.Once;
                bounceTimer = 1f;
            }
        }
    }


    public override void activate(float timer) {
        base.activate(timer);

        currentType = ItemTypes.Stun;
        bounceTimer = 1f;
        stunned.gameObject.SetActive(false);
    }

    public override void deactivate() {
        base.deactivate();
    }

    public override void finishActivate() {
        base.finishActivate();
        stunned.gameObject.SetActive(true);
    }
}
