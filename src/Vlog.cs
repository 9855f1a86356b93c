/*
 * Moves this object to the first or the sixth place among its siblings. In a UI hierarchy this
 * changes draw order, since later siblings draw over earlier ones.
 */
using UnityEngine;

public class Vlog : MonoBehaviour {
    public void UpGameObject()
    {
        gameObject.transform.SetSiblingIndex(0);
        
        
    }
    public void DownGameObject()
    {
        gameObject.transform.SetSiblingIndex(5);
        
    }

}
