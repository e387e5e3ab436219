/*
 * Plays a glow sweep on a button: Shine resets the _GlowTex offset to x=1 and tweens it to x=-1
 * over two seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogButtonShineController : MonoBehaviour
{
	public RawImage buttonBase;

	private Material _buttonBaseMat;

	private int _glowTexID;

	private void Awake()
	{
		// A private copy keeps the sweep off other images that share the material, and OnDestroy
		// frees it.
		_buttonBaseMat = Instantiate(buttonBase.material);
		buttonBase.material = _buttonBaseMat;
		_glowTexID = Shader.PropertyToID("_GlowTex");
	}

	public void Shine()
	{
		_buttonBaseMat.SetTextureOffset(_glowTexID, new Vector2(1f, 0.18f));
		_buttonBaseMat.DOOffset(new Vector2(-1f,0.18f), "_GlowTex", 2f);
	}

	private void OnDestroy()
	{
		Destroy(_buttonBaseMat);
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
