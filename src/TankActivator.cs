/*
 * Trigger on a child of a Base. When an inactive tank enters, it asks the BattleController to
 * activate it. When an active tank leaves, it clears the create-block flag for that tank's team,
 * indexed by team - 1 so that team 1 maps to slot 0.
 */
using UnityEngine;

public class TankActivator : MonoBehaviour
{
    private Base baseB;

    // Use this for initialization
    void Start()
    {
        baseB = transform.parent.GetComponent<Base>();
    }

    void OnTriggerEnter(Collider other)
    {
        BaseTank tank = other.gameObject.GetComponent<BaseTank>();
        if (tank != null)
        {
            if (!tank.isActive)
            {
                GameObject.Find("Canvas").GetComponent<BattleController>().activateTank(tank);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        BaseTank tank = other.gameObject.GetComponent<BaseTank>();
        if (tank != null)
        {
            if (tank.isActive)
            {
                GameObject.Find("Canvas").GetComponent<BattleController>().isBlockCreateTanks[tank.battleTank.team - 1] = false;
            }
        }
    }
}
