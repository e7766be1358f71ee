/*
 * Spawns copies of a prefab at a fixed interval while fewer than maxEnemies of its spawned objects
 * are alive. Progress counts the timer down and starts GenerateEnemy. That coroutine plays the
 * spawner's animation forward, waits one clip length, plays it backward and only then creates the
 * enemy. CheckKilledEnemies drops destroyed entries from the list so the live count can fall and
 * spawning can resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGenerator : BaseEntityBehaviour {
    public GameObject asset;
    public float generationInterval = 3;
    public float generationYOffset;
    public int maxEnemies = 3;
    public bool skipFirst;
    private float timeToGenerate;
    private IList<GameObject> childrenList = new List<GameObject>();

    public void Start() {
        // Without skipFirst the timer starts at zero, so the first enemy is requested on the first
        // Progress call.
        if(skipFirst) {
            timeToGenerate = generationInterval;
        }
    }

    public override void Progress() {
        base.Progress();
        if (childrenList.Count < maxEnemies) {
            if(timeToGenerate > 0) {
                timeToGenerate -= Time.deltaTime;
            } else {
                StartCoroutine(GenerateEnemy());
                // The list grows only when a coroutine finishes after its animation wait, so the
                // maxEnemies check above does not yet count enemies still being generated.
                timeToGenerate = generationInterval;
            }
        }
        CheckKilledEnemies();
    }

    private GameObject CreateNewEnemy() {
        GameObject enemy = (GameObject)Instantiate(asset);
        enemy.transform.parent = GameSingletons.GetEnemyContainer().transform;
        // Puts the enemy's bottom at the spawner's bottom plus generationYOffset: the spawner's
        // centre minus half its height, plus half the enemy's height. The z coordinate is forced
        // to 0.
        enemy.transform.position = new Vector3(transform.position.x, transform.position.y - collider.bounds.size.y / 2f + enemy.collider.bounds.size.y / 2f + generationYOffset, 0);
        enemy.SendMessage("SetVanishWhenDie");
        return enemy;
    }

    private void CheckKilledEnemies() {
        for (int i = 0; i < childrenList.Count; i++) {
            // Unity's equality treats destroyed objects as null, which is how killed enemies are
            // detected here.
            if (childrenList[i] == null) {
                childrenList.RemoveAt(i);
            }
        }
    }

    private IEnumerator GenerateEnemy() {
        SetAllAnimationsSpeed(1f);
        animation.wrapMode = WrapMode.Once;
        animation.Play();
        yield return new WaitForSeconds(animation.clip.length);
        SetAllAnimationsSpeed(-1f);
        animation.Play();
        childrenList.Add(CreateNewEnemy());
    }
}
