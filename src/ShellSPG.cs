/*
 * Artillery or plane shell that steers toward the centre of target's BoxCollider each frame and
 * deals damage on impact. Ground shells use infoTank's damage at half strength, and plane shells
 * use the campaign's aviation damage. Both kinds pay cash and count kills of tanks outside team 1.
 * The spawner must set target, and either infoTank or isPlane, before the first hit.
 */
using UnityEngine;

public class ShellSPG : MonoBehaviour
{
    public Transform target;

    private float bspeed = 70f;

    public float angle;

    public InfoTank infoTank;

    private float damageKoef = 0.5f;

    public bool isPlane = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            var point = target.GetComponent<BoxCollider>().bounds.center;
            if (!isPlane)
            {
                var p1 = point;
                p1.y = 0;
                var p2 = transform.position;
                p2.y = 0;

                // Turning grows sharper as horizontal distance shrinks. At 20 units the lerp
                // factor is deltaTime * 0.5; at 5 units it is deltaTime * 8, so the shell bends
                // down onto the target near the end.
                var distance = Vector3.Distance(p1, p2);

                transform.forward = Vector3.Lerp(transform.forward, point - transform.position, Time.deltaTime * 200f / Mathf.Pow(distance, 2));
                transform.Translate(Vector3.forward * Time.deltaTime * bspeed);
            }
            else
            {
                // Plane shells skip heading and move straight toward the point at bspeed units per
                // second.
                transform.position = Vector3.MoveTowards(transform.position, point, Time.deltaTime * bspeed);
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        var battleController = GameObject.Find("Canvas").GetComponent<BattleController>();
        if (other.gameObject.tag == "Tank")
        {
            BaseTank tank = other.gameObject.GetComponent<BaseTank>();
            if (tank.battleTank.isDead)
                return;
            
                if (tank.guiHPBar)
                {
                    int damage = 0;
                    if (!isPlane)
                    {
                        // Ground damage is half of infoTank.damage plus up to ±10% of the full
                        // value: damage 100 gives 40 to 60 before clipping.
                        damage = tank.battleTank.applyDamage((int)(infoTank.damage * damageKoef + infoTank.damage * UnityEngine.Random.Range(-0.1f, 0.1f)));
                    }
                    else
                    {
                        int planeDamage = Game.getPlaneDamage(Game.CurrentTankTypeCampaign.aviation);
                        damage = tank.battleTank.applyDamage(planeDamage + (int)(planeDamage * UnityEngine.Random.Range(-0.1f, 0.1f)));
                    }

                    // Unlike Shell, cash is paid on every hit, because this shell carries no team
                    // to check.
                    battleController.cash += (int)(damage * 1.6f * tank.battleTank.infoTank.level);
                    tank.guiHPBar.hitDamage(damage);
                }
                if (tank.battleTank.isDead)
                {
                    tank.onDeath();
                if (tank.battleTank.team != 1)
                {
                    battleController.destroyedTanks++;
                    Game.instance.incrementKilledTanks();
                }
                }
                // A plane shell that leaves the tank alive shows a contact effect and uses the
                // death clip. A kill, or any ground-shell hit, uses the armor-hit clip.
                if (isPlane && !tank.battleTank.isDead)
                {
                    var contact = (GameObject)Instantiate(BaseTank.CONTACT);
                    contact.transform.position = transform.position;
                battleController.audioSource.clip = BaseTank.DEATH_AUDIO;
                }
                else
                    battleController.audioSource.clip = BaseTank.ARMORHIT;
            if (Game.isSound)
                battleController.audioSource.Play();
                Destroy(gameObject);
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
        Base hitBase = other.gameObject.GetComponent<Base>();
        // Only plane shells damage a Base; ground shells ignore it here.
        if (hitBase != null && isPlane)
        {
            if (hitBase.guiHPBar)
            {
                int damage = 0;
                    int planeDamage = Game.getPlaneDamage(Game.CurrentTankTypeCampaign.aviation);
                    damage = hitBase.destroyable.applyDamage(planeDamage + (int)(planeDamage * UnityEngine.Random.Range(-0.1f, 0.1f)));

                    // Plane hits on a Base pay 0.8 per hp times the current level, against 0.6 for
                    // a direct-fire Shell.
                    battleController.cash += (int)(damage * 0.8f * Game.currentLevel);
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
