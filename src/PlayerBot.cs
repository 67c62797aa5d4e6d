/*
 * Drives a computer-controlled player each physics step by blending several steering urges into
 * one desired direction, then snapping it to the best of eight compass directions. Timers counted
 * down in Update give it a stop-and-go rhythm while armed, short avoidance locks and a stuck
 * state. FixedUpdate reads those timers to roam, seek skulls in Arena mode, keep away from rivals
 * and sidestep the line of any weapon in motion. A context map scores the eight directions against
 * obstacles and nearby players before velocity is applied. When armed and its shot cooldown has
 * run out, it shoots at the nearest rival with a clear snapped line.
 */
using UnityEngine;

public class PlayerBot : Player {
    public LayerMask shootLayerMask;
    public LayerMask avoidanceLayerMask;

    /// <summary>
    /// Counts sharp reversals of heading within a rolling 2.5 s window; more than four trigger the
    /// same escape turn as being stuck.
    /// </summary>
    private int directionCount;
    private float directionTimer;
    /// <summary>
    /// While positive, the bot is treated as stuck: skull seeking is skipped and the run/stop
    /// rhythm applies even without a weapon. It is set to stuckDelay when armed, otherwise 5 s.
    /// </summary>
    private float stuckTimer;
    /// <summary>
    /// Accumulates time spent within 1 unit of lastPosition while moving; reaching stuckDelay
    /// declares the bot stuck.
    /// </summary>
    private float stuckTestTimer;
    private Vector3 lastPosition = Vector3.zero;
    private Vector3 testDirection = Vector3.zero;
    private float stuckDelay = 0.3f;

    /// <summary>
    /// How far along a rival's weapon line the bot notices it, rerolled between 0.1 and 2 on each
    /// restart; the bot's own weapon always uses 8.
    /// </summary>
    private float avoidDistance;
    /// <summary>
    /// While positive, the roaming and skull-seeking part of FixedUpdate is skipped, so an
    /// avoidance move is held for avoidDelay.
    /// </summary>
    private float avoidTimer;
    private float avoidDelay = 0.1f;

    private float runTimer;
    private float stopTimer;
    private float shootTimer;

    /// <summary>
    /// When true and unarmed, the bot stops keeping its distance from rivals; rerolled with a 40%
    /// chance after each shot, escape turn and restart.
    /// </summary>
    private bool ignorePlayer;

    /// <summary>
    /// Minimum x or z component that convertDirection rounds to a full step.
    /// </summary>
    private float deadZone = 0.25f;
    /// <summary>
    /// Remembers the last sidestep side so a dodge keeps going the same way while avoidTimer runs.
    /// </summary>
    private bool avoidLeft = true;

