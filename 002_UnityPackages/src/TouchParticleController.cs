/*
 * Spawns touch effects from the mouse. A press replays a burst particle at the pointer, and
 * holding moves a trail there. Moving past a threshold starts the trail emitting and a drag
 * particle, which run until release.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TouchParticleController : MonoBehaviour
{
	public GameObject particle;
	public TrailRenderer dragTrail;
	public ParticleSystem dragParticle;
	public float dragThreshold = 0.05f;

	private Camera _mainCamera;

	private Vector3 _mouseDownPos;

	private bool _isDragging;

	public float zPos;

	private void Awake()
	{
		// The camera is taken from this same GameObject.
		_mainCamera = GetComponent<Camera>();
	}

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			var pos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = zPos;
			particle.transform.position = pos;
			particle.GetComponent<ParticleSystem>().Stop();
			particle.GetComponent<ParticleSystem>().Play();
			_mouseDownPos = pos;
		}

		if (Input.GetMouseButton(0))
		{
			var pos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = zPos;
			dragTrail.transform.position = pos;
			if (!_isDragging)
			{
				// This compares squared distance, so the default 0.05 means about 0.22 world
				// units.
				if ((_mouseDownPos - pos).sqrMagnitude > dragThreshold)
				{
					_isDragging = true;
					dragTrail.emitting = true;
					dragParticle.Play();
				}
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			dragTrail.emitting = false;
			_isDragging = false;
			dragParticle.Stop();
		}
	}
}
