/*
 * Scatters stone obstacles at random inside inspector-set rectangles when the scene starts,
 * keeping them apart from existing colliders. Each area places its own number of stones. A stone
 * that finds no free spot within 2000 tries is skipped. recreateStones destroys the current stones
 * and runs the same placement again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoneGenerator : MonoBehaviour {

	public GameObject stonePrefab;

	public SpannableArea[] stoneAreas;

	public static StoneGenerator Instance{
		get{return _instance;}
	}
	private static StoneGenerator _instance = null;

	private int stressCount;

	private List<Stone> stones;

	// Use this for initialization
	void Awake () {
		_instance = this;
	}

	void Start () {
		stones = new List<Stone> ();
		createStones ();
	}

	// Update is called once per frame
	void Update () {

	}

	void OnDestroy(){
		_instance = null;
	}

	private void createStones(){
		if (stonePrefab != null && stoneAreas != null && stoneAreas.Length > 0) {

			stressCount = 0;

			for (int i = 0; i < stoneAreas.Length; i++) {
				SpannableArea area = stoneAreas[i];

				for (int count = 0; count < area.numberOfStones; count++) {
					Vector3 spawnPos = Vector3.zero;
					bool wrongPosition = true;
					do{
						stressCount++;
						
						// The rect's y range is used as world z.
						float x = Random.Range(area.spawnnableArea.xMin, area.spawnnableArea.xMax);
						float y = Random.Range(area.spawnnableArea.yMin, area.spawnnableArea.yMax);

						spawnPos = new Vector3(x, 0.5f, y);

						// A spot is rejected if any collider lies within 2.5 units, including
						// stones placed earlier in this pass.
						if(Physics.CheckSphere(spawnPos, 2.5f)){
							x = Random.Range(area.spawnnableArea.xMin, area.spawnnableArea.xMax);
							y = Random.Range(area.spawnnableArea.yMin, area.spawnnableArea.yMax);
							spawnPos = new Vector3(x, 0.5f, y);
							wrongPosition = true;
						} else {
							// Snaps to the centre of a unit cell, so 3.7 becomes 3.5 and -1.2
							// becomes -1.5, then sinks the stone to y = -3.8.
							spawnPos.x = Mathf.Floor(spawnPos.x) + 0.5f;
							spawnPos.y = -3.8f;
							spawnPos.z = Mathf.Floor(spawnPos.z) + 0.5f;
							GameObject prefabCopy = (GameObject)GameObject.Instantiate(stonePrefab, spawnPos, Quaternion.Euler(90f, 0f, 0f));
							prefabCopy.transform.parent = transform;
							Stone stone = prefabCopy.GetComponent<Stone>();
							stones.Add(stone);
							wrongPosition = false;
							// Resetting the counter gives the next stone its own 2000 tries.
							stressCount = 0;
						}

					} while(wrongPosition && stressCount < 2000);

					if(stressCount >= 2000){
						Debug.Log("Teste");
					}
				}
			}
		}
	} 


	public void recreateStones(){
		// With no stones created, nothing is destroyed and no new placement runs.
		if (stones != null && stones.Count > 0) {
			for (int i = 0; i < stones.Count; i++) {
				// Destroy only takes effect later in the frame, so deactivating first removes the
				// old colliders from the CheckSphere tests that createStones runs straight after.
				stones[i].gameObject.SetActive(false);
				Destroy(stones[i].gameObject);
			}
			stones.Clear();
			createStones();
		}
	}

	/// <summary>
	/// Serializable so areas can be set in the inspector.
	/// </summary>
	[System.Serializable]
	public class SpannableArea{
		public Rect spawnnableArea;
		public int numberOfStones;
	}
}
