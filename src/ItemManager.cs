/*
 * Spawns timed power-up pickups: the first appears 3 s after start, and each later one 10–20 s
 * after the previous. Each spawn picks a random type from the list built in Start, which is filled
 * only in Arena mode. It then places the matching prefab at a random spawn point under this object
 * and shakes the camera.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {
    public Transform[] itemSpawnPoints;
    public GameObject itemStunPrefab;
    public GameObject itemSlowPrefab;
    public GameObject itemHelmetPrefab;
    public GameObject itemControlsPrefab;
    public GameObject itemShootsPrefab;

    private float timerNextItem;

    /// <summary>
    /// Built once in Start; only Arena mode adds entries.
    /// </summary>
    private BetterList<ItemTypes> availableItens;
				
    private float minTimeNextItem = 10f;
    private float maxTimeNextItem = 20f;

    /// <summary>
    /// Index of the previous spawn point, or -1 before the first item, so any point is allowed
    /// first.
    /// </summary>
    private int lastPoint = -1;

    private static ItemManager _instance = null;
    public static ItemManager Instance {
        get {
            return _instance;
        }
    }

    private void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    // Use this for initialization
    void Start() {
        availableItens = new BetterList<ItemTypes>();
        if (UIManager.mode == GameMode.Arena) {
            availableItens.Add(ItemTypes.Stun);
            availableItens.Add(ItemTypes.Slow);
            availableItens.Add(ItemTypes.Helmet);
            availableItens.Add(ItemTypes.Controls);
        }

        // A single timer drives spawning and is rearmed in createItem, so the next item is
        // scheduled only after the previous one spawns.
        timerNextItem = availableItens.size > 0 ? 3f : 0;
    }

    // Update is called once per frame
    void Update() {
        if (timerNextItem > 0) {
            timerNextItem -= Time.deltaTime;

            if (timerNextItem <= 0) {
                createItem();
            }
        }
    }

    private void createItem() {
        // Each available type has an equal chance.
        int index = Random.Range(0, availableItens.size);
        ItemTypes itemType = availableItens[index];

        int indexPoint = getNextPoint();
        Vector3 positionItem = itemSpawnPoints[indexPoint].position;
        if (itemType == ItemTypes.Stun) {
            GameObject stunItemGO = (GameObject)Instantiate(itemStunPrefab, positionItem, Quaternion.Euler(90, 0, 0));
            stunItemGO.transform.parent = transform;
        } else if (itemType == ItemTypes.Slow) {
            GameObject slowItemGO = (GameObject)Instantiate(itemSlowPrefab, positionItem, Quaternion.Euler(90, 0, 0));
            slowItemGO.transform.parent = transform;
        } else if (itemType == ItemTypes.Helmet) {
            GameObject helmetGO = (GameObject)Instantiate(itemHelmetPrefab, positionItem, Quaternion.Euler(90, 0, 0));
            helmetGO.transform.parent = transform;
        } else if (itemType == ItemTypes.Controls) {
            GameObject invertControlsGO = (GameObject)Instantiate(itemControlsPrefab, positionItem, Quaternion.Euler(90, 0, 0));
            invertControlsGO.transform.parent = transform;
        } else if (itemType == ItemTypes.Shoots) {
            GameObject shootsGO = (GameObject)Instantiate(itemShootsPrefab, positionItem, Quaternion.Euler(90, 0, 0));
            shootsGO.transform.parent = transform;
        }

        CameraShake.Instance.shake(Vector3.forward, 0.2f, 2);
        timerNextItem = Random.Range(minTimeNextItem, maxTimeNextItem);
    }

    /// <summary>
    /// Rerolls until the point differs from the last one, so consecutive items never share a point.
    /// This needs at least two spawn points, or the loop never ends.
    /// </summary>
    private int getNextPoint() {
        int indexPoint = 0;
        do {
            indexPoint = Random.Range(0, itemSpawnPoints.Length);
        } while (indexPoint == lastPoint);
        lastPoint = indexPoint;

        return indexPoint;
    }
}
