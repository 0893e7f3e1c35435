// Stand-in for Unity's 2D physics, not Unity's: every collider is a box (offset and size, scaled by its transform),
// bodies fall under gravity and land on top of solid boxes, and triggers report when an overlap starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

internal readonly record struct Box(float xMin, float yMin, float xMax, float yMax)
{
    public bool Overlaps(Box other) => xMin < other.xMax && other.xMin < xMax && yMin < other.yMax && other.yMin < yMax;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 offset;
    public Vector2 size = new Vector2(1, 1);

    internal Box Bounds()
    {
        Vector3 p = transform.position, s = transform.localScale;
        float x = p.x + offset.x * s.x, y = p.y + offset.y * s.y;
        float halfWidth = Math.Abs(size.x * s.x) / 2, halfHeight = Math.Abs(size.y * s.y) / 2;
        return new Box(x - halfWidth, y - halfHeight, x + halfWidth, y + halfHeight);
    }
}

public class CapsuleCollider2D : Collider2D { }

public class PolygonCollider2D : Collider2D { }

public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public RigidbodyConstraints2D constraints;
}

public struct RaycastHit2D
{
    public Collider2D collider;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider;
}

public static class Physics2D
{
    private const float Gravity = -9.81f;
    private static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

    // The enabled colliders of active objects on the mask's layers, triggers too.
    private static List<Collider2D> Colliders(int layerMask = ~0) =>
        Engine.Components<Collider2D>(Engine.objects.Where(o => o.activeSelf && (layerMask >> o.layer & 1) == 1)).Where(c => c.enabled).ToList();

    // The nearest box that the segment from origin along direction for distance crosses or touches.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y), nearest = float.MaxValue;
        foreach (Collider2D collider in Colliders(layerMask))
        {
            Box box = collider.Bounds();
            float enter = 0, exit = distance;
            if (Slab(origin.x, direction.x / length, box.xMin, box.xMax, ref enter, ref exit)
                && Slab(origin.y, direction.y / length, box.yMin, box.yMax, ref enter, ref exit) && enter < nearest)
                (nearest, hit.collider) = (enter, collider);
        }
        return hit;
    }

    private static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
    {
        if (direction == 0)
            return origin >= min && origin <= max;

        float a = (min - origin) / direction, b = (max - origin) / direction;
        enter = Math.Max(enter, Math.Min(a, b));
        exit = Math.Min(exit, Math.Max(a, b));
        return enter <= exit;
    }

    // The first box within radius of point; a box the circle only touches counts.
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Colliders(layerMask).FirstOrDefault(c =>
        {
            Box box = c.Bounds();
            float dx = point.x - Math.Clamp(point.x, box.xMin, box.xMax), dy = point.y - Math.Clamp(point.y, box.yMin, box.yMax);
            return dx * dx + dy * dy <= radius * radius;
        });

    // Each body falls and moves by its velocity, landing on top of boxes that are not triggers; then
    // OnTriggerEnter2D goes to both objects of each pair, one with a Rigidbody2D, that starts to overlap a trigger.
    internal static void Simulate()
    {
        float dt = Time.deltaTime;
        List<Collider2D> colliders = Colliders();
        foreach (Rigidbody2D body in Engine.Components<Rigidbody2D>(Engine.objects.Where(o => o.activeSelf)))
        {
            Collider2D own = colliders.FirstOrDefault(c => c.gameObject == body.gameObject && !c.isTrigger);
            float bottomBefore = own ? own.Bounds().yMin : 0;
            body.velocity.y += Gravity * dt;
            body.transform.position.x += body.velocity.x * dt;
            body.transform.position.y += body.velocity.y * dt;
            foreach (Collider2D ground in colliders.Where(c => own && !c.isTrigger && c.gameObject != body.gameObject))
            {
                Box box = own.Bounds(), top = ground.Bounds();
                if (box.Overlaps(top) && bottomBefore >= top.yMax - 0.001f)
                {
                    body.transform.position.y += top.yMax - box.yMin;
                    body.velocity.y = 0;
                }
            }
        }

        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            foreach (Collider2D b in colliders.Skip(i + 1))
            {
                Collider2D a = colliders[i];
                if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                    && a.Bounds().Overlaps(b.Bounds()) && now.Add((a, b)) && !overlapping.Contains((a, b)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }
        overlapping = now;
    }

    private static void Enter(Collider2D receiver, Collider2D other)
    {
        foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
            Engine.Send(behaviour, "OnTriggerEnter2D", other);
    }
}
