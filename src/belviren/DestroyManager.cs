/*
 * Exposes Unity's Destroy through an instance method that removes a given game object.
 */
using UnityEngine;

namespace belviren
{
    public class DestroyManager : MonoBehaviour
    {
        public DestroyManager()
        {
        }

        public void myDestroy(GameObject go)
        {
            Destroy(go);
        }
       	
    }
}
