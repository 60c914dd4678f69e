using UnityEngine;
using UnityEngine.UI;

public class ObjectSelfDestroy : MonoBehaviour {

    public float TimeToDestroy;         //Time to self destruct

    //Self destruct object after a certain amount of time
    void Start() 
    {
        // Delay counts seconds from Start; zero removes the object after this frame.
        Destroy(this.gameObject, TimeToDestroy);
    }
}
