/*
 * Keeps one player's HUD slot in step with that player every frame. With a player assigned, it
 * shows the avatar and the bot badge, colours the score by type, pops the score when it changes
 * and crowns the sole leader. With no player, it shows an empty slot, or hides itself in
 * Deathmatch. The scored value follows this slot's own mode field, but the empty branch reads
 * UIManager.mode.
 */
using UnityEngine;

public class PlayerHUD : MonoBehaviour
{
    public UISprite bot;
    public UISprite crown;
    public UISprite avatar;
    public UISprite empty;
    public UILabel score;
    public UILabel scoreShadow;
    public AnimationCurve popAnimation;
    public AnimationCurve colorAnimation;
    public GameMode mode;
    [HideInInspector]
    public Player player;
    /// <summary>
    /// Holds the last score shown, compared each frame to trigger the pop. It starts at 0, so a
    /// player who joins with 0 gets no pop.
    /// </summary>
    int lastScore = 0;

    void Start()
    {
    }

    void Update()
    {
        if (player != null)
        {
            // The bot badge stays hidden in the design version, even for bots.
            bot.gameObject.SetActive(player.isBot && !UIManager.isDesignVersion);
            empty.gameObject.SetActive(false);
            avatar.gameObject.SetActive(true);
            score.gameObject.SetActive(true);
            scoreShadow.gameObject.SetActive(true);

            // textColor is the target of the colour pop in Arena. A type with no case keeps white.
            Color textColor = Color.white;
            switch (player.type)
            {
                case PorcupineType.Yellow:
                    avatar.spriteName = "HUDYellow";
                    textColor = Color.yellow;
                    break;
                case PorcupineType.Green:
                    avatar.spriteName = "HUDGreen";
                    textColor = Color.green;
                    break;
                case PorcupineType.Red:
                    avatar.spriteName = "HUDRed";
                    textColor = Color.red;
                    break;
                case PorcupineType.Blue:
                    avatar.spriteName = "HUDBlue";
                    textColor = Color.blue;
                    break;
                case PorcupineType.Orange:
                    avatar.spriteName = "HUDOrange";
                    textColor = new Color(0.8117f, 0.60784f, 0.1686f);
                    break;
                case PorcupineType.Pink:
                    avatar.spriteName = "HUDPink";
                    textColor = new Color(1, 0.658f, 0.851f);
                    break;
            }


            bool isMax = true;
            switch (mode)
            {

                case GameMode.Arena:
                    // The display is capped at 99 so it stays two digits: 120 skulls shows 99, and
                    // 5 is padded to 05.
                    score.text = string.Format("{0:00}", player.skulls > 99 ? 99 : player.skulls);
                    scoreShadow.text = string.Format("{0:00}", player.skulls > 99 ? 99 : player.skulls);

                    //score pop
                    if (player.skulls != lastScore)
                    {
                        TweenScale tween = TweenScale.Begin(score.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
                        tween.from = new Vector3(1, 1, 1);
                        tween.animationCurve = popAnimation;

                        TweenColor tween2 = TweenColor.Begin(score.gameObject, 1, textColor);
                        tween2.from = Color.white;
                        tween2.animationCurve = colorAnimation;

                        lastScore = player.skulls;
                    }

                    // The crown needs a strict lead, because any other player with equal or more
                    // skulls clears isMax, so ties show no crown. Entries of the same type are
                    // skipped, which is how the player itself is left out.
                    for (int i = 0; i < PlayerCollection.Instance.players.Count; i++)
                    {
                        if (player.skulls <= PlayerCollection.Instance.players[i].skulls && player.type != PlayerCollection.Instance.players[i].type)
                        {
                            isMax = false;
                        }
                    }

                    // Zero skulls never earns a crown, so an all-zero start shows none.
                    crown.gameObject.SetActive(isMax && player.skulls > 0);

                    break;

                // Works as in Arena but counts victories, with no 99 cap and no colour tween.
                // lastScore is shared by both branches.
                case GameMode.Deathmatch:
                    score.text = string.Format("{0:00}", player.victories);
                    scoreShadow.text = string.Format("{0:00}", player.victories);

                    //score pop
                    if (player.victories != lastScore)
                    {
                        TweenScale tween = TweenScale.Begin(score.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
                        tween.from = new Vector3(1, 1, 1);
                        tween.animationCurve = popAnimation;

                        lastScore = player.victories;
                    }

                    for (int i = 0; i < PlayerCollection.Instance.players.Count; i++)
                    {
                        if (player.victories <= PlayerCollection.Instance.players[i].victories && player.type != PlayerCollection.Instance.players[i].type)
                        {
                            isMax = false;
                        }
                    }

                    crown.gameObject.SetActive(isMax && player.victories > 0);

                    break;
            }
        }
        else
        {
            // Deathmatch hides the slot entirely. Once the object is inactive, this Update stops
            // running until something reactivates it.
            if (UIManager.mode == GameMode.Deathmatch)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // The check makes the toggles happen once, when the empty slot first needs
                // showing, instead of every frame.
                if (!empty.gameObject.activeInHierarchy)
                {
                    empty.gameObject.SetActive(true);
                    avatar.gameObject.SetActive(false);
                    crown.gameObject.SetActive(false);
                    score.gameObject.SetActive(false);
                    scoreShadow.gameObject.SetActive(false);
                    bot.gameObject.SetActive(false);
                }
            }
        }
    }
}
