/*
 * Adds a breakable helmet sprite to Minion. breakHelmet hides the sprite, plays the hit effects
 * and starts a one-second delayToKill, and while that delay is positive kill is ignored. Update
 * counts the delay down to exactly zero, and activate shows the helmet again for reuse.
 */
using UnityEngine;

public class Helmet : Minion
{
  #region Attributes

  public tk2dSprite helmet;

  [HideInInspector]
  public float delayToKill = 0.0f;

  #endregion Attributes

  #region Methods

  protected override void Awake()
  {
    base.Awake();

    currentType = EnemyType.Helmet;
  }

  protected override void Start()
  {
    base.Start();

    helmet.gameObject.SetActive(true);
  }

  protected override void Update()
  {
    base.Update();

    if (delayToKill > 0.0f)
    {
      delayToKill -= Time.deltaTime;

      // The clamp keeps the value at exactly zero rather than slightly negative.
      if (delayToKill < 0.0f)
      {
        delayToKill = 0.0f;
      }
    }
  }

  protected override void FixedUpdate()
  {
    base.FixedUpdate();
  }

  protected override void LateUpdate()
  {
    base.LateUpdate();
  }

  public override void activate(Vector3 enemyPosition)
  {
    base.activate(enemyPosition);

    helmet.gameObject.SetActive(true);
  }

  public void breakHelmet()
  {
    delayToKill = 1.0f;
    helmet.gameObject.SetActive(false);
    ParticleManager.Instance.playHelmetHit(helmet.transform.position, Quaternion.Euler(-90.0f, 0, 0));
    SoundManager.Instance.playHelmetBreak();
  }

  public override void kill(Vector3 weaponDirection)
  {
    // A kill call within about one second of breakHelmet does nothing, and nothing here kills the
    // enemy when the delay ends.
    if (delayToKill <= 0.0f)
    {
      base.kill(weaponDirection);
    }
  }

  #endregion Methods
}
