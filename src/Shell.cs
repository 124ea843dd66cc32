/*
 * Direct-fire shell carrying its shooter's BattleTank, removed after 15 seconds if it hits
 * nothing. A tank hit either ricochets or deals damage, pays cash to team 1 and handles kills; a
 * Base trigger deals damage the same way. Every hit path sets the BattleController's clip, plays
 * it when sound is on, and destroys the shell.
 */
using UnityEngine;

public class Shell : MonoBehaviour
{
    public BattleTank battleTank;
    float liveTime = 15;
    float radius = 7;
    float power = 300f;

    float destroyedTime;

    Vector3 startPosition;

    // Use this for initialization
    void Start()
    {
        destroyedTime = Time.time + liveTime;
        
        var ts = transform.FindChild("shell").GetComponent<TrailRenderer>();
        ts.startWidth = ts.endWidth = transform.localScale.x / 1000f;
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > destroyedTime)
            Destroy(gameObject);
    }

    void OnCollisionEnter(Collision other)
    {
        var battleController = GameObject.Find("Canvas").GetComponent<BattleController>();
        if(other.gameObject.tag == "Tank")
        {
            BaseTank tank = other.gameObject.GetComponent<BaseTank>();
            // A hit on an already dead tank returns early, so the shell stays alive and makes no
            // sound.
            if (tank.battleTank.isDead)
                return;
            // Ricochet chance in percent: armor 80 against penetration 50 gives 30, and rand runs
            // from 1 to 99, so rolls of 1 to 29 bounce off. Penetration at or above armor never
            // ricochets.
            var armorRand = tank.battleTank.armor - battleTank.penetration;
            var rand = (UnityEngine.Random.Range(0, 99) + 1);
            if (rand < armorRand)
            {
                battleController.audioSource.clip = BaseTank.RICOCHET;
            }
            else
            {
                if (tank.guiHPBar)
                {
                    // Damage varies by up to ±10% and is clipped by applyDamage, so cash counts
                    // only the hp actually removed. For example, 40 damage to a level 3 tank pays
                    // 40 * 1.6 * 3 = 192.
                    int damage = tank.battleTank.applyDamage(battleTank.damage + (int)(battleTank.damage * UnityEngine.Random.Range(-0.1f,0.1f)));
                    if (battleTank.team == 1)
                    {
                        battleController.cash += (int)(damage * 1.6f * tank.battleTank.infoTank.level);
                    }
                    tank.guiHPBar.hitDamage(damage);
                }
                if (tank.battleTank.isDead)
                {
                    tank.onDeath();
                    // Only kills of tanks outside team 1 count toward destroyedTanks and the
                    // game's kill total.
                    if (tank.battleTank.team != 1)
                    {
                        battleController.destroyedTanks++;
                        Game.instance.incrementKilledTanks();
                    }
                }
                battleController.audioSource.clip = BaseTank.ARMORHIT;
            }
            var contact = (GameObject)Instantiate(BaseTank.CONTACT);
            // The contact effect appears at the centre of the tank's body mesh, not at the point
            // of impact.
            contact.transform.position = tank.transform.FindChild("body").GetComponent<MeshRenderer>().bounds.center;
        }
        else
        {
            var contact = (GameObject)Instantiate(BaseTank.CONTACT);
            contact.transform.position = transform.position;
            battleController.audioSource.clip = BaseTank.DEATH_AUDIO;
        }
        if (Game.isSound)
            battleController.audioSource.Play();
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        var battleController = GameObject.Find("Canvas").GetComponent<BattleController>();
        // Base hits arrive through a trigger; colliders without a Base are ignored here and the
        // shell keeps flying.
        Base hitBase = other.gameObject.GetComponent<Base>();
        if (hitBase != null)
        {
            if (hitBase.guiHPBar)
            {
                int damage = hitBase.destroyable.applyDamage(battleTank.damage + (int)(battleTank.damage * UnityEngine.Random.Range(-0.1f, 0.1f)));
                if (battleTank.team == 1)
                    battleController.cash += (int)(damage * 0.6f * Game.currentLevel);
                hitBase.guiHPBar.hitDamage(damage);
            }
            if (hitBase.destroyable.isDead)
            {
                hitBase.onDeath();
            }
            battleController.audioSource.clip = BaseTank.ARMORHIT;
            if (Game.isSound)
                battleController.audioSource.Play();
            Destroy(gameObject);
        }
    }
}