    /// <summary>
    /// One score per compass slot from getDirection: higher is more desirable, and -1 marks a
    /// blocked slot.
    /// </summary>
    private float[] contextMap = new float[8];

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
        isBot = true;
        testDirection = transform.forward;
    }

    protected override void Update() {
        base.Update();

        if (avoidTimer > 0) {
            avoidTimer -= Time.deltaTime;
        }

        // The shot cooldown only runs down while armed.
        if (shootTimer > 0 && isHoldingWeapon) {
            shootTimer -= Time.deltaTime;
        }

        if (stuckTimer > 0) {
            stuckTimer -= Time.deltaTime;
        }

        // Stop and run phases alternate only while armed: a 0.3–0.5 s stop is followed by a
        // 0.8–1.6 s run, and the reverse. When unarmed, both timers freeze where they are.
        if (stopTimer > 0 && isHoldingWeapon) {
            stopTimer -= Time.deltaTime;
            if (stopTimer <= 0) {
                runTimer = Random.Range(0.8f, 1.6f);
            }
        } else if (runTimer > 0 && isHoldingWeapon) {
            runTimer -= Time.deltaTime;
            if (runTimer <= 0) {
                stopTimer = Random.Range(0.3f, 0.5f);
            }
        }

    }

    protected override void FixedUpdate() {
        base.FixedUpdate();

        // Steering only runs for a live, unstunned bot with input enabled while the game is not
        // paused.
        if (!isDead && stunTimer <= 0 && inputEnabled && Time.timeScale > 0 && isBot) {
            // Starts from last step's heading, so every urge below is added onto current motion
            // rather than replacing it.
            Vector3 newDirection = movementDirection;

            if (avoidTimer <= 0) {
                if (isMoving) {
                    // Progress is measured from the last point where the bot had moved more than 1
                    // unit, not from the previous step.
                    if (Vector3.Distance(lastPosition, transform.position) > 1f) {
                        stuckTestTimer = 0f;
                        lastPosition = transform.position;
                    } else {
                        stuckTestTimer += Time.deltaTime;

                        if (stuckTestTimer >= stuckDelay) {
                            stuckTestTimer = 0;
                            stuckTimer = isHoldingWeapon ? stuckDelay : 5.0f;

                            // Escape turn: reverse the heading, then rotate it 60–90 degrees to a
                            // random side.
                            newDirection = Quaternion.Euler(0, (Random.Range(0, 100) > 50) ? Random.Range(-90f, -60f) : Random.Range(60f, 90f), 0) * -newDirection;
                            ignorePlayer = Random.Range(0f, 100f) < 40f;
                        }
                    }
                }

                // When armed, protected, stuck or with the weapon not stopped, the bot follows the
                // run/stop rhythm; otherwise it drifts toward its weapon's position.
                if (isHoldingWeapon || !isWeaponStopped || isProtected || stuckTimer > 0) {
                    if (runTimer > 0) {
                        // During a run, the heading is doubled and given a random 0.5-length
                        // jitter on the ground plane, capped at 2, then added back and normalised.
                        // For example, heading (0,0,1) ends within about ten degrees of forward.
                        Vector3 run1 = newDirection * 2f;
                        Vector3 run2 = Random.insideUnitCircle.normalized * 0.5f;
                        // insideUnitCircle lies in XY, so its y is moved to z to put the jitter on
                        // the ground plane.
                        run2.z = run2.y;
                        run2.y = 0;
                        Vector3 run = run1 + run2;
                        run = Vector3.ClampMagnitude(run, 2f);
                        newDirection = (newDirection + run).normalized;
                    } else if (stopTimer > 0) {
                        // A zero heading skips the context map and stops the bot for this step.
                        newDirection = Vector3.zero;
                    }

                } else {
                    // The pull toward the weapon is capped at 2 units, so a distant weapon does
                    // not fully override the current heading.
                    Vector3 wander = Vector3.ClampMagnitude(weapon.transform.position - transform.position, 2f);
                    newDirection = (movementDirection + wander).normalized;
                }

                if (UIManager.mode == GameMode.Arena) {

                    if (!isProtected && stuckTimer <= 0) {
                        // Picks among free skulls and skulls of the bot's own type. A free skull
                        // is taken at any range over no target or a non-free one, and between two
                        // free skulls the closer wins. A non-free own skull is taken whenever it
                        // is closer than minDistance, which starts at 6 and shrinks to each chosen
                        // skull's distance.
                        Skull targeSkull = null;
                        float minDistance = 6f;
                        for (int i = 0; i < Skull.skulls.Length; i++) {
                            if (Skull.skulls[i].porcupineType == type || Skull.skulls[i].isFree) {
                                if (Vector3.Distance(transform.position, Skull.skulls[i].transform.position) < minDistance || Skull.skulls[i].isFree) {
                                    if (Vector3.Distance(transform.position, Skull.skulls[i].transform.position) < minDistance && targeSkull != null && targeSkull.isFree && Skull.skulls[i].isFree || ((targeSkull == null || !targeSkull.isFree) && Skull.skulls[i].isFree || !Skull.skulls[i].isFree)) {
                                        targeSkull = Skull.skulls[i];
                                        minDistance = Vector3.Distance(transform.position, Skull.skulls[i].transform.position);
                                    }
                                }
                            }
                        }

                        if (targeSkull != null) {
                            Vector3 skull = Vector3.ClampMagnitude(targeSkull.transform.position - transform.position, 2f);
                            newDirection = (newDirection + skull).normalized;
                        }
                    }
                }
            }

            // Pushes away from living rivals within 3 units if they are armed, or 1.2 if not,
            // unless the bot is unarmed and ignoring players. Each push also locks out roaming for
            // avoidDelay.
            if (isHoldingWeapon || !ignorePlayer) {
                for (int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
                    Player targetPlayer = PlayerCollection.Instance.players[i];

                    if (targetPlayer.type != type && !targetPlayer.isDead) {
                        if (Vector3.Distance(transform.position, targetPlayer.transform.position) <= (targetPlayer.isHoldingWeapon ? 3f : 1.2f)) {
                            Vector3 separation = Vector3.ClampMagnitude(transform.position - targetPlayer.transform.position, 1.5f);
                            separation.y = 0;
                            newDirection = (newDirection + separation).normalized;
                            avoidTimer = avoidDelay;
                        }
                    }
                }
            }

            RaycastHit hit;

            // Dodges any weapon not stopped whose forward ray hits this bot, cast 8 units for its
            // own weapon and avoidDistance for rivals'. A rival's line triggers a dodge 40% of the
            // time per step; the bot's own weapon always does.
            for (int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
                Player targetPlayer = PlayerCollection.Instance.players[i];

                if (!targetPlayer.isWeaponStopped) {
                    if (Physics.Raycast(targetPlayer.weapon.transform.position, targetPlayer.weapon.transform.forward, out hit, this == targetPlayer ? 8f : avoidDistance, targetPlayer.weapon.layerMask)) {
                        if (hit.collider.CompareTag("Player")) {
                            Player avoidPlayer = hit.rigidbody.GetComponent<Player>();

                            if (this == avoidPlayer) {
                                if (Random.Range(0f, 100f) < 40f || this == targetPlayer) {

                                    // side is the y component of Cross(weapon forward, heading).
                                    // Its sign tells which side of the weapon line the bot is
                                    // heading toward, and zero means parallel.
                                    float side = targetPlayer.weapon.transform.forward.x * -newDirection.z + targetPlayer.weapon.transform.forward.z * newDirection.x;
                                    Vector3 avoidDirection;

                                    // A new side is only chosen when no avoidance is in progress;
                                    // otherwise, or when side is zero, the remembered side is
                                    // reused.
                                    if (side < 0f && avoidTimer <= 0) {
                                        avoidLeft = true;
                                        avoidDirection = Vector3.Cross(targetPlayer.weapon.transform.forward, Vector3.down);
                                        avoidDirection.y = 0;
                                    } else if (side > 0f && avoidTimer <= 0) {
                                        avoidLeft = false;
                                        avoidDirection = Vector3.Cross(targetPlayer.weapon.transform.forward, Vector3.up);
                                        avoidDirection.y = 0;
                                    } else {
                                        avoidDirection = Vector3.Cross(targetPlayer.weapon.transform.forward, avoidLeft ? Vector3.down : Vector3.up);
                                        avoidDirection.y = 0;
                                    }

                                    // The perpendicular is weighted by 4 so the sidestep dominates
                                    // the heading.
                                    newDirection = (newDirection + avoidDirection * 4f).normalized;

                                    avoidTimer = avoidDelay;
                                }
                            }
                        }
                    }
                }
            }

            // The heading is replaced by the best of the eight compass directions. If every slot
            // scores -1, chooseDirection returns zero and the bot stops.
            if (newDirection != Vector3.zero) {
                clearContext();
                collision(newDirection.normalized);
                newDirection = chooseDirection();
            }

            if (newDirection != Vector3.zero) {
                isMoving = true;
                newDirection.y = 0;
                if (isCollidingObstacle) {
                    // Against an obstacle, a heading pointing partly into it (dot between -0.9 and
                    // 0) is projected onto the obstacle's surface so the bot slides along it. A
                    // nearly head-on heading is left unchanged.
                    float dot = Vector3.Dot(obstacleNormal, newDirection);
                    if (dot < 0 && dot > -0.9f) {
                        Vector3 cross = Vector3.Cross(obstacleNormal, newDirection);
                        newDirection = (Vector3.Cross(cross.normalized, obstacleNormal)).normalized;
                    }
                }

                movementDirection = newDirection;
                movementDirection.y = 0;
                lastDirection = movementDirection;


                if (directionTimer > 0) {
                    directionTimer -= Time.deltaTime;
                    if (directionTimer <= 0) {
                        directionCount = 0;
                    }
                }

                // A turn of more than about 100 degrees from testDirection counts as a reversal.
                // Each reversal restarts the 2.5 s window, so a fifth reversal before any window
                // lapses forces an escape turn.
                if (Vector3.Dot(movementDirection, testDirection) < -0.2f) {
                    testDirection = movementDirection;
                    directionCount++;
                    directionTimer = 2.5f;

                    if (directionCount > 4) {
                        directionCount = 0;
                        stuckTestTimer = 0;
                        stuckTimer = isHoldingWeapon ? stuckDelay : 5.0f;

                        // This escape turn only changes the velocity applied below;
                        // movementDirection keeps the pre-turn heading.
                        newDirection = Quaternion.Euler(0, (Random.Range(0, 100) > 50) ? Random.Range(-90f, -60f) : Random.Range(60f, 90f), 0) * -newDirection;
                        ignorePlayer = Random.Range(0f, 100f) < 40f;
                    }
                } else {
                    if (directionTimer <= 0) {
                        directionCount = 0;
                    }
                }


                // On ice the bot accelerates and may drift; elsewhere its velocity is set directly
                // to full speed along the heading.
                if (isOnIce) {
                    rigidbody.AddForce(newDirection * acceleration, ForceMode.Acceleration);
                    if (rigidbody.velocity.magnitude > maxVelocity) {
                        rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
                    }
                } else {
                    rigidbody.velocity = newDirection * maxVelocity;

                    if (rigidbody.velocity.magnitude > maxVelocity) {
                        rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
                    }
                }
            } else {
                // Standing still keeps the previous facing; on ice the existing velocity is left
                // to slide.
                movementDirection = lastDirection;
                if (!isOnIce) {
                    rigidbody.velocity = Vector3.zero;
                }
            }

            // shooting
            if (isHoldingWeapon && shootTimer <= 0) {
                Player targetPlayer = null;
                float minDistance = float.PositiveInfinity;
                // Once any rival's snapped line meets the shoot mask within 3 units, isNearMe
                // stays true for the rest of the loop, so rivals later in the list cannot be
                // chosen in this pass.
                bool isNearMe = false;
                for (int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
                    Player tp = PlayerCollection.Instance.players[i];

                    if (tp.type != type && !tp.isDead && !tp.isProtected) {
                        // Rays are cast along the direction snapped to eight ways, not straight at
                        // the rival.
                        Vector3 testDirection = convertDirection((tp.transform.position - transform.position).normalized);

                        if (Physics.Raycast(transform.position, testDirection, out hit, 10, (int)shootLayerMask)) {
                            if (Vector3.Distance(transform.position, hit.point) < 3f) {
                                isNearMe = true;
                            }
                        }

                        // A rival qualifies when nothing on the shoot mask lies along the snapped
                        // line within the true distance to it; the nearest qualifying rival wins.
                        if (!Physics.Raycast(transform.position, testDirection, out hit, Vector3.Distance(transform.position, tp.transform.position), (int)shootLayerMask) && Vector3.Distance(transform.position, tp.transform.position) < minDistance && !isNearMe) {
                            targetPlayer = tp;
                            minDistance = Vector3.Distance(transform.position, tp.transform.position);
                        }


                    }
                }

                if (targetPlayer != null) {
                    Vector3 direction = convertDirection((targetPlayer.transform.position - transform.position).normalized);
                    // movementDirection is set to the snapped aim just before shoot(), and a new
                    // 0.5–2 s cooldown follows.
                    movementDirection = direction;
                    shoot();
                    shootTimer = Random.Range(0.5f, 2f);
                    ignorePlayer = Random.Range(0f, 100f) < 40f;
                }

            }

        }
    }

    protected override void LateUpdate() {
        base.LateUpdate();
    }

    public override void restartPlayer() {
        base.restartPlayer();

        // Each life rerolls the bot's temperament: whether it ignores rivals, its first shot
        // delay, its first run length and its dodge range.
        ignorePlayer = Random.Range(0f, 100f) < 40f;
        shootTimer = Random.Range(0.3f, 1.5f);
        runTimer = Random.Range(0.8f, 3f);
        stopTimer = 0;
        avoidDistance = Random.Range(0.1f, 2f);
    }

    private void clearContext() {
        for (int i = 0; i < contextMap.Length; i++) {
            contextMap[i] = 0;
        }
    }

    /// <summary>
    /// Scores each slot by its dot product with the desired heading. For example, heading (0,0,1)
    /// gives slot 4 a score of 1, slots 3 and 5 about 0.71, and slot 0 a score of -1. A player just
    /// ahead in a slot halves a positive score, and an avoidance-mask hit within 1.5 units sets it
    /// to -1.
    /// </summary>
    private void collision(Vector3 movementDirection) {
        Vector3 collisionDirection = Vector3.zero;

        RaycastHit hit;
        for (int i = 0; i < contextMap.Length; i++) {
            collisionDirection = getDirection(i);
            contextMap[i] = Vector3.Dot(movementDirection, collisionDirection);

            // The ray starts 0.9 units out along the slot and checks the next 0.5 units.
            if (Physics.Raycast(transform.position + collisionDirection * 0.9f, collisionDirection, out hit, 0.5f, weapon.layerMask)) {
                if (hit.collider.CompareTag("Player")) {
                    Player hitPlayer = hit.rigidbody.GetComponent<Player>();
                    if (contextMap[i] > 0) {
                        contextMap[i] *= 0.5f;
                    }
                }
            }

            if (Physics.SphereCast(transform.position, 0.5f, collisionDirection, out hit, 1.5f, (int)avoidanceLayerMask) || Physics.Raycast(transform.position, collisionDirection, out hit, 1.5f, (int)avoidanceLayerMask)) {
                contextMap[i] = -1;
            }
        }
    }

    /// <summary>
    /// Returns the slot with the highest score, with ties keeping the lower index. Starting at -1
    /// with a strict comparison means slots scoring -1 never win, and zero is returned when all
    /// slots do.
    /// </summary>
    private Vector3 chooseDirection() {
        float highestContext = -1;
        int highestContextSlot = -1;
        for (int i = 0; i < contextMap.Length; i++) {
            if (highestContext < contextMap[i]) {
                highestContext = contextMap[i];
                highestContextSlot = i;
            }
        }

        return highestContextSlot >= 0 ? getDirection(highestContextSlot) : Vector3.zero;
    }

    /// <summary>
    /// Maps slots 0–7 to unit directions on the ground plane, starting at -z and stepping 45
    /// degrees through -x, +z and +x; indexes outside 0–7 give zero.
    /// </summary>
    private Vector3 getDirection(int i) {
        Vector3 dir = Vector3.zero;
        switch (i) {
            case 0:
                dir.Set(0, 0, -1);
                break;
            case 1:
                dir.Set(-1, 0, -1);
                break;
            case 2:
                dir.Set(-1, 0, 0);
                break;
            case 3:
                dir.Set(-1, 0, 1);
                break;
            case 4:
                dir.Set(0, 0, 1);
                break;
            case 5:
                dir.Set(1, 0, 1);
                break;
            case 6:
                dir.Set(1, 0, 0);
                break;
            case 7:
                dir.Set(1, 0, -1);
                break;
        }

        return dir.normalized;
    }

    /// <summary>
    /// Rounds each of x and z to -1, 0 or 1 using deadZone, then normalises. For example,
    /// (0.9,0,0.2) becomes (1,0,0) and (0.7,0,0.7) becomes about (0.71,0,0.71); a vector with both
    /// parts within 0.25 yields zero.
    /// </summary>
    private Vector3 convertDirection(Vector3 direction) {
        Vector3 newDirection = Vector3.zero;
        if (direction.z > deadZone) {
            newDirection.z++;
        }

        if (direction.z < -deadZone) {
            newDirection.z--;
        }

        if (direction.x > deadZone) {
            newDirection.x++;
        }

        if (direction.x < -deadZone) {
            newDirection.x--;
        }

        return newDirection.normalized;
    }
}
