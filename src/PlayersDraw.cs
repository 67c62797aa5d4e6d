/*
 * Fills four result slots for a draw. Each slot gets a player's loser sprite and a medal for that
 * player's place, and each pair pops in 0.3 s after the previous one. Places come from comparing
 * each player with the one before, so the array is read as already ordered from best score down.
 * Slots past the array's end are hidden.
 */
using UnityEngine;

public class PlayersDraw : MonoBehaviour
{
    public UISprite[] players;
    public UISprite[] medals;
    public AnimationCurve popEasyIn;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// The players parameter hides the field of the same name, so the sprite slots are reached
    /// through this.players.
    /// </summary>
    public void setPlayers(Player[] players, float delay)
    {
        TweenScale tween;
        float nextDelay = delay;
        int place = 1;

        //load sprites
        for (int i = 0; i < 4; i++)
        {
            if (i < players.Length)
            {
                switch (players[i].type)
                {
                    case PorcupineType.Yellow:
                        this.players[i].spriteName = "Loser_Yellow";
                        break;
                    case PorcupineType.Red:
                        this.players[i].spriteName = "Loser_Red";
                        break;
                    case PorcupineType.Green:
                        this.players[i].spriteName = "Loser_Green";
                        break;
                    case PorcupineType.Blue:
                        this.players[i].spriteName = "Loser_Blue";
                        break;
                    case PorcupineType.Orange:
                        this.players[i].spriteName = "Loser_Orange";
                        break;
                    case PorcupineType.Pink:
                        this.players[i].spriteName = "Loser_Pink";
                        break;
                }

                //get place
                if (i > 0)
                {
                    if (UIManager.mode == GameMode.Arena)
                    {
                        if (players[i - 1].skulls > players[i].skulls)
                        {
                            place++;
                        }
                    } else if (UIManager.mode == GameMode.Deathmatch)
                    {
                        if (players[i - 1].victories > players[i].victories)
                        {
                            place++;
                        }
                    }
                }

                switch (place)
                {
                    case 1:
                        medals[i].spriteName = "Medal_1st";
                        break;
                    case 2:
                        medals[i].spriteName = "Medal_2nd";
                        break;
                    case 3:
                        medals[i].spriteName = "Medal_3rd";
                        break;
                    case 4:
                        medals[i].spriteName = "Medal_4th";
                        break;
                }

                //set tweens.
                tween = TweenScale.Begin(this.players[i].gameObject, 0.2f, new Vector3(1, 1, 1));
                tween.from = new Vector3(0, 0, 1);
                tween.animationCurve = popEasyIn;
                tween.delay = nextDelay;

                //set tweens.
                tween = TweenScale.Begin(medals[i].gameObject, 0.2f, new Vector3(1, 1, 1));
                // Medals grow from 0.7 instead of from zero, at the same moment as their player.
                tween.from = new Vector3(0.7f, 0.7f, 1);
                tween.animationCurve = popEasyIn;
                tween.delay = nextDelay;

                // This builds the stagger: with delay 0, the slots start at 0, 0.3, 0.6 and 0.9 s.
                nextDelay += 0.3f;
            }
            else
            {
                this.players[i].gameObject.SetActive(false);
                medals[i].gameObject.SetActive(false);
            }
        }
    }
}
