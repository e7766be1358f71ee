/*
 * Base for objects the player can use. Subclasses override OnInterraction, whose default does
 * nothing.
 */
using UnityEngine;

public class InteractiveObject : BaseEntityBehaviour {
    public const string INTERACTIVE_OBJECT_TAG = "interactive";

    public virtual void OnInterraction(GameObject gameObject) { }
}
