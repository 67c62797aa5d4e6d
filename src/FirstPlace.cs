/*
 * Animates the winner's panel on the results screen. setPlayer pops in the winner's avatar and,
 * outside Deathmatch, a two-digit skull count. bestScore plays the horn sound and staggers horns,
 * flags and a falling crown from one start delay. Both methods take a delay in seconds, so a
 * caller can queue them after other animations; PlayersScore calls setPlayer and then bestScore
 * 0.3 s later.
 */
using UnityEngine;

public class FirstPlace : MonoBehaviour
{
    public UISprite avatar;
    public UISprite crown;
    public UILabel scoreText;
    public UILabel shadow;
    public GameObject flagsLeft;
    public GameObject flagsRight;
    public GameObject hornsLeft;
    public UISprite[] hornsLeftList;
    public GameObject hornsRight;
    public UISprite[] hornsRightList;
    public AnimationCurve popEasyIn;
    public AnimationCurve crownSquash;

    public AnimationCurve hornPlaying;

    float hornTimer = 0.0f;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// The avatar pops from zero width and height to full size over 0.2 s, starting at delay, and z
    /// stays 1 throughout. A type value with no case keeps whatever sprite the avatar already has.
    /// </summary>
    public void setPlayer(Player player, float delay)
    {
        //change avatar sprite
        switch (player.type)
        {
            case PorcupineType.Yellow:
                avatar.spriteName = "CharYellow";
                break;
            case PorcupineType.Red:
                avatar.spriteName = "CharRed";
                break;
            case PorcupineType.Green:
                avatar.spriteName = "CharGreen";
                break;
            case PorcupineType.Blue:
                avatar.spriteName = "CharBlue";
                break;
            case PorcupineType.Orange:
                avatar.spriteName = "Winner_Orange";
                break;
            case PorcupineType.Pink:
                avatar.spriteName = "Winner_Pink";
                break;
        }
        TweenScale tween = TweenScale.Begin(avatar.gameObject, 0.2f, new Vector3(1, 1, 1));
        tween.from = new Vector3(0, 0, 1);
        tween.animationCurve = popEasyIn;
        tween.delay = delay;

        //update score text
        if (UIManager.mode != GameMode.Deathmatch)
        {
            // {0:00} pads to two digits, so 7 skulls shows as 07. The shadow label gets the same
            // text so the two labels match.
            scoreText.text = string.Format("{0:00}", player.skulls);
            shadow.text = string.Format("{0:00}", player.skulls);

            TweenScale tween2 = TweenScale.Begin(scoreText.gameObject, 0.2f, new Vector3(1, 1, 1));
            tween2.from = new Vector3(0, 0, 1);
            tween2.animationCurve = popEasyIn;
            // The score starts 0.3 s after the avatar, which is 0.1 s after the avatar's 0.2 s pop
            // ends.
            tween2.delay = delay + 0.3f;
        }
    }

    public void bestScore()
    {
        // Runs the celebration with no delay.
        bestScore(0);
    }

    public void bestScore(float delay)
    {
        //start sound
        SoundManager.Instance.playGameOverHorns(delay);

        //left horns
        TweenScale tween = TweenScale.Begin(hornsLeft, 3, new Vector3(-1, 1, 1));
        tween.from = new Vector3(0, 0, 1);
        tween.delay = delay;
        tween.animationCurve = hornPlaying;

        //right horns
        tween = TweenScale.Begin(hornsRight, 3, new Vector3(1, 1, 1));
        tween.from = new Vector3(0, 0, 1);
        tween.delay = delay;
        tween.animationCurve = hornPlaying;

        //left flags
        tween = TweenScale.Begin(flagsLeft, 0.8f, new Vector3(-1, 1, 1));
        tween.from = new Vector3(0, 0, 1);
        tween.delay = delay + 0.3f;

        //right flags
        tween = TweenScale.Begin(flagsRight, 0.8f, new Vector3(1, 1, 1));
        tween.from = new Vector3(0, 0, 1);
        tween.delay = delay + 0.3f;

        //crown
        crown.gameObject.SetActive(true);
        // The crown drops from y 547 to 77 over 0.3 s, starting 1 s after delay. The squash starts
        // 0.1 s later and shrinks it from 1.4 tall back to 1 over 0.7 s, overlapping the end of
        // the drop. For example, delay 1.5 starts the drop at 2.5 s and the squash at 2.6 s.
        TweenPosition tweenPos = TweenPosition.Begin(crown.gameObject, 0.3f, new Vector3(0, 77, 0));
        tweenPos.from = new Vector3(0, 547, 0);
        tweenPos.delay = delay + 1f;
        tween = TweenScale.Begin(crown.gameObject, 0.7f, new Vector3(1, 1, 1));
        tween.from = new Vector3(1, 1.4f, 1);
        tween.animationCurve = crownSquash;
        tween.delay = delay + 1.1f;

        //set horn timer
        hornTimer = delay + 3;
    }
}
