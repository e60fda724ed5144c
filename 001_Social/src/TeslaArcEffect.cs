/*
 * Draws a jittering arc with a LineRenderer. StartEffect shows the arc and moves its inner
 * vertices, Update moves them again every speed seconds, and StopEffect hides it.
 */
using UnityEngine;

public class TeslaArcEffect : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public float speed = 0.5f;
	public int vertexCount = 10;
    public Vector3[] positions;
    private bool _start;
    private float _startTime;

    public void Start()
    {
        if (!lineRenderer)
        {
            lineRenderer = gameObject.GetComponent <LineRenderer>();
        }

        StopEffect();
    }

    public void Update()
    {
        if (_start)
        {    
            if (Time.time > _startTime + speed)
            {
                ChangeVertex();    
            }
        }
    }

    public void StartEffect()
    {
        lineRenderer.enabled = true;
        _start = true;
        ChangeVertex();
    }

    public void StopEffect()
    {
        lineRenderer.enabled = false;
        _start = false; 
    }

    protected void ChangeVertex()
    {
        _startTime = Time.time;
        
        if (lineRenderer)
        {
            // Only vertices 1 to vertexCount - 2 move, each to positions[i] plus a random offset
            // within 0.5. With 10 vertices, vertices 1 to 8 move and both ends keep their
            // positions.
            for (int i = 1; i != vertexCount - 1; i++)
            {
                lineRenderer.SetPosition(i, positions[i] + UnityEngine.Random.insideUnitSphere * 0.5f);
            }
		}
    }
}
