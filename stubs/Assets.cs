// Small working replacements for the store assets the scripts use: the touch joystick
// (TouchController, TouchStick), the bullet and laser kit (InitBullet, TestBullet) and the standard
// assets' FollowTarget.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Keeps its object on the target plus an offset.
    /// </summary>
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;

        void LateUpdate()
        {
            if (target)
                transform.position = target.position + offset;
        }
    }
}

/// <summary>
/// One on-screen stick: the finger that holds it, where that finger went down, and its state.
/// </summary>
public class TouchStick
{
    internal TouchController controller;
    internal int fingerId = -1;
    internal Vector2 down;
    internal Vector2 current;
    bool disabled;
    public bool visible = true;

    public bool Pressed()
    {
        controller.Refresh();
        return !disabled && controller.enabled && fingerId >= 0;
    }

    /// <summary>
    /// (finger - where it went down) / radius, at most 1 long.
    /// </summary>
    public Vector2 GetVec()
    {
        if (!Pressed())
            return Vector2.zero;
        Vector2 v = (current - down) / controller.radius;
        return v.magnitude > 1 ? v.normalized : v;
    }

    public void Enable()
    {
        disabled = false;
    }

    public void Disable(bool release)
    {
        disabled = true;
        if (release)
            fingerId = -1;
    }

    public void Show()
    {
        visible = true;
    }

    public void Hide()
    {
        visible = false;
    }
}

/// <summary>
/// Two sticks read from Input.touches: a finger going down on the left half of the screen takes stick
/// 0, on the right half stick 1.
/// </summary>
public class TouchController : MonoBehaviour
{
    public float radius = 100;
    TouchStick[] sticks;

    public TouchStick GetStick(int index)
    {
        Refresh();
        return sticks[index];
    }

    internal void Refresh()
    {
        if (sticks == null)
            sticks = new[] { new TouchStick { controller = this }, new TouchStick { controller = this } };
        Touch[] touches = Input.touches;
        foreach (TouchStick stick in sticks)
        {
            int i = System.Array.FindIndex(touches, t => t.fingerId == stick.fingerId);
            if (i < 0)
                stick.fingerId = -1;
            else
                stick.current = touches[i].position;
        }
        foreach (Touch touch in touches)
        {
            if (System.Array.Exists(sticks, s => s.fingerId == touch.fingerId))
                continue;
            TouchStick stick = sticks[touch.position.x < Screen.width / 2f ? 0 : 1];
            if (stick.fingerId < 0)
            {
                stick.fingerId = touch.fingerId;
                stick.down = stick.current = touch.position;
            }
        }
    }

    void Update()
    {
        Refresh();
    }
}

/// <summary>
/// Fires along the object's up: a bullet prefab in bullet mode, or a ray that reports what it hits to
/// the object's LaserFuction / LightningFuction.
/// </summary>
public class InitBullet : MonoBehaviour
{
    public enum Mode
    {
        Bullet,
        Laser,
        Lightning
    }

    public Mode mode;
    public GameObject bulletPrefab;
    public float range = 10;
    public bool isBullet;

    public void MainBullet()
    {
        if (mode == Mode.Bullet)
        {
            Instantiate(bulletPrefab, transform.position, transform.rotation);
            return;
        }
        foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, transform.up, range))
        {
            if (hit.collider.transform.root == transform.root)
                continue;
            Engine.SendToObject(gameObject, mode == Mode.Laser ? "LaserFuction" : "LightningFuction", hit.collider);
            return;
        }
    }

    /// <summary>
    /// The beam's line shows while the owner keeps isBullet on.
    /// </summary>
    void LateUpdate()
    {
        if (mode == Mode.Bullet)
            return;
        foreach (LineRenderer line in GetComponentsInChildren<LineRenderer>(true))
            line.enabled = isBullet;
    }
}

/// <summary>
/// A bullet that flies along its up and explodes on contact.
/// </summary>
public class TestBullet : MonoBehaviour
{
    public float damage;
    public GameObject Explosion;
    public float speed = 10;

    void Update()
    {
        transform.position += transform.up * speed * Time.deltaTime;
    }

    protected virtual void OnCollisionStay2D(Collision2D coll)
    {
        Instantiate(Explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
