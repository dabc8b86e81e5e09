/*
 * Keeps an object's world scale at its startup value by rescaling its local scale whenever the
 * world scale drifts past a tolerance.
 */
using UnityEngine;

[AddComponentMenu("ValtaLix/anim/World scaleFix")]
public class DCWorldScaleFix : MonoBehaviour {
    private Vector3 worldScale;
    private Transform myTransform;
    [Range(0,0.002f)]
    public float tolerence = 0.001f;


    void Awake(){
        myTransform = this.transform;
        worldScale = myTransform.lossyScale;
    }

    void Update(){
        if( Vector3.Distance( worldScale, myTransform.lossyScale ) > tolerence ){
            // Each axis is multiplied by stored over current world scale: local 1, captured world
            // 2 and current world 4 gives local 0.5.
            myTransform.localScale = new Vector3( myTransform.localScale.x * (worldScale.x / myTransform.lossyScale.x),
                                                  myTransform.localScale.y * (worldScale.y / myTransform.lossyScale.y),
                                                  myTransform.localScale.z * (worldScale.z / myTransform.lossyScale.z));
        }
    }
}
