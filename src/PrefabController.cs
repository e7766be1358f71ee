/*
 * Pools scene objects by integer tag. GetOrCreateInstance pops a deactivated instance from the
 * tag's stack or instantiates the prefab, and MoveInstanceToPool deactivates an object and pushes
 * it back. Only objects with a PrefabControllerPoolItem component are pooled; new ones are stamped
 * with this controller and their tag so they can be returned later, and Initialize runs on every
 * hand-out. The public Instantiate methods pair each tag with its prefab, while the info panel is
 * always freshly instantiated.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabController: MonoBehaviour {

    /// <summary>
    /// These are pool keys. Each tag must always be used with the same prefab, because a reused
    /// instance is returned whatever prefab is passed.
    /// </summary>
    private const int PS_BLOOD_TAG = 1;
    private const int PS_BRICKS_TAG = 2;
    private const int PS_SOLID_TAG = 3;
    private const int PS_BLOOD_SLIMER_TAG = 4;
    private const int PS_MEAT_DECAY_TAG = 5;
    private const int PS_FIRE_EXPLODE_TAG = 6;
    private const int PS_SHOT_SMOKE_TAG = 7;
    private const int PS_MEAT_BLOOD_TAG = 8;
    private const int FIREBALL_TAG = 9;
    private const int PS_FIREBALL_CAST_TAG = 10;
    private const int PS_RISING_NUMBER_TAG = 11;
    private const int BLOOD_SPLATTER = 12;
    private const int BIG_STEP_DUST = 13;
    private const int LIGHTNING_TAG = 14;
    private const int PS_BOSS_HEAD_EXPLOSION_TAG = 15;
    private const int PS_SHOT_SHELL = 16;
    private const int PS_ELECTRIC_SPARCLES = 17;
    private const int PS_LIGHTNIGBALL_EXPLOSION = 18;

    public GameObject psBlood;
    public GameObject psSolid; 
    public GameObject psBloodSlimer;
    public GameObject psMeatDecay;
    public GameObject psFireExplode;
    public GameObject risingText;
    public GameObject fireball;
    public GameObject bloodSplatter;
    public GameObject shotSmoke;
    public GameObject fireballCast;
    public GameObject psMeatBlood;
    public GameObject psBricksCrash;
    public GameObject psStepDust;
    public GameObject lightning;
    public GameObject psBossHeadExplosion;
    public GameObject psShotShell;
    public GameObject psElectircSparcles;
    public GameObject psLightningballExplosion;

    public GameObject statisticsKeeper;

    public GameObject characterInfoPanel;

    /// <summary>
    /// One LIFO stack per tag, created on first return. Stacks have no size limit, and the most
    /// recently returned instance is reused first.
    /// </summary>
    private IDictionary<int, Stack<GameObject>> psPool = new Dictionary<int, Stack<GameObject>>();

    private GameObject GetFromPool(int tag) {
        // Returns null both for a tag never pooled and for an empty stack, so callers treat either
        // case as a miss.
        if (!psPool.ContainsKey(tag)) {
            return null;
        }
        return psPool[tag].Count > 0 ? psPool[tag].Pop() : null;
    }

    private void PutToPool(int tag, GameObject go) {
        if (!psPool.ContainsKey(tag)) {
            psPool[tag] = new Stack<GameObject>();
        }
        psPool[tag].Push(go);
    }

    public GameObject GetOrCreateInstance(int tag, GameObject prefab) {
        GameObject result = GetFromPool(tag);

        if (result == null)
        {

            // The prefab is read only on a pool miss.
            result = Instantiate(prefab) as GameObject;
            PrefabControllerPoolItem pooledItem = result.GetComponent<PrefabControllerPoolItem>();
            if (pooledItem != null)
            {
                // Stamping happens only at creation; reused instances keep the tag and caster they
                // were given then.
                pooledItem.Caster = this;
                pooledItem.PoolItemTag = tag;               
            }
        }
        else
        {
            // Pooled objects were deactivated when returned, so they are reactivated before reuse.
            result.SetActive(true);
        }

        PrefabControllerPoolItem item = result.GetComponent<PrefabControllerPoolItem>();
        if (item != null)
        {
            // Runs for new and reused instances alike, after any reactivation.
            item.Initialize();
        }
        return result;
    }

    public void MoveInstanceToPool(GameObject go) {
        // Objects without a pool item component are deactivated but not stored, so they are never
        // reused or destroyed here.
        go.SetActive(false);
        PrefabControllerPoolItem item = go.GetComponent<PrefabControllerPoolItem>();
        if (item != null)
        {          
            PutToPool(item.PoolItemTag, go);
        }
    }

    public ParticleSystem InstantiateShotShellPs() {
       // The particleSystem shortcut returns the ParticleSystem on the object, or null if the
       // prefab has none.
       return GetOrCreateInstance(PS_SHOT_SHELL, psShotShell).particleSystem;
    }

    public ParticleSystem InstantiateBricksCrashPs() {
        return GetOrCreateInstance(PS_BRICKS_TAG, psBricksCrash).particleSystem;
    }

    public ParticleSystem InstantiateMeatBloodPs() {
        return GetOrCreateInstance(PS_MEAT_BLOOD_TAG, psMeatBlood).particleSystem;
    }

    public ParticleSystem InstantiateFireBallCastPs() {
        return GetOrCreateInstance(PS_FIREBALL_CAST_TAG, fireballCast).particleSystem;
    }

    public ParticleSystem InstantiateShotSmokePs() {
        return GetOrCreateInstance(PS_SHOT_SMOKE_TAG, shotSmoke).particleSystem;
    }

    public ParticleSystem InstantiateStepDustPs() {
        return GetOrCreateInstance(BIG_STEP_DUST, psStepDust).particleSystem;
    }

    public ParticleSystem InstantiateBloodPs() {
        return GetOrCreateInstance(PS_BLOOD_TAG, psBlood).particleSystem;
    }

    public ParticleSystem InstantiateLightningBallExplosionPs() {
        return GetOrCreateInstance(PS_LIGHTNIGBALL_EXPLOSION, psLightningballExplosion).particleSystem;
    }

    public ParticleSystem InstantiateSolidPs() {
        return GetOrCreateInstance(PS_SOLID_TAG, psSolid).particleSystem;
    }

    public ParticleSystem InstantiateBloodSlimerPs() {
        return GetOrCreateInstance(PS_BLOOD_SLIMER_TAG, psBloodSlimer).particleSystem;
    }

    public ParticleSystem InstantiateMeatDecayPs() {
        return GetOrCreateInstance(PS_MEAT_DECAY_TAG, psMeatDecay).particleSystem;
    }

    public ParticleSystem InstantiateFireExplodePs() {
        return GetOrCreateInstance(PS_FIRE_EXPLODE_TAG, psFireExplode).particleSystem;
    }

    public ParticleSystem InstantiateElectricSparclesPs() {
        return GetOrCreateInstance(PS_ELECTRIC_SPARCLES, psElectircSparcles).particleSystem;
    }

    public GameObject InstantiateFireball() {
        return GetOrCreateInstance(FIREBALL_TAG, fireball);
    }

    public GameObject InstantiateLightning() {
        return GetOrCreateInstance(LIGHTNING_TAG, lightning);
    }

    public GameObject InstantiateRisingNumber(int num) {
        GameObject result = GetOrCreateInstance(PS_RISING_NUMBER_TAG, risingText);
        // InitNumber is sent with SendMessage after Initialize has run, for new and reused
        // instances alike.
        result.SendMessage("InitNumber", num);
        return result;
    }

    public GameObject InstantiateBloodSplatter() {
        return GetOrCreateInstance(BLOOD_SPLATTER, bloodSplatter);
    }

    public CharacterInfoPanel InstantiateInfoPanel() {
        // Bypasses the pool, so each call creates a new panel.
        return (Instantiate(characterInfoPanel) as GameObject).GetComponent<CharacterInfoPanel>();
    }

    public GameObject InstantiateBossHeadExplosion()
    {
        return GetOrCreateInstance(PS_BOSS_HEAD_EXPLOSION_TAG, psBossHeadExplosion);
    }




}
