using UnityEngine;
using DG.Tweening;

public class VSUIManager : MonoBehaviour
{
    public MovingObject[] movingObject;

    // Use this for initialization
    void Start ()
    {
        // Each entry is initialised once here and then stepped every frame by this manager rather
        // than by Unity.
        for(int i = 0; i < movingObject.Length; i++) {
            movingObject[i].Init();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        for(int i = 0; i < movingObject.Length; i++) {
            movingObject[i].Update();
        }
    }
}
