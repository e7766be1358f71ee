/*
 * Routes Unity's per-object messages to virtual hooks, so subclasses override Init, Progress,
 * FixedProgress, OnPostProgress and the collision hooks instead of Unity message methods. Trigger
 * entry and collision entry both feed OnCollision, with a null Collision for triggers. Only
 * trigger exit reports OnCollisionEnded.
 */
using UnityEngine;

public class BaseEntityBehaviour : MonoBehaviour
{
    private void Start()
    {
        Init();
    }

    private void Update()
    {
        Progress();
    }

    private void OnDisable()
    {
        // OnDestroy is also Unity's destroy message, so overrides of it run when the object is
        // disabled and again when it is destroyed.
        OnDestroy();
    }

    private void FixedUpdate()
    {
        FixedProgress();
    }

    private void LateUpdate()
    {
        OnPostProgress();
    }

    public virtual void Init()
    {
    }

    public virtual void Progress()
    {
    }
    
    public virtual void FixedProgress()
    {
    }
    
    public virtual void OnCollision(Collider collider, Collision collision = null)
    {
    }

    public virtual void OnCollisionEnded(Collider collider)
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        OnCollision(other,null);
    }

    private void OnTriggerExit(Collider other)
    {
        OnCollisionEnded(other);
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        OnCollision(collision.collider, collision);
    }
    
    public virtual void OnDestroy()
    {
    }
    
    public virtual void OnPostProgress()
    {
    }

    public void SetLayerRecursively(int newLayer)
    {
        SetLayerRecursively(gameObject, newLayer);
    }

    /// <summary>
    /// Walks the transform hierarchy depth first, setting the layer on every descendant.
    /// </summary>
    public void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    protected void SetAllAnimationsSpeed(float speed)
    {
        foreach (AnimationState animState in animation)
        {
            animState.speed = speed;
        }
    }
}
