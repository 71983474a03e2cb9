using UnityEngine;

/// <summary>
/// A transform that drifts along x at a steady speed and wraps between minX and maxX (local
/// space). Its owner calls Init once and Update every frame.
/// </summary>
[System.Serializable]
public class MovingObject
{
    public Transform target;
    public float speed;
    public float minX;
    public float maxX;

    public void Init()
    {
        Wrap();
    }

    public void Update()
    {
        Vector3 position = target.localPosition;
        position.x += speed * Time.deltaTime;
        target.localPosition = position;
        Wrap();
    }

    private void Wrap()
    {
        Vector3 position = target.localPosition;
        float width = maxX - minX;
        if (position.x > maxX)
        {
            position.x -= width;
        }
        else if (position.x < minX)
        {
            position.x += width;
        }
        target.localPosition = position;
    }
}
