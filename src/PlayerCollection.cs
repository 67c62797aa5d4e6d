/*
 * Keeps the scene's single registry of players and bots. It spawns them from prefabs at respawn
 * points, wires each weapon to shared particle systems, and holds the list that bots and power-ups
 * iterate. Every frame it turns the looped stun and ice-sliding sounds on or off from the living
 * players' state. Power-up methods apply an effect to every living player of another type and play
 * a spawn effect above each one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCollection : MonoBehaviour {
    /// <summary>
    /// Indexed by PorcupineType value for humans, and by value minus 10 for bots.
    /// </summary>
    public GameObject[] playersPrefab;
    public GameObject[] playerBotsPrefab;
    public Transform[] respawnList;
    /// <summary>
    /// Indexed like the prefab arrays, so a human and a bot of the same base type share one idle
    /// particle system.
    /// </summary>
    public ParticleSystem[] idleSpikeList;
    public ParticleSystem comboParticleSystem;

    [HideInInspector]
    public List<Player> players;

    /// <summary>
    /// Set by the latest Awake and cleared in OnDestroy, so callers get null before the collection
    /// exists or after it is destroyed.
    /// </summary>
    private static PlayerCollection _instance = null;
    public static PlayerCollection Instance {
        get {
            return _instance;
        }
    }

    private void Awake() {
        _instance = this;
    }

    private void Update() {

        // Sounds are only managed during a game. While paused, both loops are stopped even if a
        // player is stunned or on ice.
        if (UIManager.mode != GameMode.None) {
            bool isStunned = false;
            bool isOnIce = false;
            for (int i = 0; i < players.Count; i++) {
                if (!players[i].isDead) {
                    if (players[i].stunTimer > 0) {
                        isStunned = true;
                    }

                    if (players[i].isOnIce) {
                        isOnIce = true;
                    }
                }
            }

            if (Time.timeScale > 0 && isStunned) {
                SoundManager.Instance.playPlayerStunned();
            } else {
                SoundManager.Instance.stopPlayerStunned();
            }

            if (Time.timeScale > 0 && isOnIce) {
                SoundManager.Instance.playIceSliding();
            } else {
                SoundManager.Instance.stopIceSliding();
            }
        }
    }

    /// <summary>
    /// Particles are stopped before emptying the list, because resetParticles walks the players;
    /// the player objects themselves are not destroyed here.
    /// </summary>
    public void clearPlayers() {
        resetParticles();

        if (ParticleManager.Instance != null) {
            ParticleManager.Instance.clear();
        }

        players.Clear();
    }

    /// <summary>
    /// Type None returns null. For example, value 12 is at least 10, so bot prefab 2 and idle
    /// particle system 2 are used, while value 3 uses human prefab 3. The input index chooses the
    /// respawn point.
    /// </summary>
    public Player addPlayer(PorcupineType type, InputIndex index) {
        Player player = null;

        if (type != PorcupineType.None) {
            GameObject playerGameObject;

            int intType = (int)type;

            if (intType < 10) {
                playerGameObject = (GameObject)Instantiate(playersPrefab[intType], Vector3.zero, Quaternion.identity);
            } else {
                intType -= 10;
                playerGameObject = (GameObject)Instantiate(playerBotsPrefab[intType], Vector3.zero, Quaternion.identity);
            }

            playerGameObject.transform.parent = transform;
            player = playerGameObject.GetComponentInChildren<Player>();
            player.transform.position = respawnList[(int)index].position;
            // The spawn point is stored on the player as its respawn position.
            player.respawPosition = respawnList[(int)index].position;
            player.weapon.idleSpikeParticleSystem = idleSpikeList[intType];
            player.input.index = index;
            player.weapon.comboParticleSystem = comboParticleSystem;
            players.Add(player);
        }

        return player;
    }

    public void resetParticles() {
        // clear all statics
        for (int i = 0; i < idleSpikeList.Length; i++) {
            idleSpikeList[i].Clear();
        }

        // deactivate all dead blood
        if (players != null) {
            for (int i = 0; i < players.Count; i++) {
                if (players[i] != null) {
                    players[i].forest_bloodDeadParticleSystem.Stop();
                    players[i].forest_bloodDeadParticleSystem.Clear();


                    players[i].cavern_bloodDeadParticleSystem.Stop();
                    players[i].cavern_bloodDeadParticleSystem.Clear();

                    players[i].ice_bloodDeadParticleSystem.Stop();
                    players[i].ice_bloodDeadParticleSystem.Clear();
                }
            }
        }
    }

    void OnDestroy() {
        _instance = null;
    }

    /// <summary>
    /// Players of the given type are exempt and dead players are skipped; the spawn effect plays at
    /// height 5 above each affected player.
    /// </summary>
    public void stunPlayers(PorcupineType type) {
        for (int i = 0; i < players.Count; i++) {
            if (players[i].type != type && !players[i].isDead) {
                players[i].stun();
                ParticleManager.Instance.playSpawn(new Vector3(players[i].transform.position.x, 5, players[i].transform.position.z));
            }
        }
    }

    /// <summary>
    /// Same pattern as stunPlayers, applying slowPlayer.
    /// </summary>
    public void slowPlayers(PorcupineType type) {
        for (int i = 0; i < players.Count; i++) {
            if (players[i].type != type && !players[i].isDead) {
                players[i].slowPlayer();
                ParticleManager.Instance.playSpawn(new Vector3(players[i].transform.position.x, 5, players[i].transform.position.z));
            }
        }
    }

    /// <summary>
    /// Same pattern as stunPlayers, applying reversePlayerInput.
    /// </summary>
    public void reverseInputPlayers(PorcupineType type) {
        for (int i = 0; i < players.Count; i++) {
            if (players[i].type != type && !players[i].isDead) {
                players[i].reversePlayerInput();
                ParticleManager.Instance.playSpawn(new Vector3(players[i].transform.position.x, 5, players[i].transform.position.z));
            }
        }
    }

    /// <summary>
    /// Same pattern as stunPlayers, applying blockPlayerShoot.
    /// </summary>
    public void blockShootPlayers(PorcupineType type) {
        for (int i = 0; i < players.Count; i++) {
            if (players[i].type != type && !players[i].isDead) {
                players[i].blockPlayerShoot();
                ParticleManager.Instance.playSpawn(new Vector3(players[i].transform.position.x, 5, players[i].transform.position.z));
            }
        }
    }
}
