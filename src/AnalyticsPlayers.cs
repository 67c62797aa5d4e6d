/*
 * Records each death in three parallel lists that addDeathPlayer appends to together, so index i
 * in each list describes the same death; Instance points at the last component to wake and is set
 * to null by OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsPlayers : MonoBehaviour {

	public static AnalyticsPlayers Instance {
		get { return _instance; }
	}
	private static AnalyticsPlayers _instance = null;

	// One entry per death, kept in memory: the player slot, how it died and where
	[HideInInspector] public List<InputIndex> deathPlayers;
	[HideInInspector] public List<DeathType> deathTypes;
	[HideInInspector] public List<Vector3> deathPositions;

	void Awake () {
		_instance = this;
		deathPlayers = new List<InputIndex>();
		deathTypes = new List<DeathType>();
		deathPositions = new List<Vector3>();
	}

	void OnDestroy () {
		_instance = null;
	}

	public void addDeathPlayer (InputIndex index, DeathType type, Vector3 position) {
		deathPlayers.Add(index);
		deathTypes.Add(type);
		deathPositions.Add(position);
	}
}
