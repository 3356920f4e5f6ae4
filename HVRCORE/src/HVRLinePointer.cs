using UnityEngine;

/// <summary>
/// A controller's pointer: m_IsPointerIntersecting is true while its forward ray meets a collider.
/// </summary>
public class HVRLinePointer : MonoBehaviour
{
    public bool m_IsPointerIntersecting = false;

    void Update()
    {
        m_IsPointerIntersecting = Physics.Raycast(transform.position, transform.forward);
    }
}
