/*
 * Animates a hologram panel. ShowHologram grows the panel's height from zero while fading in a
 * model light, a UI light image and a glow, then settles them to a low alpha and loops a flicker.
 * HideHologram collapses and fades everything and can run a callback when done. Each frame, Update
 * passes the UI light's position, in the model light's local space, to the light shader as
 * _TargetPos.
 */
using SELMEREL;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToolBoxBaoHologramController : MonoBehaviour
{
	public Renderer holoGlowRenderer;
	public RawImage uiLightImage;
	public Transform modelLightTransform;
	public RectMask2D holoMask;

	private Material _modelLightMaterial;
	private RectTransform _holoAreaTransform;
	private Material _modelGlowMaterial;

	private Vector2 _originSizeDelta;

	private Sequence _hologramAppearSeq;
	private Sequence _flickerSeq;

	private Vector3 _uiModelRelativePos;

	private int _targetPosUniformID;

	private void Awake()
	{
		// Renderer.material gives per-renderer instances, which OnDestroy destroys. They must be
		// cached before ResetHologram clears their alpha.
		_modelLightMaterial = modelLightTransform.GetComponent<Renderer>().material;
		_holoAreaTransform = GetComponent<RectTransform>();
		_originSizeDelta = _holoAreaTransform.sizeDelta;
		_modelGlowMaterial = holoGlowRenderer.material;
		_targetPosUniformID = Shader.PropertyToID("_TargetPos");
		ResetHologram();
	}

	void Start ()
	{
		
	}

	private void OnEnable()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		_uiModelRelativePos = modelLightTransform.InverseTransformPoint(uiLightImage.transform.position);
		_modelLightMaterial.SetVector(_targetPosUniformID, new Vector4(_uiModelRelativePos.x, _uiModelRelativePos.y, _uiModelRelativePos.z, 0));
		// The A and Q keys hide and show the hologram directly.
		if (Input.GetKeyDown(KeyCode.A))
		{
			HideHologram();
		}

		if (Input.GetKeyDown(KeyCode.Q))
		{
			ShowHologram();
		}
	}

	private void ResetHologram()
	{
		modelLightTransform.gameObject.SetActive(false);
		uiLightImage.gameObject.SetActive(false);
		holoGlowRenderer.gameObject.SetActive(false);
		UXUtils.ClearAlpha(_modelLightMaterial);
		UXUtils.ClearAlpha(uiLightImage);
		UXUtils.ClearAlpha(_modelGlowMaterial);
		_hologramAppearSeq.Kill();
		_flickerSeq.Kill();
		// Width keeps its original value; only the height collapses to 0, which is the start point
		// for ShowHologram.
		_holoAreaTransform.sizeDelta = new Vector2(_originSizeDelta.x, 0);
		holoMask.enabled = true;
	}

	public void ShowHologram()
	{
		ResetHologram();
		modelLightTransform.gameObject.SetActive(true);
		uiLightImage.gameObject.SetActive(true);
		holoGlowRenderer.gameObject.SetActive(true);
		_hologramAppearSeq = DOTween.Sequence();
		_hologramAppearSeq.Append(_holoAreaTransform.DOSizeDelta(_originSizeDelta, 1.15f).SetEase(Ease.InOutExpo));
		_hologramAppearSeq.Join(_modelLightMaterial.DOFade(1, 0.5f));
		_hologramAppearSeq.Join(uiLightImage.DOFade(1, 0.5f));
		_hologramAppearSeq.Join(_modelGlowMaterial.DOFade(0.4f, 0.5f));
		// Runs once the 1.15 s expand ends, turning off the RectMask2D clipping of the panel's
		// children.
		_hologramAppearSeq.AppendCallback(()=>
		{
			holoMask.enabled = false;
		});
		// From 0.4 s all three fade down to 0.2 over 0.8 s, taking over from the fade-in and
		// ending at 1.2 s.
		_hologramAppearSeq.Insert(0.4f, _modelLightMaterial.DOFade(0.2f, 0.8f).SetEase(Ease.Linear));
		_hologramAppearSeq.Insert(0.4f, uiLightImage.DOFade(0.2f, 0.8f).SetEase(Ease.Linear));
		_hologramAppearSeq.Insert(0.4f, _modelGlowMaterial.DOFade(0.2f, 0.8f).SetEase(Ease.Linear));
		// At the sequence end, the flicker yoyos each alpha between 0.2 and 0.25 with no loop
		// limit, until a reset, hide or destroy kills it.
		_hologramAppearSeq.AppendCallback(()=>
		{
			_flickerSeq = DOTween.Sequence();
			_flickerSeq.Append(_modelLightMaterial.DOFade(0.25f, 0.15f));
			_flickerSeq.Join(uiLightImage.DOFade(0.25f, 0.25f));
			_flickerSeq.Join(_modelGlowMaterial.DOFade(0.25f, 0.3f));
			_flickerSeq.SetLoops(-1, LoopType.Yoyo);
		});
	}

	public void HideHologram()
	{
		HideHologram(null);
	}

	public void HideHologram(TweenCallback completedCallback)
	{
		holoMask.enabled = true;
		_hologramAppearSeq.Kill();
		_flickerSeq.Kill();
		_hologramAppearSeq = DOTween.Sequence();
		_hologramAppearSeq.Append(_modelLightMaterial.DOFade(0, 0.3f));
		_hologramAppearSeq.Join(_holoAreaTransform.DOSizeDelta(new Vector2(_originSizeDelta.x, 0), 0.3f));
		_hologramAppearSeq.Join(_modelGlowMaterial.DOFade(0, 0.3f));
		// The UI light flashes up for 0.2 s, then fades to 0 by 0.4 s; the callback fires at 0.5
		// s, after both.
		_hologramAppearSeq.Join(uiLightImage.DOFade(1, 0.2f));
		_hologramAppearSeq.Insert(0.2f, uiLightImage.DOFade(0, 0.2f));
		if (completedCallback != null)
		{
			_hologramAppearSeq.InsertCallback(0.5f, completedCallback);
		}
	}

	private void OnDestroy()
	{
		_hologramAppearSeq.Kill();
		_flickerSeq.Kill();
		Destroy(_modelLightMaterial);
		Destroy(_modelGlowMaterial);
	}
}
