/*
 * Turns Minion into the fast variant: it sets type MinionFast and, in Start, a random top speed of
 * 9–10, a range and an acceleration. Once activate's one-second timerRespawn runs out while the
 * enemy is moving, it plays the running sound on every fixed step and stops or restarts that sound
 * on pause and resume.
 */
using UnityEngine;

public class Fast : Minion
{
  #region Methods

  protected override void Awake()
  {
    base.Awake();

    currentType = EnemyType.MinionFast;
  }

  protected override void Start()
  {
    base.Start();

    maxVelocity = Random.Range(9.0f, 10.0f);
    range = 0.3f;
    acceleration = 60.0f;
  }

  protected override void Update()
  {
    base.Update();
  }

  protected override void FixedUpdate()
  {
    base.FixedUpdate();

    if ((currentAction == EnemyAction.Move) ||
        (currentAction == EnemyAction.Pathfinding) ||
        (currentAction == EnemyAction.KeepFollowing))
    {
      if (timerRespawn <= 0)
      {
        // This is called on every fixed step of movement, not once.
        SoundManager.Instance.playFastWolvRunning();
      }
    }
  }

  protected override void LateUpdate()
  {
    base.LateUpdate();
  }

  public override void activate(Vector3 enemyPosition)
  {
    base.activate(enemyPosition);

    distancePlayer = 1000.0f;

    // This replaces the base 0.5 s, so the running sound waits for one second of movement.
    timerRespawn = 1.0f;
  }

  public override void pause()
  {
    base.pause();

    if (currentAction != EnemyAction.Dead)
    {
      SoundManager.Instance.stopFastWolvRunning();
    }
  }

  public override void resume()
  {
    base.resume();

    if (currentAction != EnemyAction.Dead)
    {
      SoundManager.Instance.playFastWolvRunning();
    }
  }

  #endregion Methods
}
