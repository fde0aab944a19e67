/*
 * Component whose Start and Update methods are empty, so it adds no behaviour.
 */
using UnityEngine;

public class BookmarkAddSlotViewModel : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
