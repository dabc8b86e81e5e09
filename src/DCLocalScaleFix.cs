/*
 * Each frame reassigns the transform's local scale to itself, leaving its value unchanged.
 */
using UnityEngine;

[AddComponentMenu("ValtaLix/anim/scaleFix")]
public class DCLocalScaleFix : MonoBehaviour {
    private Transform myTransform;

    void Awake(){
        myTransform = this.transform;
    }

    void Update(){
        myTransform.localScale = myTransform.localScale;
        
    }
}
