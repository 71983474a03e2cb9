// Stand-in for the engine's rendering, animation and 2D physics components. Renderers, sprites and the animator
// only keep their settings and the state asked for (the host sends animation events with SendMessage); physics
// bodies, colliders and joints are settings with no simulation (the host sends OnCollisionEnter2D). Also the
// camera, layers, GUI and the Android bridge the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingLayerID;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// The sorting layer ID and name are kept apart, so setting one leaves the other unchanged,
        /// while in Unity both name the same layer and change together.
        /// </summary>
        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }

        // The state last asked for with Play (read by the host).
        public string CurrentState { get; private set; }

        public void Play(string stateName) { CurrentState = stateName; }

        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] Color m_BackgroundColor = Color.black;
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;

        /// <summary>
        /// Returns the first enabled camera on a live object, searching the scene roots in order,
        /// whereas Unity's Camera.main returns an enabled camera tagged MainCamera; no tag is
        /// checked here.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Transform root in World.roots.ToArray())
                {
                    foreach (Camera c in root.gameObject.GetComponentsInChildren<Camera>())
                    {
                        if (c.enabled && c.gameObject.Live) return c;
                    }
                }
                return null;
            }
        }

        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        // Orthographic: the screen's height spans twice orthographicSize world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The orthographic formula is used even when orthographic is false, and the camera's
            // rotation is ignored, unlike Unity, which projects through perspective cameras and
            // rotated views.
            float unit = 2f * m_OrthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = 2f * m_OrthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / unit + Screen.width / 2f, (position.y - c.y) / unit + Screen.height / 2f, position.z - c.z);
        }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "body_player", "body_enemy", "bullet", "splater_stuff" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezeRotation = 4
    }

    public enum RigidbodyInterpolation2D
    {
        None,
        Extrapolate
    }

    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] float m_Mass = 1f, m_Drag, m_AngularDrag = 0.05f, m_GravityScale = 1f;
        [SerializeField] RigidbodyConstraints2D m_Constraints;
        [SerializeField] RigidbodyInterpolation2D m_Interpolation;
        [SerializeField] CollisionDetectionMode2D m_CollisionDetection;
        [SerializeField] Vector2 m_Velocity;

        public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public RigidbodyInterpolation2D interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
        public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetection; } set { m_CollisionDetection = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        // Forces change the velocity as one physics step of an impulse would; nothing moves the body.
        public void AddForce(Vector2 force)
        {
            if (m_BodyType == RigidbodyType2D.Dynamic && m_Mass > 0f) m_Velocity += force * (1f / m_Mass);
        }

        /// <summary>
        /// The position is ignored, so no torque results, where Unity's AddForceAtPosition also
        /// turns the body when the point lies off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] PhysicsMaterial2D m_Material;

        public PhysicsMaterial2D sharedMaterial { get { return m_Material; } set { m_Material = value; } }
    }

    public sealed class PolygonCollider2D : Collider2D { }

    // A contact as the physics engine reports it; the host makes one for the object that hit.
    public sealed class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public class Joint2D : Behaviour
    {
        [SerializeField] Rigidbody2D m_ConnectedBody;

        public Rigidbody2D connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
    }

    public class AnchoredJoint2D : Joint2D
    {
        [SerializeField] Vector2 m_Anchor;
        [SerializeField] bool m_AutoConfigure = true;

        public Vector2 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public bool autoConfigureConnectedAnchor { get { return m_AutoConfigure; } set { m_AutoConfigure = value; } }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        [SerializeField] bool m_UseLimits;
        [SerializeField] JointAngleLimits2D m_Limits;

        public bool useLimits { get { return m_UseLimits; } set { m_UseLimits = value; } }
        public JointAngleLimits2D limits { get { return m_Limits; } set { m_Limits = value; } }
    }

    public static class GUI
    {
        // Immediate-mode buttons are never pressed here.
        public static bool Button(Rect position, string text) { return false; }
    }

    // The Java bridge: the activity answers every pay request as unpaid, through the message a failed payment
    // sends back to the game's callback object.
    public class AndroidJavaObject
    {
        internal static bool paySucceeds;

        internal readonly string className;

        // A test's own call: the activity answers the next pay request as paid.
        public static void SucceedPayForTest() { paySucceeds = true; }

        public AndroidJavaObject(string className) { this.className = className; }

        /// <summary>
        /// Builds a new T from the text class.field through a constructor taking one string,
        /// instead of reading a Java static field as Unity does; a T without such a constructor
        /// makes Activator throw.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Host.Calls.Add("Android " + className + "." + methodName + " " + string.Join(",", args));
            GameObject callback = GameObject.Find("EchoGameCallBack");
            if (callback != null) callback.SendMessage("OnPayResult", paySucceeds ? "success" : "fail");
            paySucceeds = false;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
