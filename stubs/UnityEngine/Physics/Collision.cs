// Stand-in for the Unity engine: Collision, ContactPoint and RaycastHit, what physics reports to scripts.
namespace UnityEngine
{
    public struct ContactPoint
    {
        Vector3 m_Point;

        internal ContactPoint(Vector3 point)
        {
            m_Point = point;
        }

        public Vector3 point
        {
            get { return m_Point; }
        }
    }

    /// <summary>What a script's OnCollisionEnter/Exit is told: the other object and the contacts.</summary>
    public class Collision
    {
        readonly Collider m_Collider;
        readonly ContactPoint[] m_Contacts;

        internal Collision(Collider other, ContactPoint[] contacts)
        {
            m_Collider = other;
            m_Contacts = contacts;
        }

        public GameObject gameObject
        {
            get { return m_Collider.m_GameObject; }
        }

        public Transform transform
        {
            get { return m_Collider.m_GameObject.m_Transform; }
        }

        /// <summary>One contact on enter; none on exit, as in Unity.</summary>
        public ContactPoint[] contacts
        {
            get { return m_Contacts; }
        }
    }

    public struct RaycastHit
    {
        Collider m_Collider;

        internal RaycastHit(Collider collider)
        {
            m_Collider = collider;
        }

        public Transform transform
        {
            get { return m_Collider == null ? null : m_Collider.transform; }
        }
    }
}
