// Stand-in for the NGUI interface kit: UIGrid, which lays its children out in a row.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour {
    public float cellWidth = 200f;
    public bool repositionNow;

    // Active children in ordinal name order (stable, so equal names keep their child order:
    // "button10" sorts before "button9") go to x = i * cellWidth, y = 0, keeping their z.
    public void Reposition() {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) children.Add(t);
        }
        int x = 0;
        foreach (Transform t in children.OrderBy(c => c.name, System.StringComparer.Ordinal))
            t.localPosition = new Vector3(x++ * cellWidth, 0f, t.localPosition.z);
    }

    void LateUpdate() {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }
}
