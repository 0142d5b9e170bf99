/*
 * Destroys its object one second after Start if named BUBBLE_FOAM, otherwise two seconds after.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{

    private void Start()
    {
        if (!this.name.Equals(Const.BUBBLE_FOAM))
        {
            Destroy(this.gameObject, 2);
        }
        else
        {
            Destroy(this.gameObject, 1);
        }
    }
}
