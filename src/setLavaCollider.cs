/*
 * Sets the lava box collider's x size once at Start from the static difficulty flag; y and z keep
 * their existing values.
 */
using UnityEngine;

public class setLavaCollider : MonoBehaviour
{
    [SerializeField] private BoxCollider collider;

    [SerializeField] private float collider_size_HARD;
    [SerializeField] private float collider_size_BEGINNER;

    private void Start()
    {
        if (GameManager.isHard)
        {
            // size is a struct copy, so it is edited and then written back.
            Vector3 newSize = collider.size;
            newSize.x = collider_size_HARD;
            collider.size = newSize;
        }
        else
        {
            Vector3 newSize = collider.size;
            newSize.x = collider_size_BEGINNER;
            collider.size = newSize;
        }
    }
}
