/*
 * Plane object whose onShoot spawns a plane-mode ShellSPG aimed at target and scaled to 105. Its
 * onEnd destroys the parent object, removing the plane together with its container.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour
{
    public Transform target;
    // Use this for initialization
    void Start()
    {
    }

    public void onShoot()
    {
        var shell = Instantiate(Resources.Load<GameObject>("Tanks/shell/ShellSPG"), transform.position, transform.rotation);
        shell.transform.localScale = new Vector3(105, 105, 105);
        shell.GetComponent<ShellSPG>().target = target;
        shell.GetComponent<ShellSPG>().isPlane = true;
    }

    public void onEnd()
    {
        Destroy(transform.parent.gameObject);
    }

}
