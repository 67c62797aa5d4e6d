/*
 * Shows one crown slot for each crown counted in UIManager.lastManCrowns. It pops a crown in on
 * request and plays the crown-hit sound when that crown's delay runs out.
 */
using UnityEngine;

public class PlayerCrowns : MonoBehaviour
{
    public AnimationCurve popEasyIn;
    public UISprite[] crowns;
    public UISprite avatar;
    float hitTimer;

    void Start()
    {
        for (int i = 0; i < crowns.Length; i++)
        {
            crowns[i].transform.parent.gameObject.SetActive(i < UIManager.lastManCrowns);
        }
    }

    void Update()
    {
        if (hitTimer > 0)
        {
            // The sound fires once, as the timer crosses zero. A popCrown with delay 0 starts no
            // countdown, so it plays no sound.
            hitTimer -= RealTime.deltaTime;
            if (hitTimer <= 0)
            {
                SoundManager.Instance.playCrownHit();
            }
        }
    }

    public void popCrown(int index, float delay)
    {
        if (index < crowns.Length)
        {
            hitTimer = delay;
            TweenScale tween = TweenScale.Begin(crowns[index].gameObject, 0.2f, new Vector3(1, 1, 1));
            tween.from = Vector3.zero;
            tween.delay = delay;
            tween.animationCurve = popEasyIn;
        }
    }
}
