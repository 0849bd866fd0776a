using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it is usable only as an attachable component.
/// </summary>
public class EmptyBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
