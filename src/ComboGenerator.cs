/*
 * Shows combo pop-ups from a fixed pool of ComboText objects and reports whether a combo window is
 * open.
 */
using UnityEngine;

public class ComboGenerator : MonoBehaviour {
    public ComboText[] comboPool;

    private float comboTimer;
    private float comboDelay = 4f;

    private static ComboGenerator _instance = null;
    public static ComboGenerator Instance {
        get {
            return _instance;
        }
    }

    [HideInInspector]
    public bool isComboPlaying {
        get {
            return comboTimer > 0;
        }
    }


    private void Awake() {
        _instance = this;
    }

    // Use this for initialization
    void Start() {

    }

    void OnDestroy() {
        _instance = null;
    }

    // Update is called once per frame
    void Update() {
        if (comboTimer > 0) {
            comboTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// A combo of exactly 2 opens a 4 s window during which isComboPlaying is true. The pop-up uses
    /// the first inactive pool entry, and nothing is shown when all entries are active.
    /// </summary>
    public void activate(Vector3 position, int combo) {
        if (combo == 2) {
            comboTimer = comboDelay;
        }
        for (int i = 0; i < comboPool.Length; i++) {
            if (!comboPool[i].gameObject.activeInHierarchy) {
                comboPool[i].activate(position, combo);
                break;
            }
        }
    }
}
