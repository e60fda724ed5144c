/*
 * Holds one keyframe's position, scale, rotation, colour, easing curve and pivot, and blends two
 * keyframes. Interpolation lerps every part, optionally reshaping time with a cubic curve built
 * from the control points' y values.
 */
using UnityEngine;

public sealed class BELVONIATransformData
{
    public Vector2 position;
    public Vector2 scale;
    public float rotation;
    public Color color;

    public bool ease;
    public Vector2 bezierP1;
    public Vector2 bezierP2;
    public Vector2 pivot;

    public BELVONIATransformData(Vector2 position, Vector2 scale, float rotation, Color color)
        : this(position, scale, rotation, color, false, Vector2.zero, Vector2.zero, Vector2.zero)
    {
    }

    public BELVONIATransformData(Vector2 position, Vector2 scale, float rotation, Color color, bool ease, Vector2 bezierP1, Vector2 bezierP2, Vector2 pivot)
    {
        this.position = position;
        this.scale = scale;
        this.rotation = rotation;
        this.color = color;
        this.ease = ease;
        this.bezierP1 = bezierP1;
        this.bezierP2 = bezierP2;
        this.pivot = pivot;
    }

    /// <summary>
    /// Returns a new object built with the four-argument constructor, so the result has ease off
    /// and a zero pivot.
    /// </summary>
    public BELVONIATransformData Interpolate(BELVONIATransformData other, float time)
    {
        if (ease)
        {
            time = EaseTime(time);
        }

        Vector2 newPosition = CalculateNewPosition(other, time);
        float newRotation = CalculateNewRotation(other, time);
        Vector2 newScale = Vector2.Lerp(scale, other.scale, time);
        Color newColor = Color.Lerp(color, other.color, time);
        return new BELVONIATransformData(newPosition, newScale, newRotation, newColor);
    }

    /// <summary>
    /// Writes only position, rotation, scale and colour into result. Its ease, Bezier points and
    /// pivot are left unchanged.
    /// </summary>
    public void Interpolate(BELVONIATransformData other, float time, BELVONIATransformData result)
    {
        if (ease)
        {
            time = EaseTime(time);
        }

        Vector2 newPosition = CalculateNewPosition(other, time);
        float newRotation = CalculateNewRotation(other, time);
        Vector2 newScale = Vector2.Lerp(scale, other.scale, time);
        Color newColor = Color.Lerp(color, other.color, time);

        result.position = newPosition;
        result.rotation = newRotation;
        result.scale = newScale;
        result.color = newColor;
    }

    private float CalculateNewRotation(BELVONIATransformData other, float time)
    {
        // Rotation passes through 360 when that path is shorter. From 350 to 10, the direct gap is
        // 340 and the wrapped gap is 20, so it lerps toward 370 and is 360 at time 0.5.
        if (Mathf.Abs(other.rotation - rotation) < Mathf.Abs(other.rotation + 360 - rotation))
        {
            return Mathf.Lerp(rotation, other.rotation, time);
        }
        return Mathf.Lerp(rotation, other.rotation + 360, time);
    }

    private Vector2 CalculateNewPosition(BELVONIATransformData other, float time)
    {
        return Vector2.Lerp(position, other.position, time);
    }

    private float EaseTime(float time)
    {
        return Bezier(time);
    }

    /// <summary>
    /// Cubic with fixed end points 0 and 1, where t is used directly and only the y components are
    /// read. With P1.y = 0 and P2.y = 1 it becomes -2t³ + 3t², which gives 0.5 at t = 0.5.
    /// </summary>
    private float Bezier(float t)
    {
        float a = 3.0f * bezierP1.y;
        float b = 3.0f * (bezierP2.y - bezierP1.y) - a;
        float c = 1 - a - b;
        return c * t * t * t + b * t * t + a * t;
    }
}
