/*
 * Hides the helmet visual while the item spawns and shows it once the item becomes pickable.
 */
using UnityEngine;

public class ItemHelmet : BaseItem {
    public GameObject helmet;

    public override void activate(float timer) {
        base.activate(timer);
        helmet.SetActive(false);
    }

    public override void finishActivate() {
        base.finishActivate();
        helmet.SetActive(true);
    }
}
